/*
 * Reads commands from standard input one line at a time and hands each to Run, which takes the
 * first word as the verb and the rest as its argument. After every non-empty line other than quit,
 * one more frame runs and the game clock is printed, even when the command failed or was unknown.
 * Click, Type and Look search the objects Host.Active returns by name and component, while tap and
 * drag press, step frames and release. The paused flag, set only by pause and resume, decides
 * whether wait steps the game or only sleeps in real time.
 */
using System;
using System.Globalization;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part: loads the scenes and turns commands from standard input into frames, taps,
/// clicks and keys. After each command one frame runs and "-- t=SECONDS" is printed.
/// </summary>
public static class Program
{
    /// <summary>
    /// Invariant culture, so "0.5" parses and times print with a dot whatever the machine's locale
    /// is.
    /// </summary>
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    static bool paused;

    public static void Main()
    {
        string prefs = Environment.GetEnvironmentVariable("PLAYERPREFS");
        // An unset or empty PLAYERPREFS falls back to playerprefs.txt.
        Host.UsePrefsFile(string.IsNullOrEmpty(prefs) ? "playerprefs.txt" : prefs);
        Scenes.Install();
        // Install must come first, because it fills Host.Scenes, the array of builders that is
        // indexed by scene number.
        Host.LoadScene(0);
        Host.Pause(false);
        string line;
        // The quit check comes before each read, so a quit raised during the last frame stops the
        // loop before another line is taken.
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line == "quit")
            {
                break;
            }
            if (line == "")
            {
                continue;
            }
            // Errors such as a bad number, an unknown key name or a missing SDK method are
            // printed, and the frame below still runs.
            try
            {
                Run(line);
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
            }
            Host.Frame();
            // Two decimals, so for example 1.5 seconds prints "-- t=1.50".
            Console.WriteLine("-- t=" + Time.time.ToString("0.00", Inv));
        }
    }

    static void Run(string line)
    {
        // Splits into at most two parts, so "type RedeemInput AB CD" gives the verb "type" and
        // keeps "RedeemInput AB CD" whole.
        string[] words = line.Split(' ', 2);
        string arg = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            case "wait":
                // In the background the app gets no frames; only the device clock moves on.
                float seconds = float.Parse(arg, Inv);
                if (paused)
                {
                    // The cast truncates, so "wait 0.0015" sleeps 1 ms.
                    Thread.Sleep((int)(seconds * 1000));
                }
                else
                {
                    Host.Run(seconds);
                }
                break;
            case "tap":
                // Press, then a frame, then release, so scripts that poll the mouse see the press
                // during exactly one frame.
                Host.Press();
                Host.Frame();
                Host.Release();
                break;
            case "click":
                Click(arg);
                break;
            case "type":
                Type(arg);
                break;
            case "drag":
                Drag(float.Parse(arg, Inv));
                break;
            case "key":
                Host.Key(Enum.Parse<KeyCode>(arg, true));
                break;
            case "pause":
                paused = true;
                Host.Pause(true);
                break;
            case "resume":
                paused = false;
                Host.Pause(false);
                break;
            case "send":
                Send(arg);
                break;
            case "look":
                Look();
                break;
            default:
                Console.WriteLine("unknown command: " + words[0]);
                break;
        }
    }

    /// <summary>
    /// Invokes the listeners of the first active, enabled Button with this name directly, with no
    /// pointer input; a disabled match is skipped and the search goes on. It prints and returns
    /// false when nothing matches.
    /// </summary>
    public static bool Click(string name)
    {
        foreach (GameObject go in Host.Active())
        {
            Button b = go.GetComponent<Button>();
            if (go.name == name && b != null && b.enabled)
            {
                b.onClick.Invoke();
                return true;
            }
        }
        Console.WriteLine("no button " + name);
        return false;
    }

    /// <summary>
    /// The argument is "FieldName text". The field stays focused for one frame, then the text is
    /// set and focus is cleared; when no text is given, the field is set to an empty string.
    /// </summary>
    public static void Type(string arg)
    {
        string[] words = arg.Split(' ', 2);
        foreach (GameObject go in Host.Active())
        {
            InputField field = go.GetComponent<InputField>();
            if (go.name == words[0] && field != null)
            {
                field.isFocused = true;
                Host.Frame();
                field.text = words.Length > 1 ? words[1] : "";
                field.isFocused = false;
                return;
            }
        }
        Console.WriteLine("no input field " + words[0]);
    }

    /// <summary>
    /// Moves the carousel content by dx in five equal steps, one frame each, between a press and a
    /// release; for example, dx -500 moves it 100 to the left per frame.
    /// </summary>
    public static void Drag(float dx)
    {
        UIRole role = UnityEngine.Object.FindObjectOfType<UIRole>();
        if (role == null)
        {
            Console.WriteLine("no role carousel");
            return;
        }
        Host.Press();
        Host.Frame();
        for (int i = 0; i < 5; i++)
        {
            Vector2 p = role.trans_content.anchoredPosition;
            role.trans_content.anchoredPosition = new Vector2(p.x + dx / 5, p.y);
            Host.Frame();
        }
        Host.Release();
    }

    /// <summary>
    /// "send Method arg" calls SendMessage on the object named SDK, passing a string argument only
    /// when one is given.
    /// </summary>
    static void Send(string arg)
    {
        string[] words = arg.Split(' ', 2);
        GameObject sdk = GameObject.Find("SDK");
        if (sdk == null)
        {
            Console.WriteLine("no SDK");
        }
        else if (words.Length > 1)
        {
            sdk.SendMessage(words[0], words[1]);
        }
        else
        {
            sdk.SendMessage(words[0]);
        }
    }

    /// <summary>
    /// Prints each active object's enabled text, its button (marked when disabled), its image
    /// sprite, its sprite renderer with world x and y, and its enabled camera with size and
    /// background colour.
    /// </summary>
    static void Look()
    {
        foreach (GameObject go in Host.Active())
        {
            Text text = go.GetComponent<Text>();
            if (text != null && text.enabled)
            {
                Console.WriteLine("text " + go.name + ": " + text.text);
            }
            Button button = go.GetComponent<Button>();
            if (button != null)
            {
                Console.WriteLine("button " + go.name + (button.enabled ? "" : " (disabled)"));
            }
            Image image = go.GetComponent<Image>();
            // A non-null overrideSprite wins over sprite.
            Sprite sprite = image == null ? null : image.overrideSprite != null ? image.overrideSprite : image.sprite;
            if (sprite != null)
            {
                Console.WriteLine("image " + go.name + ": " + sprite.name);
            }
            SpriteRenderer renderer = go.GetComponent<SpriteRenderer>();
            if (renderer != null)
            {
                Vector3 p = go.transform.position;
                string drawn = renderer.sprite == null ? "" : ": " + renderer.sprite.name;
                Console.WriteLine("sprite " + go.name + drawn + " at (" + Num(p.x) + ", " + Num(p.y) + ")");
            }
            Camera camera = go.GetComponent<Camera>();
            if (camera != null && camera.enabled)
            {
                Color c = camera.backgroundColor;
                Console.WriteLine("camera " + go.name + ": size " + Num(camera.orthographicSize) + " colour (" + Num(c.r) + ", " + Num(c.g) + ", " + Num(c.b) + ")");
            }
        }
    }

    /// <summary>
    /// Values under 0.005 in size print as zero, so -0.001 gives "0.00" and not "-0.00".
    /// </summary>
    static string Num(float v)
    {
        return (Math.Abs(v) < 0.005f ? 0f : v).ToString("0.00", Inv);
    }
}
