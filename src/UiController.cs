/*
 * Shows and hides panels, writes the score, time and pickup count into text fields, and swaps the
 * game-over panel between its normal and teach-mode layouts. Each method only sets the UI state it
 * is given, so callers decide when to refresh.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiController : MonoBehaviour
{
    [SerializeField]
    private GameObject overPnl;

    [SerializeField]
    private GameObject timeImg;
    [SerializeField]
    private GameObject scorePnl;
    [SerializeField]
    private GameObject propPnl;

    [SerializeField]
    private Text rewardPropTxt;

    [SerializeField]
    private Text nowTxt;
    [SerializeField]
    private Text maxTxt;

    [SerializeField]
    private Text tipTxt;

    [SerializeField]
    private Text timeTxt;
    [SerializeField]
    private Sprite teachBg;
    [SerializeField]
    private Sprite normalBg;

    [SerializeField]
    private Animator scoreAnimator;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // The tip stays until the next click after ShowNewbeeTip.
        if(Input.GetMouseButtonDown(0) && tipTxt.gameObject.activeInHierarchy)
        {
            tipTxt.gameObject.SetActive(false);
        }
    }

    public void ShowGameOver()
    {
        overPnl.SetActive(true);
    }

    public void RewardPropNumRefresh(int num)
    {
        rewardPropTxt.text = num.ToString();
    }

    public void ShowScore(int nowScore, int maxScore)
    {
        // A score that ties or beats the best turns red, for example 12 against 12; otherwise it
        // is gray.
        if(nowScore >= maxScore)
        {
            nowTxt.color = Color.red;
        }
        else
        {
            nowTxt.color = Color.gray;
        }
        nowTxt.text = nowScore.ToString();
        maxTxt.text = maxScore.ToString();
    }

    public void ShowNewbeeTip()
    {
        tipTxt.gameObject.SetActive(true);
        ChangeOverPnlInTeachMode();
    }

    public void RefreshTime(float time)
    {
        // The cast drops the fraction, so 4.9 shows as 4.
        timeTxt.text = ((int)time).ToString();
    }

    public void ShowTimer()
    {
        timeImg.SetActive(true);
    }

    //control scorePnl activeSelf
    public void DoubleTwinkle(bool b)
    {
        scorePnl.SetActive(b);
    }

    public void ShowPropPnl()
    {
        propPnl.SetActive(true);
    }

    //Ui changes
    //enter TeachMode
    //1 change bg
    //2 off tryAgain and share btns

    private void ChangeOverPnlInTeachMode()
    {
        // Teach mode swaps the background of child 0 and hides children 2 and 4 of the panel, so
        // the children must keep this order in the hierarchy.
        overPnl.transform.GetChild(0).GetComponent<Image>().sprite = teachBg;
        overPnl.transform.GetChild(2).gameObject.SetActive(false);
        overPnl.transform.GetChild(4).gameObject.SetActive(false);
    }

    /// <summary>
    /// Hides the panel and undoes the teach-mode layout. It also turns child 1 back on, which the
    /// teach change leaves alone.
    /// </summary>
    public void RecoveryOverPnl()
    {
        overPnl.SetActive(false);
        overPnl.transform.GetChild(0).GetComponent<Image>().sprite = normalBg;
        overPnl.transform.GetChild(1).gameObject.SetActive(true);
        overPnl.transform.GetChild(2).gameObject.SetActive(true);
        overPnl.transform.GetChild(4).gameObject.SetActive(true);
    }
}
