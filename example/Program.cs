using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The game's start: it does the engine's part on the stand-in. It registers the build list,
/// loads scene 0, and then plays the typed commands of standard input, one a line, as a
/// player's touches and the passing of time.
/// </summary>
public static class Program
{
    public const float FrameStep = 1f / 30f;

    public static void Main()
    {
        Start();
        string line;
        while (!EngineHost.quit && (line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            Console.WriteLine("> " + line);
            try
            {
                Run(line);
            }
            catch (Exception e)
            {
                // As the engine's console shows a script's exception, and the game goes on.
                Exception shown = e is TargetInvocationException ? e.InnerException : e;
                Console.WriteLine(shown.GetType().Name + ": " + shown.Message);
            }
        }
    }

    /// <summary>
    /// Registers the build list, then loads scene 0 and runs its first frame.
    /// </summary>
    public static void Start()
    {
        Scenes.Register();
        SceneManager.LoadScene(0);
        EngineHost.Frame(FrameStep);
    }

    /// <summary>
    /// Plays one typed command: click, set, tap, touch, mouse, wait or show. A touch of the
    /// player's is followed by the frame it happens in.
    /// </summary>
    public static void Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        string rest = string.Join(" ", words.Skip(1));
        switch (words[0])
        {
            case "click":
                Click(Find(words[1]), words[2], words.Skip(3).ToArray());
                break;
            case "set":
                Set(Find(string.Join(" ", words.Skip(1).Take(words.Length - 2))), words[words.Length - 1]);
                break;
            case "tap":
                Find(rest).GetComponent<IPointerClickHandler>().OnPointerClick(new PointerEventData());
                break;
            case "touch":
                Find(words[1]).SendMessage("OnTriggerEnter", Find(words[2]).GetComponent<Collider>());
                break;
            case "mouse":
                EngineHost.Click(Number(words[1]), Number(words[2]));
                break;
            case "wait":
                for (int i = (int)Math.Round(Number(words[1]) / FrameStep); i > 0 && !EngineHost.quit; i--)
                {
                    EngineHost.Frame(FrameStep);
                }
                break;
            case "show":
                Show(Find(rest).transform, "");
                return;
            default:
                Console.WriteLine("Unknown command: " + words[0]);
                return;
        }
        if (words[0] != "wait")
        {
            EngineHost.Frame(FrameStep);
        }
    }

    static GameObject Find(string name)
    {
        GameObject found = GameObject.Find(name);
        if (found == null)
        {
            throw new ArgumentException("No active object named " + name);
        }
        return found;
    }

    static float Number(string text)
    {
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// A button: the public method on the object's scripts, with the typed arguments, when a
    /// scene's button calls it.
    /// </summary>
    static void Click(GameObject target, string method, string[] args)
    {
        foreach (Component script in target.GetComponents<Component>())
        {
            MethodInfo m = script.GetType().GetMethods().FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
            if (m != null)
            {
                string handler = script.GetType().Name + "." + method;
                if (!Scenes.Buttons.Contains(handler))
                {
                    Console.WriteLine("No button calls " + handler);
                    return;
                }
                m.Invoke(script, m.GetParameters().Select((p, i) => Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray());
                return;
            }
        }
        throw new ArgumentException(target.name + " has no " + method + " for " + args.Length + " arguments");
    }

    /// <summary>
    /// The player moves a slider, a toggle or a dropdown, or holds a pedal (1) or lets it go
    /// (0); on a truck, the speed the vehicle asset would report.
    /// </summary>
    static void Set(GameObject target, string value)
    {
        bool on = value == "1" || value == "true";
        if (target.GetComponent<Slider>() != null)
        {
            target.GetComponent<Slider>().value = Number(value);
        }
        else if (target.GetComponent<Toggle>() != null)
        {
            target.GetComponent<Toggle>().isOn = on;
        }
        else if (target.GetComponent<RCC_UIController>() != null)
        {
            target.GetComponent<RCC_UIController>().pressing = on;
        }
        else if (target.GetComponent<RCC_CarControllerV3>() != null)
        {
            target.GetComponent<RCC_CarControllerV3>().speed = Number(value);
        }
        else
        {
            target.GetComponent<Dropdown>().value = int.Parse(value);
        }
    }

    static void Show(Transform t, string indent)
    {
        string line = indent + t.name + (t.gameObject.activeSelf ? "" : " (hidden)");
        Text text = t.GetComponent<Text>();
        if (text != null)
        {
            line += ": " + text.text;
        }
        if (t.GetComponent<Toggle>() != null)
        {
            line += ": " + (t.GetComponent<Toggle>().isOn ? "on" : "off");
        }
        if (t.GetComponent<Slider>() != null)
        {
            line += ": " + t.GetComponent<Slider>().value;
        }
        Console.WriteLine(line);
        for (int i = 0; i < t.childCount; i++)
        {
            Show(t.GetChild(i), indent + "  ");
        }
    }
}
