/*
 * A spinning ring of tagged colliders that lets the ball pass through the segment whose tag
 * matches its colour. Update turns it and runs the removal check, which does nothing until
 * PlayerTrans and Gc have been set.
 */
using UnityEngine;

public class Circle : MonoBehaviour
{
    public float rotSpeed = 115f;
    private float clearCheckTime = 0;

    [SerializeField]
    private Collider2D[] colliders;
    public Collider2D[] Colliders { get => colliders; }

    //for clear 
    public Transform PlayerTrans { set => playerTrans = value; }
    private Transform playerTrans;
    public GameController Gc { set => gc = value; }
    private GameController gc;

    // Update is called once per frame
    void Update()
    {
        transform.Rotate(Vector3.forward * Time.deltaTime * rotSpeed);
        Clear();
    }

    public void SetCollider2D(string color)
    {
        // The matching tag is disabled and every other collider is re-enabled, so a call with a
        // new colour fully replaces the previous state.
        for (int i = 0; i < colliders.Length; i++)
        {
            if (colliders[i].tag == color)
            {
                colliders[i].enabled = false;
            }
            else
            {
                colliders[i].enabled = true;
            }
        }
    }

    //clear circle
    private void Clear()
    {
        if(playerTrans == null)
        {
            return;
        }

        clearCheckTime += Time.deltaTime;    

        // After 5s of checks, the ring goes once it sits more than 20 units below the ball, for
        // example a ring at y 3 with the ball above 23; it leaves the controller's list before it
        // is destroyed.
        if(clearCheckTime > 5f)
        {
            if (transform.position.y + 20f < playerTrans.position.y)
            {
                gc.RemoveCircle(this);
                Destroy(this.gameObject);
            }
        }
    }
}
