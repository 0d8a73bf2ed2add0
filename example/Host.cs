/*
 * Turns each typed line into one action on the running game. Start registers Scenes.Build as the
 * scene builder and loads MainMenu, so it must run before any line. Run splits a line into words
 * and switches on the first word. Some lines call PlayerLoop directly; others change objects found
 * by exact name, or reach a script's method or field by reflection through Type. Frames advance
 * only on wait, so anything queued for the next frame, such as a released key, a contact or a
 * spawned script's Awake, happens inside a later wait.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the Unity player's part: turns typed lines into the player's taps, keys and slider moves,
/// into the physics engine's contacts, and into frames. The README lists the lines.
/// </summary>
public static class Host
{
    public static void Start()
    {
        PlayerLoop.sceneBuilder = Scenes.Build;
        PlayerLoop.quit = false;
        PlayerLoop.Load("MainMenu");
    }

    public static void Run(string line)
    {
        // Text after '#' is dropped and runs of spaces collapse, so "wait 1  # settle" gives the
        // words wait and 1; a blank or comment-only line does nothing.
        var w = line.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return;
        // Everything from the third word on, rejoined with single spaces; only click uses it, as
        // its argument text.
        var rest = string.Join(" ", w.Skip(2));
        switch (w[0])
        {
            case "click": Click(w[1], rest); break;
            // Assigning value runs the slider's onValueChanged, as a player's drag would; Find
            // reports a missing object, and the line is then skipped.
            case "slide": Find(w[1])?.GetComponent<Slider>().value = Number(w[2]); break;
            // Queued as released; Input.GetKeyUp sees it only during the next frame that a wait
            // runs.
            case "key": PlayerLoop.KeyUp(w[1]); break;
            case "wait":
                // Runs round(seconds / 0.02) frames, e.g. wait 1 gives 50 and wait 0.5 gives 25,
                // and stops early once a script quits.
                for (int i = 0; i < Math.Round(Number(w[1]) / PlayerLoop.frameTime) && !PlayerLoop.quit; i++) PlayerLoop.Frame();
                break;
            case "spawn":
                var spawned = new GameObject(w[1]) { tag = w[2] };
                // Every spawned object gets these four parts, so trigger, physics and animator
                // code can find them. An optional fourth word names a script class to add;
                // Scenes.Fill fills its fields as a scene would, and its Awake and Start run at
                // the next frame.
                foreach (var part in new[] { typeof(Collider), typeof(Rigidbody), typeof(MeshRenderer), typeof(Animator) }) spawned.AddComponent(part);
                if (w.Length > 3) Scenes.Fill(spawned.AddComponent(Type(w[3])));
                break;
            case "place": Find(w[1])?.transform.position = new Vector3(Number(w[2]), Number(w[3]), Number(w[4])); break;
            case "trigger":
            case "collide":
                var (a, b) = (Find(w[1]), Find(w[2]));
                // The optional third argument is how long the contact stays, in seconds; 0 or no
                // value still gives one Stay frame.
                if (a != null && b != null) PlayerLoop.Touch(a, b, w[0] == "trigger", w.Length > 3 ? Number(w[3]) : 0);
                break;
            case "set":
                // The third word is Class.field, and all words after it form the value. For
                // example, "set Timer Timer.timeLeft 5" sets 5 on that object's Timer.
                var field = Type(w[2].Split('.')[0]).GetField(w[2].Split('.')[1]) ?? throw new ArgumentException("unknown field: " + w[2]);
                var target = Find(w[1])?.GetComponent(field.DeclaringType);
                field.SetValue(target, Convert.ChangeType(string.Join(" ", w.Skip(3)), field.FieldType, CultureInfo.InvariantCulture));
                break;
            case "show": Show(w.Length > 1 ? w[1] : null); break;
            case "quit": Application.Quit(); break;
            default: Console.WriteLine("unknown line: " + line); break;
        }
    }

    /// <summary>
    /// Invariant culture, so a decimal point parses the same under any machine locale.
    /// </summary>
    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    /// <summary>
    /// Looks the name up in the assembly that holds the game's scripts; an unknown name throws, and
    /// Program prints the message.
    /// </summary>
    static Type Type(string name) => typeof(GameConstants).Assembly.GetType(name) ?? throw new ArgumentException("unknown class: " + name);

    static GameObject Find(string name)
    {
        // Objects is a snapshot that includes inactive objects; among duplicate names, the
        // earliest created object still present wins.
        var found = PlayerLoop.Objects.FirstOrDefault(o => o.name == name);
        if (found == null) Console.WriteLine("unknown object: " + name);
        return found;
    }

    /// <summary>A button wired to that public method of the scene's object of that class.</summary>
    static void Click(string button, string argument)
    {
        var type = Type(button.Split('.')[0]);
        var method = type.GetMethod(button.Split('.')[1]) ?? throw new ArgumentException("unknown method: " + button);
        // Takes the first object in creation order that carries the class, whether active or not.
        var script = PlayerLoop.Objects.Select(o => o.GetComponent(type)).FirstOrDefault(c => c != null) ?? throw new ArgumentException("unknown object of class " + type.Name);
        // Every parameter gets the same argument text, converted to that parameter's type, and a
        // method without parameters gets none.
        var args = method.GetParameters().Select(p => Convert.ChangeType(argument, p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
        // Send prints an exception thrown by the method instead of passing it on.
        PlayerLoop.Send((MonoBehaviour)script, method.Name, args);
    }

    /// <summary>One line: the object's name, active or hidden, and what it shows.</summary>
    static void Show(string name)
    {
        if (name == null)
        {
            // With no name given, prints the scene's name and the names of its active objects.
            Console.WriteLine(PlayerLoop.sceneName + ": " + string.Join(", ", PlayerLoop.Objects.Where(o => o.activeInHierarchy).Select(o => o.name)));
            return;
        }
        var o = Find(name);
        if (o == null) return;
        // Only values that differ from a fresh object's defaults are added: position when not
        // zero, scale when not one, and so on.
        var shown = new List<string> { o.name, o.activeInHierarchy ? "active" : "hidden" };
        if (o.GetComponent<Text>() is Text text) shown.Add("text \"" + text.text + "\"");
        if (o.GetComponent<Slider>() is Slider slider) shown.Add("value " + slider.value.ToString(CultureInfo.InvariantCulture));
        if (o.GetComponent<Image>() is Image image) shown.Add("fill " + image.fillAmount.ToString("0.###", CultureInfo.InvariantCulture) + ", sprite " + image.sprite?.name);
        if (o.GetComponent<MeshRenderer>() is MeshRenderer renderer) shown.Add("material " + renderer.material.name + " " + renderer.material.mainTextureOffset);
        if (o.transform.position != Vector3.zero) shown.Add("position " + o.transform.position);
        if (o.transform.eulerAngles != Vector3.zero) shown.Add("euler " + o.transform.eulerAngles);
        if (o.transform.localScale != Vector3.one) shown.Add("scale " + o.transform.localScale);
        if (o.GetComponent<Rigidbody>() is Rigidbody body) shown.Add((body.isKinematic ? "kinematic" : "free") + ", velocity " + body.velocity);
        var animator = o.GetComponent<Animator>();
        if (animator != null && (animator.bools.Count > 0 || animator.speed != 1))
            shown.Add("animator speed " + animator.speed + " " + string.Join(" ", animator.bools.Select(p => p.Key + "=" + p.Value)));
        if (animator != null && (animator.rightHandWeight != 0 || animator.rightHandPosition != Vector3.zero)) shown.Add("right hand IK " + animator.rightHandPosition + ", weight " + animator.rightHandWeight);
        if (o.GetComponent<Timer>() is Timer timer) shown.Add("time left " + timer.timeLeft.ToString("0.##", CultureInfo.InvariantCulture));
        if (o.GetComponent<AudioSource>() is AudioSource audio) shown.Add((audio.isPlaying ? "playing" : "silent") + ", volume " + audio.volume);
        if (o.GetComponent<iTween>() is iTween fade) shown.Add("fade " + fade.level.ToString("0.##", CultureInfo.InvariantCulture));
        // GetComponent returns the first Behaviour on the object, so only that one's enabled flag
        // is checked.
        if (o.GetComponent<Behaviour>() is Behaviour behaviour && !behaviour.enabled) shown.Add("disabled");
        Console.WriteLine(string.Join(", ", shown));
    }
}
