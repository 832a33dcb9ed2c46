// The example host, the game's start here: it does the engine player's part. It builds the scenes
// (Scenes.cs), loads "splash" and feeds the commands a player types, one a line; after each it
// prints the scene's name and every active Text.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// Usage is printed at start-up, for any unknown command and after each caught parse or lookup
    /// error, so it has to list every case that Execute handles.
    /// </summary>
    const string Usage = "commands: wait S | tap NAME | call NAME METHOD [N] | key K | hold K S | mouse B | show NAME | quit";

    public static void Main(string[] args)
    {
        // The argument after "--platform" must name a RuntimePlatform member. It is parsed before
        // Start, so scripts see it from the first frame.
        int platform = Array.IndexOf(args, "--platform");
        if (platform >= 0) Application.platform = Enum.Parse<RuntimePlatform>(args[platform + 1]);
        Start();
        Console.WriteLine(Usage);
        string line;
        // The loop ends at end of input, on a line that is "quit" apart from surrounding spaces,
        // or once game code sets Engine.quit during a command.
        while (!Engine.quit && (line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            Execute(line);
            Console.WriteLine("== " + Application.loadedLevelName + ": "
                + string.Join(", ", UnityEngine.Object.FindObjectsOfType<Text>().Select(t => t.name + " \"" + t.text + "\"")));
        }
    }

    public static void Start()
    {
        // Reset comes first, so objects, coroutines, queued destroys and input left by an earlier
        // run are gone before the scene builders are registered and the first scene loads.
        Engine.Reset();
        Scenes.Register();
        SceneManager.LoadScene("splash");
        // Engine.Frame carries out a pending scene load at the end of the frame. Start of the new
        // scene's scripts therefore waits for the next frame, which the first command runs.
        Engine.Frame();
    }

    public static void Execute(string line)
    {
        // Runs of spaces are dropped. "tap  Play  Button" gives words tap, Play, Button and name
        // "Play Button", so a name containing a double space cannot be matched.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string name = string.Join(" ", words.Skip(1));
        try
        {
            // A blank line gives no words, so FirstOrDefault is null and nothing runs, but Main
            // still prints the scene line.
            switch (words.FirstOrDefault())
            {
                // "wait 0.5" runs Math.Round(0.5 * 60) = 30 frames.
                case "wait": Engine.Run(Number(words[1])); break;
                case "tap": Engine.Tap(Find(name, false)); break;
                // Unlike tap and show, call takes a one-word object name, so that METHOD and the
                // optional N can follow it.
                case "call": Call(Find(words[1], false), words[2], words.Length > 3 ? words[3] : null); break;
                case "key": Engine.Press(Enum.Parse<KeyCode>(words[1])); break;
                case "hold": Engine.Hold(Enum.Parse<KeyCode>(words[1]), Number(words[2])); break;
                case "mouse": Engine.Click(int.Parse(words[1])); break;
                case "show": Show(Find(name, true)); break;
                case null: break;
                default: Console.WriteLine(Usage); break;
            }
        }
        catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException || e is InvalidCastException)
        {
            // Only these exception types are turned into a message. Any other exception leaves
            // Main.
            Console.WriteLine(e.Message + "\n" + Usage);
        }
    }

    /// <summary>
    /// With the invariant culture, "0.5" reads as one half on any machine locale.
    /// </summary>
    static float Number(string word) { return float.Parse(word, CultureInfo.InvariantCulture); }

    static GameObject Find(string name, bool inactiveToo)
    {
        // The first match in Engine.Objects order wins: roots in order, each followed depth-first
        // by its children. Without inactiveToo, an object below an inactive parent is not found
        // either.
        return Engine.Objects(inactiveToo).FirstOrDefault(g => g.name == name) ?? throw new ArgumentException("no " + (inactiveToo ? "" : "active ") + "object " + name);
    }

    // What a button wired in the scene does: the public method of the object's component that has it.
    static void Call(GameObject target, string method, string arg)
    {
        // Components are tried in GetComponents order, and the first one with a public method of
        // that name is the only one called.
        foreach (Component component in target.GetComponents<Component>())
        {
            MethodInfo m = component.GetType().GetMethod(method);
            if (m == null) continue;
            ParameterInfo[] parameters = m.GetParameters();
            try
            {
                // N is converted to the first parameter's type. "call X M 3" passes 3 to an int
                // parameter. If the method takes a parameter and N is missing, Convert.ChangeType
                // gets null, and the InvalidCastException is caught in Execute.
                m.Invoke(component, parameters.Length == 0 ? null : new[] { Convert.ChangeType(arg, parameters[0].ParameterType, CultureInfo.InvariantCulture) });
            }
            catch (TargetInvocationException e)
            {
                // An exception thrown inside the method is printed, as the engine would log it,
                // and the command still runs its frame.
                Console.Error.WriteLine(e.InnerException);
            }
            // One frame runs so that what the call changed takes effect before the scene line is
            // printed.
            Engine.Frame();
            return;
        }
        throw new ArgumentException(target.name + " has no public " + method);
    }

    static void Show(GameObject go)
    {
        Console.WriteLine(go.name + " at " + go.transform.position + (go.activeInHierarchy ? ", active" : ", inactive"));
        foreach (Component c in go.GetComponents<Component>())
            Console.WriteLine("  " + c.GetType().Name + ": " + string.Join(", ", c.GetType().GetFields().Select(f => f.Name + " = " + Value(f.GetValue(c)))));
    }

    static string Value(object value)
    {
        // A Unity object prints its name, or "none" when it compares equal to null.
        if (value is UnityEngine.Object o) return o == null ? "none" : o.name;
        // A string is excluded here because it is also IEnumerable and would otherwise print as
        // characters. A string[] { "a", "b" } prints as [a, b], and nested lists recurse.
        if (value is IEnumerable list && !(value is string)) return "[" + string.Join(", ", list.Cast<object>().Select(Value)) + "]";
        return value == null ? "none" : value.ToString();
    }
}
