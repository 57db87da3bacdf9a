/*
 * Shows a fading logo once per app run, with the menu audio source muted meanwhile. Afterwards it
 * sends a player who has never played into the teaching mode. The static isShowLogo survives scene
 * loads, so returning to the menu skips the logo and just enables audio. The "FirstPlay" key,
 * which GameController sets when teaching starts, ends the redirect.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class FirstPlayGame : MonoBehaviour
{
    public static bool isShowLogo = false;
    private static FirstPlayGame kept;
    [SerializeField]
    private Image tormetoLogo;
    [SerializeField]
    private GameModeSave gms;
    [SerializeField]
    private AudioSource audio;//闪烁时关闭声音，等进入游戏再打开
    private float twinkleTime = 4;
    void Start()
    {
        if (!isShowLogo)
        {
            tormetoLogo.transform.parent.gameObject.SetActive(true);
            isShowLogo = true;
            StartCoroutine(LogoTwinkle());
            audio.enabled = false;
        }
        else
        {
            audio.enabled = true;
        }
        // Kept across scene loads so the coroutine can still call JudgeFirst after a scene change.
        // A later load of the menu brings its own, which replaces the one kept before.
        if (kept != null) Destroy(kept.gameObject);
        kept = this;
        DontDestroyOnLoad(this);
    }

    private IEnumerator LogoTwinkle()
    {
        // Alpha rises from 0 to 1 over the first 3 seconds, holds until 3.5, then falls by 2 per
        // second. For example, 3.75 s gives 0.5, and it reaches 0 at 4.
        for (float i = 0; i < twinkleTime; i += Time.deltaTime)
        {
            if (i <= 3)
            { tormetoLogo.color = new Color(tormetoLogo.color.r, tormetoLogo.color.g, tormetoLogo.color.b, i / 3); }
            if (i >= 3.5) { tormetoLogo.color = new Color(tormetoLogo.color.r, tormetoLogo.color.g, tormetoLogo.color.b, 1 - (i - 3.5f) * 2); }
            yield return new WaitForEndOfFrame();
        }
        // Returning players get audio back here. First-timers keep it off because JudgeFirst then
        // leaves the scene.
        if (PlayerPrefs.HasKey("FirstPlay")) { audio.enabled = true; }
        tormetoLogo.transform.parent.gameObject.SetActive(false);
        JudgeFirst();
    }

    private void JudgeFirst()
    {
        if (PlayerPrefs.HasKey("FirstPlay")) return;
        gms.nowGameMode = GameMode.Teach;
        SceneManager.LoadScene(1);
    }
}
