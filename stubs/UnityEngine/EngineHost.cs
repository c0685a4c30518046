// Stand-in for the Unity engine's player loop and scene loading. The public members of
// EngineHost are the only ones the engine itself does not have: the start and the tests use
// them in the engine's place to register the build list, run frames, click the mouse and
// start clean. Everything else in stubs/UnityEngine is the engine's own surface.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal class Pending
        {
            public MonoBehaviour target;
            public string method;
            public float due;

            public Pending(MonoBehaviour target, string method, float due)
            {
                this.target = target;
                this.method = method;
                this.due = due;
            }
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Pending> invokes = new List<Pending>();
        internal static readonly List<KeyValuePair<MonoBehaviour, IEnumerator>> coroutines = new List<KeyValuePair<MonoBehaviour, IEnumerator>>();
        static readonly List<Action> later = new List<Action>();
        static readonly Dictionary<int, KeyValuePair<string, Action>> scenes = new Dictionary<int, KeyValuePair<string, Action>>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static int building;
        static int pendingScene = -1;
        internal static Scene activeScene = new Scene(-1, "");

        /// <summary>
        /// Set by Application.Quit: the host's frame loop ends.
        /// </summary>
        public static bool quit { get; internal set; }

        /// <summary>
        /// Registers one entry of the build list: its index, its name and what builds its objects.
        /// </summary>
        public static void RegisterScene(int buildIndex, string name, Action build)
        {
            scenes[buildIndex] = new KeyValuePair<string, Action>(name, build);
        }

        /// <summary>
        /// Removes every object and pending call and puts time, sound, input and the device back
        /// as at launch, so that a test starts clean. PlayerPrefs keep theirs: DeleteAll clears them.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
            {
                Remove(go);
            }
            behaviours.Clear();
            invokes.Clear();
            coroutines.Clear();
            later.Clear();
            pendingScene = -1;
            activeScene = new Scene(-1, "");
            quit = false;
            Time.timeScale = 1f;
            Time.time = 0f;
            Time.deltaTime = 0f;
            AudioListener.volume = 1f;
            AudioListener.pause = false;
            Input.mouseDown = false;
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            RenderSettings.skybox = null;
            QualitySettings.SetQualityLevel(0);
        }

        /// <summary>
        /// A mouse click at the screen point, seen by Input during the next frame.
        /// </summary>
        public static void Click(float x, float y)
        {
            Input.mousePosition = new Vector3(x, y, 0f);
            Input.mouseDown = true;
        }

        /// <summary>
        /// One frame of the given step: a scene load asked for before it, the calls queued for
        /// it, Start and Update, coroutines and the invokes that come due in scaled time.
        /// </summary>
        public static void Frame(float step)
        {
            if (pendingScene >= 0)
            {
                LoadNow();
            }
            Action[] queued = later.ToArray();
            later.Clear();
            foreach (Action action in queued)
            {
                action();
            }
            Time.deltaTime = step * Time.timeScale;
            Time.time += Time.deltaTime;
            KeyValuePair<MonoBehaviour, IEnumerator>[] running = coroutines.ToArray();
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.onEnabled && !b.started && !b.destroyed)
                {
                    b.started = true;
                    b.Call("Start");
                }
            }
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.onEnabled && b.started && !b.destroyed)
                {
                    b.Call("Update");
                }
            }
            foreach (KeyValuePair<MonoBehaviour, IEnumerator> routine in running)
            {
                // Any yielded value, a WaitForSeconds included, waits only until the next frame
                // here, and the routine keeps running while its object is inactive. Unity honours
                // the wait and stops a GameObject's coroutines when the object is deactivated.
                if (routine.Key.destroyed || !routine.Value.MoveNext())
                {
                    coroutines.Remove(routine);
                }
            }
            foreach (Pending due in invokes.Where(i => i.due <= Time.time).ToArray())
            {
                invokes.Remove(due);
                if (!due.target.destroyed)
                {
                    due.target.Call(due.method);
                }
            }
            Input.mouseDown = false;
        }

        /// <summary>
        /// Runs the action at the start of the next frame, as a service's answer comes later.
        /// </summary>
        internal static void Later(Action action)
        {
            later.Add(action);
        }

        internal static void Load(int buildIndex)
        {
            pendingScene = buildIndex;
        }

        internal static void Load(string name)
        {
            // An unknown name throws from First here, while Unity logs an error and loads nothing.
            pendingScene = scenes.First(s => s.Value.Key == name).Key;
        }

        static void LoadNow()
        {
            int index = pendingScene;
            pendingScene = -1;
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.transform.root.gameObject.keptOnLoad)
                {
                    Remove(go);
                }
            }
            activeScene = new Scene(index, scenes[index].Key);
            building++;
            scenes[index].Value();
            building--;
            foreach (GameObject go in objects.ToArray())
            {
                Sync(go, false);
            }
        }

        internal static void Remove(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components)
            {
                if (c is MonoBehaviour b && b.onEnabled)
                {
                    b.onEnabled = false;
                    // Removal here happens at once and sends only OnDisable, while Unity also
                    // sends OnDestroy to each behaviour.
                    b.Call("OnDisable");
                }
                c.destroyed = true;
            }
            objects.Remove(go);
            behaviours.RemoveAll(b => b.gameObject == go);
        }

        internal static IEnumerable<GameObject> Live()
        {
            return objects.ToArray().Where(g => !g.destroyed);
        }

        /// <summary>
        /// Calls Awake when the object is first active in the hierarchy, then OnEnable or
        /// OnDisable where a behaviour's live state changed; for the children too if asked.
        /// Nothing is called while a scene or a copy is being built.
        /// </summary>
        internal static void Sync(GameObject go, bool children)
        {
            if (building > 0 || go.destroyed)
            {
                return;
            }
            bool active = go.activeInHierarchy;
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray())
            {
                if (active && !b.awoken)
                {
                    b.awoken = true;
                    b.Call("Awake");
                }
                bool live = active && b.enabled && b.awoken && !b.destroyed;
                if (live != b.onEnabled)
                {
                    b.onEnabled = live;
                    b.Call(live ? "OnEnable" : "OnDisable");
                }
            }
            if (children)
            {
                foreach (Transform child in go.transform.children.ToArray())
                {
                    Sync(child.gameObject, true);
                }
            }
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            if (!methods.TryGetValue(key, out MethodInfo found))
            {
                for (Type t = type; t != null && found == null; t = t.BaseType)
                {
                    found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
                }
                methods[key] = found;
            }
            return found;
        }

        internal static void Call(object target, MethodInfo method, object[] args)
        {
            try
            {
                method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        internal static GameObject Clone(GameObject original)
        {
            return Clone(original, original.transform.position, original.transform.rotation);
        }

        /// <summary>
        /// A deep copy of the object with its children and components, named "name(Clone)".
        /// Fields of the copies that point into the original's hierarchy point into the copy's.
        /// </summary>
        internal static GameObject Clone(GameObject original, Vector3 position, Quaternion rotation)
        {
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            building++;
            GameObject copy = CopyTree(original, copies);
            foreach (Component c in copies.Values.OfType<Component>().Where(c => !(c is Transform)))
            {
                for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = f.GetValue(c);
                        if (value is Object o && copies.ContainsKey(o))
                        {
                            f.SetValue(c, copies[o]);
                        }
                        else if (value is Object[] array)
                        {
                            Array remapped = (Array)array.Clone();
                            for (int i = 0; i < array.Length; i++)
                            {
                                if (array[i] != null && copies.ContainsKey(array[i]))
                                {
                                    remapped.SetValue(copies[array[i]], i);
                                }
                            }
                            f.SetValue(c, remapped);
                        }
                    }
                }
            }
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            building--;
            Sync(copy, true);
            return copy;
        }

        static GameObject CopyTree(GameObject original, Dictionary<Object, Object> copies)
        {
            GameObject copy = new GameObject(original.name);
            copy.tag = original.tag;
            copy.SetActive(original.activeSelf);
            copy.components.Clear();
            copies[original] = copy;
            foreach (Component c in original.components)
            {
                // MemberwiseClone copies every field, private and unserialized ones too, and
                // leaves lists and other reference fields shared with the original. Unity copies
                // only serialized fields and gives the copy its own lists.
                Component cc = (Component)c.CloneFields();
                cc.gameObject = copy;
                copy.components.Add(cc);
                copies[c] = cc;
                if (cc is MonoBehaviour b)
                {
                    b.awoken = b.onEnabled = b.started = false;
                    behaviours.Add(b);
                }
            }
            copy.transform.parentTransform = null;
            copy.transform.children = new List<Transform>();
            foreach (Transform child in original.transform.children)
            {
                CopyTree(child.gameObject, copies).transform.SetParent(copy.transform, false);
            }
            return copy;
        }
    }

    public struct Scene
    {
        public int buildIndex;
        public string name;

        public Scene(int buildIndex, string name)
        {
            this.buildIndex = buildIndex;
            this.name = name;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale = 1f;
    }

    public static class Input
    {
        internal static bool mouseDown;

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetMouseButtonDown(int button)
        {
            // Only the left button, 0, is ever reported here, while Unity also reports the right
            // and middle buttons.
            return button == 0 && mouseDown;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed here, while in Unity these values follow the real screen or window.
        /// </summary>
        public static int width = 1280;
        public static int height = 720;
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class RenderSettings
    {
        public static Material skybox;
    }

    public static class QualitySettings
    {
        static int level;

        public static void SetQualityLevel(int index)
        {
            // The index is only stored here, while Unity also applies that level's rendering
            // settings.
            level = index;
        }

        public static int GetQualityLevel()
        {
            return level;
        }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class SerializeField : Attribute
    {
    }

    public class HideInInspector : Attribute
    {
    }

    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            EngineHost.Load(sceneName);
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            EngineHost.Load(sceneBuildIndex);
        }

        public static Scene GetActiveScene()
        {
            return EngineHost.activeScene;
        }

        /// <summary>
        /// One scene is loaded at a time, so the first loaded scene is the active one.
        /// </summary>
        public static Scene GetSceneAt(int index)
        {
            // The index is ignored here and any index gives the active scene, while Unity throws
            // for an index outside the loaded scenes.
            return EngineHost.activeScene;
        }
    }
}
