// The start: plays Unity's player for the scripts. Loads "Logo", runs the frame loop, reads one
// command a line from standard input and prints the screen as text after each.
using System;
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

    /// <summary>Builds the scenes and prefabs and opens "Logo", as the player does at launch.</summary>
    public static void Start()
    {
        if (!SceneManager.scenes.ContainsKey("Logo")) Scenes.Register();
        SceneManager.LoadScene("Logo");
        Engine.Run(0.1f);
    }

    /// <summary>Carries out one command, lets 0.1 s of game time pass (or the time waited) and returns the screen.</summary>
    public static string Do(string command)
    {
        string[] words = command.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        string verb = words[0], name = words.Length > 1 ? words[1] : "";
        GameObject target = GameObject.Find(name);
        string note = null;
        if (verb == "wait" && float.TryParse(name, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)) Engine.Run(seconds);
        else if (!new[] { "click", "type", "hover", "drag", "release" }.Contains(verb) || words.Length < 2) return help;
        else if (target == null) note = $"nothing called {name} on the screen";
        else
        {
            if (verb == "click" && target.GetComponent<Button>() is Button button)
            {
                if (button.isActiveAndEnabled) button.onClick.Invoke();
                else note = $"{name} does not respond";
            }
            else if (verb == "click" && target.GetComponent<Toggle>() is Toggle toggle)
            {
                toggle.isOn = !toggle.isOn;
                Call(Scenes.toggled, target);
            }
            else if (verb == "type" && target.GetComponent<InputField>() is InputField field)
            {
                field.text = words.Length > 2 ? words[2] : "";
                Call(Scenes.edited, target);
            }
            else if (verb == "drag" && words.Length > 2 && words[2].Split(' ') is string[] xy && xy.Length == 2
                && float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float x) && float.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float y))
            {
                Input.mousePosition = new Vector3(x, y, 0);
                Call(Scenes.drag, target);
            }
            else if (!(verb == "hover" && Call(Scenes.hover, target)) && !(verb == "release" && Call(Scenes.release, target)))
                note = $"{name} does not take {verb}" + (verb == "drag" ? " X Y" : "");
            Engine.Run(0.1f);
        }
        return (note != null ? note + "\n" : "") + Screen();
    }

    static bool Call(System.Collections.Generic.Dictionary<GameObject, Action> handlers, GameObject target)
    {
        if (!handlers.TryGetValue(target, out Action handler)) return false;
        handler();
        return true;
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
        foreach (string sound in AudioSource.played) s.Append($"sound: {sound}\n");
        foreach (string log in Debug.logs) s.Append($"log: {log}\n");
        AudioSource.played.Clear();
        Debug.logs.Clear();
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
