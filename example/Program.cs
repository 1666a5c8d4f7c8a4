// The host that plays the Unity engine's part: it builds the scene, runs the frames (1/30 s each) and
// passes on the user's commands, one a line, from standard input, until its end or until the app quits.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Video;

public static class Program
{
    /// <summary>
    /// Seconds in one simulated frame; wait counts its duration in these frames.
    /// </summary>
    public const float Frame = 1f / 30f;

    public static void Main()
    {
        bool quit = false;
        // Application.Quit raises quitting, so this flag stops the loop before the next line is
        // read.
        Application.quitting += () => quit = true;
        Scene.Build();
        Console.WriteLine("Login server stand-in at " + Scene.LoginServer.Url);
        for (string line; !quit && (line = Console.ReadLine()) != null;)
            Run(line);
    }

    public static void Run(string line)
    {
        // Runs of spaces split as one, so no word is empty; a blank line does nothing and advances
        // no frame.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return;
        // For wait the second word is a number of seconds, so only there a failed lookup is let
        // through.
        GameObject target = words.Length > 1 ? GameObject.Find(words[1]) : null;
        if (target == null && words.Length > 1 && words[0] != "wait")
        {
            Console.WriteLine("No active object named " + words[1]);
            return;
        }

        switch (words[0])
        {
            case "type":
                // The text is every word after the name joined by single spaces, so 'type Email a
                // b' sets 'a b'.
                target.GetComponent<TMP_InputField>().text = string.Join(" ", words.Skip(2));
                break;
            case "click":
                Button button = target.GetComponent<Button>();
                if (button.IsInteractable())
                    button.onClick.Invoke();
                else
                    Console.WriteLine(words[1] + " is not interactable");
                break;
            case "toggle":
                Toggle toggle = target.GetComponent<Toggle>();
                toggle.isOn = !toggle.isOn;
                break;
            case "drag":
                // A whole drag in one command: the target gets OnDrag and then OnEndDrag with the
                // same pointer at the given x and y.
                PointerEventData pointer = new PointerEventData { position = new Vector2(Number(words[2]), Number(words[3])) };
                target.GetComponent<IDragHandler>().OnDrag(pointer);
                target.GetComponent<IEndDragHandler>().OnEndDrag(pointer);
                break;
            case "call":
                Call(target, words[2], words.Skip(3).ToArray());
                break;
            case "wait":
                // Rounds seconds to frames and steps one fewer, since the step after the switch
                // adds the last: 'wait 1' gives 30 frames, 29 here plus one.
                for (int frames = (int)Math.Round(Number(words[1]) / Frame); frames > 1; frames--)
                    Engine.Step(Frame);
                break;
            case "show":
                foreach (GameObject root in Scene.Roots.Where(root => root != null))
                    Show(root.transform, "");
                break;
            default:
                Console.WriteLine("Unknown command: " + words[0]);
                break;
        }
        Engine.Step(Frame);
    }

    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    // Calls a public method as a scene's event would: an argument is a number, true/false, a text or an object's name.
    static void Call(GameObject target, string method, string[] args)
    {
        foreach (Component component in target.GetComponents<Component>())
        {
            // Takes the first component, in GetComponents order, that has a public method of that
            // name with at least as many parameters as arguments given.
            MethodInfo m = component.GetType().GetMethods().FirstOrDefault(x => x.Name == method && x.GetParameters().Length >= args.Length);
            if (m != null)
            {
                // Parameters past the given arguments take their declared default, so only
                // trailing optional ones may be left out.
                m.Invoke(component, m.GetParameters().Select((p, i) => i < args.Length ? Argument(args[i], p.ParameterType) : p.DefaultValue).ToArray());
                return;
            }
        }
        Console.WriteLine("No method " + method + " on " + target.name);
    }

    static object Argument(string text, Type type)
    {
        // Numbers and true/false go through ChangeType, e.g. '3' to int; any other type is found
        // as an object by that name.
        if (type.IsPrimitive || type == typeof(string))
            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        GameObject found = GameObject.Find(text);
        // For a component type, the first component on that object assignable to it is passed.
        return type == typeof(GameObject) ? found : found.GetComponents<Component>().First(type.IsInstanceOfType);
    }

    static void Show(Transform transform, string indent)
    {
        // An object that is inactive in itself is skipped with all its children.
        if (!transform.gameObject.activeSelf)
            return;
        Vector3 p = transform.position;
        // Position shows only if x or y is non-zero, e.g. ' at (300, -300)'.
        Console.WriteLine(indent + transform.gameObject.name + (p.x != 0 || p.y != 0 ? $" at ({p.x:0.#}, {p.y:0.#})" : "")
            + string.Concat(transform.gameObject.GetComponents<Component>().Select(Describe)));
        for (int i = 0; i < transform.childCount; i++)
            Show(transform.GetChild(i), indent + "  ");
    }

    /// <summary>
    /// Adds one piece per recognised component, e.g. an Image filled 0.5 without a sprite gives '
    /// [fill 0.5]'; other components add nothing.
    /// </summary>
    static string Describe(Component c) => c switch
    {
        TMP_Text text => $" \"{text.text}\"",
        TMP_InputField input => $" \"{input.text}\"",
        Toggle toggle => toggle.isOn ? " [on]" : " [off]",
        Button button => button.IsInteractable() ? "" : " [not interactable]",
        Image image => $" [fill {image.fillAmount:0.##}{(image.sprite == null ? "" : ", sprite " + image.sprite.name)}]",
        AudioSource audio => $" [{audio.clip?.name ?? "audio"} {(audio.isPlaying ? "playing" : "stopped")} at {audio.time:0.0} s"
            + (audio.mute ? ", muted" : "") + (audio.lastOneShot == null ? "" : ", last sound " + audio.lastOneShot.name) + "]",
        VideoPlayer video => $" [video {(video.isPlaying ? "playing" : "stopped")} at {video.time:0.0} s]",
        _ => ""
    };
}
