/*
 * Runs one play session. It spawns circles upward ahead of the player, with reward props and
 * mode-dependent extra props between them, stacks sky tiles as the player climbs, counts down in
 * time mode and keeps score. Start calls Ini to look up the camera, audio and player before
 * SetGameMode reads the mode from the "GameMode" object. GameOver saves the best score, and a
 * delayed coroutine then clears circles and props. RePlay followed by CreatePlayer starts the next
 * run and points circles, bombs and the camera at the new player. Circle colliders follow the
 * player's colour through both the prefab and every created circle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameController : MonoBehaviour
{
    [SerializeField]
    private GameObject circlePrefab;
    [SerializeField]
    private GameObject circlePrefabInTeachMode;
    [SerializeField]
    private GameObject changePropPrefab;
    [SerializeField]
    private GameObject rewardPropPrefab;
    [SerializeField]
    private GameObject skyPrefab;
    [SerializeField]
    private GameObject playerPrefab;
    [SerializeField]
    private GameObject effPrefab;
    [SerializeField]
    private GameObject timePropPrefab;
    [SerializeField]
    private GameObject sandyPropPrefab;
    [SerializeField]
    private GameObject doublePropPrefab;
    [SerializeField]
    private GameObject shieldPropPrefab;
    [SerializeField]
    private GameObject bombPropPrefab;
    /// <summary>
    /// Holds circles in spawn order. The last entry sets the height of the next spawn.
    /// </summary>
    private List<Circle> circleHasCreated;
    private List<GameObject> skys;
    /// <summary>
    /// Bombs whose playerTrans is pointed at each new player. The list is cleared at game over.
    /// </summary>
    public List<BombProp> bombList;
    private PlayerController pc;
    private bool canBgMove = true;
    [SerializeField]
    private Transform pos;
    [SerializeField]
    private Transform bgStartTrans;
    [SerializeField]
    private Transform propTrans;
    [SerializeField]
    private Transform circleTrans;
    /// <summary>
    /// The player position from the last frame with a player. Spawning continues while circlePos is
    /// less than 50 units above it.
    /// </summary>
    private Vector3 circleJudgePos;
    private Vector3 bgPos;
    private Vector3 circlePos;
    /// <summary>
    /// The countdown value below which the next warning sound plays. It starts at 3.9 and steps
    /// down by one.
    /// </summary>
    private float tipTime = 3.9f;
    /// <summary>
    /// The fixed part of the vertical gap between circles. randDis adds a random 4 to 10 on top of
    /// it.
    /// </summary>
    private float interval = 10;
    /// <summary>
    /// The length of a time-mode round, restored by RePlay.
    /// </summary>
    private float timeModeTime = 30.99f;
    private float time = 30.99f;
    public bool isInDouble;
    private float createInterval;
    public float randDis;
    private bool canCreate = true;
    [SerializeField]
    private UiController uc;
    private int rewardPropNum;
    private int maxScore;
    private int circleCreateNum;
    private CameraFlw cf;
    private AudioController ac;
    private GameMode gameMode;
    // Use this for initialization
    private void Start()
    {
        Ini();
        SetGameMode();
    }

    // Update is called once per frame
    private void Update()
    {
        createInterval += Time.deltaTime;
        // Spawns while the next spawn point is within 50 units above the player and GameOver has
        // not stopped creation. The 0.5 second throttle is waived while fewer than two circles
        // exist, so a run starts with two at once.
        if (canCreate && circlePos.y - circleJudgePos.y < 50)
        {
            if (createInterval > 0.5f || circleHasCreated.Count < 2)
            {
                CreateItem();
            }
        }

        // A destroyed player also compares equal to null in Unity, so the timer and sky steps wait
        // until CreatePlayer assigns a new one.
        if (pc == null) return;

        circleJudgePos = pc.transform.position;

        // Each time the player passes the top tile's position, another tile is added 64 units
        // higher.
        if (pc.transform.position.y > bgPos.y)
        {
            CreateSky();
        }
        if (gameMode == GameMode.TIME)//限时模式下计时功能
        {
            time -= Time.deltaTime;
            uc.RefreshTime(time);
            // The warning plays as time falls below 3.9, 2.9 and 1.9. After the third warning
            // tipTime is 0.9, and the check stops.
            if (time < tipTime && tipTime > 1)
            {
                tipTime--;
                ac.PlaySound(8);
            }
            // The round ends at 0.9 rather than 0. TimeOver is called on every frame where time
            // stays at or below 0.9 and a player exists.
            if (time <= 0.9f) { pc.TimeOver(); }

        }
    }
    private void SetGameMode()
    {
        gameMode = GameObject.Find("GameMode").GetComponent<GameModeSave>().nowGameMode;
        switch (gameMode)
        {
            case GameMode.CHALLENGE:
                Debug.Log("ClassicalMode");
                break;
            case GameMode.TIME:
                uc.ShowTimer();
                Debug.Log("TimeMode");
                break;
            case GameMode.PROP:
                uc.ShowPropPnl();
                Debug.Log("PropMode");
                break;
            // Teaching mode swaps in its own circle prefab and records FirstPlay, so FirstPlayGame
            // stops redirecting here. It relies on Ini having already found pc.
            case GameMode.Teach:
                circlePrefab = circlePrefabInTeachMode;
                PlayerPrefs.SetInt("FirstPlay", 1);
                circlePrefab.GetComponent<Circle>().SetCollider2D(pc.M_Color);
                uc.ShowNewbeeTip();
                break;
            default:
                break;
        }
    }

    private void Ini()
    {
        bgPos = bgStartTrans.position;
        circlePos = pos.position;
        circleHasCreated = new List<Circle>();
        skys = new List<GameObject>();
        cf = GameObject.FindWithTag("MainCamera").GetComponent<CameraFlw>();
        ac = GameObject.Find("AudioController").GetComponent<AudioController>();
        pc = GameObject.FindWithTag("Player").GetComponent<PlayerController>();
        SetCirclePrefab();
        circleJudgePos = pc.transform.position;
    }
    private void SetCirclePrefab()
    {
        // Sets the collider colour on the prefab asset itself, so every circle instantiated
        // afterwards starts with the player's colour.
        circlePrefab.GetComponent<Circle>().SetCollider2D(pc.M_Color);
    }
    /// <summary>
    /// 游戏结束后由于事件已经订阅，游戏中的对象颜色等要改回绿
    /// </summary>
    private void ResetCirclePrefab()
    {
        circlePrefab.GetComponent<Circle>().SetCollider2D("Green");
    }

    private void SetCircleHasCreated()
    {
        foreach (Circle circle in circleHasCreated)
        {
            circle.SetCollider2D(pc.M_Color);
        }
    }
    /// <summary>
    /// Call this after the player's colour changes, so the prefab and all existing circles match
    /// the new colour.
    /// </summary>
    public void ChangeCircle()
    {
        SetCirclePrefab();
        SetCircleHasCreated();
    }

    private void CreateItem()
    {
        // The first circle goes at the start point. Each later one sits randDis + interval above
        // the last circle created.
        Vector3 tempPos = this.circlePos;
        if (circleHasCreated.Count > 0)
        {
            tempPos = circleHasCreated[circleHasCreated.Count - 1].transform.position + new Vector3(0, randDis + interval, 0);
        }
        GameObject circleClone = Instantiate(circlePrefab);
        circleCreateNum++;
        circleClone.transform.parent = circleTrans;
        circleClone.transform.position = tempPos;
        Circle circle = circleClone.GetComponent<Circle>();
        if (pc != null)
        {
            circle.PlayerTrans = pc.transform;
        }
        circle.Gc = this;
        circleHasCreated.Add(circle);
        GameObject rewardprop = Instantiate(rewardPropPrefab);
        rewardprop.transform.position = tempPos;
        rewardprop.transform.parent = propTrans;
        // randDis is rolled after this circle is placed. It sets both the gap to the next circle
        // and the height of this circle's extra prop.
        randDis = Random.Range(4f, 10f);
        // Only the first circle of a run is at the start point, so only that circle gets a
        // colour-change prop 8 units below it.
        if (tempPos == pos.position)//新手道具不计入
        {
            CreateFirstProp(tempPos);
        }
        if (gameMode == GameMode.Teach)
        {
            circlePos += new Vector3(0, randDis + interval, 0);
            createInterval = 0;
            return;
        }

        if (gameMode == GameMode.TIME)
        {
            //概率随机
            int num = Random.Range(0, 100);
            // Values 0 to 99 that are multiples of 4 give a 25% chance of a bomb; the other 75%
            // give a time prop.
            if (num % 4 == 0)
            {
                GameObject bomb = CreateProp(tempPos, bombPropPrefab);
                // The bomb gets half of randDis as disToCircle and the player to track. It is also
                // listed so a later player can be assigned to it.
                bomb.GetComponent<BombProp>().disToCircle = randDis / 2;
                if (pc != null)
                {
                    bomb.GetComponent<BombProp>().playerTrans = pc.transform;
                }
                bombList.Add(bomb.GetComponent<BombProp>());
            }
            else
            {
                CreateProp(tempPos, timePropPrefab);
            }
        }
        else if (gameMode == GameMode.CHALLENGE)
        {
            int num = Random.Range(0, 10);
            // Values 0 to 9 that are 7 or above give a 30% chance of a colour-change prop;
            // otherwise no extra prop is made.
            if (num >= 7)
            {
                CreateProp(tempPos, changePropPrefab);
            }
        }
        else if (gameMode == GameMode.PROP)
        {
            //概率随机
            int num = Random.Range(1, 101);
            // Values 1 to 100: odd numbers (50%) give nothing. Even numbers 2-10 give a bomb (5%),
            // 12-30 sandy (10%), 32-50 double (10%), 52-70 shield (10%) and 72-100 colour change
            // (15%).
            if (num % 2 == 0)
            {
                if (num <= 10)
                {
                    GameObject bomb = CreateProp(tempPos, bombPropPrefab);
                    bomb.GetComponent<BombProp>().disToCircle = randDis / 2;
                    if (pc != null)
                    {
                        bomb.GetComponent<BombProp>().playerTrans = pc.transform;
                    }
                    bombList.Add(bomb.GetComponent<BombProp>());
                }
                else if (num <= 30)
                {
                    CreateProp(tempPos, sandyPropPrefab);
                }
                else if (num <= 50)
                {
                    CreateProp(tempPos, doublePropPrefab);
                }
                else if (num <= 70)
                {
                    CreateProp(tempPos, shieldPropPrefab);
                }
                else
                {
                    CreateProp(tempPos, changePropPrefab);
                }
            }
        }
        // The next spawn point moves up by the same gap, and resetting createInterval restarts the
        // 0.5 second throttle.
        circlePos += new Vector3(0, randDis + interval, 0);
        createInterval = 0;
    }
    private GameObject CreateProp(Vector3 tempPos, GameObject prefab)
    {
        GameObject prop = Instantiate(prefab);
        // Places the prop midway between this circle and the next one, at x 0. A circle at y 20
        // with randDis 6 and interval 10 puts the prop at 28 and the next circle at 36.
        prop.transform.position = new Vector3(0, tempPos.y + (interval / 2 + randDis / 2), 0);
        prop.transform.parent = propTrans;
        return prop;
    }
    private void CreateFirstProp(Vector3 tempPos)
    {
        GameObject prop = Instantiate(changePropPrefab);
        prop.transform.position = new Vector3(0, tempPos.y - 8, 0);
        prop.transform.parent = propTrans;
    }

    public void RemoveCircle(Circle circle)
    {
        // Has no effect if the circle is not in the list.
        circleHasCreated.Remove(circle);
    }
    private void RemoveAllCircle()
    {
        int count = circleHasCreated.Count;
        // Removes and destroys index 0 each time until every circle is gone. count is read first
        // because the list shrinks during the loop.
        for (int i = 0; i < count; i++)
        {
            GameObject circleObj = circleHasCreated[0].gameObject;
            circleHasCreated.RemoveAt(0);
            Destroy(circleObj);
        }
    }

    private void CreateSky()
    {
        bgPos += new Vector3(0, 64, 0);
        GameObject skyClone = Instantiate(skyPrefab);
        skyClone.transform.position = bgPos;
        skys.Add(skyClone);
    }
    public void RemoveAllSky()
    {
        int count = skys.Count;
        for (int i = 0; i < count; i++)
        {
            GameObject skyObj = skys[0];
            skys.RemoveAt(0);
            Destroy(skyObj);
        }
        // Restores the start position so the next run stacks tiles from the bottom again.
        bgPos = bgStartTrans.position;
    }

    private void RemoveAllProp()
    {
        int count = propTrans.childCount;
        // Walks the children backwards from the last index. Destroy takes effect at the end of the
        // frame.
        for (int i = count - 1; i >= 0; i--)
        {
            Destroy(propTrans.GetChild(i).gameObject);
        }
    }
    private void DealScore(string maxStr)
    {
        // The best score only goes up. With a stored 12 and a score of 9, it shows 9 and 12 and
        // keeps 12; a score of 15 is shown and saved. On the first game the score itself is saved
        // as the best.
        if (PlayerPrefs.HasKey(maxStr))
        {
            int tempScore = PlayerPrefs.GetInt(maxStr);
            if (tempScore < rewardPropNum)
            {
                tempScore = rewardPropNum;
            }
            uc.ShowScore(rewardPropNum, tempScore);
            PlayerPrefs.SetInt(maxStr, tempScore);
        }
        else
        {
            PlayerPrefs.SetInt(maxStr, rewardPropNum);
            uc.ShowScore(rewardPropNum, rewardPropNum);
        }
    }
    public void GameOver()
    {
        // DealScore runs before LaterShowOver zeroes rewardPropNum, so the value saved is this
        // run's score.
        canCreate = false;
        circleCreateNum = 0;
        switch (gameMode)
        {
            case GameMode.CHALLENGE:
                DealScore("MaxScore");
                break;
            case GameMode.TIME:
                DealScore("MaxScoreTime");
                StopAudioSound(5);
                break;
            case GameMode.PROP:
                if (isInDouble) { uc.DoubleTwinkle(true); }
                DealScore("MaxScoreProp");
                break;
            // Teaching mode shows the score but saves no best.
            case GameMode.Teach:
                uc.ShowScore(rewardPropNum, rewardPropNum);
                break;
            default:
                break;
        }
        cf.Gameover();
        ac.GameOver();
        bombList.Clear();
        // Clean-up waits 0.5 seconds, so the shake and the game-over screen start before circles
        // and props disappear.
        StartCoroutine(LaterShowOver());
    }

    public void RePlay(Vector3 pos)
    {
        canCreate = true;
        ResetCirclePrefab();
        ac.PlaySound(3);
        GameObject effClone = Instantiate(effPrefab);
        effClone.transform.position = new Vector3(0, pos.y, 0);
        // Resets circlePos so new circles begin at pos again. The camera follows the effect clone
        // rather than a player until CreatePlayer runs.
        circlePos = this.pos.position;
        circleJudgePos = effClone.transform.position;
        cf.SetTrans(effClone.transform);
        cf.m_GameOver = false;
        if (gameMode == GameMode.TIME)
        {
            tipTime = 3.9f;
            time = timeModeTime;
            uc.RefreshTime(time);
        }

    }

    public void CreatePlayer(Vector3 pos)
    {
        // Lifts the audio game-over gate so clips 0 to 2 play again.
        ac.GameContinue();
        GameObject playerClone = Instantiate(playerPrefab);
        playerClone.transform.position = pos;
        // A Player-tagged transform makes the camera restart its height ratchet at 10.
        cf.SetTrans(playerClone.transform);
        pc = playerClone.GetComponent<PlayerController>();
        foreach (Circle circle in circleHasCreated)
        {
            circle.PlayerTrans = playerClone.transform;
        }
        AppointPlayer(playerClone.transform);
    }
    public void AppointPlayer(Transform trans)
    {
        foreach (BombProp item in bombList)
        {
            item.playerTrans = trans;
        }
    }

    public void GetRewardProp()
    {
        PlayAudioSound(1);
        int num = 1;
        if (isInDouble)
        {
            num++;
        }
        // Adds one point, or two while isInDouble is true.
        rewardPropNum += num;
        uc.RewardPropNumRefresh(rewardPropNum);
    }
    //播放音效算法
    public void PlayAudioSound(int num)
    {
        ac.PlaySound(num);
    }
    //停止音效算法
    public void StopAudioSound(int num)
    {
        ac.StopAudioSound(num);
    }
    public AudioSource GetAudioSource(int num)
    {
        return ac.GetAudioSource(num);
    }
    private void JudgeIsFirstPlay()
    {
        if (PlayerPrefs.HasKey("HavePlayed")) return;
        PlayerPrefs.SetInt("HavePlayed", 1);
        uc.ShowNewbeeTip();
    }
    /// <summary>
    /// 增加时间算法
    /// </summary>
    public void AddTime(float times)
    {
        // Adds seconds to the countdown. tipTime is left as it is, so warnings already played do
        // not repeat.
        time += times;
        uc.RefreshTime(time);
    }
    private IEnumerator LaterShowOver()
    {
        yield return new WaitForSeconds(0.5f);
        uc.ShowGameOver();
        RemoveAllCircle();
        RemoveAllProp();
        rewardPropNum = 0;
        uc.RewardPropNumRefresh(rewardPropNum);
    }
}
