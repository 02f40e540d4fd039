// Stand-in for the engine (UnityEngine), which no machine here has and no registry serves. It holds
// only the members that the game's scripts call, and runs them as the engine would: Start once
// before the first Update, Update every frame, coroutines on scaled time, keys, saved preferences.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        /// <summary>
        /// Only a GameObject is removed in this stub, and at once; Unity also destroys components
        /// and other objects, and does so at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject go)
            {
                GameObject.all.Remove(go);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target).kept = true;
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        bool active = true;
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            all.Add(this);
        }

        /// <summary>
        /// This stub has no parents, so this is just the object's own flag and whether it is still
        /// in the scene; Unity's activeInHierarchy also needs every parent active.
        /// </summary>
        public bool activeInHierarchy => active && all.Contains(this);

        public void SetActive(bool value)
        {
            active = value;
        }

        public Component AddComponent(System.Type type)
        {
            Component component = (Component)System.Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public T GetComponent<T>() => (T)(object)components.Find(c => c is T);

        /// <summary>
        /// This stub finds inactive objects too and gives null for an undefined tag; Unity's
        /// FindGameObjectWithTag skips inactive objects and throws for a tag that is not defined.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => all.Find(g => g.tag == tag);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Resume(new Engine.Routine { owner = this, body = routine });
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// The host's side of the stand-in: it builds each scene that is loaded and runs the frames.
    /// </summary>
    public static class Engine
    {
        public const float FrameTime = 1f / 64f;
        public static System.Action<string> BuildScene;
        internal static string activeScene = string.Empty;
        internal static string sceneToLoad;
        internal static KeyCode? keyReleased;
        static KeyCode? keyToRelease;
        static double time;
        static readonly List<Routine> routines = new List<Routine>();

        internal sealed class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public double resumeAt;
        }

        public static bool SceneLoading => sceneToLoad != null;

        public static void ReleaseKey(KeyCode key)
        {
            keyToRelease = key;
        }

        internal static void Resume(Routine routine)
        {
            routines.Remove(routine);
            if (routine.body.MoveNext())
            {
                float wait = routine.body.Current is WaitForSeconds w ? w.seconds : 0f;
                routine.resumeAt = time + wait;
                routines.Add(routine);
            }
        }

        public static void Frame()
        {
            if (sceneToLoad != null)
            {
                GameObject.all.RemoveAll(g => !g.kept);
                activeScene = sceneToLoad;
                sceneToLoad = null;
                BuildScene?.Invoke(activeScene);
            }
            keyReleased = keyToRelease;
            keyToRelease = null;
            time += FrameTime * Time.timeScale;
            foreach (GameObject go in GameObject.all.ToArray())
            {
                foreach (MonoBehaviour behaviour in go.components.FindAll(c => c is MonoBehaviour))
                {
                    if (!go.activeInHierarchy)
                    {
                        break;
                    }
                    if (!behaviour.started)
                    {
                        behaviour.started = true;
                        // Only Start and Update are called here; Unity also sends Awake, OnEnable
                        // and its other messages.
                        Call(behaviour, "Start");
                    }
                    Call(behaviour, "Update");
                }
            }
            // Coroutines end here only when the owner's object has left the scene; Unity also
            // stops them when the object is deactivated.
            routines.RemoveAll(r => !GameObject.all.Contains(r.owner.gameObject));
            foreach (Routine routine in routines.FindAll(r => r.resumeAt <= time))
            {
                Resume(routine);
            }
        }

        static void Call(MonoBehaviour behaviour, string method)
        {
            behaviour.GetType().GetMethod(method, System.Reflection.BindingFlags.Instance
                | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic)
                ?.Invoke(behaviour, null);
        }
    }

    public enum KeyCode
    {
        Escape
    }

    public static class Input
    {
        public static bool GetKeyUp(KeyCode key) => Engine.keyReleased == key;
    }

    public static class Time
    {
        public static float timeScale = 1f;
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    public static class Random
    {
        static readonly System.Random generator = new System.Random();

        public static float Range(float min, float max) => min + (float)generator.NextDouble() * (max - min);
    }

    /// <summary>
    /// Saved preferences, kept as "key<TAB>value" lines in PlayerPrefs.txt in the working folder.
    /// </summary>
    public static class PlayerPrefs
    {
        public const string FileName = "PlayerPrefs.txt";

        static Dictionary<string, string> Read()
        {
            Dictionary<string, string> prefs = new Dictionary<string, string>();
            if (System.IO.File.Exists(FileName))
            {
                foreach (string line in System.IO.File.ReadAllLines(FileName))
                {
                    string[] parts = line.Split('\t', 2);
                    prefs[parts[0]] = parts.Length > 1 ? parts[1] : string.Empty;
                }
            }
            return prefs;
        }

        static void Write(string key, string value)
        {
            Dictionary<string, string> prefs = Read();
            prefs[key] = value;
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> pref in prefs)
            {
                lines.Add(pref.Key + "\t" + pref.Value);
            }
            System.IO.File.WriteAllLines(FileName, lines);
        }

        public static int GetInt(string key, int defaultValue)
        {
            return Read().TryGetValue(key, out string value) && int.TryParse(value, out int number) ? number : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Write(key, value.ToString());
        }

        public static string GetString(string key, string defaultValue)
        {
            return Read().TryGetValue(key, out string value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Write(key, value);
        }
    }

    public class Sprite : Object
    {
    }

    public class AudioSource : Component
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class Rigidbody : Component
    {
        public float mass = 1f;
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = string.Empty;
    }

    public class Image : Component
    {
        public Sprite sprite;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; set; }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            Engine.sceneToLoad = sceneName;
        }

        public static void LoadSceneAsync(string sceneName)
        {
            LoadScene(sceneName);
        }

        public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };
    }
}
