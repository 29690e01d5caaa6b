// Stand-in for the Unity engine, which can't run here: only the members that the plug-ins, the
// example and the tests call. The engine's own calls (Start, FixedUpdate, OnCollisionEnter) are
// played by hand through GameObject.SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        // A destroyed object is not modelled, so only null is false.
        public static implicit operator bool(Object obj) => !(obj is null);

        /// <summary>
        /// Copies the GameObject with every component it carries, also those added after it was
        /// loaded, places the copy and sends it Awake.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = new GameObject(original.name);
            copy.transform.position = position;
            foreach (Component component in original.components)
            {
                Component clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            copy.SendMessage("Awake");
            return copy;
        }

        /// <summary>
        /// Searches the scene's objects only; the prefabs of loaded bundles are not in the scene.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object => GameObject.scene.SelectMany(gameObject => gameObject.components).OfType<T>().ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInParent<T>()
        {
            for (Transform current = transform; current != null; current = current.parent)
            {
                T found = current.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default;
        }

        public T[] GetComponentsInChildren<T>() => transform.SelfAndDescendants().SelectMany(current => current.gameObject.components).OfType<T>().ToArray();
    }

    public class MonoBehaviour : Component
    {
    }

    public class ScriptableObject : Object
    {
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            scene.Add(this);
        }

        public Transform transform { get; }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        // Awake is sent at once, as the engine does.
        public Component AddComponent(Type componentType)
        {
            Component component = (Component)Activator.CreateInstance(componentType);
            component.gameObject = this;
            components.Add(component);
            Send(component, "Awake", null);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Calls the method of that name, public or private, on each component that has it.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component component in components.ToList())
            {
                Send(component, methodName, value);
            }
        }

        private static void Send(Component component, string methodName, object value)
        {
            MethodInfo method = component.GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            method?.Invoke(component, method.GetParameters().Length == 0 ? null : new[] { value });
        }
    }

    public class Transform : Component
    {
        private Transform parentTransform;
        private readonly List<Transform> children = new List<Transform>();

        public Vector3 position;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        internal IEnumerable<Transform> SelfAndDescendants() => children.SelectMany(child => child.SelfAndDescendants()).Prepend(this);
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

        public static Vector3 zero => new Vector3(0f, 0f, 0f);

        public static bool operator ==(Vector3 a, Vector3 b) => a.x == b.x && a.y == b.y && a.z == b.z;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public override bool Equals(object other) => other is Vector3 vector && this == vector;
        public override int GetHashCode() => (x, y, z).GetHashCode();
        public override string ToString() => $"({x}, {y}, {z})";
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public static class Time
    {
        public static float fixedDeltaTime = 0.02f;
    }

    public class AudioClip : Object
    {
    }

    public class Collision
    {
        public GameObject gameObject;
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object
    {
    }
}
