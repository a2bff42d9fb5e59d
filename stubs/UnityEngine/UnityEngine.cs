// A stand-in for the Unity engine, which is not rebuilt: only the members that the scripts in src/
// call, and an Engine that plays frames the way Unity does, for a host that builds the scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        public static T FindObjectOfType<T>() where T : Object =>
            Engine.objects.Where(o => o.activeSelf).SelectMany(o => o.components).OfType<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        public readonly List<Component> components = new();
        public bool activeSelf { get; private set; } = true;
        public Transform transform => (Transform)components[0];

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        /// <summary>
        /// Only flips the flag. Unlike Unity, deactivating here neither calls OnDisable nor stops
        /// the object's coroutines, and Run goes on stepping them.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector2 position;
        readonly List<Transform> children = new();
        public Transform GetChild(int index) => children[index];
        /// <summary>
        /// Only adds to the new parent's children. Unlike Unity, it neither leaves a previous
        /// parent nor changes the position.
        /// </summary>
        public void SetParent(Transform parent) => parent.children.Add(this);
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
        public void StartCoroutine(IEnumerator routine) => Engine.Step(this, routine);
        public void StopAllCoroutines() => Engine.routines.RemoveAll(r => r.owner == this);
    }

    public class WaitForSeconds
    {
        public readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public record struct Vector2(float x, float y)
    {
        public float magnitude => MathF.Sqrt(x * x + y * y);
    }

    public record struct Color(float r, float g, float b, float a)
    {
        public static Color red => new Color(1, 0, 0, 1);
    }

    public enum KeyCode { Return, UpArrow, DownArrow, RightArrow, LeftArrow }

    public static class Input
    {
        /// <summary>Keys the host holds down, and keys it presses for the next frame only.</summary>
        public static readonly HashSet<KeyCode> held = new(), pressed = new();
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);
    }

    public class TextAreaAttribute : Attribute
    {
        public TextAreaAttribute(int minLines, int maxLines) { }
    }

    public class Animator : Component
    {
        public readonly Dictionary<string, object> parameters = new();
        /// <summary>
        /// A parameter name that was never defined is simply created here; Unity warns and ignores
        /// it.
        /// </summary>
        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetFloat(string name, float value) => parameters[name] = value;
    }

    public class AudioSource : Component
    {
        public bool isPlaying { get; private set; } = true;
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public class Collider2D : Component
    {
        public float radius;
        public bool isTrigger;
    }

    public static class Application
    {
        public static bool quitRequested;
        /// <summary>
        /// Only sets the flag that the host's loop checks. In a built Unity player, Quit ends the
        /// application.
        /// </summary>
        public static void Quit() => quitRequested = true;
    }

    /// <summary>Plays frames of 0.02 s over the loaded scene's objects.</summary>
    public static class Engine
    {
        public const float frame = 0.02f;
        /// <summary>The build settings: the host's builder of each scene, by build index.</summary>
        public static readonly List<Action> scenes = new();
        public static readonly List<GameObject> objects = new();
        internal static readonly List<(MonoBehaviour owner, IEnumerator routine, double due)> routines = new();
        static readonly HashSet<(Collider2D, Collider2D)> touching = new();
        internal static int? sceneToLoad;
        static double time;

        public static void Load(int scene)
        {
            objects.Clear();
            routines.Clear();
            touching.Clear();
            sceneToLoad = null;
            scenes[scene]();
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / frame); i++)
            {
                foreach (var behaviour in Behaviours().Where(b => !b.started))
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
                Send("FixedUpdate");
                foreach (var body in objects.Where(o => o.activeSelf).Select(o => o.GetComponent<Rigidbody2D>()).Where(b => b != null).ToList())
                {
                    body.transform.position.x += body.velocity.x * frame;
                    body.transform.position.y += body.velocity.y * frame;
                    Touch(body.GetComponent<Collider2D>());
                }
                Send("Update");
                Input.pressed.Clear();
                time += frame;
                foreach (var r in routines.Where(r => r.due <= time + 1e-6).ToList())
                {
                    if (routines.Remove(r))
                    {
                        Step(r.owner, r.routine);
                    }
                }
                if (sceneToLoad is int scene)
                {
                    Load(scene);
                }
            }
        }

        internal static void Step(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                routines.Add((owner, routine, time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
            }
        }

        static List<MonoBehaviour> Behaviours() =>
            objects.Where(o => o.activeSelf).SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();

        /// <summary>Sends enter and exit messages to the trigger colliders that the moving collider starts or stops overlapping.</summary>
        static void Touch(Collider2D mover)
        {
            foreach (var trigger in objects.Select(o => o.GetComponent<Collider2D>()).Where(c => c != null && c.isTrigger).ToList())
            {
                var (a, b) = (trigger.transform.position, mover.transform.position);
                bool overlapping = trigger.gameObject.activeSelf && new Vector2(a.x - b.x, a.y - b.y).magnitude < trigger.radius + mover.radius;
                if (overlapping ? touching.Add((mover, trigger)) : touching.Remove((mover, trigger)))
                {
                    // Only the trigger's scripts get the message; Unity also sends it to the
                    // moving object's scripts.
                    foreach (var behaviour in trigger.gameObject.components.OfType<MonoBehaviour>())
                    {
                        Call(behaviour, overlapping ? "OnTriggerEnter2D" : "OnTriggerExit2D", mover);
                    }
                }
            }
        }

        static void Send(string message)
        {
            foreach (var behaviour in Behaviours())
            {
                Call(behaviour, message);
            }
        }

        /// <summary>Calls the message where the script declares it, as Unity does.</summary>
        static void Call(MonoBehaviour behaviour, string message, params object[] args) =>
            behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, args);
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
        public Color color;
    }

    public class Image : Component
    {
        public float alpha = 1;
        /// <summary>Keeps the target alpha at once: there is no renderer to fade.</summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) => this.alpha = alpha;
    }

    public class Button : Component
    {
        /// <summary>The click handler, wired by the host as the Inspector does.</summary>
        public Action onClick;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Loads the scene at the end of the frame, as Unity does.</summary>
        public static void LoadScene(int sceneBuildIndex) => Engine.sceneToLoad = sceneBuildIndex;
    }
}
