/*
 * Runs the game headless, driven by typed commands. Main picks the save-data folder, registers the
 * scenes that Scenes builds, loads "Start", and then passes each line of standard input to
 * Host.Run until input ends or Engine.hasQuit is set. Host.Run splits a line into words and turns
 * it into one of several actions: frame steps, a simulated touch or key press, a pause message, a
 * method call by reflection on a named object, ad skipping, or a printed summary of what is on
 * screen. A command it does not recognise, or one with malformed arguments, prints the usage line.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The engine's part: registers the scenes, loads the first one and runs frames while it reads
/// commands from standard input, one a line. At the end of input it quits the application.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        string home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
        // The first argument, if given, is used as the data folder; otherwise a FallingDownData
        // folder in the user's profile is used.
        Engine.SetDataPath(args.Length > 0 ? args[0] : Path.Combine(home, "FallingDownData"));
        Scenes.Register();
        SceneManager.LoadScene("Start");
        string line;
        // The loop ends on whichever comes first: end of input (ReadLine gives null) or the engine
        // reporting a quit, such as one reached during a wait.
        while (!Engine.hasQuit && (line = System.Console.ReadLine()) != null)
        {
            Host.Run(line, System.Console.Out);
        }
        Application.Quit();
    }
}

/// <summary>The typed commands: what a person does to the device, and what they see.</summary>
public static class Host
{
    const string Usage = "commands: wait S | touch X Y | move X Y | release | key Escape | click OBJECT METHOD [ARG] | background | foreground | skipad | screen";

    public static void Run(string line, TextWriter output)
    {
        string[] w = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return;
        float a = 0, b = 0;
        // X and Y are parsed once, with the invariant culture, so "1.5" parses the same way in any
        // locale. touch and move read a and b from here, and wait reuses a for its seconds.
        bool numbers = w.Length >= 3 && float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out a)
            && float.TryParse(w[2], NumberStyles.Float, CultureInfo.InvariantCulture, out b);
        switch (w[0])
        {
            // A command whose guard fails, such as "wait" with no number or "touch 5" without a Y,
            // falls through to default and prints the usage line. Seconds become frames at 60 per
            // second: "wait 0.5" gives Math.Round(30) = 30 steps.
            case "wait" when w.Length == 2 && float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out a):
                for (int i = 0; i < Math.Round(a * 60) && !Engine.hasQuit; i++) Engine.Step();
                break;
            case "touch" when numbers: Engine.Touch(TouchPhase.Began, a, b); break;
            case "move" when numbers: Engine.Touch(TouchPhase.Moved, a, b); break;
            // Release ends the touch at the current touch's position, or at (0, 0) when no touch
            // is down.
            case "release": Engine.Touch(TouchPhase.Ended, Input.touchCount > 0 ? Input.touches[0].position.x : 0, Input.touchCount > 0 ? Input.touches[0].position.y : 0); break;
            // Enum.TryParse without the ignore-case flag is case-sensitive, so "key Escape" works
            // and "key escape" prints the usage line.
            case "key" when w.Length == 2 && Enum.TryParse(w[1], out KeyCode key): Engine.PressKey(key); break;
            case "click" when w.Length >= 3: Click(w[1], w[2], w.Length > 3 ? w[3] : null, output); break;
            case "background": Engine.SendPause(true); break;
            case "foreground": Engine.SendPause(false); break;
            case "skipad": if (!AppodealAds.Unity.Api.Appodeal.Skip()) output.WriteLine("no ad is playing"); break;
            case "screen": output.Write(Screen()); break;
            default: output.WriteLine(Usage); break;
        }
    }

    static void Click(string objectName, string method, string arg, TextWriter output)
    {
        Engine.StartPending();
        // Only an active object can be clicked. The first object whose name matches exactly is
        // used, and inactive objects with the same name are passed over.
        GameObject go = Engine.Objects.FirstOrDefault(g => g.name == objectName && g.activeInHierarchy);
        if (go == null)
        {
            output.WriteLine("not on screen: " + objectName);
            return;
        }
        foreach (Component c in go.GetComponents<Component>())
        {
            // The method is matched by name and by parameter count: none with no ARG, one with an
            // ARG. The first component that has such a method takes the call, and the return below
            // means no later component is tried.
            MethodInfo m = c.GetType().GetMethods().FirstOrDefault(x => x.Name == method && x.GetParameters().Length == (arg == null ? 0 : 1));
            if (m == null) continue;
            try
            {
                // The text argument is converted to the parameter's type with the invariant
                // culture; for example, "0.5" becomes a float 0.5 for a float parameter.
                m.Invoke(c, arg == null ? new object[0] : new[] { Convert.ChangeType(arg, m.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) });
            }
            catch (Exception e) when (e is FormatException || e is InvalidCastException)
            {
                // Invoke wraps exceptions thrown by the method itself, so this catch is reached
                // only when Convert cannot turn the text into the parameter type.
                output.WriteLine(method + " takes a " + m.GetParameters()[0].ParameterType.Name);
            }
            catch (TargetInvocationException e)
            {
                // As the engine does with a button's handler: the exception is logged and play goes on.
                Engine.errors.Add(e.InnerException);
                Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
            }
            return;
        }
        // Reached when the object is on screen but none of its components has a public method with
        // that name and parameter count.
        output.WriteLine("no " + method + " on " + objectName);
    }

    /// <summary>What a person would see and hear: the scene, menus, texts, images, the player, the sounds playing, obstacles and coins.</summary>
    public static string Screen()
    {
        StringWriter s = new StringWriter();
        GameObject[] shown = Engine.Objects.Where(g => g.activeInHierarchy).ToArray();
        s.WriteLine("scene: " + Engine.scene);
        // Menus are active objects whose names end in "Menu", plus the one named HUD.
        s.WriteLine("menus: " + string.Join(" ", shown.Where(g => g.name.EndsWith("Menu") || g.name == "HUD").Select(g => g.name)));
        // Line breaks in a text are printed as " / " so that each report field stays on one line.
        s.WriteLine("texts: " + string.Join(" | ", shown.Select(g => g.GetComponent<Text>()).Where(t => t != null && t.enabled && t.text != "").Select(t => t.name + ": " + t.text.Replace("\n", " / "))));
        s.WriteLine("images: " + string.Join(" ", shown.Select(g => g.GetComponent<Image>()).Where(i => i != null && i.enabled && i.sprite != null).Select(i => i.name + "=" + i.sprite.name)));
        // Obstacles and coins are left out here because they get their own lines below, with
        // positions.
        s.WriteLine("sprites: " + string.Join(" ", shown.Where(g => g.GetComponent<Meteorite>() == null && g.GetComponent<Coin>() == null)
            .Select(g => g.GetComponent<SpriteRenderer>()).Where(r => r != null && r.enabled && r.sprite != null).Select(r => r.name + "=" + r.sprite.name)));
        // The player is searched among all objects, not just active ones, so a hidden player is
        // still reported, as "gone".
        PlayerFalling player = Engine.Objects.Select(g => g.GetComponent<PlayerFalling>()).FirstOrDefault(p => p != null);
        if (player != null) s.WriteLine("player: " + (player.gameObject.activeSelf ? player.transform.position.ToString() : "gone"));
        AudioController audio = Engine.Objects.Select(g => g.GetComponent<AudioController>()).FirstOrDefault(a => a != null);
        // "music" is listed when the ambient source is playing. Each sound is listed by name when
        // any of its sources is playing.
        if (audio != null) s.WriteLine("sounds: " + string.Join(" ", (audio.ambient.isPlaying ? new[] { "music" } : new string[0])
            .Concat(audio.sounds.Where(x => x.audio.Any(a => a.isPlaying)).Select(x => x.name))));
        s.WriteLine("obstacles: " + string.Join(" ", shown.Where(g => g.GetComponent<Meteorite>() != null).Select(g => g.name + g.transform.position)));
        s.WriteLine("coins: " + string.Join(" ", shown.Where(g => g.GetComponent<Coin>() != null).Select(g => g.transform.position.ToString())));
        return s.ToString();
    }
}
