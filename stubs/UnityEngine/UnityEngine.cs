// A plain stand-in for Unity's engine, not the engine: only the members that the scripts call, and
// the few that a host needs to lay out a scene, each doing its work in the simplest way.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        /// <summary>
        /// The object leaves the running scene at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            Engine.Destroyed.Add(obj);
        }

        /// <summary>
        /// A new object in the running scene, with a copy of each component of the original and
        /// of its field values.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var source = original as GameObject;
            var clone = new GameObject(source.name + "(Clone)") { tag = source.tag, layer = source.layer };
            clone.components.Clear();
            foreach (var component in source.components)
            {
                var copy = (Component)component.MemberwiseClone();
                copy.gameObject = clone;
                clone.components.Add(copy);
            }
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            return clone as T;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.Scene.Add(this);
        }

        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public Transform transform => GetComponent<Transform>();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// The object's own components and those of the objects under it in the running scene.
        /// </summary>
        public T[] GetComponentsInChildren<T>()
        {
            return Engine.Scene.Where(o => IsUnder(o.transform)).SelectMany(o => o.components.OfType<T>()).ToArray();
        }

        private bool IsUnder(Transform other)
        {
            for (; other != null; other = other.parent)
            {
                if (other == transform)
                    return true;
            }
            return false;
        }

        public static GameObject Find(string name)
        {
            return Engine.Scene.FirstOrDefault(o => o.name == name);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Engine.Scene.FirstOrDefault(o => o.tag == tag);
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
    }

    public class Transform : Component
    {
        public Vector3 position { get; set; }
        public Quaternion rotation { get; set; }
        public Transform parent { get; set; }
    }

    public class Behaviour : Component
    {
        internal bool started;
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public static void print(object message)
        {
            Console.WriteLine(message);
        }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);

        public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
    }

    /// <summary>
    /// Carried from object to object, never computed.
    /// </summary>
    public struct Quaternion
    {
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white => new Color(1, 1, 1, 1);
        public static Color black => new Color(0, 0, 0, 1);

        public override string ToString() => Equals(white) ? "white" : Equals(black) ? "black" : $"RGBA({r}, {g}, {b}, {a})";
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
    }

    public class Collider2D : Component
    {
        public bool isTrigger { get; set; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1, 1);
    }

    public class Collision2D
    {
        internal Collision2D(GameObject other)
        {
            gameObject = other;
        }

        public GameObject gameObject { get; }
    }

    public static class Physics2D
    {
        private static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();

        public static void IgnoreLayerCollision(int layer1, int layer2)
        {
            ignored.Add((layer1, layer2));
            ignored.Add((layer2, layer1));
        }

        internal static bool IsIgnored(int layer1, int layer2) => ignored.Contains((layer1, layer2));
    }

    public class Animator : Behaviour
    {
        /// <summary>
        /// The bools set so far, kept for a host to show; made on the first SetBool, so that no
        /// clone shares its prefab's.
        /// </summary>
        public Dictionary<string, bool> Bools { get; private set; }

        public void SetBool(string name, bool value)
        {
            Bools = Bools ?? new Dictionary<string, bool>();
            Bools[name] = value;
        }
    }

    public class AudioSource : Behaviour
    {
        /// <summary>
        /// Writes the clip's name to the console in place of a sound.
        /// </summary>
        public void PlayOneShot(AudioClip clip)
        {
            Console.WriteLine("sound: " + clip.name);
        }
    }

    /// <summary>
    /// A blank placeholder: a name and no sound.
    /// </summary>
    public class AudioClip : Object
    {
    }

    /// <summary>
    /// A blank placeholder: a name and no picture.
    /// </summary>
    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite { get; set; }
        public bool enabled { get; set; } = true;
    }

    public static class Time
    {
        public static float deltaTime => 0.02f;
        public static float time { get; internal set; }
    }

    public enum KeyCode
    {
        Z,
        X,
        LeftArrow,
        RightArrow,
        UpArrow,
        DownArrow,
        Return,
        Space,
        Escape
    }

    public static class Input
    {
        /// <summary>
        /// True in the frame in which that key was pressed.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) => Engine.Keys.Contains(key);
    }

    public static class Mathf
    {
        public static float Round(float f) => (float)Math.Round(f);
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        public static int Range(int min, int max) => random.Next(min, max);

        /// <summary>
        /// A value between a and b, in either order.
        /// </summary>
        public static float Range(float a, float b) => a + (float)random.NextDouble() * (b - a);
    }

    public static class Application
    {
        public static void Quit()
        {
            Engine.QuitCalled = true;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text { get; set; }
    }

    public class Image : Behaviour
    {
        public Color color { get; set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// The named scene replaces the running one at the end of the frame.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            Engine.PendingScene = sceneName;
        }
    }
}
