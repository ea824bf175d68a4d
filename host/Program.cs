/*
 * Drives the game from standard input as a text-only host. Main reads the touch flag and the
 * player-prefs path from the arguments, and Start loads that file, resets the quit flag and time
 * scale, builds scene 0 and runs one frame. Each later input line goes to Command. Commands that
 * act on the game feed input or set UI values, then advance frames through Frames, which calls
 * Engine.Step with a fixed 1/60 s; show only reads. Show lists UI text, gizmo lines and a
 * character map round the main camera, and prefs are saved once the loop ends on a quit request or
 * end of input.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The engine's part: opens scene 0, runs frames of 1/60 s and takes typed commands, one a line.
/// </summary>
public static class Program
{
    public const float FrameTime = 1f / 60f;

    public static void Main(string[] args)
    {
        int prefs = Array.IndexOf(args, "--prefs");
        Start(args.Contains("--touch"), prefs >= 0 ? args[prefs + 1]
            : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "gridgame", "playerprefs.txt"));
        string line;
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            // A failing command prints its message and the loop carries on; the inner exception is
            // shown because Click's reflective call wraps the script's own exception.
            try { Console.Write(Command(line)); }
            catch (Exception e) { Console.WriteLine("error: " + (e.InnerException ?? e).Message); }
        }
        PlayerPrefs.Save();
    }

    public static void Start(bool touch, string prefsFile)
    {
        PlayerPrefs.Load(prefsFile);
        // Reset before the scene is built, so a quit request or a changed time scale left from
        // before cannot stop the first frames.
        Application.quitRequested = false;
        Time.timeScale = 1f;
        Scenes.Register(touch);
        Engine.OpenScene(0);
        Frames(1);
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count && !Application.quitRequested; i++) Engine.Step(FrameTime);
    }

    // Runs one command; returns what it prints.
    public static string Command(string line)
    {
        // Runs of spaces collapse, so the text given to type comes back with single spaces: type
        // Name a  b sets "a b".
        var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return "";
        var output = new StringBuilder();
        string rest = string.Join(" ", words.Skip(2));
        switch (words[0])
        {
            case "key":
                Input.PressKey(Enum.Parse<KeyCode>(words[1], true));
                Frames(1);
                break;
            case "touch":
                Input.AddTouch(Enum.Parse<TouchPhase>(words[1], true), new Vector2(Number(words[2]), Number(words[3])));
                Frames(1);
                break;
            case "wait":
                // Seconds become whole frames: wait 0.5 is 30 frames, wait 0.01 rounds 0.6 up to 1
                // frame and wait 0.005 rounds 0.3 down to none.
                Frames((int)Math.Round(Number(words[1]) / FrameTime));
                break;
            case "click":
                output.Append(Click(words[1], words.Skip(2).ToArray()));
                Frames(1);
                break;
            case "type":
                Find(words[1]).GetComponent<TMP_InputField>().text = rest;
                Frames(1);
                break;
            case "pick":
                Find(words[1]).GetComponent<TMP_Dropdown>().value = int.Parse(words[2]);
                Frames(1);
                break;
            case "show":
                output.Append(Show());
                break;
            default:
                output.AppendLine("commands: key NAME, touch PHASE X Y, wait SECONDS, click Type.Method [ARGS], type NAME TEXT, pick NAME N, show");
                break;
        }
        return output.ToString();
    }

    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    static GameObject Find(string name) => GameObject.Find(name) ?? throw new ArgumentException("no active object " + name);

    // What a UI button does: a public method of the active component of that type, with the button's arguments.
    static string Click(string target, string[] args)
    {
        var parts = target.Split('.');
        // Looks the type up in the game scripts' assembly. It then takes the first active
        // component of that type in hierarchy order and the first public method with that name and
        // argument count.
        var type = typeof(RoomManager).Assembly.GetType(parts[0]) ?? throw new ArgumentException("no script " + parts[0]);
        var component = Engine.ActiveObjects().Select(g => g.GetComponent(type)).FirstOrDefault(c => c != null)
            ?? throw new ArgumentException("no active " + parts[0]);
        var method = type.GetMethods().First(m => m.Name == parts[1] && m.GetParameters().Length == args.Length);
        // Each argument is converted to its parameter's type with invariant culture, so "0.5"
        // suits a float parameter whatever the machine's locale.
        var values = method.GetParameters().Select((p, i) => Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
        object result = method.Invoke(component, values);
        return method.ReturnType == typeof(void) ? "" : result + "\n";
    }

    // The screen as text: texts, fields, dropdowns, images' angles, the cooldown fill, gizmo lines and a map round the camera.
    public static string Show()
    {
        var output = new StringBuilder();
        foreach (var g in Engine.ActiveObjects())
        {
            if (g.GetComponent<TMP_Text>() is TMP_Text text) output.AppendLine($"{g.name}: {text.text.Replace("\n", " | ")}");
            if (g.GetComponent<TMP_InputField>() is TMP_InputField field) output.AppendLine($"{g.name} [{field.text}]");
            if (g.GetComponent<TMP_Dropdown>() is TMP_Dropdown dropdown) output.AppendLine($"{g.name} <{dropdown.value}>");
            // Angles print clockwise: a z rotation of 90 degrees, a quarter turn anticlockwise,
            // prints 270.
            if (g.GetComponent<Image>() is Image image) output.AppendLine($"{g.name} points {(360 - image.rectTransform.rotation.eulerAngles.z) % 360:0}°");
            if (g.name == "FillEffect") output.AppendLine($"FillEffect height {g.transform.localScale.y:0.00}");
        }
        foreach (var line in Engine.DrawGizmos()) output.AppendLine($"gizmo {line.from} - {line.to}");
        var camera = GameObject.Find("Main Camera");
        if (camera != null) output.Append(Map(camera.transform.position));
        return output.ToString();
    }

    // A letter a kind of sprite, 41 by 21 cells round the camera: P player, E enemy, # wall, D door, * piece, o ring.
    static string Map(Vector3 centre)
    {
        const int halfWidth = 20, halfHeight = 10;
        // Cells are whole units round the rounded camera position: a camera at (3.4, -2.6) gives
        // left -17 and bottom -13.
        int left = Mathf.RoundToInt(centre.x) - halfWidth, bottom = Mathf.RoundToInt(centre.y) - halfHeight;
        var cells = new char[2 * halfHeight + 1, 2 * halfWidth + 1];
        void Mark(Vector3 p, char c)
        {
            int x = Mathf.RoundToInt(p.x) - left, y = Mathf.RoundToInt(p.y) - bottom;
            if (x >= 0 && y >= 0 && x <= 2 * halfWidth && y <= 2 * halfHeight) cells[y, x] = c;
        }
        var objects = Engine.ActiveObjects();
        foreach (var ring in objects.Select(g => g.GetComponent<LineRenderer>()).Where(r => r != null))
            for (int i = 0; i < ring.positionCount; i++) Mark(ring.GetPosition(i), 'o');
        // Rings are marked first and the player last, so sprites cover ring points and the player
        // shows over anything on its cell.
        foreach (var g in objects.Where(g => g.GetComponent<SpriteRenderer>() is SpriteRenderer s && s.enabled).OrderBy(g => g.CompareTag("Player") ? 1 : 0))
            Mark(g.transform.position, g.CompareTag("Player") ? 'P' : g.CompareTag("enemy") ? 'E' : g.layer == Scenes.WallLayer ? '#'
                : g.layer == Scenes.DoorLayer ? 'D' : g.name == "Piece" ? '*' : '?');
        var output = new StringBuilder($"camera {centre}\n");
        for (int y = 2 * halfHeight; y >= 0; y--)
        {
            for (int x = 0; x <= 2 * halfWidth; x++) output.Append(cells[y, x] == '\0' ? '.' : cells[y, x]);
            output.AppendLine();
        }
        return output.ToString();
    }
}
