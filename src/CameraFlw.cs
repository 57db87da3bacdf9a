/*
 * Makes the camera follow the player upward only, keeping the highest target height reached so
 * far. It eases toward any other followed transform, such as the replay effect. Gameover stops
 * following and shakes the camera, and m_GameOver lets following resume.
 */
using System.Collections;
using UnityEngine;

public class CameraFlw : MonoBehaviour
{
    private Transform playerTrans;
    private float smoothing = 5;
    private float yoff = 5;
    private Vector3 originalPos;
    private bool gameOver;
    private float yMin;
    public Collider2D m_Collider;
    public bool m_GameOver
    {
        set
        {
            gameOver = value;
        }
    }
    void Start()
    {
        originalPos = transform.position;
        yMin = 10;
        playerTrans = GameObject.FindWithTag("Player").transform;
    }
    void LateUpdate()
    {
        if (gameOver) return;
        if (playerTrans.tag == "Player")
        {
            // yMin only ever rises. A player at y 12 gives 17, and falling back to y 8 keeps 17,
            // so the camera never moves down.
            if (playerTrans.position.y + yoff > yMin)
            {
                yMin = playerTrans.position.y + yoff;
            }
            Follow();
        }
        else
        {
            // Clamp with a minimum of 10 and the value itself as maximum works out to max(y, 10),
            // so the camera stays at 10 or higher. This lerp runs ten times faster than Follow.
            transform.position = Vector3.Lerp(transform.position, new Vector3(0, Mathf.Clamp(playerTrans.position.y, 10, playerTrans.position.y), -10), 10 * smoothing * Time.deltaTime);
        }
    }

    private void Follow()
    {
        transform.position = Vector3.Lerp(transform.position, new Vector3(0, yMin, -10), smoothing * Time.deltaTime);
    }

    public void Gameover()
    {
        gameOver = true;
        StartCoroutine(Shaking());
    }

    public void SetTrans(Transform trans)
    {
        playerTrans = trans;
        // A new player restarts the height ratchet from 10.
        if (trans.tag == "Player")
        {
            yMin = 10;
        }
    }

    public void Reset()
    {
        transform.position = originalPos;
        m_Collider.enabled = true;
    }

    public void Shake()
    {
        StartCoroutine(Shaking());
    }

    /// <summary>
    /// Adds a random offset of up to 0.1 units every frame for 0.8 seconds. The offsets pile up and
    /// are not undone.
    /// </summary>
    private IEnumerator Shaking()
    {
        float time = 0;
        while (true)
        {
            time += Time.deltaTime;
            if (time >= 0.8f) { break; }
            Vector2 v = Random.insideUnitCircle * 0.1f;
            transform.position += new Vector3(v.x, v.y, 0);
            yield return null;
        }
    }
}
