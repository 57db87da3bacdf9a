/*
 * Handles menu and game-over button clicks. Mode buttons store the chosen GameMode on a shared
 * GameModeSave and load scene 1. The replay button hands its position to GameController and slides
 * its panel off screen. The ranking buttons play an animation and then fill in the best scores
 * kept in PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Btn : MonoBehaviour
{
    [SerializeField]
    private GameModeSave gms;
    [SerializeField]
    private GameObject rank;
    [SerializeField]
    private GameObject rankPnl;
    [SerializeField]
    private GameObject rankBtn;
    [SerializeField]
    private AudioController ac;
    [SerializeField]
    private UiController uc;

    void Update()
    {

    }

    public void ClassicalMode()
    {
        gms.nowGameMode = GameMode.CHALLENGE;
        ac.PlaySound(3);
        SceneManager.LoadScene(1);
    }

    public void TimeMode()
    {
        gms.nowGameMode = GameMode.TIME;
        ac.PlaySound(3);
        SceneManager.LoadScene(1);
    }

    public void PropMode()
    {
        ac.PlaySound(3);
        gms.nowGameMode = GameMode.PROP;
        SceneManager.LoadScene(1);
    }

    public void AgainGame()
    {
        // The controller is looked up by name at click time, so the loaded scene must contain an
        // object named "GameController".
        GameController gc = GameObject.Find("GameController").GetComponent<GameController>();
        // The button's screen position is converted to world space, so the replay effect appears
        // at the button's height.
        gc.RePlay(Camera.main.ScreenToWorldPoint(transform.position));
        // The image stays hidden while the panel slides away, and LaterHideOverPnl turns it back
        // on.
        transform.GetComponent<Image>().enabled = false;
        StartCoroutine(LaterHideOverPnl(transform.parent));
    }

    public void QuitGame()
    {
        Application.Quit();
    }

    public void BackToMenu()
    {
        // Destroys the object named "GameMode", which GameController reads the mode from, before
        // returning to scene 0.
        Destroy(GameObject.Find("GameMode"));
        uc.RecoveryOverPnl();
        SceneManager.LoadScene(0);
    }

    public void CloseRankingList()
    {
        ac.PlaySound(2);
        rank.SetActive(false);
        rankPnl.SetActive(false);
        rankBtn.SetActive(true);
        rankBtn.GetComponent<Animator>().SetBool("Appear", true);
    }

    public void ShowRankingList()
    {
        ac.PlaySound(4);
        rankBtn.GetComponent<Animator>().SetBool("Appear", false);
        rank.SetActive(true);
        rankBtn.SetActive(false);
        rank.GetComponent<Animator>().SetBool("Play", true);
        StartCoroutine(CheckAniOver());
    }
    public void ShareImg1()
    {
        Share.instance.ShareBtnPress();
        ac.PlaySound(2);
    }

    public void ShareImg2()
    {
        Share.instance.ShareBtnPress();
        ac.PlaySound(9);
    }

    private System.Collections.IEnumerator CheckAniOver()
    {

        Animator ani = rank.GetComponent<Animator>();
        // Waits about 0.35 seconds of frame time so the ranking animation can play before the
        // score panel appears.
        for (float i = 0; i < 0.35f; i += Time.deltaTime)
        {
            yield return new WaitForEndOfFrame();
        }
        string[] strs = { "MaxScoreProp", "MaxScoreTime", "MaxScore" };
        // The child order of rankPnl must match strs: child 0 shows the prop-mode best, child 1
        // the time-mode best and child 2 the challenge best. GetInt gives 0 for a key that was
        // never saved.
        for (int i = 0; i < 3; i++)
        {
            Text txt = rankPnl.transform.GetChild(i).GetComponent<Text>();
            txt.text = PlayerPrefs.GetInt(strs[i]).ToString();
        }
        rankPnl.SetActive(true);
        ani.SetBool("Play", false);
        rank.SetActive(false);
    }

    private System.Collections.IEnumerator LaterHideOverPnl(Transform pnlTrans)
    {
        Vector2 original = pnlTrans.position;
        float time = 0;
        // Moves the panel up 1000 units per second for about one second. On the last step it hides
        // the panel, restores its starting position and shows the button image again, so the panel
        // is in place for the next game over.
        while (time <= 1.0f)
        {
            time += Time.deltaTime;
            pnlTrans.Translate(new Vector2(0, 1000) * Time.deltaTime);
            if (time >= 1.0f)
            {
                transform.GetComponent<Image>().enabled = true;
                pnlTrans.gameObject.SetActive(false);
                pnlTrans.position = original;
            }
            yield return null;
        }
    }
}
