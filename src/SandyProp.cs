/*
 * A pickup that makes the ball invisible through GetSandyProp on touch.
 */
using UnityEngine;

public class SandyProp : MonoBehaviour
{
    private void OnTriggerStay2D(Collider2D c)
    {
        if (c.tag == "Player")
        {
            c.GetComponent<PlayerController>().GetSandyProp();
            Destroy(this.gameObject);
        }
    }
}
