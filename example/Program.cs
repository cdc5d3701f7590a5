// Plays the Unity engine's part for the game's scripts. It creates the objects of each scene
// that the scripts look up when that scene is loaded, gives Resources.Load the prefabs, runs frames on
// simulated time and reads typed commands on standard input (see README.md).
using System;
using UnityEngine;
using UnityEngine.UI;
using talteren.main;
using talteren.loading;
using talteren.welcome;
using talteren.game;
using talteren.game.view;

/// <summary>
/// Drives the game from standard input. Main builds the engine state through Setup, then passes
/// each line to Do. The click, swipe and native commands each end with one Host.Frame call, while
/// wait hands its number to Host.Run.
/// </summary>
public static class Example
{
    public static void Main(string[] args)
    {
        // Only a first argument of exactly "ios" picks the iPhone platform; no argument, or any
        // other word, gives Android.
        Setup(args.Length > 0 && args[0] == "ios");
        string line;
        // The loop stops when input ends (ReadLine returns null) or when Do returns false for
        // quit; Do does all the work, so the body stays empty.
        while ((line = Console.ReadLine()) != null && Do(line))
        {
        }
    }

    // A fresh engine with the game's scenes and prefabs, then the first scene, as the player starts it.
    public static void Setup(bool ios)
    {
        Host.Reset();
        Host.platform = ios ? RuntimePlatform.IPhonePlayer : RuntimePlatform.Android;
        // The Main scene is one root named Main with XMain on it, and the native command finds the
        // object by that name.
        Host.RegisterScene("Main", () => Obj("Main", null, typeof(XMain)));
        Host.RegisterScene("Loading", Loading);
        Host.RegisterScene("Welcome", Welcome);
        // The game scene's key matches the name of the root object its builder creates.
        Host.RegisterScene("X_Root", Game);
        Host.RegisterPrefab("paihang", RankPanel);
        for (int i = 1; i <= 3; i++)
        {
            // The copy gives each lambda its own value. A for loop shares one i, so without it all
            // three builders would run after the loop with i equal to 4 and make bowl4.
            int n = i;
            Host.RegisterPrefab("bowl" + n, () => Bowl(n));
        }
        Host.RegisterPrefab("tag", () => Obj("tag", null));
        Host.RegisterPrefab("noodle", Noodle);
        Host.RegisterPrefab("guide", () => Obj("guide", null));
        Host.RegisterPrefab("heart", () => Obj("heart", null));
        Host.RegisterPrefab("+", () => Obj("+", null, typeof(RectTransform), typeof(Text)));
        Host.LoadScene("Main");
    }

    // One typed command; false when the session ends.
    public static bool Do(string line)
    {
        // A split count of 2 keeps everything after the first space as one argument: "swipe 3 4
        // 10" gives the word swipe and the argument "3 4 10". A blank line gives the empty word,
        // which lands in the "" case.
        string[] w = line.Trim().Split(' ', 2);
        string arg = w.Length > 1 ? w[1] : "";
        // Each command is echoed with "> " before it runs, so whatever its handling prints follows
        // the echo.
        Console.WriteLine("> " + line.Trim());
        switch (w[0])
        {
            case "wait":
                // InvariantCulture makes "0.5" parse with a dot under any machine locale; text
                // that isn't a number throws FormatException out of Do and out of Main.
                Host.Run(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture));
                break;
            case "click":
                Host.Click(arg);
                Host.Frame();
                break;
            case "swipe":
                // The argument must be three numbers split by single spaces. Two spaces in a row
                // leave an empty piece that fails to parse, and fewer than three numbers fail at
                // s[2].
                float[] s = Array.ConvertAll(arg.Split(' '), x => float.Parse(x, System.Globalization.CultureInfo.InvariantCulture));
                // For "swipe 3 4 10" the move is (3, 4), with length 5 and velocity 10, which
                // passes a recognizer's default limits (minimum distance 1, minimum velocity 1, no
                // maximum).
                SwipeRecognizer.Swipe(new Vector2(s[0], s[1]), s[2]);
                Host.Frame();
                break;
            case "native":
                // The message reaches each component on the object the Main scene builder created,
                // XMain among them.
                GameObject.Find("Main").SendMessage("onNativeCall", arg);
                Host.Frame();
                break;
            case "look":
                // Look's text is written as it is, with no newline added, unlike the echo.
                Console.Write(Host.Look());
                break;
            case "quit":
                return false;
            case "":
                break;
            default:
                // An unknown word prints this list and still returns true, so the session goes on.
                Console.WriteLine("commands: wait S, click NAME, swipe X Y V, native MSG, look, quit");
                break;
        }
        return true;
    }

    // An object with its components, under parent (null: a scene root or a prefab).
    static GameObject Obj(string name, Transform parent, params Type[] types)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            // With worldPositionStays false the child keeps its local position, rotation and
            // scale, so a new child sits at its parent's origin.
            go.transform.SetParent(parent, false);
        }
        foreach (Type t in types)
        {
            go.AddComponent(t);
        }
        return go;
    }

    /// <summary>
    /// Builds a named child carrying Text, with its starting text set before the caller gets it.
    /// </summary>
    static GameObject Label(string name, Transform parent, string text)
    {
        GameObject go = Obj(name, parent, typeof(Text));
        go.GetComponent<Text>().text = text;
        return go;
    }

    /// <summary>
    /// A trigger box only reports overlaps, while a box with trigger false collides; the bowls and
    /// the land strip use triggers, and the noodle uses the solid kind. Returning the object lets
    /// the call wrap Obj and be chained, as for the land strip.
    /// </summary>
    static GameObject Box(GameObject go, float w, float h, bool trigger)
    {
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(w, h);
        box.isTrigger = trigger;
        return go;
    }

    static void Loading()
    {
        Transform r = Obj("Loading", null, typeof(XLoadingRoot)).transform;
        Obj("Camera", r, typeof(Camera));
        Label("LoadingProgressText", r, "");
    }

    static void Welcome()
    {
        Transform r = Obj("Welcome", null, typeof(XWelcome)).transform;
        Obj("Camera", r, typeof(Camera), typeof(AudioSource));
        Obj("s_loading", r);
        Obj("play", r, typeof(Button), typeof(AudioSource));
        // The inner call runs first: am is created under the root, then wan is made as am's child.
        Obj("wan", Obj("am", r, typeof(Animator)).transform);
        Transform ui = Obj("UI_layer", r).transform;
        Obj("mask", ui);
        Obj("fenxiang", ui, typeof(Button));
        Obj("paihang", ui, typeof(Button));
        Obj("shengyin", ui, typeof(Toggle));
    }

    static void Game()
    {
        Transform r = Obj("X_Root", null, typeof(XGameRoot)).transform;
        Obj("Camera", r, typeof(Camera));
        Obj("s_loading", r);
        Transform cook = Obj("Cook", r, typeof(Animator)).transform;
        // The cook stands at x = -5, and its two hand sprites are its children, so they move with
        // it.
        cook.position = new Vector3(-5, 0, 0);
        Obj("Sprite_youshou", cook, typeof(Uni2DSprite));
        Obj("Sprite_zuoshou", cook, typeof(Uni2DSprite));
        Transform ui = Obj("UI_Root", r).transform;
        Obj("mask", ui);
        // The ready-go clip, whose last frame calls onPlayComplete.
        Obj("readyGo", ui, typeof(Animator), typeof(PlayStatusChecker), typeof(ClipEnd));
        Obj("pause_btn", ui, typeof(Button));
        Transform btns = Obj("btn_container", ui).transform;
        Obj("reset_btn", btns, typeof(Button));
        Obj("gohome_btn", btns, typeof(Button));
        Obj("resume_btn", btns, typeof(Button));
        Obj("shengyin", ui, typeof(Toggle));
        // The combo image gets a child label named Text that starts empty.
        Label("Text", Obj("combo_IMG", ui, typeof(Animator)).transform, "");
        Obj("baoji_IMG", ui, typeof(Animator));
        Label("time_txt", ui, "0");
        // The results panel waits above the screen until the game is over.
        Transform js = Obj("jiesuan", ui, typeof(AudioSource)).transform;
        js.position = new Vector3(0, 10, 0);
        Label("ScoreText", js, "0");
        Label("BestText", js, "0");
        Obj("playBTN", js, typeof(Button));
        Obj("fenxiangBTN", js, typeof(Button));
        Obj("paihangBTN", js, typeof(Button));
        Transform bg = Obj("BGdaoju", r).transform;
        Obj("boss", bg, typeof(Animator));
        Obj("daoju", bg, typeof(Animator));
        Obj("baojing", r, typeof(Animator));
        Transform bar = Obj("ScoreBar", r).transform;
        Obj("heart", bar, typeof(Animator));
        Obj("cry", bar, typeof(Animator));
        Obj("laugh", bar, typeof(Animator));
        Label("score", bar, "0");
        // Under the belt: a noodle that misses the bowls lands here.
        Box(Obj("land", r), 40, 0.4f, true).transform.position = new Vector3(0, -2.2f, 0);
    }

    static GameObject RankPanel()
    {
        GameObject p = Obj("paihang", null);
        // As a root, its local position is also its world position: 8 units below the origin.
        p.transform.localPosition = new Vector3(0, -8, 0);
        // Read from the inside out: paihangBG is made under p, list_mask under it, then Panel,
        // giving paihang/paihangBG/list_mask/Panel.
        Transform panel = Obj("Panel", Obj("list_mask", Obj("paihangBG", p.transform).transform).transform, typeof(RectTransform)).transform;
        Transform item = Obj("rank_item", panel, typeof(RectTransform)).transform;
        Label("rank_txt", item, "");
        Label("name_txt", item, "");
        Label("score_txt", item, "");
        return p;
    }

    static GameObject Bowl(int n)
    {
        // The bowl's 1.2 by 0.8 box is a trigger, so a noodle passes into it rather than colliding
        // with it.
        GameObject b = Box(Obj("bowl" + n, null, typeof(Animator)), 1.2f, 0.8f, true);
        // For n = 2 the sprite path is img/wan2e; the as cast gives null if what Resources.Load
        // returns isn't a Sprite.
        b.AddComponent<SpriteRenderer>().sprite = Resources.Load("img/wan" + n + "e", typeof(Sprite)) as Sprite;
        Obj("wanyanwu", b.transform);
        return b;
    }

    static GameObject Noodle()
    {
        // The noodle is the solid body: a 0.2 box with no trigger plus a Rigidbody2D, placed at x
        // = -4, one unit right of the cook.
        GameObject go = Box(Obj("noodle", null, typeof(Rigidbody2D)), 0.2f, 0.2f, false);
        go.transform.position = new Vector3(-4, 0, 0);
        return go;
    }
}

// The end of an animation clip: its event calls onPlayComplete a moment after the clip starts.
public class ClipEnd : MonoBehaviour
{
    /// <summary>
    /// Scaled seconds accumulated over the frames in which this component has updated.
    /// </summary>
    float _t;

    void Update()
    {
        _t += Time.deltaTime;
        // At a steady 60 frames per second the 1.5 threshold is reached after about 90 frames;
        // with Time.timeScale at 0, deltaTime is 0 and the threshold is never reached.
        if (_t >= 1.5f)
        {
            // Disabling before sending stops further Update calls, so onPlayComplete is sent only
            // once.
            enabled = false;
            // SendMessage calls onPlayComplete on each component of this object that defines it.
            gameObject.SendMessage("onPlayComplete");
        }
    }
}
