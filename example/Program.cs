// The start: plays the Unity player's part. It has the stand-in build the scenes of Scenes.cs, runs the
// frames and takes the player's input, one command a line, printing what the screen shows on `show`.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Name finds a colour here only when all four channels match an entry exactly; any other
    /// value, such as a colour partway through a Lerp, is printed as its red, green and blue
    /// instead.
    /// </summary>
    static readonly Dictionary<Color, string> colours = new Dictionary<Color, string>
    {
        [Color.white] = "white", [Color.gray] = "gray", [Color.red] = "red", [Color.green] = "green", [Color.yellow] = "yellow", [Color.clear] = "clear",
    };

    public static void Main(string[] args)
    {
        Start(args.Length > 0 ? int.Parse(args[0]) : 0);
        string line;
        // Reading stops when a script calls Application.Quit, which sets Engine.quit, or when
        // input runs out and ReadLine gives null.
        while (!Engine.quit && (line = Console.ReadLine()) != null)
            Command(line);
    }

    public static void Start(int scene)
    {
        // BuildScene must be set before Load, which calls it. Later scene changes made by the game
        // go through it too.
        Engine.BuildScene = Scenes.Build;
        Engine.Load(scene);
    }

    public static void Command(string line)
    {
        // Dropping empty entries lets words be separated by any number of spaces. A first word
        // starting with # makes the line a remark.
        var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#"))
            return;
        // The whole command goes through Engine.Run, so a bad number, as in `wait x`, prints an
        // exception instead of ending the loop.
        Engine.Run(() =>
        {
            switch (w[0])
            {
                // `click Class.Method 2 5` calls Method(int, int). The click is the frame's input,
                // so it lands after Start and before Update.
                case "click" when w.Length > 1 && w[1].Contains('.'):
                    var args = w.Skip(2).Select(a => (object)int.Parse(a)).ToArray();
                    Engine.Frame(() => Click(w[1].Split('.'), args));
                    break;
                // The key is held for exactly one frame, so GetKeyDown sees it once. It is
                // lowercased because GetKeyDown compares lowercase key names.
                case "key" when w.Length > 1:
                    Input.down.Add(w[1].ToLower());
                    Engine.Frame();
                    Input.down.Clear();
                    break;
                case "axis" when w.Length > 2:
                    Input.axes["Horizontal"] = Number(w[1]);
                    Input.axes["Vertical"] = Number(w[2]);
                    break;
                case "wait" when w.Length > 1:
                    // Frames run at 30 a second, rounded: `wait 1.5` runs 45 frames, while `wait
                    // 0.01` rounds to 0 and runs none.
                    for (int i = (int)Math.Round(Number(w[1]) * 30); i > 0; i--)
                        Engine.Frame();
                    break;
                case "show":
                    Show();
                    break;
                // A known word with too few arguments, such as `key` alone or `click` with no dot,
                // fails its guard and lands here too.
                default:
                    Console.WriteLine("unknown command: " + line);
                    break;
            }
        });
    }

    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    /// <summary>Presses a button: as in Unity, it reaches the script even on an inactive object.</summary>
    static void Click(string[] name, object[] args)
    {
        // Searches every component of every object in the scene, active or not, by class name, and
        // the first match wins. An object taken out by Engine.Prefab is not searched.
        var script = Engine.objects.SelectMany(o => o.components).FirstOrDefault(c => c.GetType().Name == name[0]);
        // Every argument is an int, so the count of numbers picks the overload; only public
        // methods are found.
        var method = script?.GetType().GetMethod(name[1], args.Select(a => a.GetType()).ToArray());
        if (method == null)
            Console.WriteLine($"no {name[0]}.{name[1]} with {args.Length} number(s) in this scene");
        else
            Engine.Run(() => method.Invoke(script, args));
    }

    static IEnumerable<T> Shown<T>(List<GameObject> live) where T : Behaviour =>
        live.Select(o => o.GetComponent<T>()).Where(c => c != null && c.enabled);

    static string Name(Color c) => colours.TryGetValue(c, out var name) ? name : $"({c.r:0.##}, {c.g:0.##}, {c.b:0.##})";

    static void Show()
    {
        var live = Engine.objects.Where(o => o.activeInHierarchy).ToList();
        Console.WriteLine($"scene {Engine.scene}; shown: " + string.Join(", ", live.Where(Scenes.listed.Contains).Select(o => o.name)));
        foreach (var t in Shown<Text>(live))
            Console.WriteLine($"  {t.gameObject.name}: {t.text} ({Name(t.color)})");
        Console.WriteLine("images: " + string.Join(", ", Shown<Image>(live).Select(i =>
            i.gameObject.name + (i.sprite ? " " + i.sprite.name : "") + (i.fillAmount < 1 ? $" fill {i.fillAmount:0.00}" : ""))));
        Console.WriteLine($"skybox: {RenderSettings.skybox?.name}; fog: {(RenderSettings.fog ? Name(RenderSettings.fogColor) : "off")}; playing: "
            + string.Join(", ", Shown<AudioSource>(live).Where(a => a.loop).Select(a => a.gameObject.name)));
        foreach (var c in Shown<Camera>(live))
            Console.WriteLine("camera at " + c.transform.position);
        // A target whose renderer has been disabled is left out of this list.
        foreach (var o in live.Where(o => o.tag == "targate" && o.GetComponent<Renderer>().enabled))
            Console.WriteLine($"target {o.name} at {o.transform.position} {o.GetComponent<Renderer>().materials.FirstOrDefault()?.name}");
        foreach (var b in Shown<LightChanger>(live))
            Console.WriteLine($"{b.gameObject.name} colour {Name(b.currentColor)}");
        foreach (var a in Shown<Animator>(live))
            Console.WriteLine($"{a.gameObject.name} " + string.Join(", ", a.integers.Select(p => p.Key + " " + p.Value)));
        Console.WriteLine("saved: " + string.Join(", ", PlayerPrefs.saved.Select(p => p.Key + " " + p.Value)));
    }
}
