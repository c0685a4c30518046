// Stand-in for the Unity engine's built-in components and services: sound, camera, animator,
// physics (rigid bodies, box colliders and ray casts, no simulation), saved preferences, the
// application and its downloads. Art (clips, sprites, materials) is a blank named object.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;

namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class Material : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }

        /// <summary>
        /// Only sets the flag, so isPlaying stays true after the clip would end, whereas Unity
        /// clears it then.
        /// </summary>
        public void Play()
        {
            isPlaying = true;
        }

        public void PlayOneShot(AudioClip clip)
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public static class AudioListener
    {
        public static float volume = 1f;
        public static bool pause;
    }

    public class Animator : Behaviour
    {
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        /// <summary>
        /// The enabled camera tagged MainCamera on an active object.
        /// </summary>
        public static Camera main
        {
            get { return EngineHost.Live().Where(g => g.activeInHierarchy && g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
        }

        public Ray ScreenPointToRay(Vector3 pos)
        {
            float aspect = (float)Screen.width / Screen.height;
            float tan = (float)Math.Tan(fieldOfView * Math.PI / 360.0);
            Vector3 local = new Vector3((2f * pos.x / Screen.width - 1f) * tan * aspect, (2f * pos.y / Screen.height - 1f) * tan, 1f);
            return new Ray(transform.position, transform.rotation * local.normalized);
        }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;

        /// <summary>
        /// Does nothing here, whereas Unity's AddForce pushes the body in the physics simulation.
        /// </summary>
        public void AddForce(Vector3 force)
        {
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
    }

    public static class Physics
    {
        /// <summary>
        /// The nearest hit of the ray on an enabled box collider of an active object, with the
        /// normal of the face it hits.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            float nearest = float.MaxValue;
            // Only box colliders are tested here, whereas Unity's Raycast also hits every other
            // collider type.
            foreach (BoxCollider box in EngineHost.Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<BoxCollider>().Where(b => b.enabled))
            {
                Quaternion toLocal = Quaternion.Inverse(box.transform.rotation);
                Vector3 scale = box.transform.lossyScale;
                Vector3 o = Divide(toLocal * (ray.origin - box.transform.position), scale) - box.center;
                Vector3 d = Divide(toLocal * ray.direction, scale);
                float[] origin = { o.x, o.y, o.z };
                float[] dir = { d.x, d.y, d.z };
                float[] half = { box.size.x / 2f, box.size.y / 2f, box.size.z / 2f };
                float enter = 0f, exit = float.MaxValue;
                int axis = -1;
                float side = 0f;
                for (int i = 0; i < 3 && enter <= exit; i++)
                {
                    if (dir[i] == 0f)
                    {
                        if (Math.Abs(origin[i]) > half[i])
                        {
                            enter = float.MaxValue;
                        }
                        continue;
                    }
                    float t1 = (-half[i] - origin[i]) / dir[i];
                    float t2 = (half[i] - origin[i]) / dir[i];
                    if (Math.Min(t1, t2) > enter)
                    {
                        enter = Math.Min(t1, t2);
                        axis = i;
                        side = t1 < t2 ? -1f : 1f;
                    }
                    exit = Math.Min(exit, Math.Max(t1, t2));
                }
                if (enter <= exit && axis >= 0 && enter < nearest)
                {
                    nearest = enter;
                    Vector3 n = new Vector3(axis == 0 ? side : 0f, axis == 1 ? side : 0f, axis == 2 ? side : 0f);
                    hitInfo.point = ray.origin + ray.direction * enter;
                    hitInfo.normal = box.transform.rotation * n;
                }
            }
            return nearest < float.MaxValue;
        }

        static Vector3 Divide(Vector3 v, Vector3 scale)
        {
            return new Vector3(v.x / scale.x, v.y / scale.y, v.z / scale.z);
        }
    }

    /// <summary>
    /// Saved preferences, kept for the life of the process.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0)
        {
            return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        }

        public static void SetFloat(string key, float value)
        {
            values[key] = value;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            values[key] = value;
        }

        /// <summary>
        /// Does nothing here, whereas Unity's Save writes the preferences to disk.
        /// </summary>
        public static void Save()
        {
        }

        public static void DeleteAll()
        {
            values.Clear();
        }
    }

    public enum RuntimePlatform
    {
        OSXPlayer,
        IPhonePlayer,
        Android
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        public static string identifier = "com.example.truckgame";

        public static RuntimePlatform platform
        {
            // Always Android here, whereas Unity reports the platform actually running.
            get { return RuntimePlatform.Android; }
        }

        /// <summary>
        /// The device's network state; the host may set it.
        /// </summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static void OpenURL(string url)
        {
            Debug.Log("Opening " + url);
        }

        public static void LoadLevel(int index)
        {
            EngineHost.Load(index);
        }

        public static void LoadLevelAsync(string levelName)
        {
            EngineHost.Load(levelName);
        }

        public static void Quit()
        {
            // Only sets a flag on EngineHost, whereas Unity's Quit ends the player.
            EngineHost.quit = true;
        }
    }

    /// <summary>
    /// A download: a GET made when it is created, so that it is done when a coroutine goes on.
    /// </summary>
    public class WWW
    {
        public string text = "";
        /// <summary>
        /// Stays empty rather than null when the download succeeds, unlike Unity's WWW, whose error
        /// is null then.
        /// </summary>
        public string error = "";

        public WWW(string url)
        {
            try
            {
                using (HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) })
                {
                    // The request blocks until done, whereas Unity's WWW returns at once and
                    // completes over later frames.
                    HttpResponseMessage response = client.GetAsync(url).Result;
                    text = response.Content.ReadAsStringAsync().Result;
                    if (!response.IsSuccessStatusCode)
                    {
                        error = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                error = e.GetBaseException().Message;
            }
        }
    }
}
