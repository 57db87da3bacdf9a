/*
 * A pickup that gives the ball a shield through GetShieldProp on touch.
 */
using UnityEngine;

public class ShieldProp : MonoBehaviour
{
    private void OnTriggerStay2D(Collider2D c)
    {
        if(c.tag == "Player")
        {
            c.GetComponent<PlayerController>().GetShieldProp();
            Destroy(this.gameObject);
        }
    }
}
