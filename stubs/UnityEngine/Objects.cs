// A plain stand-in for Unity's engine, written from the scripts' calls and Unity's documented
// behaviour, not from Unity's code: objects, components, messages, animation and sound.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Unity's bool conversion is also false for a destroyed object; this stub checks only for
        /// null.
        /// </summary>
        public static implicit operator bool(Object thing) => thing != null;
    }

    public class GameObject : Object
    {
        public readonly Transform transform;
        public string tag = "Untagged";
        public int layer;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.objects.Add(this);
        }

        public bool activeSelf { get; private set; } = true;
        internal bool Live => activeSelf && (transform.parent == null || transform.parent.gameObject.Live);

        public void SetActive(bool value)
        {
            if (value != activeSelf && !Engine.building) Engine.Say((value ? "shows " : "hides ") + name);
            activeSelf = value;
        }

        public bool CompareTag(string tag) => this.tag == tag;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            // Unity runs Awake as soon as AddComponent adds a behaviour to an active object; this
            // stub waits for the next Engine.Frame.
            if (component is MonoBehaviour behaviour) Engine.fresh.Add(behaviour);
            return component;
        }

        /// <summary>A message goes to the enabled behaviours of an active object.</summary>
        internal void Send(string message, params object[] args)
        {
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToList()) behaviour.Send(message, args);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Engine.now + time));

        internal void Send(string message, params object[] args)
        {
            if (enabled && gameObject.Live) Call(message, args);
        }

        internal void Call(string method, params object[] args) =>
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
    }

    /// <summary>A child's position follows its parent's, mirrored by the parent's scale.</summary>
    public class Transform : Component
    {
        public Vector3 localPosition, localScale = new Vector3(1, 1, 1);
        public Transform parent;

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + new Vector3(localPosition.x * parent.localScale.x, localPosition.y * parent.localScale.y, localPosition.z);
            set => localPosition = parent == null ? value : new Vector3((value.x - parent.position.x) / parent.localScale.x, (value.y - parent.position.y) / parent.localScale.y, value.z - parent.position.z);
        }
    }

    public class Animator : Component
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetFloat(string name, float value) => parameters[name] = value;
        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out var value) && (bool)value;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        /// <summary>
        /// Prints a line naming the clip instead of playing any sound.
        /// </summary>
        public void PlayOneShot(AudioClip clip) => Engine.Say("plays " + clip.name);
    }

    public class SerializeField : Attribute
    {
    }

    public class Range : Attribute
    {
        public Range(float min, float max)
        {
        }
    }

    public class Header : Attribute
    {
        public Header(string header)
        {
        }
    }

    public class Space : Attribute
    {
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        Action listeners;

        public void AddListener(Action call) => listeners += call;
        public void Invoke() => listeners?.Invoke();
    }

    public class UnityEvent<T0>
    {
        Action<T0> listeners;

        public void AddListener(Action<T0> call) => listeners += call;
        public void Invoke(T0 arg0) => listeners?.Invoke(arg0);
    }
}

namespace UnityEngine.UI
{
    public class Slider : Behaviour
    {
        /// <summary>
        /// Unity's Slider clamps value between its minimum and maximum, 0 and 1 by default; this
        /// plain field takes any value.
        /// </summary>
        public float value;
    }
}
