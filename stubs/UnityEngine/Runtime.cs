// Stand-in for the engine's runtime services: Debug, PlayerPrefs (in memory), Time, Input,
// Application, Screen, Display, audio, camera, renderers, gizmos and particles. Nothing is drawn
// or played; the state that scripts read back is kept.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0)
        {
            int value;
            return ints.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            ints[key] = value;
        }
    }

    public static class Time
    {
        internal static double now;

        public static float time { get { return (float)now; } }
        /// <summary>
        /// The same 0.02 seconds every frame and read-only, unlike Unity, where deltaTime is the
        /// measured frame time and fixedDeltaTime can be set.
        /// </summary>
        public static float deltaTime { get { return fixedDeltaTime; } }
        public static float fixedDeltaTime { get { return 0.02f; } }
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27
    }

    public static class Input
    {
        internal static bool mouseDown;
        internal static KeyCode keyDown;

        /// <summary>
        /// Only the left button, 0, is modelled; Unity also reports buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && mouseDown;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return key != KeyCode.None && key == keyDown;
        }
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        internal static readonly List<string> openedURLs = new List<string>();
        public static bool runInBackground;
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

        /// <summary>
        /// Always true, whereas Unity gives false in the editor outside play mode.
        /// </summary>
        public static bool isPlaying { get { return true; } }

        /// <summary>The addresses opened so far, oldest first.</summary>
        public static IList<string> OpenedURLs { get { return openedURLs.AsReadOnly(); } }

        /// <summary>
        /// Only records and logs the address; Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url)
        {
            openedURLs.Add(url);
            Debug.Log("OpenURL: " + url);
        }
    }

    public enum ScreenOrientation
    {
        Portrait = 1
    }

    public static class Screen
    {
        public static ScreenOrientation orientation = ScreenOrientation.Portrait;
    }

    public class Display
    {
        public static Display[] displays = { new Display() };
        public int systemWidth = 1080;
        public int systemHeight = 1920;
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    /// <summary>Plays nothing.</summary>
    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
        }
    }

    public class Camera : Behaviour
    {
        public Color backgroundColor;
    }

    public class Material : Object
    {
        public Material(string name)
        {
            this.name = name;
        }
    }

    /// <summary>Draws nothing; enabled says whether it would.</summary>
    public class Renderer : Component
    {
        public bool enabled = true;
    }

    /// <summary>Draws nothing.</summary>
    public static class Gizmos
    {
        public static Color color;

        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }

        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }
    }

    /// <summary>
    /// Emits emissionRate particles a second for duration seconds after Play (or until Stop); each
    /// lives startLifetime seconds. Nothing is drawn: only the count of live particles is kept.
    /// </summary>
    public class ParticleSystem : Component
    {
        public float duration = 0.2f;
        public float startLifetime = 0.5f;
        public float emissionRate = 50;
        double played = double.NegativeInfinity;
        double stopped = double.NegativeInfinity;
        double cleared = double.NegativeInfinity;

        public void Play(bool withChildren = true)
        {
            foreach (ParticleSystem p in Family(withChildren))
            {
                p.played = Time.now;
                p.stopped = double.PositiveInfinity;
            }
        }

        public void Stop(bool withChildren = true)
        {
            foreach (ParticleSystem p in Family(withChildren))
                p.stopped = Math.Min(p.stopped, Time.now);
        }

        public void Clear(bool withChildren = true)
        {
            foreach (ParticleSystem p in Family(withChildren))
                p.cleared = Time.now;
        }

        public int particleCount
        {
            get
            {
                double from = Math.Max(Math.Max(played, cleared), Time.now - startLifetime);
                double to = Math.Min(Math.Min(played + duration, stopped), Time.now);
                return to > from ? (int)Math.Ceiling((to - from) * emissionRate) : 0;
            }
        }

        IEnumerable<ParticleSystem> Family(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this };
        }
    }

    /// <summary>Bodies are not simulated: only trigger contacts are (see EngineLoop).</summary>
    public class Rigidbody2D : Component
    {
        public void Sleep()
        {
        }
    }

    public class Collider2D : Behaviour
    {
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public static class Physics2D
    {
        internal static readonly HashSet<(Collider2D, Collider2D)> ignored = new HashSet<(Collider2D, Collider2D)>();

        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2, bool ignore = true)
        {
            if (ignore)
            {
                ignored.Add((collider1, collider2));
                ignored.Add((collider2, collider1));
            }
            else
            {
                ignored.Remove((collider1, collider2));
                ignored.Remove((collider2, collider1));
            }
        }
    }
}
