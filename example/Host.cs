/*
 * Drives the simulated engine from console command lines, and tests call the same methods
 * directly. Start creates the local game server if needed, points WWW at it, registers the scenes
 * and loads the menu. The input commands set mouse or key state and step the engine one frame at a
 * time, so handlers see each change in order. Show prints the active objects or reflects one
 * object's components. Execute splits a line and sends it to these methods.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

// The host's part: the console commands of the start, as methods the tests call as well.
public static class Host
{
    /// <summary>
    /// The server is created once and kept across Start calls; only Stop disposes and clears it.
    /// </summary>
    public static GameServer Server { get; private set; }

    // PlayerPrefs.FilePath defaults to playerprefs.txt in the working directory; tests set theirs first.
    public static void Start()
    {
        // Each Start installs a new Analytics instance.
        Analytics.gua = new Analytics();
        if (Server == null)
        {
            Server = new GameServer();
            Server.Start();
        }
        // Sends WWW requests to the local server's URL.
        WWW.ServerUrl = Server.Url;
        Scenes.Register();
        Load("menu");
    }

    public static void Stop()
    {
        if (Server != null)
            Server.Dispose();
        Server = null;
    }

    // As opening a scene in the editor: no start level is set, so the game begins at wave 0. Runs the
    // frame that loads the scene and its first frame.
    public static void Load(string scene)
    {
        int index;
        // A numeric argument loads by index and anything else by name, so "1" loads index 1 and
        // "game" loads by name.
        if (int.TryParse(scene, out index))
            Application.LoadLevel(index);
        else
            Application.LoadLevel(scene);
        Engine.Step();
        Engine.Step();
    }

    // Presses and releases the mouse over the centre of the first active object of that name whose
    // collider is in view.
    public static void Tap(string name)
    {
        // Candidates are checked in scene order. The first whose collider centre lands inside the
        // screen rectangle and in front of the camera (z > 0) is clicked. If none qualify, it
        // throws.
        foreach (GameObject go in Engine.SceneObjects.Where(o => o.name == name && o.GetComponent<Collider>() != null))
        {
            Vector3 p = ScreenPoint(go);
            if (p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height && p.z > 0)
            {
                Click(p.x, p.y);
                return;
            }
        }
        throw new InvalidOperationException("no active object '" + name + "' with a collider in view");
    }

    public static void Tap(GameObject go)
    {
        // No visibility check: it clicks wherever the collider centre projects.
        Vector3 p = ScreenPoint(go);
        Click(p.x, p.y);
    }

    // The centre of the object's collider on the screen.
    public static Vector3 ScreenPoint(GameObject go)
    {
        // The object needs a collider; its world bounds centre is projected through the main
        // camera.
        return Camera.main.WorldToScreenPoint(go.GetComponent<Collider>().bounds.center);
    }

    public static void Click(float x, float y)
    {
        // Three frames: the mouse hovers up, presses, then releases at the same point, so a button
        // sees over, down and up in turn.
        Vector3 point = new Vector3(x, y, 0);
        Input.SetMouse(point, false);
        Engine.Step();
        Input.SetMouse(point, true);
        Engine.Step();
        Input.SetMouse(point, false);
        Engine.Step();
    }

    public static void Drag(float x1, float y1, float x2, float y2)
    {
        Input.SetMouse(new Vector3(x1, y1, 0), false);
        Engine.Step();
        Input.SetMouse(new Vector3(x1, y1, 0), true);
        Engine.Step();
        // Moves in five equal steps with the button held. From (0,0) to (100,50) it passes
        // (20,10), (40,20), (60,30), (80,40) and (100,50), then releases there; eight frames in
        // all.
        for (int i = 1; i <= 5; i++)
        {
            Input.SetMouse(new Vector3(x1 + (x2 - x1) * i / 5f, y1 + (y2 - y1) * i / 5f, 0), true);
            Engine.Step();
        }
        Input.SetMouse(new Vector3(x2, y2, 0), false);
        Engine.Step();
    }

    public static void Key(params string[] keys)
    {
        // Key names are parsed case-insensitively, so "escape" works; an unknown name throws
        // ArgumentException, which Execute reports.
        Input.PressKeys(keys.Select(k => (KeyCode)Enum.Parse(typeof(KeyCode), k, true)).ToArray());
        Engine.Step();
    }

    public static void Wait(float seconds)
    {
        Engine.Run(seconds);
    }

    public static void Answer(string text)
    {
        // Answers the open prompt, then runs one frame so the game sees the reply.
        EtceteraAndroid.AnswerPrompt(text);
        Engine.Step();
    }

    public static void Cancel()
    {
        EtceteraAndroid.CancelPrompt();
        Engine.Step();
    }

    // Each active object, with its TextMesh text where it has one, then the last frame's GUI.
    public static string Show()
    {
        StringBuilder text = new StringBuilder();
        foreach (GameObject go in Engine.SceneObjects)
        {
            TextMesh mesh = go.GetComponent<TextMesh>();
            // Objects with a TextMesh show as "name: text", the rest by name only.
            text.AppendLine(mesh != null ? go.name + ": " + mesh.text : go.name);
        }
        foreach (Engine.GuiElement element in Engine.Gui)
            text.AppendLine("GUI " + element);
        // TrimEnd drops the last line break.
        return text.ToString().TrimEnd();
    }

    // The public fields and properties of the object's components, one line each.
    public static string Show(string name)
    {
        GameObject go = Engine.SceneObjects.FirstOrDefault(o => o.name == name);
        // Takes the first object with that name and throws if there is none.
        if (go == null)
            throw new InvalidOperationException("no active object '" + name + "'");
        StringBuilder text = new StringBuilder();
        foreach (Component component in go.GetComponents<Component>())
        {
            Type type = component.GetType();
            foreach (MemberInfo member in type.GetMembers(BindingFlags.Public | BindingFlags.Instance))
            {
                // Skips members declared on UnityEngine.Object or Component, so only members of
                // the component's own type and its other base types are listed.
                if (member.DeclaringType == typeof(UnityEngine.Object) || member.DeclaringType == typeof(Component))
                    continue;
                object value;
                try
                {
                    // Events, methods, indexed properties and write-only properties are skipped.
                    if (member is FieldInfo)
                        value = ((FieldInfo)member).GetValue(component);
                    else if (member is PropertyInfo && ((PropertyInfo)member).GetIndexParameters().Length == 0 && ((PropertyInfo)member).CanRead)
                        value = ((PropertyInfo)member).GetValue(component);
                    else
                        continue;
                }
                catch (Exception e)
                {
                    // A getter that throws is shown as the exception type in brackets. A
                    // reflection wrapper is replaced by its inner exception.
                    value = "(" + (e.InnerException ?? e).GetType().Name + ")";
                }
                text.AppendLine(type.Name + "." + member.Name + " = " + Format(value, 0));
            }
        }
        return text.ToString().TrimEnd();
    }

    private static string Format(object value, int depth)
    {
        // Tests Unity objects first through their bool conversion, so a destroyed object prints
        // "null" even though the reference is not null.
        if (value is UnityEngine.Object)
            return (UnityEngine.Object)value ? value.ToString() : "null";
        if (value == null)
            return "null";
        // Checked before IEnumerable because a string is enumerable and would otherwise print as a
        // list of characters.
        if (value is string)
            return "\"" + value + "\"";
        if (value is IEnumerable)
            return "[" + string.Join(", ", ((IEnumerable)value).Cast<object>().Select(v => Format(v, depth + 1))) + "]";
        Type type = value.GetType();
        // Serializable classes expand to their public fields. The depth limit of 2 stops nesting,
        // and deeper values fall through to plain conversion.
        if (type.IsClass && type.GetCustomAttribute<SerializableAttribute>() != null && depth < 2)
            return "{ " + string.Join(", ", type.GetFields(BindingFlags.Public | BindingFlags.Instance).Select(f => f.Name + " = " + Format(f.GetValue(value), depth + 1))) + " }";
        // Structs are expanded only when ToString returns the type name, i.e. is not overridden.
        // If there are no public fields, public properties are used instead.
        if (type.IsValueType && !type.IsPrimitive && !type.IsEnum && value.ToString() == type.ToString() && depth < 2)
        {
            string[] fields = type.GetFields(BindingFlags.Public | BindingFlags.Instance).Select(f => Format(f.GetValue(value), depth + 1)).ToArray();
            if (fields.Length == 0)
                fields = type.GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.GetIndexParameters().Length == 0)
                    .Select(p => p.Name + " = " + Format(p.GetValue(value), depth + 1)).ToArray();
            return "(" + string.Join(", ", fields) + ")";
        }
        // The invariant culture prints 1.5 as "1.5" whatever the machine's locale.
        return Convert.ToString(value, CultureInfo.InvariantCulture);
    }

    // One command line; false on quit.
    public static bool Execute(string line)
    {
        // A null separator splits on any whitespace and drops empty parts, so a blank line does
        // nothing and returns true.
        string[] parts = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0)
            return true;
        // The remainder keeps its inner spaces, so "answer hello world" passes "hello world" and
        // "show" alone gives an empty remainder.
        string rest = line.Trim().Substring(parts[0].Length).Trim();
        try
        {
            switch (parts[0].ToLowerInvariant())
            {
                case "quit": return false;
                case "load": Load(rest); break;
                case "tap": Tap(rest); break;
                // Missing arguments raise IndexOutOfRangeException and bad numbers raise
                // FormatException; both are reported below.
                case "click": Click(Number(parts[1]), Number(parts[2])); break;
                case "drag": Drag(Number(parts[1]), Number(parts[2]), Number(parts[3]), Number(parts[4])); break;
                case "key": Key(parts.Skip(1).ToArray()); break;
                case "wait": Wait(Number(parts[1])); break;
                case "show": Console.WriteLine(rest.Length == 0 ? Show() : Show(rest)); break;
                case "answer": Answer(rest); break;
                case "cancel": Cancel(); break;
                default:
                    Console.WriteLine("unknown command " + parts[0] + ": load, tap, click, drag, key, wait, show, answer, cancel, quit");
                    break;
            }
        }
        catch (Exception e) when (e is InvalidOperationException || e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
        {
            // Only these four exception types are reported and the loop continues; any other
            // exception leaves Execute.
            Console.WriteLine("error: " + e.Message);
        }
        return true;
    }

    private static float Number(string text)
    {
        // The invariant culture makes "0.5" parse the same on every machine.
        return float.Parse(text, CultureInfo.InvariantCulture);
    }
}
