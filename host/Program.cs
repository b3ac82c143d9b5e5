// The start: plays Unity's player for the scripts. Loads "Logo", runs the frame loop, reads one
// command a line from standard input and prints the screen as text after each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    const string help = "commands: click NAME | type NAME TEXT | hover NAME | drag NAME X Y | release NAME | wait SECONDS";

    public static void Main()
    {
        Start();
        Console.WriteLine(help);
        Console.WriteLine(Screen());
        string line;
        while ((line = Console.ReadLine()) != null)
            if (line.Trim().Length > 0) Console.WriteLine(Do(line));
    }

    /// <summary>Builds the scenes and prefabs, seeds the random numbers the same way each time and opens "Logo", as the player does at launch.</summary>
    public static void Start()
    {
        if (!SceneManager.scenes.ContainsKey("Logo")) Scenes.Register();
        UnityEngine.Random.InitState(1);
        SceneManager.LoadScene("Logo");
        Engine.Run(0.1f);
    }

    /// <summary>Carries out one command, lets 0.1 s of game time pass (or the time waited) and returns the screen.</summary>
    public static string Do(string command)
    {
        string[] words = command.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
        {
            Engine.Run(seconds);
            return Screen();
        }
        if (words.Length < 2 || !new[] { "click", "type", "hover", "drag", "release" }.Contains(words[0])) return help;
        GameObject target = GameObject.Find(words[1]);
        string note = target == null ? $"nothing called {words[1]} on the screen" : Act(words[0], target, words.Length > 2 ? words[2] : "");
        if (target != null) Engine.Run(0.1f);
        return (note != null ? note + "\n" : "") + Screen();
    }

    /// <summary>What the pointer or the keyboard does to a control; a note when the control does not take it.</summary>
    static string Act(string verb, GameObject target, string rest)
    {
        switch (verb)
        {
            case "click" when target.GetComponent<Button>() is Button button:
                if (!button.isActiveAndEnabled) return $"{target.name} does not respond";
                button.onClick.Invoke();
                return null;
            case "click" when target.GetComponent<Toggle>() is Toggle toggle:
                toggle.isOn = !toggle.isOn;
                return Call(Scenes.toggled, target, verb);
            case "type" when target.GetComponent<InputField>() is InputField field:
                field.text = rest;
                return Call(Scenes.edited, target, verb);
            case "drag":
                string[] xy = rest.Split(' ');
                if (xy.Length != 2 || !float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
                    || !float.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float y)) return "drag takes NAME X Y";
                Input.mousePosition = new Vector3(x, y, 0);
                return Call(Scenes.drag, target, verb);
            case "hover": return Call(Scenes.hover, target, verb);
            case "release": return Call(Scenes.release, target, verb);
            default: return $"{target.name} does not take {verb}";
        }
    }

    static string Call(Dictionary<GameObject, Action> handlers, GameObject target, string verb)
    {
        if (!handlers.TryGetValue(target, out Action handler)) return $"{target.name} does not take {verb}";
        handler();
        return null;
    }

    /// <summary>Each line once, with how many times it came in a row.</summary>
    static void Lines(StringBuilder s, string kind, List<string> lines)
    {
        for (int i = 0, n; i < lines.Count; i += n)
        {
            for (n = 1; i + n < lines.Count && lines[i + n] == lines[i]; n++) { }
            s.Append($"{kind}: {lines[i]}{(n > 1 ? $" ({n} times)" : "")}\n");
        }
        lines.Clear();
    }

    /// <summary>The scene's name, its texts, fields, sliders, labels and sounds, and in a fight the towers and the ship.</summary>
    public static string Screen()
    {
        StringBuilder s = new StringBuilder($"== {SceneManager.active} ==\n");
        GameObject[] live = Engine.Live().ToArray();
        foreach (GameObject g in live)
        {
            if (g.GetComponent<Text>() is Text t && t.enabled) s.Append($"{g.name}: {t.text.Replace("\n", "\n    ")}\n");
            if (g.GetComponent<InputField>() is InputField f) s.Append($"{g.name} (field): {f.text}\n");
            if (g.GetComponent<Toggle>() is Toggle o) s.Append($"{g.name} (toggle): {(o.isOn ? "on" : "off")}\n");
            if (g.GetComponent<Slider>() is Slider l && g.GetComponent<Slider3D>() == null) s.Append($"{g.name} (slider): {l.value:0.00}\n");
            if (g.GetComponent<RawImage>() is RawImage r && r.enabled) s.Append($"picture: {g.name}\n");
            if (g.GetComponent<ShipRoate>() != null) s.Append($"model: {g.name}\n");
        }
        foreach (string label in GUILayout.labels) s.Append($"label: {label}\n");
        Lines(s, "sound", AudioSource.played);
        Lines(s, "log", Debug.logs);
        Camera camera = Camera.main;
        foreach (GameObject g in live.Where(g => g.tag == "Tower" || g.tag == "Ship"))
        {
            Vector3 p = g.transform.position, at = camera != null ? camera.WorldToScreenPoint(p) : Vector3.zero;
            string where = at.z > 0 && at.x >= 0 && at.x <= Camera.screenWidth && at.y >= 0 && at.y <= Camera.screenHeight ? $"on screen at {at.x:0} {at.y:0}" : "off screen";
            string hp = g.GetComponent<CannonBase>() is CannonBase c ? $" HP {c.CurHp:0}/{c.maxHP:0}" : "";
            s.Append($"{(g.tag == "Ship" ? "ship" : "tower")} {g.name}{hp} at {p}, {where}\n");
        }
        s.Append("controls: " + string.Join(", ", live.Where(g => g.GetComponent<Button>() is Button b && b.enabled || g.GetComponent<Toggle>() != null || g.GetComponent<InputField>() != null
            || Scenes.hover.ContainsKey(g) || Scenes.drag.ContainsKey(g)).Select(g => g.name)));
        return s.ToString();
    }
}
