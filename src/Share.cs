/*
 * Shares a screenshot. The Share instance, reachable through the static instance set in Awake,
 * captures the screen after the frame ends and waits for the file. Outside the editor, it then
 * opens the Android share chooser with the image and a line of text. isProcessing ignores further
 * presses until the app has focus again.
 */
using System.Collections;
using System.IO;
using UnityEngine;

public class Share : MonoBehaviour
{
    private bool isProcessing;
    private bool isFocus;
    private static Share mInstance;

    public static Share instance
    {
        get
        {
            return mInstance;
        }
    }
    private void Awake()
    {
        mInstance = this;
    }
    public void ShareBtnPress()
    {
        if (!isProcessing)
            StartCoroutine(ShareScreenshot());
    }


    private IEnumerator ShareScreenshot()
    {
        isProcessing = true;
        // Waits for the end of the frame so the capture includes the fully rendered UI.
        yield return new WaitForEndOfFrame();
        //截图
        ScreenCapture.CaptureScreenshot("screenshot.png", 2);
        // On mobile a bare file name is saved under persistentDataPath, which is where destination
        // points. The supersize factor of 2 doubles the resolution.
        string destination = Path.Combine(Application.persistentDataPath, "screenshot.png");
        // The capture is written asynchronously, so this short wait gives the file time to appear
        // before sharing.
        yield return new WaitForSeconds(0.3f);
        //安卓分享
        if (!Application.isEditor)
        {

            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
            //调用android内容分享
            intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

            AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
            AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + destination);

            //内容分享:putExtra()第一个参数表分享内容的类型，第二个参数为分享内容
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), "Can you beat my score?");
            intentObject.Call<AndroidJavaObject>("setType", "image/png");

            AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

            AndroidJavaObject chooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "Share your score");

            currentActivity.Call("startActivity", chooser);
            // Gives the chooser time to take focus, so the focus wait below does not pass
            // immediately.
            yield return new WaitForSeconds(1f);
        }
        // Resumes only once OnApplicationFocus has reported focus, for example after the share
        // sheet closes.
        yield return new WaitUntil(() => isFocus);

        isProcessing = false;
    }

    private void OnApplicationFocus(bool focus)
    {
        isFocus = focus;
    }
}
