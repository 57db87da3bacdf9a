// The example host does Unity's part for the scripts in src/ and no more: it builds the menu
// (scene 0), the game (scene 1) and their prefabs in code, runs the frames on the engine stand-in
// and turns typed commands into a player's taps, clicks and waits.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public partial class Host
{
    private readonly Dictionary<string, (GameObject button, Action click)> buttons = new Dictionary<string, (GameObject, Action)>();
    private int scene;

    /// <summary>An optional argument seeds Random, so that a run can be repeated.</summary>
    public static void Main(string[] args)
    {
        if (args.Length > 0) UnityEngine.Random.InitState(int.Parse(args[0]));
        var host = new Host();
        string line;
        while (!Loop.quit && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            host.Command(line);
        }
    }

    public Host()
    {
        BuildPrefabs();
        Loop.RegisterScene(0, Menu);
        Loop.RegisterScene(1, Game);
        SceneManager.LoadScene(0);
        Loop.Frame();
        Loop.Frame();
    }

    public void Command(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case null:
                break;
            case "tap" when words.Length == 1:
                Input.mouseDown = true;
                Loop.Frame();
                break;
            case "back" when words.Length == 1:
                Input.key = KeyCode.Escape;
                Loop.Frame();
                break;
            case "wait" when words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds):
                for (int i = 0; i < Math.Round(seconds * 60) && !Loop.quit; i++) Loop.Frame();
                break;
            case "click" when words.Length == 2:
                Click(words[1]);
                break;
            case "screen" when words.Length == 1:
                Screen();
                break;
            default:
                Console.WriteLine("unknown command: " + line + " (tap, click NAME, back, wait SECONDS, screen)");
                break;
        }
    }

    /// <summary>A press on a UI button: pointer down and up, then the method wired to it.</summary>
    private void Click(string name)
    {
        if (!buttons.TryGetValue(name, out var b) || !b.button.activeInHierarchy)
        {
            Console.WriteLine($"no button {name} on screen");
            return;
        }
        Input.mouseDown = Input.onUi = true;
        var data = new PointerEventData(EventSystem.current);
        Text label = b.button.transform.childCount > 0 ? b.button.transform.GetChild(0).GetComponent<Text>() : null;
        if (b.button.GetComponent<IPointerDownHandler>() is IPointerDownHandler down)
        {
            down.OnPointerDown(data);
            Console.WriteLine($"{name} down: label {label.color}");
        }
        if (b.button.GetComponent<IPointerUpHandler>() is IPointerUpHandler up)
        {
            up.OnPointerUp(data);
            Console.WriteLine($"{name} up: label {label.color}");
        }
        b.click();
        Loop.Frame();
    }

    /// <summary>What the screen shows.</summary>
    public void Screen()
    {
        Console.WriteLine(scene == 0 ? "scene 0: menu" : "scene 1: game");
        foreach (Image logo in UnityEngine.Object.FindObjectsOfType<Image>().Where(i => i.name == "Logo"))
            Console.WriteLine($"  logo alpha {logo.color.a:0.00}");
        foreach (Image image in UnityEngine.Object.FindObjectsOfType<Image>().Where(i => i.sprite != null && i.enabled))
            Console.WriteLine($"  {image.name} shows {image.sprite.name}");
        foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
            Console.WriteLine($"  {text.name}: \"{text.text}\" {text.color}");
        var panels = UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.name).Where(n => n.EndsWith("Pnl") || n == "TimeImg" || n == "Rank");
        Console.WriteLine("  panels: " + string.Join(" ", panels));
        Console.WriteLine("  buttons: " + string.Join(" ", buttons.Where(b => b.Value.button.activeInHierarchy).Select(b => b.Key)));
        if (scene == 0) return;
        GameObject ball = GameObject.FindWithTag("Player");
        if (ball != null)
        {
            Console.WriteLine($"  ball: y {ball.transform.position.y:0.00}, {ball.GetComponent<PlayerController>().M_Color}" +
                (ball.transform.GetChild(0).gameObject.activeSelf ? ", shield" : "") +
                (ball.GetComponent<SpriteRenderer>().enabled ? "" : ", hidden"));
        }
        foreach (Circle ring in UnityEngine.Object.FindObjectsOfType<Circle>().Where(c => ball == null || c.transform.position.y + 3 > ball.transform.position.y).Take(1))
            Console.WriteLine($"  next ring: y {ring.transform.position.y:0.0}, {Segment(ring, 270)} at the bottom, {Segment(ring, 90)} at the top");
        foreach (Egg egg in UnityEngine.Object.FindObjectsOfType<Egg>())
            Console.WriteLine($"  replay ball falling: y {egg.transform.position.y:0.00}");
        Console.WriteLine($"  camera y {Camera.main.transform.position.y:0.00}; rings {GameObject.Find("Circles").transform.childCount};" +
            $" props {GameObject.Find("Props").transform.childCount} ({UnityEngine.Object.FindObjectsOfType<BombProp>().Length} bombs);" +
            $" sky tiles {UnityEngine.Object.FindObjectsOfType<SpriteRenderer>().Count(s => s.name.StartsWith("Sky"))}");
    }

    /// <summary>The colour of the ring's segment that stands at this angle.</summary>
    private static string Segment(Circle ring, float degrees) =>
        ring.transform.GetChild((int)(((degrees - ring.transform.eulerAngles.z + 45) % 360 + 360) % 360 / 90)).tag;

    private static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, string tag = null)
    {
        var go = new GameObject(name);
        if (tag != null) go.tag = tag;
        go.transform.parent = parent?.transform;
        go.transform.localPosition = new Vector3(x, y);
        return go;
    }

    private static GameObject Hidden(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    /// <summary>Sets serialized fields by name, private ones included, as Unity's loader does.</summary>
    private static T Set<T>(T component, params (string field, object value)[] fields)
    {
        foreach (var (field, value) in fields)
            typeof(T).GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, value);
        return component;
    }

    private GameObject Button(string name, GameObject parent, Action click, float x = 0, float y = 0)
    {
        GameObject go = Obj(name, parent, x, y);
        buttons[name] = (go, click);
        return go;
    }

    private static Text Label(string name, GameObject parent, string text = "")
    {
        Text label = Obj(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    private static Sprite[] Sprites(string name, int count) => Enumerable.Range(0, count).Select(i => new Sprite(name + i)).ToArray();

    private static AudioController Audio()
    {
        GameObject go = Obj("AudioController");
        string[] uses = { "jump", "star", "death", "start", "egg", "invisible", "bomb", "heartbeat", "tick", "prop", "sandy" };
        return Set(go.AddComponent<AudioController>(), ("audioSources", uses.Select(n => Obj(n, go).AddComponent<AudioSource>()).ToArray()));
    }
}
