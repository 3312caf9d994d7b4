// A plain stand-in for Unity's engine, not the engine: the engine's part of running the scripts,
// which is not Unity API. A host registers its scenes, loads one and steps frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        private static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        internal static readonly List<GameObject> Scene = new List<GameObject>();
        internal static readonly List<Object> Destroyed = new List<Object>();
        internal static readonly HashSet<KeyCode> Keys = new HashSet<KeyCode>();
        internal static string PendingScene;

        public static string SceneName { get; private set; }
        public static bool QuitCalled { get; internal set; }
        public static IReadOnlyList<GameObject> Objects => Scene;

        public static void AddScene(string name, Action build)
        {
            builders[name] = build;
        }

        /// <summary>
        /// Clears the running scene and builds the named one in its place, at once.
        /// </summary>
        public static void LoadScene(string name)
        {
            if (!builders.TryGetValue(name, out var build))
                throw new ArgumentException("No scene is registered under the name " + name);

            Scene.Clear();
            Destroyed.Clear();
            PendingScene = null;
            SceneName = name;
            build();
        }

        /// <summary>
        /// An object kept out of the running scene, for Instantiate to copy into it.
        /// </summary>
        public static GameObject Prefab(string name)
        {
            var prefab = new GameObject(name);
            Scene.Remove(prefab);
            return prefab;
        }

        /// <summary>
        /// One frame, in which the given keys are pressed.
        /// </summary>
        public static void Step(params KeyCode[] pressed)
        {
            Time.time += Time.deltaTime;
            Keys.UnionWith(pressed);
            var objects = Scene.ToList();
            var behaviours = objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

            foreach (var behaviour in behaviours.Where(b => b.enabled && !b.started))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }

            foreach (var body in objects.Select(o => o.GetComponent<Rigidbody2D>()).Where(b => b != null))
            {
                var position = body.transform.position;
                body.transform.position = new Vector3(position.x + body.velocity.x * Time.deltaTime, position.y + body.velocity.y * Time.deltaTime, position.z);
            }

            var colliders = objects.Select(o => o.GetComponent<BoxCollider2D>()).Where(c => c != null).ToList();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                    Touch(colliders[i], colliders[j]);
            }

            foreach (var behaviour in behaviours.Where(b => b.enabled))
                Call(behaviour, "Update");

            Scene.RemoveAll(o => Destroyed.Contains(o));
            Destroyed.Clear();
            Keys.Clear();
            if (PendingScene != null)
                LoadScene(PendingScene);
        }

        /// <summary>
        /// Frames with no key pressed, for that many seconds.
        /// </summary>
        public static void Run(float seconds)
        {
            for (int frame = 0; frame < Math.Round(seconds / Time.deltaTime); frame++)
                Step();
        }

        private static void Touch(BoxCollider2D a, BoxCollider2D b)
        {
            GameObject first = a.gameObject, second = b.gameObject;
            if (first.GetComponent<Rigidbody2D>() == null && second.GetComponent<Rigidbody2D>() == null)
                return;
            if (Physics2D.IsIgnored(first.layer, second.layer))
                return;

            Vector3 p = first.transform.position, q = second.transform.position;
            if (Math.Abs(p.x - q.x) >= (a.size.x + b.size.x) / 2 || Math.Abs(p.y - q.y) >= (a.size.y + b.size.y) / 2)
                return;

            if (a.isTrigger || b.isTrigger)
            {
                if (a.isTrigger)
                    Send(first, "OnTriggerStay2D", b);
                if (b.isTrigger)
                    Send(second, "OnTriggerStay2D", a);
            }
            else
            {
                Send(first, "OnCollisionStay2D", new Collision2D(second));
                Send(second, "OnCollisionStay2D", new Collision2D(first));
            }
        }

        private static void Send(GameObject target, string method, object argument)
        {
            foreach (var behaviour in target.components.OfType<MonoBehaviour>().ToList())
                Call(behaviour, method, argument);
        }

        /// <summary>
        /// The scripts declare their messages private or public, so they are found by name.
        /// </summary>
        private static void Call(MonoBehaviour behaviour, string method, params object[] arguments)
        {
            behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, arguments);
        }
    }
}
