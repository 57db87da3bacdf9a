/*
 * Drives the ball. A tap or click away from the UI sets an upward speed, and a collision, the
 * border or a timeout runs the death path. It also holds the pickup state: the colour index, a
 * one-hit shield, a 15s double period that blinks the score panel, and a 10s invisibility that
 * makes the collider a trigger and ignores bombs. Update counts the timers down, and two
 * coroutines flicker the sprite, one after a shield hit and one in the last 3s of invisibility.
 * canControl also acts as the alive flag that stops the death path from running twice.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class PlayerController : MonoBehaviour
{
    private float vSpeed;
    [SerializeField]
    private string m_Color;
    public string M_Color { get => m_Color; }

    private Rigidbody2D rbody2d;
    private Animator ani;
    private GameController gc;
    private UiController uc;
    private CameraFlw cf;

    private SpriteRenderer m_SpriteRenderer;
    /// <summary>
    /// Indexed by colorInt 0 to 3. The animator's colorInt uses the same index, and the value 4 is
    /// used there only for the invisible look.
    /// </summary>
    private string[] colors = new string[] { "Green", "Red", "Yellow", "Blue" };
    private int colorInt = 1;
    private bool canControl = true;

    private bool haveShield = false;
    private bool inInvisible = false;
    private bool isInvisibleTwinkle = false;

    private bool isDoubleTwinkle = false;
    /// <summary>
    /// doubleTimes counts the double period down. doubleTimeToken is the next threshold, lowered by
    /// doubleInterval each time it is crossed, so the score panel toggles every 0.3s.
    /// </summary>
    private float doubleTimes = 0f;
    private float doubleInterval = 0.3f;
    private float doubleTimeToken = 0;

    /// <summary>
    /// Counts down from 10 after GetSandyProp. At 3s or less the flicker coroutine starts, and that
    /// coroutine is what ends invisibility.
    /// </summary>
    private float invisibleTimes = 0f;

    // Start is called before the first frame update
    void Start()
    {
        Initialize();
    }

    // Update is called once per frame
    void Update()
    {
        Control();
        AniControl();

        //是否在双倍时间
        if (doubleTimes > 0f && canControl)
        {
            // The timer pauses while the ball has no control, such as during a shield's grace
            // window or after death.
            doubleTimes -= Time.deltaTime;

            // Example: a pickup sets 15 and a token of 14.7. When the time drops below 14.7 the
            // panel toggles and the token moves to 14.4. The first toggle hides the panel, because
            // isDoubleTwinkle starts false.
            if (doubleTimes < doubleTimeToken && doubleTimes > 0f)
            {
                doubleTimeToken -= doubleInterval;
                //DoubleTimer闪烁 & 设置正负
                uc.DoubleTwinkle(isDoubleTwinkle);
                isDoubleTwinkle = !isDoubleTwinkle;
            }

            // At the end the panel is forced visible whatever the toggle phase, and the controller
            // leaves double mode.
            if(doubleTimes <= 0f)
            {
                doubleTimes = 0f;
                uc.DoubleTwinkle(true);
                gc.isInDouble = false;
            }
        }

        //是否获得了隐身
        if(invisibleTimes > 0f)
        {
            invisibleTimes -= Time.deltaTime;

            // isInvisibleTwinkle lets only one coroutine start. GetSandyProp clears it so the
            // cycle can start again.
            if (invisibleTimes <= 3f && !isInvisibleTwinkle)
            {
                isInvisibleTwinkle = true;
                //开启一个协程，用于让角色最后三秒闪烁
                StartCoroutine(InvisibleTwinkle());
            }
        }
    }

    private void Initialize()
    {
        m_SpriteRenderer = GetComponent<SpriteRenderer>();
        colorInt = 1;  //Circle[1] is the firstColor
        m_Color = colors[colorInt];  
        cf = Camera.main.GetComponent<CameraFlw>();
        gc = GameObject.Find("GameController").GetComponent<GameController>();
        uc = GameObject.Find("Canvas").GetComponent<UiController>();
        // This is added to any upward speed on each tap, and the sum is capped at 12.
        vSpeed = 9f;
        rbody2d = GetComponent<Rigidbody2D>();
        ani = GetComponent<Animator>();
    }
    private void Control()
    {
        if(Input.GetMouseButtonDown(0) || 
            (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began))
        {
            if (canControl)
            {
                // A touch needs its finger id for the UI hit test, while a click uses the default
                // pointer; a tap on UI moves nothing.
                bool overUi = Input.touchCount > 0
                    ? EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId)
                    : EventSystem.current.IsPointerOverGameObject();
                if (overUi)
                {
                    return;
                }
                gc.PlayAudioSound(0);
                // Only upward speed carries over. Falling at -5 gives 0 + 9 = 9, while rising at 5
                // gives 14, which is then clamped to 12.
                float tempSpeed = Mathf.Clamp(rbody2d.velocity.y, 0f, rbody2d.velocity.y) + vSpeed;
                tempSpeed = Mathf.Clamp(tempSpeed, tempSpeed, 12f);
                rbody2d.velocity = new Vector2(0f, tempSpeed);
            }
        }
    }

    private void AniControl()
    {
        ani.SetFloat("vSpeed", rbody2d.velocity.y);
    }

    private void SetColor()
    {
        ani.SetInteger("colorInt", colorInt);
    }

    public void ChangeMyColor(int colorNum)
    {
        // While invisible, the colour is only stored. InvisibleTwinkle applies it when
        // invisibility ends.
        if(inInvisible)
        {
            colorInt = colorNum;
            return;
        }
        // The colour name, the animator and the rings are updated together, with m_Color set
        // before ChangeCircle is called.
        colorInt = colorNum;
        m_Color = colors[colorInt];
        SetColor();
        gc.ChangeCircle();
    }

    private void OnCollisionEnter2D(Collision2D c)
    {
        // Any collision with an object on layer 8 ends the run, or uses up the shield.
        if (c.collider.gameObject.layer == 8)
        {
            PlayerOver();
        }
    }

    private void OnTriggerEnter2D(Collider2D c)
    {
        if (c.tag == "Border")
        {
            PlayerOver();
        }
    }

    /// <summary>
    /// A false canControl means the ball is already dead or in the shield's grace window, so
    /// repeated hits are ignored.
    /// </summary>
    public void PlayerOver()
    {
        if (!canControl)
            return;

        // The ball first starts to drop and loses its collider and control; if there is a shield,
        // this becomes a grace state instead of a death.
        rbody2d.velocity = new Vector2(0f, -2f);
        GetComponent<Collider2D>().enabled = false;
        canControl = false;

        //有护盾
        if (haveShield)
        {
            cf.Shake();
            // The collider comes back as a trigger, so solid contacts no longer stop the ball
            // while ShieldTwinkle runs and returns control.
            GetComponent<Collider2D>().enabled = true;
            GetComponent<Collider2D>().isTrigger = true;
            //护盾消失
            transform.GetChild(0).gameObject.SetActive(false);
            StartCoroutine(ShieldTwinkle());
            haveShield = false;
            return;
        }

        // Removing the collider at once stops further contacts during the 0.5s before the object
        // goes.
        Destroy(GetComponent<Collider2D>());
        Destroy(this.gameObject, 0.5f);
        gc.PlayAudioSound(2);

        gc.GameOver();
    }

    /// <summary>
    /// Uses the same death path as PlayerOver, but with a faster drop and no shield check.
    /// </summary>
    public void TimeOver()
    {
        if (!canControl)
            return;

        canControl = false;
        rbody2d.velocity = new Vector2(0f, -3f);
        Destroy(GetComponent<Collider2D>());
        Destroy(this.gameObject, 0.5f);
        gc.PlayAudioSound(2);

        gc.GameOver();
    }

    public void GetDoubleProp()
    {
        // Each pickup restarts the full 15s rather than adding to it. The token sits 0.3s below,
        // so the first blink comes after 0.3s.
        doubleTimes = 15f;
        doubleTimeToken = doubleTimes - doubleInterval;
        gc.isInDouble = true;
        gc.PlayAudioSound(9);
    }

    public void GetShieldProp()
    {
        gc.PlayAudioSound(9);
        // The sound still plays for a second shield, but shields do not stack.
        if (haveShield) return;
        haveShield = true;
        transform.GetChild(0).gameObject.SetActive(true);
    }

    public void GetSandyProp()
    {
        gc.PlayAudioSound(9);
        gc.PlayAudioSound(10);
        if (!gc.GetAudioSource(5).isPlaying)
            gc.PlayAudioSound(5);
        ani.SetInteger("colorInt", 4);
        inInvisible = true;
        // The trigger collider lets the ball pass through solid objects for the 10s.
        GetComponent<Collider2D>().isTrigger = true;
        invisibleTimes = 10f;
        // A pickup during the final flicker clears the flag, so the running InvisibleTwinkle
        // breaks. The sprite is shown again and the 10s starts over.
        if (isInvisibleTwinkle)
        {
            isInvisibleTwinkle = false;
            m_SpriteRenderer.enabled = true;
        }
    }

    public bool BeBomb()
    {
        // Returns true only when the bomb should kill. Invisibility ignores the bomb, and a shield
        // is used up instead.
        if (inInvisible) return false;

        if (haveShield)
        {
            haveShield = false;
            transform.GetChild(0).gameObject.SetActive(false);
            return false;
        }

        return true;
    }

    private IEnumerator ShieldTwinkle()
    {
        float times = 0f;
        bool isShow = true;
        float time = 0f;
        bool controlBack = false;
        // The sprite toggles about every 0.1s for 2s, with time measured after each end-of-frame
        // wait.
        while (time < 2f)
        {
            times += Time.deltaTime;
            if (times > 0.1f)
            {
                isShow = !isShow;
                m_SpriteRenderer.enabled = isShow;
                times = 0f;
            }
            // Control comes back once, after 0.3s, while the flicker keeps going until 2s; a death
            // after that keeps it lost.
            if(time > 0.3f && !controlBack)
            {
                canControl = true;
                controlBack = true;
            }

            yield return new WaitForEndOfFrame();
            time += Time.deltaTime;
        }

        // The sprite always ends shown, whichever phase the toggle stopped in.
        m_SpriteRenderer.enabled = true;

        // The collider stays a trigger if invisibility began meanwhile; it is gone if the ball
        // died.
        if(!inInvisible && GetComponent<Collider2D>() != null)
        GetComponent<Collider2D>().isTrigger = false;
    }

    /// <summary>
    /// Runs the same flicker for 3s. It breaks early if GetSandyProp cleared isInvisibleTwinkle,
    /// and only a run that completes restores the normal state.
    /// </summary>
    private IEnumerator InvisibleTwinkle()
    {
        bool isShow = true;
        float times = 0f;
        float time = 0f;

        //3s in invisible ,then recover again
        while (time < 3f)
        {
            if(!isInvisibleTwinkle)
                break;

            times += Time.deltaTime;
            if (times > 0.1f)
            {
                isShow = !isShow;
                m_SpriteRenderer.enabled = isShow;
                times = 0f;
            }
            yield return new WaitForEndOfFrame();
            time += Time.deltaTime;
        }

        //check isinvisible
        if (isInvisibleTwinkle)
        {
            //recover
            isShow = true;
            gc.StopAudioSound(5);
            m_SpriteRenderer.enabled = isShow;
            // Undoes what GetSandyProp changed. inInvisible is cleared before ChangeMyColor, so
            // the stored colorInt is applied instead of only saved.
            GetComponent<Collider2D>().isTrigger = false;
            invisibleTimes = 0f;
            isInvisibleTwinkle = false;
            inInvisible = false;
            ChangeMyColor(colorInt); //inInvisible will skip this code, so I use to rerun Code
        }
    }

}
