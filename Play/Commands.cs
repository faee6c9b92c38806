/*
 * Reads text commands one line at a time and drives the running game with them. wait advances
 * time, key presses a key and runs one frame, call presses a button, press and drag send pointer
 * events, screen prints what is shown, and quit ends the loop. Execute strips comments and catches
 * every error, printing it with a "! " prefix so a bad line never stops the session. Call and
 * Pointer find their targets among live objects by name, with an optional #N index that picks the
 * Nth match.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The player's side of the start: runs frames, delivers keys, button calls and pointer presses,
/// and prints the screen as text (the renderer's stand-in).
/// </summary>
public class Commands
{
    readonly TextWriter output;

    public Commands(TextWriter output) { this.output = output; }

    /// <summary>Runs one command line; false after `quit`.</summary>
    public bool Execute(string line)
    {
        // A # starts a comment only at the line start or after whitespace, so "call
        // UIGameManager#1.GamePause # pause" keeps the index and drops " # pause".
        var comment = Regex.Match(line, @"(^|\s)#");
        if (comment.Success) line = line.Substring(0, comment.Index);
        // The line splits into at most two words: the command, and the rest of the line as its
        // argument.
        var words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;
        try { return Run(words); }
        catch (Exception e)
        {
            output.WriteLine("! " + e.Message);
            return true;
        }
    }

    bool Run(string[] words)
    {
        // A missing argument becomes "", which makes the parsing commands throw so that Execute
        // prints the error.
        string rest = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            // Seconds are parsed with the invariant culture, so "wait 0.5" means half a second
            // whatever the machine locale.
            case "wait": Engine.Run(float.Parse(rest, CultureInfo.InvariantCulture)); break;
            case "key":
                Input.Press(Enum.Parse<KeyCode>(rest));
                // One frame runs right after the press, so the game sees the key before the next
                // command.
                Engine.Step();
                break;
            case "call": Call(rest); break;
            case "press": Pointer(rest, null); break;
            case "drag":
                var parts = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                // drag takes the object name followed by an x and y screen point.
                Pointer(parts[0], new Vector2(float.Parse(parts[1], CultureInfo.InvariantCulture), float.Parse(parts[2], CultureInfo.InvariantCulture)));
                break;
            case "screen": Screen(); break;
            case "quit": return false;
            default: throw new ArgumentException("Unknown command: " + words[0]);
        }
        return true;
    }

    /// <summary>The stage tool's methods, which the inspector runs rather than a button.</summary>
    static readonly string[] stageTool = { "execute", "execute2", "LoadStageEnemy" };

    /// <summary>call [OBJECT:]TYPE[#N].METHOD: presses a shown button wired to METHOD on that script (the stage tool takes [ARG]).</summary>
    void Call(string text)
    {
        var words = text.Split(' ', 2);
        string target = words[0], arg = words.Length > 1 ? words[1] : null;
        int dot = target.LastIndexOf('.');
        // The last dot splits off the method, so "Score:UIGameManager#1.GoReplay" gives method
        // GoReplay, object Score, type UIGameManager and index 1.
        string method = target.Substring(dot + 1), typeName = target.Substring(0, dot), objectName = null;
        if (typeName.Contains(':')) (objectName, typeName) = (typeName.Split(':')[0], typeName.Split(':')[1]);
        (typeName, int index) = Indexed(typeName);
        // A script matches by its own type name or any base type name, so a base type name also
        // finds its subclasses; index then picks the Nth match.
        var script = Engine.LiveComponents<MonoBehaviour>()
            .Where(m => objectName == null || m.gameObject.name == objectName)
            .Where(m => TypeNames(m.GetType()).Contains(typeName)).ElementAtOrDefault(index)
            ?? throw new ArgumentException("No live " + typeName + " #" + index);
        Action press;
        // Only StageDataManager's stage-tool methods are invoked directly by reflection, and the
        // overload is chosen by argument count: 0 without an argument, 1 with one.
        if (script is StageDataManager && stageTool.Contains(method))
        {
            var info = script.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                .FirstOrDefault(m => m.Name == method && m.GetParameters().Length == (arg == null ? 0 : 1))
                ?? throw new ArgumentException("StageDataManager has no " + method + (arg == null ? " without an argument" : " with one argument"));
            // The argument is converted to the parameter's type; for example "3" for an int
            // parameter becomes 3.
            object[] args = arg == null ? null : new[] { Convert(arg, info.GetParameters()[0].ParameterType) };
            press = () => info.Invoke(script, args);
        }
        else
        {
            // Every other method is reached only through an enabled Button whose onClick calls it,
            // so a method with no such button cannot be called this way.
            if (arg != null) throw new ArgumentException("A button takes no argument: " + arg);
            var button = Engine.LiveComponents<UnityEngine.UI.Button>().FirstOrDefault(b => b.enabled && b.onClick.Calls(script, method))
                ?? throw new ArgumentException("No shown button calls " + typeName + "." + method);
            press = button.onClick.Invoke;
        }
        // Failures from the pressed method are logged through Engine instead of printed with "!".
        // A TargetInvocationException from a reflection call is unwrapped so the log shows the
        // method's own exception.
        try { press(); }
        catch (Exception e) { Engine.LogException(e is TargetInvocationException t ? t.InnerException : e); }
    }

    /// <summary>NAME#N: the name and the index N (0 without one).</summary>
    static (string, int) Indexed(string text)
    {
        var parts = text.Split('#');
        // "Heart#2" gives ("Heart", 2); text after # that is not a number makes int.Parse throw.
        return (parts[0], parts.Length > 1 ? int.Parse(parts[1]) : 0);
    }

    static IEnumerable<string> TypeNames(Type type)
    {
        for (var t = type; t != null; t = t.BaseType) yield return t.Name;
    }

    /// <summary>
    /// Enums parse by member name and strings pass through; other types use ChangeType with the
    /// invariant culture, so "1.5" for a float gives 1.5.
    /// </summary>
    static object Convert(string arg, Type type) =>
        type.IsEnum ? Enum.Parse(type, arg) : type == typeof(string) ? arg : System.Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);

    /// <summary>Pointer down on OBJECT[#N], an optional drag to a screen point, then up.</summary>
    void Pointer(string name, Vector2? dragTo)
    {
        (name, int index) = Indexed(name);
        // Only objects active in the hierarchy count, so an object under an inactive parent is not
        // found.
        var go = Engine.LiveObjects.Where(o => o.activeInHierarchy && o.name == name).ElementAtOrDefault(index)
            ?? throw new ArgumentException("No active object " + name);
        // The pointer starts at the object's transform position. One event data object carries
        // through down, drag and up, so up reports the drag point when there is one, and any
        // handler the object lacks is skipped.
        var data = new PointerEventData { pointerId = 0, position = go.transform.position };
        go.GetComponent<IPointerDownHandler>()?.OnPointerDown(data);
        if (dragTo.HasValue)
        {
            data.position = dragTo.Value;
            go.GetComponent<IDragHandler>()?.OnDrag(data);
        }
        go.GetComponent<IPointerUpHandler>()?.OnPointerUp(data);
    }

    /// <summary>Everything active that shows something, as the renderer would draw it.</summary>
    void Screen()
    {
        // The header line names the scene and the playing music clip, or "(none)".
        var music = AudioManager.Instance.bgmSource;
        output.WriteLine("=== " + Engine.ActiveScene.name + " | music: " + (music.isPlaying ? music.clip.name : "(none)"));
        // Only active roots are walked, and Print skips inactive children.
        foreach (var root in Engine.LiveObjects.Where(o => o.transform.parent == null && o.activeSelf))
            Print(root.transform, 0);
    }

    void Print(Transform t, int depth)
    {
        var parts = new List<string>();
        foreach (var c in t.gameObject.GetComponents<Component>())
        {
            // Each component adds a token: text in quotes with line breaks flattened, an Image in
            // square brackets, a SpriteRenderer in angle brackets and a CanvasGroup as its alpha;
            // an Image or renderer with no sprite shows as "blank".
            if (c is Text text && text.enabled && text.text != "") parts.Add("\"" + text.text.Replace("\n", " ") + "\"");
            else if (c is Image image && image.enabled) parts.Add("[" + (image.sprite ? image.sprite.name : "blank") + Alpha(image.color.a) + "]");
            else if (c is SpriteRenderer sprite && sprite.enabled) parts.Add("<" + (sprite.sprite ? sprite.sprite.name : "blank") + Alpha(sprite.color.a) + ">");
            else if (c is CanvasGroup group) parts.Add("alpha " + group.alpha.ToString("0.##", CultureInfo.InvariantCulture));
        }
        // Objects with nothing to show print no line and add no indentation, so their children
        // print at the same depth.
        if (parts.Count > 0) output.WriteLine(new string(' ', depth * 2) + t.gameObject.name + ": " + string.Join(" ", parts));
        for (int i = 0; i < t.childCount; i++)
            if (t.GetChild(i).gameObject.activeSelf) Print(t.GetChild(i), parts.Count > 0 ? depth + 1 : depth);
    }

    /// <summary>
    /// Full opacity adds nothing, and below 1 the alpha is shown to two places; for example 0.333
    /// gives " alpha 0.33".
    /// </summary>
    static string Alpha(float a) => a < 1f ? " alpha " + a.ToString("0.##", CultureInfo.InvariantCulture) : "";
}
