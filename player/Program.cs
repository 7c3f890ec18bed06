// The player: plays the Unity player's part for the game in src/ (input device, screen, frame loop).
// It loads Sence_Menu, reads one command a line from standard input and runs one frame after each.
using System;
using System.Globalization;
using System.Text;
using UnityEngine;

static class Program
{
    static int Main()
    {
        // Loading the scene alone runs nothing until Engine.Frame advances the loop.
        Application.LoadLevel("Sence_Menu");
        // Two frames: the scene's Starts open the menu window, then the window's own Start runs.
        Engine.Frame();
        Engine.Frame();
        string line;
        // The loop ends when the game quits or standard input ends, where ReadLine returns null.
        while (!Application.isQuitting && (line = Console.ReadLine()) != null)
        {
            // Everything from the first '#' on is dropped as a comment, and a line left blank runs
            // no frame.
            int hash = line.IndexOf('#');
            line = (hash >= 0 ? line.Substring(0, hash) : line).Trim();
            if (line.Length == 0) continue;
            // Each command is echoed, so the output shows which command produced which lines.
            Console.WriteLine("> " + line);
            // The verb is the text before the first space and the trimmed rest is its argument.
            // For example, "click UI Root/Start" gives the verb "click" and the argument "UI
            // Root/Start".
            int space = line.IndexOf(' ');
            string verb = space < 0 ? line : line.Substring(0, space);
            string arg = space < 0 ? "" : line.Substring(space + 1).Trim();
            try
            {
                // Quit leaves the loop before a further frame runs, and Main returns 0.
                if (verb == "quit") break;
                Run(verb, arg);
            }
            catch (Exception e)
            {
                // A failing command is only reported and the session goes on, so a frame still
                // follows it.
                Console.WriteLine("error: " + e.Message);
            }
            if (!Application.isQuitting) Engine.Frame();
        }
        return 0;
    }

    /// <summary>
    /// The invariant culture makes "0.5" parse the same under any locale.
    /// </summary>
    static float Num(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    /// <summary>
    /// The whole argument is the path, so it may contain spaces.
    /// </summary>
    static GameObject Find(string path)
    {
        GameObject go = GameObject.Find(path);
        if (go == null) throw new ArgumentException("no active object at " + path);
        return go;
    }

    static void Run(string verb, string arg)
    {
        // These words are used only by tilt and touch. Too few words throws an
        // IndexOutOfRangeException, which Main reports.
        string[] w = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (verb)
        {
            case "click": if (!UICamera.Click(Find(arg))) Console.WriteLine("(ignored)"); break;
            case "press": if (!UICamera.Press(Find(arg), true)) Console.WriteLine("(ignored)"); break;
            case "release": if (!UICamera.Press(Find(arg), false)) Console.WriteLine("(ignored)"); break;
            // The key is held for exactly one frame here and is up again before the frame that
            // follows the command.
            case "key":
                Input.SetKey(Key(arg), true);
                Engine.Frame();
                Input.SetKey(Key(arg), false);
                break;
            case "keydown": Input.SetKey(Key(arg), true); break;
            case "keyup": Input.SetKey(Key(arg), false); break;
            case "tilt": Input.acceleration = new Vector3(Num(w[0]), Num(w[1]), Num(w[2])); break;
            case "touch": Input.SetTouch(new Vector2(Num(w[0]), Num(w[1]))); break;
            case "untouch": Input.ClearTouch(); break;
            case "slide":
                // The value is taken after the last space, so the path may contain spaces. For
                // example, "slide UI Root/Bar 0.25" gives the path "UI Root/Bar" and the value
                // 0.25. With no space, Substring throws.
                int cut = arg.LastIndexOf(' ');
                Find(arg.Substring(0, cut)).GetComponent<UISlider>().value = Num(arg.Substring(cut + 1));
                break;
            case "wait": Engine.Run(Num(arg)); break;
            case "show":
                // Without an argument the dump starts at "UI Root".
                GameObject root = Find(arg.Length > 0 ? arg : "UI Root");
                Show(root.transform, arg.Length > 0 ? arg : "UI Root", 0);
                break;
            default: throw new ArgumentException("unknown command " + verb);
        }
    }

    /// <summary>
    /// The name is matched without regard to case, so "escape" gives KeyCode.Escape. An unknown
    /// name throws.
    /// </summary>
    static KeyCode Key(string name) { return (KeyCode)Enum.Parse(typeof(KeyCode), name, true); }

    // Prints each active object under t as an indented path with its widget state.
    static void Show(Transform t, string path, int depth)
    {
        // The indent grows by two spaces per level of depth.
        StringBuilder s = new StringBuilder(new string(' ', depth * 2)).Append(path);
        GameObject go = t.gameObject;
        UILabel label = go.GetComponent<UILabel>();
        UISprite sprite = go.GetComponent<UISprite>();
        UISlider slider = go.GetComponent<UISlider>();
        UIToggle toggle = go.GetComponent<UIToggle>();
        if (label != null) s.Append("  text=\"").Append(label.text).Append('"');
        if (sprite != null) s.AppendFormat(CultureInfo.InvariantCulture, "  sprite={0} alpha={1:0.##} fill={2:0.##}", sprite.spriteName, sprite.alpha, sprite.fillAmount);
        // Colour is printed only when it is not white. Alpha appears separately above.
        if (sprite != null && (sprite.color.r != 1 || sprite.color.g != 1 || sprite.color.b != 1)) s.AppendFormat(CultureInfo.InvariantCulture, "  color=({0:0.##},{1:0.##},{2:0.##})", sprite.color.r, sprite.color.g, sprite.color.b);
        if (slider != null) s.AppendFormat(CultureInfo.InvariantCulture, "  value={0:0.###}", slider.value);
        if (toggle != null) s.Append("  on=").Append(toggle.value);
        UnityEngine.UI.Text text = go.GetComponent<UnityEngine.UI.Text>();
        UnityEngine.UI.Image image = go.GetComponent<UnityEngine.UI.Image>();
        AudioSource audio = go.GetComponent<AudioSource>();
        if (text != null) s.Append("  text=\"").Append(text.text).Append('"');
        if (image != null) s.AppendFormat(CultureInfo.InvariantCulture, "  image={0} alpha={1:0.##}", image.sprite != null ? image.sprite.name : "-", image.color.a);
        if (audio != null && audio.isPlaying) s.Append("  sound=").Append(audio.clip.name);
        // Objects whose path starts with "UI Root" get no position printed.
        if (!path.StartsWith("UI Root"))
        {
            Vector3 p = t.position;
            s.AppendFormat(CultureInfo.InvariantCulture, "  at=({0:0.#},{1:0.#},{2:0.#})", p.x, p.y, p.z);
        }
        Console.WriteLine(s.ToString());
        foreach (Transform child in t)
        {
            // An inactive child is skipped together with its whole subtree.
            if (child.gameObject.activeSelf) Show(child, path + "/" + child.name, depth + 1);
        }
    }
}
