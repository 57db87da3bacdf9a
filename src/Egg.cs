/*
 * Drops the egg with constant acceleration until y = -2.5, with the camera's collider off during
 * the fall. On landing it resets the camera, stops the sound started just after spawn, creates the
 * player at the landing point, clears the sky objects and destroys itself.
 */
using UnityEngine;

public class Egg : MonoBehaviour
{
    private GameController gc;
    private CameraFlw cf;

    private float v = 0f;//速度
    private float a;//加速度
    // Start is called before the first frame update
    void Start()
    {
        cf = GameObject.FindWithTag("MainCamera").GetComponent<CameraFlw>();
        gc = GameObject.Find("GameController").GetComponent<GameController>();
        // The acceleration scales with the drop distance: from y 3.26 the gap is 5.76, which gives
        // a = 6.
        a = 6f * (transform.position.y + 2.5f) / 5.76f;
        Invoke("LaterPlaySound", 0.1f);
        cf.m_Collider.enabled = false;
    }

    // Update is called once per frame
    void Update()
    {     //加速度
        v += a * Time.deltaTime;      
   
        if(transform.position.y > -2.5f)
        {
            transform.Translate((-Vector2.up) * v * Time.deltaTime);
        }
        //匀速部分已经完成,此处为检测匀速部分，但是当前帧数还不够完成
        if ((transform.position.y - (v * Time.deltaTime)) < -2.5f)
        {
            //就让它直接到达匀速运动阶段
            transform.position = new Vector2(0, -2.5f);
        }
        // The handoff runs only once, because the egg destroys itself in the same frame.
        if (transform.position.y <= -2.5f)
        {
            cf.Reset();
            gc.StopAudioSound(4);
            gc.CreatePlayer(transform.position);
            gc.RemoveAllSky();
            Destroy(this.gameObject);
        }
    }

    private void LaterPlaySound()
    {
        gc.PlayAudioSound(4);
    }
}
