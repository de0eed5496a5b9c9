// The host does Unity's part for the scripts: it builds the scenes (Scenes.cs), runs the frames and
// turns typed lines into key presses, pointer events, messages and the player's steps.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Runs typed commands against the scenes that Scenes.Build creates. The constructor sends Engine
/// output to the given writer and seeds the engine from SEED, using 1 when SEED is unset or not an
/// integer. It then opens the prefs file, registers Scenes.Build as the scene loader, builds scene
/// 0 and steps one frame. Execute cleans each line and hands its words to Run, which dispatches on
/// the first word and then steps one more frame. Objects are looked up by name through Find over
/// Engine.SceneObjects. Bad input raises HostError, which Execute prints as "error: …" before the
/// session carries on.
/// </summary>
public class Host
{
    /// <summary>
    /// Receives every echoed command, every show and get result and every error line; the
    /// constructor also assigns it to Engine.Out.
    /// </summary>
    private readonly TextWriter output;

    /// <summary>prefsFile: the PlayerPrefs file; null takes PLAYERPREFS, else playerprefs.txt here.</summary>
    public Host(TextWriter output, string prefsFile)
    {
        this.output = output;
        Engine.Out = output;
        Engine.Reset(int.TryParse(Environment.GetEnvironmentVariable("SEED"), out int seed) ? seed : 1);
        // The argument takes precedence over the PLAYERPREFS variable, which takes precedence over
        // playerprefs.txt in the working directory.
        PlayerPrefs.Open(prefsFile ?? Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "playerprefs.txt");
        Engine.SceneLoader = Scenes.Build;
        Scenes.Build(0);
        // One frame runs before any command, so scene 0's scripts have stepped once before the
        // first line arrives.
        Engine.Step();
    }

    public void Execute(string line)
    {
        line = line.Trim();
        // Blank lines and lines starting with # are dropped with no echo and no frame step.
        if (line.Length == 0 || line.StartsWith("#")) return;
        output.WriteLine("> " + line);
        // RemoveEmptyEntries folds repeated spaces, and the line is trimmed and non-empty, so
        // words[0] always exists.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            Run(words);
        }
        catch (HostError e)
        {
            // Only HostError is caught here. A failed command prints one line and skips Run's
            // closing Engine.Step, so no frame passes.
            output.WriteLine("error: " + e.Message);
        }
    }

    private void Run(string[] words)
    {
        // The match is case-sensitive: "Show" falls through to the unknown-command error.
        switch (words[0])
        {
            case "send":
                Need(words, 3);
                // The optional fourth word is typed by ParseArgument, so "send Player Foo 3"
                // passes the int 3. Without that word the message carries null, and any words
                // after it are ignored.
                Find(words[1]).SendMessage(words[2], words.Length > 3 ? ParseArgument(words[3]) : null);
                break;
            case "click":
                Need(words, 2);
                // Only components on the named object itself are found, not its children, and each
                // handler gets its own empty PointerEventData.
                foreach (IPointerClickHandler h in Find(words[1]).GetComponents<IPointerClickHandler>()) h.OnPointerClick(new PointerEventData());
                break;
            case "hold":
                Need(words, 2);
                // Hold and release are separate commands, and each one ends with a frame step, so
                // scripts see at least one frame between down and up.
                foreach (IPointerDownHandler h in Find(words[1]).GetComponents<IPointerDownHandler>()) h.OnPointerDown(new PointerEventData());
                break;
            case "release":
                Need(words, 2);
                foreach (IPointerUpHandler h in Find(words[1]).GetComponents<IPointerUpHandler>()) h.OnPointerUp(new PointerEventData());
                break;
            case "key":
                Need(words, 2);
                // The key name is parsed case-insensitively, so "key escape" matches
                // KeyCode.Escape.
                if (!Enum.TryParse(words[1], true, out KeyCode key)) throw new HostError("no key " + words[1]);
                Engine.Press(key);
                break;
            case "wait":
                Need(words, 2);
                // Converts seconds to frames by rounding. The loop runs frames−1 steps and Run's
                // closing step adds the last one. A wait that rounds to 0 or 1 frames still passes
                // one frame.
                int frames = (int)Math.Round(ParseNumber(words[1]) / Engine.FrameTime);
                for (int i = 1; i < frames; i++) Engine.Step();
                break;
            case "go":
                Need(words, 2);
                // Without a distance the player stops 2 units from the target.
                Go(Find(words[1]), words.Length > 2 ? ParseNumber(words[2]) : 2);
                break;
            case "show":
                Show();
                break;
            case "get":
                Need(words, 3);
                // Unlike the other commands, get falls back to inactive objects.
                Get(Find(words[1], true), words[2]);
                break;
            case "pause":
                Need(words, 2);
                // "on" sends true; any other word sends false.
                Engine.SendToAll("OnApplicationPause", words[1] == "on");
                break;
            default:
                throw new HostError("unknown command " + words[0]);
        }
        Engine.Step();
    }

    private static void Need(string[] words, int count)
    {
        // The count includes the command word, so Need(words, 3) reports "needs 2 argument(s)".
        if (words.Length < count) throw new HostError(words[0] + " needs " + (count - 1) + " argument(s)");
    }

    private static object ParseArgument(string word)
    {
        // The order decides the type: "3" becomes int, "3.5" becomes float, "True" or "false"
        // becomes bool, and anything else stays a string.
        if (int.TryParse(word, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) return i;
        if (float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) return f;
        if (bool.TryParse(word, out bool b)) return b;
        return word;
    }

    private static float ParseNumber(string word)
    {
        // Parsing uses the invariant culture, so "0.5" reads the same in every locale.
        if (!float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) throw new HostError("not a number: " + word);
        return f;
    }

    /// <summary>The first active scene object of that name, in creation order; else, when asked, an inactive one.</summary>
    private static GameObject Find(string name, bool orInactive = false)
    {
        // First pass, active objects only. The inactive pass below runs only when orInactive is
        // set, and both passes keep creation order.
        foreach (GameObject obj in Engine.SceneObjects)
            if (obj.name == name && obj.activeInHierarchy) return obj;
        if (orInactive)
            foreach (GameObject obj in Engine.SceneObjects)
                if (obj.name == name) return obj;
        throw new HostError("no active object " + name);
    }

    /// <summary>
    /// The player steps to distance from the object on the ground, keeping its height and bearing,
    /// and looks at the object's collider centre.
    /// </summary>
    private static void Go(GameObject target, float distance)
    {
        Transform player = Find("Player").transform;
        Transform camera = Camera.main.transform;
        BoxCollider box = target.GetComponent<BoxCollider>();
        // Adds the box's centre offset to the position, so for a box centred at (0,0.75,0) the
        // camera aims 0.75 above the object's origin.
        Vector3 look = box != null ? target.transform.position + box.center : target.transform.position;
        Vector3 from = target.transform.position;
        // Horizontal vector from target to player. Example: target at (0,0,0), player at (3,y,4),
        // distance 2. The normalised bearing is (0.6,0,0.8), so the player lands at (1.2,y,1.6)
        // facing (−0.6,0,−0.8).
        Vector3 bearing = new Vector3(player.position.x - from.x, 0, player.position.z - from.z);
        // When the player stands on the target, it steps back against its own facing. If the
        // facing is also vertical, it steps to −z.
        if (bearing.magnitude < 1e-3f) bearing = -new Vector3(player.forward.x, 0, player.forward.z);
        if (bearing.magnitude < 1e-3f) bearing = new Vector3(0, 0, -1);
        bearing = bearing.normalized;
        player.position = new Vector3(from.x + bearing.x * distance, player.position.y, from.z + bearing.z * distance);
        player.rotation = Quaternion.LookRotation(-bearing);
        camera.rotation = Quaternion.LookRotation(look - camera.position);
    }

    /// <summary>A line per visible UI element: path, [sprite], fill below 1 and text; repeats folded.</summary>
    private void Show()
    {
        List<string> lines = new List<string>();
        foreach (GameObject obj in Engine.SceneObjects)
            if (obj.transform.parent == null) ShowTree(obj, "", lines);
        // Folds only adjacent equal lines, so three equal lines in a row print once with " x3". A
        // repeat after a different line starts a new count.
        for (int i = 0; i < lines.Count;)
        {
            int same = 1;
            while (i + same < lines.Count && lines[i + same] == lines[i]) same++;
            output.WriteLine(same > 1 ? lines[i] + " x" + same : lines[i]);
            i += same;
        }
    }

    private static void ShowTree(GameObject obj, string path, List<string> lines)
    {
        // An inactive object stops the recursion, so its whole subtree is omitted; a disabled
        // Canvas does the same.
        if (!obj.activeSelf) return;
        Canvas canvas = obj.GetComponent<Canvas>();
        if (canvas != null && !canvas.enabled) return;
        path = path.Length == 0 ? obj.name : path + "/" + obj.name;
        // Only objects with a RectTransform print, but the others are still walked and their names
        // still appear in their children's paths.
        if (obj.transform is RectTransform)
        {
            StringBuilder line = new StringBuilder(path);
            Image image = obj.GetComponent<Image>();
            if (image != null && image.enabled && image.sprite != null) line.Append(" [" + image.sprite.name + "]");
            // A fill of 0.456 prints " 46%". A fill of 0 prints " 0%", and a full bar prints
            // nothing.
            if (image != null && image.enabled && image.fillAmount < 1) line.Append(" " + (int)Math.Round(image.fillAmount * 100) + "%");
            Text text = obj.GetComponent<Text>();
            // Enabled text is quoted even when empty, giving "".
            if (text != null && text.enabled) line.Append(" \"" + text.text + "\"");
            lines.Add(line.ToString());
        }
        for (int i = 0; i < obj.transform.childCount; i++) ShowTree(obj.transform.GetChild(i).gameObject, path, lines);
    }

    /// <summary>A component's field or property, whatever its visibility, as the inspector shows it.</summary>
    private void Get(GameObject obj, string member)
    {
        // Splits at the first dot, so "PlayerController.a.b" asks for a member named "a.b".
        int dot = member.IndexOf('.');
        if (dot < 0) throw new HostError("get needs Component.member");
        string typeName = member.Substring(0, dot), memberName = member.Substring(dot + 1);
        object component = null;
        // "GameObject" selects the object itself, and the component loop then does nothing because
        // component is already set.
        if (typeName == "GameObject") component = obj;
        // The simple name may match the component's class or any of its base classes. The first
        // component in GetComponents order wins, because the loop condition stops once component
        // is set.
        foreach (Component c in obj.GetComponents<Component>())
            for (Type t = c.GetType(); component == null && t != null; t = t.BaseType)
                if (t.Name == typeName) component = c;
        if (component == null) throw new HostError(obj.name + " has no " + typeName);
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        // Walks from the most derived type up with DeclaredOnly, so private members of base
        // classes are reached. At each level a field is tried before a property.
        for (Type t = component.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo field = t.GetField(memberName, flags | BindingFlags.DeclaredOnly);
            if (field != null) { Print(field.GetValue(component)); return; }
            PropertyInfo property = t.GetProperty(memberName, flags | BindingFlags.DeclaredOnly);
            if (property != null) { Print(property.GetValue(component)); return; }
        }
        throw new HostError(typeName + " has no " + memberName);
    }

    private void Print(object value)
    {
        // Dictionaries print one "key: value" line per entry, and lists and arrays print one "[i]
        // value" line per element.
        if (value is IDictionary dictionary)
        {
            foreach (DictionaryEntry entry in dictionary) output.WriteLine(entry.Key + ": " + Format(entry.Value));
            return;
        }
        if (value is IList list && !(value is string))
        {
            for (int i = 0; i < list.Count; i++) output.WriteLine("[" + i + "] " + Format(list[i]));
            return;
        }
        output.WriteLine(Format(value));
    }

    private static string Format(object value)
    {
        if (value is Item item) return item.itemName + " " + item.itemValue;
        // Equals(null) also reports destroyed objects as "null" under Unity's object equality, so
        // this test comes before the plain null check.
        if (value is UnityEngine.Object obj) return obj.Equals(null) ? "null" : obj.name;
        if (value == null) return "null";
        // Floats are written in the invariant culture, so 0.5 prints as "0.5".
        if (value is float f) return f.ToString(CultureInfo.InvariantCulture);
        return value.ToString();
    }

    /// <summary>
    /// Marks errors in the typed command; Execute reports these and carries on.
    /// </summary>
    private class HostError : Exception
    {
        public HostError(string message) : base(message) { }
    }
}
