// The example host's scenes and prefabs, built in code in place of Unity's scene files.
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public partial class Host
{
    private GameObject circle, circleTeach, star, changeProp, timeProp, sandyProp, doubleProp, shieldProp, bombProp, sky, player, eff;

    /// <summary>Scene 0: the menu.</summary>
    private void Menu()
    {
        scene = 0;
        buttons.Clear();
        GameModeSave gms = Obj("GameMode").AddComponent<GameModeSave>();
        AudioController ac = Audio();
        Obj("EventSystem").AddComponent<EventSystem>();
        Obj("ReturnKeyToExit").AddComponent<ReturnKeyToExit>();
        Obj("Share").AddComponent<Share>();

        GameObject splash = Obj("Splash");
        AudioSource music = Obj("Music", splash).AddComponent<AudioSource>();
        GameObject logoPnl = Hidden(Obj("LogoPnl", splash));
        logoPnl.AddComponent<StartClick>();
        Set(splash.AddComponent<FirstPlayGame>(), ("gms", gms), ("audio", music), ("tormetoLogo", Obj("Logo", logoPnl).AddComponent<Image>()));

        GameObject canvas = Obj("Canvas");
        Btn btn = canvas.AddComponent<Btn>();
        foreach (var (name, text, click) in new (string, string, System.Action)[] {
            ("ClassicBtn", "Classic", btn.ClassicalMode), ("TimeBtn", "Time", btn.TimeMode), ("PropBtn", "Prop", btn.PropMode) })
        {
            GameObject mode = Button(name, canvas, click);
            Set(mode.AddComponent<ButtonPress>(), ("m_Text", Label(name.Replace("Btn", "Txt"), mode, text)));
        }
        GameObject rankBtn = Button("RankBtn", canvas, btn.ShowRankingList);
        rankBtn.AddComponent<Animator>();
        GameObject rank = Hidden(Obj("Rank", canvas));
        rank.AddComponent<Animator>();
        GameObject rankPnl = Hidden(Obj("RankPnl", canvas));
        Label("PropBestTxt", rankPnl);
        Label("TimeBestTxt", rankPnl);
        Label("ClassicBestTxt", rankPnl);
        Button("CloseRankBtn", rankPnl, btn.CloseRankingList);
        Set(btn, ("gms", gms), ("rank", rank), ("rankPnl", rankPnl), ("rankBtn", rankBtn), ("ac", ac));
        Button("ShareBtn", canvas, btn.ShareImg2);
        Button("QuitBtn", canvas, btn.QuitGame);

        GameObject playerImg = Obj("PlayerImg", canvas);
        Sprite[] pictures = Sprites("player", 6);
        playerImg.AddComponent<Image>().sprite = pictures[0];
        PlayerImgBtn pib = Set(playerImg.AddComponent<PlayerImgBtn>(), ("images", pictures), ("ac", ac));
        buttons["PlayerImg"] = (playerImg, pib.RandomImage);

        GameObject describe = Obj("PropDescribePnl", canvas);
        PropDescribeBtn pdb = describe.AddComponent<PropDescribeBtn>();
        pdb.m_Image = Obj("PropImg", describe).AddComponent<Image>();
        pdb.m_DescribeTxt = Label("DescribeTxt", describe);
        pdb.leftBtn = Hidden(Button("LeftBtn", describe, pdb.OnBtnLeft));
        pdb.rightBtn = Button("RightBtn", describe, pdb.OnBtnRight);
        Button("CloseDescribeBtn", describe, pdb.CloseThisPnl);
        Set(pdb, ("m_PropSp", Sprites("prop", 4)), ("ac", ac));
    }

    /// <summary>Scene 1: the game.</summary>
    private void Game()
    {
        scene = 1;
        buttons.Clear();
        AudioController ac = Audio();
        Obj("EventSystem").AddComponent<EventSystem>();
        Obj("Share").AddComponent<Share>();

        GameObject cam = Obj("Main Camera", null, 0, 10, "MainCamera");
        cam.transform.position = new Vector3(0, 10, -10);
        cam.AddComponent<Camera>().orthographicSize = 16;
        GameObject border = Obj("Border", cam, 0, -14, "Border");
        EdgeCollider2D edge = border.AddComponent<EdgeCollider2D>();
        edge.points = new[] { new Vector2(-10, 0), new Vector2(10, 0) };
        edge.isTrigger = true;
        cam.AddComponent<CameraFlw>().m_Collider = edge;
        Ball(Obj("Player"));

        GameObject canvas = Obj("Canvas");
        UiController uc = canvas.AddComponent<UiController>();
        GameObject overPnl = Hidden(Obj("OverPnl", canvas, 540, 960));
        Sprite normalBg = new Sprite("normalBg");
        Obj("Bg", overPnl).AddComponent<Image>().sprite = normalBg;
        GameObject OverBtn(string name, float y, System.Func<Btn, System.Action> click)
        {
            GameObject go = Button(name, overPnl, null, 0, y);
            buttons[name] = (go, click(Set(go.AddComponent<Btn>(), ("ac", ac), ("uc", uc))));
            return go;
        }
        OverBtn("MenuBtn", -100, b => b.BackToMenu);
        OverBtn("AgainBtn", -260, b => b.AgainGame).AddComponent<Image>();
        GameObject overScore = Obj("OverScore", overPnl);
        OverBtn("ShareBtn", -400, b => b.ShareImg1);
        GameObject scorePnl = Obj("ScorePnl", canvas);
        GameObject timeImg = Hidden(Obj("TimeImg", canvas));
        Set(uc, ("overPnl", overPnl), ("timeImg", timeImg), ("scorePnl", scorePnl), ("propPnl", Hidden(Obj("PropPnl", canvas))),
            ("rewardPropTxt", Label("ScoreTxt", scorePnl, "0")), ("nowTxt", Label("NowTxt", overScore)), ("maxTxt", Label("MaxTxt", overScore)),
            ("tipTxt", Hidden(Label("TipTxt", canvas, "Tap to jump").gameObject).GetComponent<Text>()), ("timeTxt", Label("TimeTxt", timeImg)),
            ("teachBg", new Sprite("teachBg")), ("normalBg", normalBg), ("scoreAnimator", scorePnl.AddComponent<Animator>()));

        GameObject bgStart = Obj("BgStart");
        bgStart.AddComponent<SpriteRenderer>();
        Set(Obj("GameController").AddComponent<GameController>(), ("circlePrefab", circle), ("circlePrefabInTeachMode", circleTeach),
            ("changePropPrefab", changeProp), ("rewardPropPrefab", star), ("skyPrefab", sky), ("playerPrefab", player), ("effPrefab", eff),
            ("timePropPrefab", timeProp), ("sandyPropPrefab", sandyProp), ("doublePropPrefab", doubleProp), ("shieldPropPrefab", shieldProp),
            ("bombPropPrefab", bombProp), ("pos", Obj("CirclePos", null, 0, 10).transform), ("bgStartTrans", bgStart.transform),
            ("propTrans", Obj("Props").transform), ("circleTrans", Obj("Circles").transform), ("uc", uc), ("randDis", 6f));
    }

    private static GameObject Ball(GameObject go)
    {
        go.tag = "Player";
        go.transform.position = new Vector3(0, -2.5f);
        Set(go.AddComponent<PlayerController>(), ("m_Color", "Red"));
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<Animator>();
        go.AddComponent<Rigidbody2D>().gravityScale = 2;
        go.AddComponent<CircleCollider2D>().radius = 0.3f;
        Hidden(Obj("Shield", go));
        return go;
    }

    private static GameObject Prop<T>(string name, bool animated = false) where T : Component, new()
    {
        GameObject go = Obj(name);
        go.AddComponent<T>();
        go.AddComponent<CircleCollider2D>().isTrigger = true;
        if (animated)
        {
            go.AddComponent<Animator>();
            go.AddComponent<SpriteRenderer>();
            Obj("Effect", go).AddComponent<Animator>();
        }
        return go.AsPrefab();
    }

    /// <summary>A ring: four quarter arcs of radius 3, Green on the right, then Red, Yellow and Blue anticlockwise.</summary>
    private static GameObject Ring(string name, float speed)
    {
        GameObject go = Obj(name);
        Circle ring = go.AddComponent<Circle>();
        ring.rotSpeed = speed;
        string[] colors = { "Green", "Red", "Yellow", "Blue" };
        Set(ring, ("colliders", colors.Select((color, i) =>
        {
            GameObject part = Obj(color, go, tag: color);
            part.layer = 8;
            EdgeCollider2D arc = part.AddComponent<EdgeCollider2D>();
            arc.edgeRadius = 0.25f;
            arc.points = Enumerable.Range(0, 10).Select(k => (90 * i - 45 + k * 10) * System.Math.PI / 180)
                .Select(a => new Vector2(3 * (float)System.Math.Cos(a), 3 * (float)System.Math.Sin(a))).ToArray();
            return (Collider2D)arc;
        }).ToArray()));
        return go.AsPrefab();
    }

    private void BuildPrefabs()
    {
        circle = Ring("Circle", 115);
        circleTeach = Ring("CircleTeach", 60);
        star = Prop<RewardProp>("Star", true);
        changeProp = Prop<ChangeProp>("ChangeProp", true);
        timeProp = Prop<TimeProp>("TimeProp");
        sandyProp = Prop<SandyProp>("SandyProp");
        doubleProp = Prop<DoubleProp>("DoubleProp");
        shieldProp = Prop<ShieldProp>("ShieldProp");
        bombProp = Obj("BombProp");
        bombProp.AddComponent<BombProp>();
        bombProp.AddComponent<Animator>();
        bombProp.AsPrefab();
        sky = Obj("Sky");
        sky.AddComponent<SpriteRenderer>();
        sky.AsPrefab();
        player = Ball(Obj("Player")).AsPrefab();
        eff = Obj("Eff");
        eff.AddComponent<Egg>();
        eff.AddComponent<SpriteRenderer>();
        eff.AsPrefab();
    }
}
