// The host: plays the Unity player's part, loading scenes, running frames and turning typed commands into input.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
    /// <summary>
    /// Numbers are parsed and formatted with '.' as the decimal mark whatever the machine's locale,
    /// so a script reads the same everywhere.
    /// </summary>
    static readonly CultureInfo ci = CultureInfo.InvariantCulture;

    static void Main(string[] args)
    {
        // Set before the first scene loads, so anything reading persistentDataPath while that
        // scene starts already sees the local data folder.
        Application.persistentDataPath = Path.GetFullPath("data");
        Engine.Print("persistentDataPath: " + Application.persistentDataPath);
        Engine.LoadScene("startAnimation");
        // Script files given as arguments are read one after another, in order; with none,
        // commands come from standard input until it closes.
        IEnumerable<string> lines = args.Length > 0 ? args.SelectMany(File.ReadLines) : ReadInput();
        foreach (string raw in lines)
        {
            string line = raw.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            try
            {
                // Only quit returns false, which ends the program; an exception in one command is
                // printed and the next command still runs.
                if (!Run(line)) return;
            }
            catch (Exception e) { Console.WriteLine("Error: " + e.Message); }
        }
    }

    static IEnumerable<string> ReadInput()
    {
        string line;
        while ((line = Console.ReadLine()) != null) yield return line;
    }

    static float F(string s) { return float.Parse(s, ci); }

    static GameObject Obj(string path)
    {
        return Engine.Find(path) ?? throw new Exception("no object " + path);
    }

    static bool Run(string line)
    {
        // A command with too few words throws an index error here or below, which Main prints
        // before going on.
        string[] a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // paths may hold spaces: the arguments after a path are taken from the end
        switch (a[0])
        {
            case "load": Engine.LoadScene(a[1]); break;
            case "wait":
                // frames run at the player's pace, so the real clock moves as well
                Stopwatch clock = Stopwatch.StartNew();
                // Seconds become whole frames: if a frame lasts 1/60 s, "wait 0.5" runs 30 frames,
                // and "wait 0" runs none.
                for (int i = 1; i <= Mathf.RoundToInt(F(a[1]) / Engine.FrameTime); i++)
                {
                    Engine.Step();
                    // This is how many milliseconds the frames run ahead of the real clock.
                    // Sleeping that long keeps frame i at i frame times after the start, and a
                    // frame that fell behind gets no sleep.
                    int ahead = (int)(i * Engine.FrameTime * 1000 - clock.ElapsedMilliseconds);
                    if (ahead > 0) Thread.Sleep(ahead);
                }
                break;
            // Rest(a, 1, 0) joins every word after the command, so the path may hold spaces.
            case "click": Engine.Click(Obj(Rest(a, 1, 0))); break;
            case "toggle":
                // Only the word "on" turns the toggle on; any other last word turns it off.
                Obj(Rest(a, 1, 1)).GetComponent<Toggle>().isOn = a[a.Length - 1] == "on";
                Engine.Step();
                break;
            case "slide":
                Obj(Rest(a, 1, 1)).GetComponent<Slider>().value = F(a[a.Length - 1]);
                Engine.Step();
                break;
            case "mouse":
                Engine.Mouse(a[1] != "up", new Vector2(F(a[2]), F(a[3])));
                Engine.Step();
                break;
            case "touch":
                List<Vector2> fingers = new List<Vector2>();
                // The words pair up as x y for each finger; an odd last number is ignored, and
                // "touch" alone passes an empty array.
                for (int i = 1; i + 1 < a.Length; i += 2) fingers.Add(new Vector2(F(a[i]), F(a[i + 1])));
                Engine.Touch(fingers.ToArray());
                Engine.Step();
                break;
            case "drag": Engine.Drag(Obj(Rest(a, 1, 2)), new Vector2(F(a[a.Length - 2]), F(a[a.Length - 1]))); break;
            case "send":
                string arg = a.Length > 3 ? a[3] : null;
                // The optional argument is typed by trying bool, then int, then float, else it
                // stays a string. So "true" gives a bool, "3" an int and "2.5" a float. The object
                // path is the single word a[1], so here it cannot hold spaces.
                Obj(a[1]).SendMessage(a[2], arg == null ? null : bool.TryParse(arg, out bool b) ? b : int.TryParse(arg, out int n) ? n : float.TryParse(arg, NumberStyles.Float, ci, out float f) ? f : (object)arg);
                Engine.Step();
                break;
            case "print":
                if (a.Length == 1)
                    foreach (GameObject g in UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null).Select(t => t.gameObject)) Print(g.transform, 0, false);
                else Print(Obj(Rest(a, 1, 0)).transform, 0, true);
                break;
            case "png":
                GameObject shown = Obj(Rest(a, 1, 1));
                // The sprite comes from the SpriteRenderer when that component exists and has one,
                // else from an Image.
                Sprite sprite = shown.GetComponent<SpriteRenderer>()?.sprite ?? shown.GetComponent<Image>()?.sprite;
                File.WriteAllBytes(a[a.Length - 1], sprite.texture.EncodeToPNG());
                Console.WriteLine("wrote " + a[a.Length - 1] + " (" + sprite.texture.width + "x" + sprite.texture.height + ")");
                break;
            case "quit":
                // The list is built in full before any message is sent, so objects that
                // OnApplicationQuit creates or destroys don't change which objects are visited.
                foreach (GameObject g in UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).ToList()) g.SendMessage("OnApplicationQuit");
                return false;
            default: Console.WriteLine("unknown command " + a[0]); break;
        }
        return true;
    }

    /// <summary>
    /// Takes the words from index "from" up to, but not including, the last "tail" ones. For "slide
    /// Panel/My Slider 0.5", Rest(a, 1, 1) gives "Panel/My Slider".
    /// </summary>
    static string Rest(string[] a, int from, int tail) { return string.Join(" ", a.Skip(from).Take(a.Length - from - tail)); }

    static void Print(Transform t, int depth, bool deep)
    {
        GameObject g = t.gameObject;
        // The indent is two spaces per depth, and the line also carries the type names of all
        // components on the object.
        string info = new string(' ', depth * 2) + g.name + (g.activeSelf ? "" : " [inactive]")
            + " (" + string.Join(", ", g.GetComponents<Component>().Select(c => c.GetType().Name)) + ")";
        Text text = g.GetComponent<Text>();
        if (text != null) info += " text=\"" + text.text + "\"";
        Sprite sprite = g.GetComponent<SpriteRenderer>()?.sprite ?? g.GetComponent<Image>()?.sprite;
        if (sprite != null) info += " sprite=" + sprite.name;
        Camera cam = g.GetComponent<Camera>();
        if (cam != null) info += " size=" + cam.orthographicSize.ToString("0.##", ci);
        Toggle toggle = g.GetComponent<Toggle>();
        if (toggle != null) info += " isOn=" + toggle.isOn;
        AudioSource audio = g.GetComponent<AudioSource>();
        if (audio != null) info += " clip=" + (audio.clip == null ? "none" : audio.clip.name) + " isPlaying=" + audio.isPlaying;
        // UI objects show their anchored position, and all others their world position.
        info += " pos=" + (t is RectTransform r ? r.anchoredPosition.ToString() : t.position.ToString());
        Console.WriteLine(info);
        if (deep) foreach (Transform c in t) Print(c, depth + 1, true);
    }
}
