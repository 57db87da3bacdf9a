using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Bomb arms when the ball comes within disToCircle + 5, then counts down. It hits the ball only on
/// close contact.
/// </summary>
public class BombProp : MonoBehaviour
{
    public Transform playerTrans;

    private float dis;
    public float disToCircle;
    private bool isBomb = false;

    private Animator ani;

    private float circleRadius = 5f;
    private GameController gc;

    /// <summary>
    /// 10 means "not armed"; the arming check compares with exactly 10f.
    /// </summary>
    [SerializeField]
    //don't modify
    private float bombTime = 10f;
    private int bombInt = 4;
    // Start is called before the first frame update
    void Start()
    {
        gc = GameObject.Find("GameController").GetComponent<GameController>();
        ani = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        // Stages after arming at 3.5: 2.5 gives 3, 1.5 gives 2, 0.5 gives 1, 0 explodes. The
        // lowest threshold is tested first, so a long frame jumps straight to the later stage.
        if(bombTime <= 3.5f)
        {
            bombTime -= Time.deltaTime;
            if(bombTime <= 0f && bombInt > 0)
            {
                //do bomb close
                gc.PlayAudioSound(6);
                bombInt = 0;
                ani.SetInteger("BombInt", bombInt);
                Destroy(this.gameObject, 0.8f);
                // The bomb leaves the list at once but lives 0.8s more for its animation. A timed
                // explosion never hurts the ball, and isBomb keeps it from going off again at a
                // touch.
                isBomb = true;
                gc.bombList.Remove(this);
            }
            else if(bombTime <= 0.5f && bombInt > 1)
            {
                //heart beat again
                gc.PlayAudioSound(7);
                bombInt = 1;
                ani.SetInteger("BombInt", bombInt);
            }
            else if(bombTime <= 1.5f && bombInt > 2)
            {
                //heart beat again
                gc.PlayAudioSound(7);
                bombInt = 2;
                ani.SetInteger("BombInt", bombInt);
            }
            else if(bombTime <= 2.5f && bombInt > 3)
            {
                //heart beat start
                bombInt = 3;
                gc.PlayAudioSound(7);
                ani.SetInteger("BombInt", bombInt);
            }
        }

        if (playerTrans == null)
            return;

        dis = Vector2.Distance(playerTrans.position, transform.position);

        if (dis < disToCircle + circleRadius && bombTime == 10f)
        {
            bombTime = 3.5f;
        }

        if (dis < disToCircle && !isBomb)
        {
            if(bombInt != 0)
            {
                bombInt = 0;
                ani.SetInteger("BombInt", bombInt);
            }
            //sound
            gc.PlayAudioSound(6);
            // isBomb makes the bomb go off only once.
            isBomb = true;
            PlayerController pc = playerTrans.GetComponent<PlayerController>();
            Destroy(this.gameObject, 0.8f);
            gc.bombList.Remove(this);
            if (pc.BeBomb())
            {
                // Game over waits 0.35s so the explosion is seen first.
                Invoke("LaterOver", 0.35f);
            }
        }
    }

    private void LaterOver()
    {
        playerTrans.GetComponent<PlayerController>().PlayerOver();
    }
}
