using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using ChartboostSDK;
using I2.Loc;
using UnityEngine;
using UnityEngine.Advertisements;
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
    /// Plays one typed command: click, set, tap, touch, mouse, wait, show, network or fill. A
    /// touch of the player's is followed by the frame it happens in.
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
                Console.WriteLine("time scale " + Time.timeScale + ", volume " + AudioListener.volume + ", quality " + QualitySettings.GetQualityLevel() + ", language " + LocalizationManager.CurrentLanguage);
                // A hidden object is shown too, when no active one has the name.
                Transform shown = UnityEngine.Object.FindObjectsOfType<Transform>(true).Where(t => t.name == rest).OrderBy(t => !t.gameObject.activeInHierarchy).FirstOrDefault();
                Show(shown != null ? shown : Find(rest).transform, "");
                return;
            case "network":
                Application.internetReachability = words[1] == "on" ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
                return;
            case "fill":
                Fill(words[1], words[2] == "on");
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

    /// <summary>
    /// Whether an ad network has an ad to give when asked.
    /// </summary>
    static void Fill(string network, bool on)
    {
        switch (network)
        {
            case "UnityAds":
                Advertisement.noFill = !on;
                break;
            case "AdMob":
                AdMob.noFill = !on;
                break;
            case "AppLovin":
                AppLovin.noFill = !on;
                break;
            case "Vungle":
                Vungle.noFill = !on;
                break;
            case "Chartboost":
                Chartboost.noFill = !on;
                break;
            default:
                throw new ArgumentException("No ad network named " + network);
        }
    }

    /// <summary>
    /// The object and its children as the screen shows them: pose, state, sprite, sound and texts.
    /// </summary>
    static void Show(Transform t, string indent)
    {
        // The shown object is hidden when a parent hides it; its children by their own state.
        string line = indent + t.name + ((indent == "" ? t.gameObject.activeInHierarchy : t.gameObject.activeSelf) ? "" : " (hidden)");
        if (t.localPosition.ToString() != Vector3.zero.ToString())
        {
            line += " at " + t.localPosition;
        }
        if (Math.Abs(t.localRotation.w) < 0.99999f)
        {
            line += " turned " + t.localRotation.eulerAngles;
        }
        if (t.localScale.ToString() != Vector3.one.ToString())
        {
            line += " scaled " + t.localScale;
        }
        Image image = t.GetComponent<Image>();
        if (image != null && image.sprite != null)
        {
            line += " sprite " + image.sprite.name;
        }
        if (t.gameObject.GetComponents<Behaviour>().Any(b => (b is Camera || b is Animator || b is RCC_Camera) && !b.enabled))
        {
            line += " (off)";
        }
        if (t.GetComponent<AudioSource>() != null && t.GetComponent<AudioSource>().isPlaying)
        {
            line += " (playing)";
        }
        if (t.GetComponent<Rigidbody>() != null && t.GetComponent<Rigidbody>().isKinematic)
        {
            line += " (frozen)";
        }
        Text text = t.GetComponent<Text>();
        if (text != null)
        {
            if (!text.color.Equals(default(Color)))
            {
                line += string.Format(CultureInfo.InvariantCulture, " colour ({0}, {1}, {2}, {3})", text.color.r, text.color.g, text.color.b, text.color.a);
            }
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
