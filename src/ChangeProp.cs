/*
 * A pickup that steps through four colour indices and, once the ball touches it, flies to the ball
 * and hands over its current index. Start picks a random index. While idle, Update lets the child
 * animator alternate between a wait state and a ripple state, and the colour steps forward once
 * per ripple. OnTriggerStay2D switches it to absorbing, after which Update only moves it and
 * finishes the handoff.
 */
using UnityEngine;

public class ChangeProp : MonoBehaviour
{
    private float moveSpeed = 4f;
    private GameController gc;

    private Animator ani;
    private Animator m_Ani;

    //waitting for absorbing
    [SerializeField]
    private int arryNum;

    //for  absorbing action
    private float absorbTime;
    private float waitTime;
    private float colorTime;

    //for waitting state
    private bool inWaiting = true;
    private bool inAbsorbing = false;
    private Transform tar;
    // Start is called before the first frame update
    void Start()
    {
        gc = GameObject.Find("GameController").GetComponent<GameController>();
        // The integer Random.Range excludes its upper bound, so this gives 0 to 3, the same range
        // ChangeColor wraps within and PlayerController's four-entry colors array indexes.
        arryNum = Random.Range(0, 4);
        m_Ani = GetComponent<Animator>();
        ani = transform.GetChild(0).GetComponent<Animator>();
        m_Ani.SetInteger("ColorInt", arryNum);
    }

    // Update is called once per frame
    void Update()
    {
        if(!inAbsorbing)
        ChangeType();
        else
        {
            // If the ball has been destroyed before the handoff, Unity's null check catches it and
            // the pickup removes itself without giving a colour.
            if(tar == null)
            {
                Destroy(this.gameObject);
                return;
            }
            //is in absorbing state
            absorbTime += Time.deltaTime;
            // Lerp by 4*deltaTime closes only part of the remaining gap each frame, for example
            // about 6.7% at 60 fps, so the pickup eases in; the 0.4s timer, not arrival, ends the
            // flight.
            transform.position = Vector2.Lerp(transform.position, tar.position + new Vector3(0, 0.7f), Time.deltaTime * moveSpeed);
            if(absorbTime > 0.4f)
            {
                tar.GetComponent<PlayerController>().ChangeMyColor(arryNum);
                Destroy(this.gameObject);
            }
        }
    }
    private void ChangeType()
    {
        // normalizedTime reaching 1 means the child's current clip has played through once, and
        // each such moment flips between wait and ripple.
        if (ani.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f)
        {
            if (inWaiting)
            {
                ChangeRipple();
            }
            else
            {
                ChangeWait();
            }
        }

        // colorTime climbs from 0 and stops at 1. ChangeRipple resets it to 0, and ChangeColor
        // jumps it to 1, so there is one colour step per ripple, plus one just after spawn because
        // the field starts at 0, unless a single frame carries it past 0.5.
        if (colorTime >= 0f && colorTime < 1f)
        {
            colorTime += Time.deltaTime;
        }
        if (colorTime >= 0.25f && colorTime <= 0.5f)
        {
            ChangeColor();
        }
    }
    private void ChangeRipple()
    {
        colorTime = 0f;
        ani.SetBool("Wait", false);
        inWaiting = false;
    }

    private void ChangeWait()
    {
        ani.SetBool("Wait", true);
        inWaiting = true;
    }

    private void ChangeColor()
    {
        arryNum++;
        if (arryNum > 3)
            arryNum = 0;
        colorTime = 1f;
        m_Ani.SetInteger("ColorInt", arryNum);
    }

    private void OnTriggerStay2D(Collider2D c)
    {
        if(c.tag == "Player" && !inAbsorbing)
        {
            // Turning off the collider and setting inAbsorbing keep the repeated Stay callbacks
            // from restarting the absorb.
            GetComponent<Collider2D>().enabled = false;
            gc.PlayAudioSound(9);
            inAbsorbing = true;
            tar = c.transform;
            m_Ani.SetBool("InAbsorbing", true);
        }
    }


}
