// Stand-in for Unity's core objects (UnityEngine.Object, GameObject, Component, Behaviour, MonoBehaviour,
// ScriptableObject): Unity's null rule, the hierarchy's active state, component look-ups and the lifecycle
// messages, written from the game's calls. No renderer, physics or animation runs here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class SerializeField : Attribute
    {
    }

    public class Object
    {
        private static int s_nextId;
        private readonly int m_id = ++s_nextId;
        internal bool m_destroyed;
        internal float m_destroyAt = -1f;

        private string m_name;

        public virtual string name { get => m_name; set => m_name = value; }

        private static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.m_destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a), bNull = IsNull(b);
            if (aNull || bNull)
                return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && IsNull(this);
        }

        public override int GetHashCode()
        {
            return m_id;
        }

        public override string ToString()
        {
            return name + " (" + GetType().Name + ")";
        }

        public static void Destroy(Object obj, float t = 0f)
        {
            if (IsNull(obj))
                return;
            obj.m_destroyAt = obj.m_destroyAt >= 0f ? Math.Min(obj.m_destroyAt, Time.time + t) : Time.time + t;
            Engine.s_toDestroy.Add(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null)
                go.transform.root.gameObject.m_keepOnLoad = true;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Engine.Clone(original, null, null, null, false);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return Engine.Clone(original, parent, null, null, false);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Engine.Clone(original, null, position, rotation, true);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return Engine.Clone(original, parent, position, rotation, true);
        }

        public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Object
        {
            return Engine.FindAll(typeof(T), includeInactive).Cast<T>().ToArray();
        }

        public static T FindObjectOfType<T>(bool includeInactive = false) where T : Object
        {
            return (T)Engine.FindAll(typeof(T), includeInactive).FirstOrDefault();
        }

        public static T FindAnyObjectByType<T>() where T : Object
        {
            return FindObjectOfType<T>();
        }
    }

    public class ScriptableObject : Object
    {
    }

    public class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_activeSelf = true;
        internal bool m_keepOnLoad;
        internal bool m_isAsset;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Engine.s_objects.Add(this);
            m_components.Add(new Transform { m_gameObject = this });
            foreach (Type type in components)
                AddComponent(type);
            Engine.Activate(this);
        }

        public Transform transform => (Transform)m_components[0];
        public GameObject gameObject => this;
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf => m_activeSelf;
        public bool activeInHierarchy => !m_isAsset && m_activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (m_activeSelf == value)
                return;
            bool wasActive = activeInHierarchy;
            m_activeSelf = value;
            if (wasActive && !activeInHierarchy)
                Engine.Deactivate(this);
            else if (!wasActive && activeInHierarchy)
                Engine.Activate(this);
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            // A script with no parameterless constructor is made without running one of its own, as the engine does;
            // its base classes' constructor still runs.
            Type made = type;
            while (made.GetConstructor(Type.EmptyTypes) == null)
                made = made.BaseType;
            var component = (Component)(made == type ? Activator.CreateInstance(type) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type));
            if (made != type)
                made.GetConstructor(Type.EmptyTypes).Invoke(component, null);
            component.m_gameObject = this;
            if (component is Transform replacement)
            {
                // A RectTransform takes the place of the plain Transform, keeping its place in the hierarchy.
                Transform old = transform;
                replacement.m_parent = old.m_parent;
                old.m_parent?.m_children.Insert(old.m_parent.m_children.IndexOf(old), replacement);
                old.m_parent?.m_children.Remove(old);
                replacement.m_children.AddRange(old.m_children);
                foreach (Transform child in old.m_children)
                    child.m_parent = replacement;
                replacement.localPosition = old.localPosition;
                replacement.localRotation = old.localRotation;
                replacement.localScale = old.localScale;
                m_components[0] = replacement;
                return component;
            }
            Engine.SerializedDefaults(component);
            m_components.Add(component);
            if (activeInHierarchy)
                Engine.ActivateComponent(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return m_components.OfType<T>().FirstOrDefault();
        }

        public Component GetComponent(Type type)
        {
            return m_components.FirstOrDefault(type.IsInstanceOfType);
        }

        internal IEnumerable<GameObject> Tree(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
                yield break;
            yield return this;
            foreach (Transform child in transform.m_children.ToList())
                foreach (GameObject go in child.gameObject.Tree(includeInactive))
                    yield return go;
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            // The object itself is searched even when inactive, as Unity does for its own object.
            return Tree(true).Where(go => go == this || includeInactive || go.activeInHierarchy)
                .SelectMany(go => go.m_components.OfType<T>()).ToArray();
        }

        public T GetComponentInParent<T>(bool includeInactive = false)
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                if (!includeInactive && !t.gameObject.activeInHierarchy && t.gameObject != this)
                    continue;
                T found = t.gameObject.GetComponent<T>();
                if (found != null)
                    return found;
            }
            return default;
        }

        /// <summary>Calls the named method on every script of this object (used by the host for animation events).</summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (MonoBehaviour behaviour in m_components.OfType<MonoBehaviour>().ToList())
                Engine.Send(behaviour, methodName, value == null ? null : new[] { value }, false);
        }

        public static GameObject Find(string name)
        {
            // Matches the whole name exactly and only among active objects; unlike Unity, a name
            // containing '/' is not treated as a path through the hierarchy.
            return Engine.s_objects.FirstOrDefault(go => go && go.name == name && go.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        internal GameObject m_gameObject;

        public GameObject gameObject => m_gameObject;
        public Transform transform => m_gameObject.transform;

        public override string name { get => m_gameObject.name; set => m_gameObject.name = value; }

        public bool CompareTag(string tag) => m_gameObject.CompareTag(tag);
        public T GetComponent<T>() => m_gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => m_gameObject.GetComponent(type);
        public T GetComponentInChildren<T>(bool includeInactive = false) => m_gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>(bool includeInactive = false) => m_gameObject.GetComponentInParent<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        private bool m_enabled = true;

        public bool enabled
        {
            get => m_enabled;
            set
            {
                if (m_enabled == value)
                    return;
                m_enabled = value;
                if (this is MonoBehaviour mb && m_gameObject.activeInHierarchy)
                {
                    if (value)
                        Engine.ActivateComponent(mb);
                    else
                        Engine.DisableComponent(mb);
                }
            }
        }

        public bool isActiveAndEnabled => m_enabled && m_gameObject != null && m_gameObject.activeInHierarchy;
    }

    public class Coroutine : YieldInstruction
    {
        internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal MonoBehaviour m_owner;
        internal IEnumerator m_root;
        internal bool m_done;
        internal object m_waitFor;
        internal float m_resumeAt;
        internal int m_startFrame = Time.frameCount;
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_seconds;

        public WaitForSeconds(float seconds)
        {
            m_seconds = seconds;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_awoken, m_onEnabled, m_started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!m_gameObject.activeInHierarchy)
            {
                // Unity reports this as an error (Debug.LogError); here it goes through the plain
                // Debug.Log, so it shows as ordinary output. Both return null.
                Debug.Log("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var coroutine = new Coroutine { m_owner = this, m_root = routine };
            coroutine.m_stack.Push(routine);
            Engine.s_coroutines.Add(coroutine);
            Engine.Step(coroutine);
            return coroutine;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in Engine.s_coroutines.Where(c => c.m_owner == this && c.m_root == routine))
                c.m_done = true;
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }
}
