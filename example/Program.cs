/*
 * Stands in for the engine: it builds the scene, runs one frame, then reads commands from standard
 * input until it ends, skipping blank lines and lines starting with "#". Each command is echoed,
 * then run by Do, which handles the built-in words itself and passes anything else to Call. Call,
 * Parse and Show all reach scene objects through Find, which searches the depth-first walk from
 * Objects. Show uses Describe to print each component's values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// The console host: plays Unity's part. It loads the scene, runs frames, and reads one command a
/// line: "Name.Method args", "wait S", "key Escape", "swipe", "show Name".
/// </summary>
public static class Host {
    public const int FramesPerSecond = 60;

    public static void Main() {
        Scene.Build();
        Engine.Run(1);
        string line;
        while ((line = Console.ReadLine()) != null) {
            if (line.Trim().Length == 0 || line.StartsWith("#")) {
                continue;
            }
            Console.WriteLine("> " + line);
            try {
                Do(line);
            } catch (Exception e) {
                // Reflection's Invoke wraps the game's own exception, so the inner one holds the
                // useful message.
                Console.WriteLine("Error: " + (e.InnerException ?? e).Message);
            }
        }
    }

    /// <summary>
    /// Runs one command, then a frame. "wait" lets its seconds pass on the clock too, as the game
    /// also reads the time of day.
    /// </summary>
    public static void Do(string line) {
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words[0]) {
            case "wait":
                float seconds = float.Parse(words[1]);
                Stopwatch clock = Stopwatch.StartNew();
                // "wait 0.5" runs 30 frames, then sleeps whatever is left of 500 ms, so the wall
                // clock also moves by about the waited time; wait returns without the extra frame
                // at the end.
                Engine.Run((int)(seconds * FramesPerSecond));
                int left = (int)(seconds * 1000 - clock.ElapsedMilliseconds);
                if (left > 0) {
                    Thread.Sleep(left);
                }
                return;
            case "key":
                // An unknown key name makes Enum.Parse throw, and Main prints the error.
                Input.PressKey(Enum.Parse<KeyCode>(words[1]));
                break;
            case "swipe":
                // The button is held for one frame and released before the closing frame, so that
                // frame can see the release.
                Input.SetMouseButton(true);
                Engine.Run(1);
                Input.SetMouseButton(false);
                break;
            case "show":
                Show(Find(words[1]));
                // Showing returns before the closing frame, so looking at an object does not
                // advance the game.
                return;
            default:
                Call(words[0], words.Skip(1).ToArray());
                break;
        }
        Engine.Run(1);
    }

    /// <summary>
    /// Calls a method as a button, an animation event or an engine message would: on the
    /// component of that type, or on the first component of that GameObject that has it.
    /// </summary>
    private static void Call(string target, string[] args) {
        // The last dot splits the target, so the object part may itself contain dots.
        int dot = target.LastIndexOf('.');
        string name = target.Substring(0, dot), methodName = target.Substring(dot + 1);
        GameObject gameObject = Find(name);
        // False sorts before true, so components whose type name matches the name come first.
        // OrderBy is stable, so the rest keep their GetComponents order.
        foreach (Component component in gameObject.GetComponents<Component>().OrderBy(c => c.GetType().Name != name)) {
            // Takes the first public or non-public instance method with that name for which the
            // given arguments suffice and any parameters after them are optional.
            MethodInfo method = component.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length >= args.Length && m.GetParameters().Skip(args.Length).All(p => p.IsOptional));
            if (method != null) {
                ParameterInfo[] parameters = method.GetParameters();
                // Given words are converted to each parameter's type, and missing trailing ones
                // take their default values.
                object[] values = parameters.Select((p, i) => i < args.Length ? Parse(args[i], p.ParameterType) : p.DefaultValue).ToArray();
                method.Invoke(component, values);
                return;
            }
        }
        throw new ArgumentException(name + " has no " + methodName);
    }

    private static object Parse(string arg, Type type) {
        if (type.IsEnum) {
            return Enum.Parse(type, arg);
        }
        // Component and GameObject arguments are names resolved through Find, so "Name[2]" works
        // here too.
        if (typeof(Component).IsAssignableFrom(type)) {
            return Find(arg).GetComponent(type);
        }
        if (type == typeof(GameObject)) {
            return Find(arg);
        }
        // The invariant culture makes "0.5" parse the same on every machine.
        return Convert.ChangeType(arg, type, System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// The scene's objects depth first, prefabs left out.
    /// </summary>
    private static IEnumerable<GameObject> Objects(Transform parent) {
        yield return parent.gameObject;
        for (int i = 0; i < parent.childCount; i++) {
            // Skipping a "Prefabs" object also skips everything beneath it.
            if (parent.GetChild(i).name != "Prefabs") {
                foreach (GameObject child in Objects(parent.GetChild(i))) {
                    yield return child;
                }
            }
        }
    }

    /// <summary>
    /// The object of that name, else the one holding a component of that type. "Name[3]" is the
    /// third of them.
    /// </summary>
    public static GameObject Find(string name) {
        // For "Block[2]" the index is 2 and the name is "Block". The index counts from 1, and a
        // "[" at the start is kept as part of the name.
        int index = 1, bracket = name.IndexOf('[');
        if (bracket > 0) {
            index = int.Parse(name.Substring(bracket + 1).TrimEnd(']'));
            name = name.Substring(0, bracket);
        }
        List<GameObject> all = Objects(Scene.Root.transform).ToList();
        List<GameObject> named = all.Where(g => g.name == name).ToList();
        if (named.Count == 0) {
            // Component type names are tried only when no object has that exact name.
            named = all.Where(g => g.GetComponents<Component>().Any(c => c.GetType().Name == name)).ToList();
        }
        if (named.Count < index) {
            throw new ArgumentException("no " + name + " in the scene");
        }
        return named[index - 1];
    }

    private static void Show(GameObject gameObject) {
        Console.WriteLine(gameObject.name + (gameObject.activeSelf ? " (active)" : " (inactive)"));
        foreach (Component component in gameObject.GetComponents<Component>()) {
            Console.WriteLine("  " + component.GetType().Name);
            Type type = component.GetType();
            // Engine components print their own public properties. The loop below prints fields,
            // public and private, for game types and their base types until it reaches an engine
            // type.
            if (type.Assembly == typeof(Object).Assembly) {
                foreach (PropertyInfo property in type.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly)) {
                    Console.WriteLine("    " + property.Name + " = " + Describe(property.GetValue(component)));
                }
            }
            for (; type.Assembly != typeof(Object).Assembly; type = type.BaseType) {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                    Console.WriteLine("    " + field.Name + " = " + Describe(field.GetValue(component)));
                }
            }
        }
    }

    private static string Describe(object value) {
        if (value is Object unityObject) {
            // A destroyed engine object compares equal to null, so it prints as "null" rather than
            // failing on its name.
            return unityObject == null ? "null" : unityObject.name;
        }
        if (value is IEnumerable list && !(value is string)) {
            // Strings are excluded because they are enumerable too. Collections print at most 20
            // items, each described recursively.
            return "[" + string.Join(", ", list.Cast<object>().Take(20).Select(Describe)) + "]";
        }
        return value == null ? "null" : value.ToString();
    }
}
