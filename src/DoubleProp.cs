/*
 * A pickup that starts the ball's double period through GetDoubleProp on touch.
 */
using UnityEngine;

public class DoubleProp : MonoBehaviour
{
    private void OnTriggerStay2D(Collider2D c)
    {
        if(c.tag == "Player")
        {
            c.GetComponent<PlayerController>().GetDoubleProp();
            Destroy(this.gameObject);
        }
    }
}
