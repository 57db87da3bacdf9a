/*
 * A pickup that adds a bonus, fixed at spawn, to the timer through AddTime when the ball touches
 * it.
 */
using UnityEngine;

public class TimeProp : MonoBehaviour
{

    [SerializeField]
    private float m_Time;

    private GameController gc;

    // Start is called before the first frame update
    void Start()
    {
        gc = GameObject.Find("GameController").GetComponent<GameController>();
        // The float Random.Range includes both ends, so the bonus lies in [3, 6.1].
        m_Time = Random.Range(3f, 6.1f);
    }

    private void OnTriggerStay2D(Collider2D c)
    {
        if (c.tag == "Player")
        {
            gc.AddTime(m_Time);
            gc.PlayAudioSound(9);
            Destroy(this.gameObject);
        }
    }
}
