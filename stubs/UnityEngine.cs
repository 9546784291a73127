// Stand-in for the Unity engine (UnityEngine, UnityEngine.SceneManagement, UnityEngine.UI), which can't
// be had here: only the members that the game's scripts, the start and the tests call. It runs the
// scripts as the engine does, frame by frame; it draws nothing and has no gravity or collision
// detection. Engine is the host's side of it: the build list, frames, input and prefabs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public static string[] scenes = new string[0];
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(GameObject obj, float due)> delayed = new List<(GameObject, float)>();
        internal static readonly List<(MonoBehaviour owner, IEnumerator routine, float due)> routines = new List<(MonoBehaviour, IEnumerator, float)>();

        public static List<GameObject> Active()
        {
            return objects.Where(g => g.activeSelf).ToList();
        }

        /// <summary>
        /// Takes a prefab out of the scene: it doesn't run and isn't found; only its copies do.
        /// </summary>
        public static GameObject Asset(GameObject prefab)
        {
            objects.Remove(prefab);
            return prefab;
        }

        public static void Press(float x, float y)
        {
            Input.mousePosition = new Vector3(x, y, 0);
            Input.held = Input.down = true;
        }

        public static void Release()
        {
            Input.held = false;
        }

        public static void Frame(float seconds)
        {
            Time.unscaledDeltaTime = seconds;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            // Bodies move once per frame by deltaTime before Update, unlike Unity, which moves
            // them in fixed steps of fixedDeltaTime.
            Active().SelectMany(g => g.GetComponents<Rigidbody2D>()).ToList().ForEach(body => body.Move());
            List<MonoBehaviour> scripts = Active().SelectMany(g => g.GetComponents<MonoBehaviour>()).Where(s => s.enabled).ToList();
            foreach (MonoBehaviour script in scripts.Where(s => !s.started && s.Running))
            {
                script.started = true;
                script.Call("Start");
            }
            scripts.ForEach(s => s.Call("Update"));
            // A disabled or inactive owner's coroutines wait here and resume once it runs again,
            // unlike Unity, which stops them when the object is deactivated and keeps them running
            // while only the script is disabled.
            foreach (var r in routines.Where(r => r.due <= Time.time && r.owner.Running).ToList())
            {
                routines.Remove(r);
                Step(r.owner, r.routine);
            }
            scripts.ForEach(s => s.Call("LateUpdate"));
            foreach (var d in delayed.Where(d => d.due <= Time.time).ToList())
            {
                delayed.Remove(d);
                d.obj.Remove();
            }
            Input.down = false;
            SceneManager.LoadPending();
        }

        internal static void Step(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                routines.Add((owner, routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0f)));
            }
        }
    }

    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object obj)
        {
            return obj is not null && !obj.destroyed && (obj is not Component c || !c.gameObject.destroyed);
        }

        /// <summary>
        /// Only whole objects can be destroyed here, and with no delay it happens at once, unlike
        /// Unity, which also destroys components and always waits until the current Update loop
        /// ends.
        /// </summary>
        public static void Destroy(GameObject obj, float t = 0f)
        {
            if (t > 0f)
            {
                Engine.delayed.Add((obj, Time.time + t));
            }
            else
            {
                obj.Remove();
            }
        }

        /// <summary>
        /// MemberwiseClone copies each component shallowly: a field pointing at another component
        /// of the original still points at the original, unlike Unity, which remaps such references
        /// to the copy.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            copy.components.AddRange(original.components.Select(c => c.Copy(copy)));
            return copy;
        }
    }

    public class GameObject : Object
    {
        /// <summary>
        /// Any string is accepted as a tag in this stub, unlike Unity, which throws on a tag not
        /// defined in the project.
        /// </summary>
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.objects.Add(this);
        }

        public bool activeSelf => active && !destroyed;

        public void SetActive(bool value)
        {
            active = value;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return GetComponents<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        /// <summary>
        /// Calls the method of that name, private ones too, on every script of this object.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            // A message that no script receives is dropped in silence, unlike Unity, whose default
            // SendMessage logs an error.
            foreach (MonoBehaviour script in GetComponents<MonoBehaviour>())
            {
                script.Call(methodName, value);
            }
        }

        public static GameObject Find(string name)
        {
            return Engine.Active().FirstOrDefault(g => g.name == name);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Engine.Active().FirstOrDefault(g => g.tag == tag);
        }

        internal void Remove()
        {
            destroyed = true;
            Engine.objects.Remove(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal Component Copy(GameObject owner)
        {
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        internal bool Running => enabled && gameObject.activeSelf;

        public void StartCoroutine(string methodName)
        {
            if (Call(methodName) is IEnumerator routine)
            {
                Engine.Step(this, routine);
            }
        }

        /// <summary>
        /// Calls a callback found by name, as the engine does; an exception is printed, as the
        /// engine's console shows it, and the frame goes on.
        /// </summary>
        internal object Call(string methodName, object value = null)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null || !Running)
            {
                return null;
            }
            try
            {
                return method.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine(GetType().Name + "." + methodName + ": " + e.InnerException.Message);
                return null;
            }
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;

        public void Translate(Vector3 translation)
        {
            position = position + translation;
        }
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 right => new Vector2(1, 0);
        public static Vector2 up => new Vector2(0, 1);

        public static Vector2 operator *(Vector2 v, float d)
        {
            return new Vector2(v.x * d, v.y * d);
        }

        public static implicit operator Vector2(Vector3 v)
        {
            return new Vector2(v.x, v.y);
        }

        public static implicit operator Vector3(Vector2 v)
        {
            return new Vector3(v.x, v.y, 0);
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 right => new Vector3(1, 0, 0);

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator *(Vector3 v, float d)
        {
            return new Vector3(v.x * d, v.y * d, v.z * d);
        }
    }

    /// <summary>
    /// Holds no rotation: nothing here turns an object.
    /// </summary>
    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
    }

    public static class Input
    {
        internal static bool held;
        internal static bool down;

        public static Vector3 mousePosition { get; internal set; }

        /// <summary>
        /// The button index is ignored: every index reports the one simulated press, unlike Unity,
        /// which tracks each mouse button separately.
        /// </summary>
        public static bool GetMouseButtonDown(int button)
        {
            return down;
        }

        public static bool GetMouseButton(int button)
        {
            return held;
        }
    }

    /// <summary>
    /// Kept in memory and, once the host opens a file, loaded from it and saved to it on each change.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, string> prefs = new Dictionary<string, string>();
        static string file;

        public static void Open(string path)
        {
            file = path;
            if (File.Exists(path))
            {
                foreach (string[] pair in File.ReadAllLines(path).Select(line => line.Split('\t', 2)))
                {
                    prefs[pair[0]] = pair[1];
                }
            }
        }

        public static int GetInt(string key)
        {
            return int.TryParse(GetString(key), out int value) ? value : 0;
        }

        public static string GetString(string key)
        {
            return prefs.TryGetValue(key, out string value) ? value : "";
        }

        public static void SetInt(string key, int value)
        {
            SetString(key, value.ToString());
        }

        public static void SetString(string key, string value)
        {
            if (prefs.TryGetValue(key, out string old) && old == value)
            {
                return;
            }
            prefs[key] = value;
            if (file != null)
            {
                File.WriteAllLines(file, prefs.Select(p => p.Key + "\t" + p.Value));
            }
        }

        /// <summary>
        /// Only the memory is cleared; the file keeps the old values until the next change rewrites
        /// it, unlike Unity, which removes them from storage.
        /// </summary>
        public static void DeleteAll()
        {
            prefs.Clear();
        }
    }

    /// <summary>
    /// Moves its object each frame by its velocity along the axes that its constraints leave free.
    /// </summary>
    public class Rigidbody2D : Component
    {
        Vector2 speed;
        bool asleep;
        public RigidbodyConstraints2D constraints;

        public Vector2 velocity
        {
            get => speed;
            set
            {
                speed = value;
                asleep = false;
            }
        }

        public void Sleep()
        {
            asleep = true;
        }

        internal void Move()
        {
            if (asleep)
            {
                return;
            }
            Vector3 position = transform.position;
            if (!constraints.HasFlag(RigidbodyConstraints2D.FreezePositionX))
            {
                position.x += speed.x * Time.deltaTime;
            }
            if (!constraints.HasFlag(RigidbodyConstraints2D.FreezePositionY))
            {
                position.y += speed.y * Time.deltaTime;
            }
            transform.position = position;
        }
    }

    [Flags]
    public enum RigidbodyConstraints2D
    {
        None = 0,
        FreezePositionX = 1,
        FreezePositionY = 2,
        FreezeRotation = 4
    }

    public class Collider2D : Component
    {
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    public class AudioClip : Object
    {
    }

    /// <summary>
    /// Prints what it plays.
    /// </summary>
    public class AudioSource : Component
    {
        public AudioClip clip;

        public void Play()
        {
            Console.WriteLine(gameObject.name + " plays " + clip?.name);
        }

        public void Pause()
        {
            Console.WriteLine(gameObject.name + " pauses");
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            Console.WriteLine(gameObject.name + " plays " + clip?.name + " once at " + volumeScale);
        }
    }

    public static class AudioListener
    {
        public static bool pause;
    }

    /// <summary>
    /// Plays no animation, so its float parameters change nothing and no state has a name.
    /// </summary>
    public class Animator : Component
    {
        public void SetFloat(string name, float value)
        {
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo();
        }
    }

    public struct AnimatorStateInfo
    {
        public bool IsName(string name)
        {
            return false;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("error: " + message);
        }
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max)
        {
            // Math.Clamp throws when min is greater than max, unlike Unity's Mathf.Clamp, which
            // never throws.
            return Math.Clamp(value, min, max);
        }
    }

    public static class Application
    {
        public static void OpenURL(string url)
        {
            Console.WriteLine("open " + url);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public readonly record struct Scene(int buildIndex)
    {
        public string name => Engine.scenes[buildIndex];
    }

    public enum LoadSceneMode
    {
        Single
    }

    /// <summary>
    /// A load takes effect at the end of the frame: the old scene's objects go, and sceneLoaded lets
    /// the host build the new one.
    /// </summary>
    public static class SceneManager
    {
        static Scene active;
        static Scene? pending;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static void LoadScene(string sceneName)
        {
            // A name not in the build list gives index -1, and reading that scene's name later
            // throws, unlike Unity, which logs an error and loads nothing.
            LoadScene(Array.IndexOf(Engine.scenes, sceneName));
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            pending = new Scene(sceneBuildIndex);
        }

        public static Scene GetActiveScene()
        {
            return active;
        }

        public static Scene GetSceneByBuildIndex(int buildIndex)
        {
            // Any index gives a scene here, unlike Unity, which gives an invalid scene unless the
            // scene at that index is loaded.
            return new Scene(buildIndex);
        }

        internal static void LoadPending()
        {
            if (pending == null)
            {
                return;
            }
            Engine.objects.ToList().ForEach(g => g.Remove());
            Engine.delayed.Clear();
            Engine.routines.Clear();
            active = pending.Value;
            pending = null;
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public int fontSize;
    }

    public class Image : Behaviour
    {
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }
}
