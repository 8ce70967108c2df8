// Stand-in for the Unity engine's player loop: the lifecycle messages in Unity's order, coroutines, delayed
// destruction, Instantiate's deep copy and the scene queries. The host calls Engine.Frame once a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> s_objects = new List<GameObject>();
        internal static readonly List<Object> s_toDestroy = new List<Object>();
        internal static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        private static int s_deferDepth;
        private static readonly List<GameObject> s_deferred = new List<GameObject>();
        private static readonly Dictionary<(Type, string), MethodInfo> s_methods = new Dictionary<(Type, string), MethodInfo>();
        private static float s_fixedAccumulator;

        /// <summary>True once Application.Quit was called: the host stops its loop.</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>Forgets every object and the clock, so that a test starts from nothing.</summary>
        public static void Reset()
        {
            foreach (GameObject go in s_objects.Where(go => go.transform.parent == null && !go.m_isAsset).ToList())
                DestroyNow(go);
            s_objects.Clear();
            s_toDestroy.Clear();
            s_coroutines.Clear();
            s_deferred.Clear();
            s_deferDepth = 0;
            s_fixedAccumulator = 0;
            QuitRequested = false;
            Time.Reset();
            SceneManagement.SceneManager.Reset();
            PlayerPrefs.Reload();
        }

        /// <summary>Objects made between BeginLoad and EndLoad wake up together at EndLoad, as a loaded scene does.</summary>
        public static void BeginLoad()
        {
            s_deferDepth++;
        }

        public static void EndLoad()
        {
            if (--s_deferDepth > 0)
                return;
            List<GameObject> woken = s_deferred.Distinct().ToList();
            s_deferred.Clear();
            foreach (GameObject go in woken)
                Activate(go);
        }

        /// <summary>Marks a GameObject tree as an asset (a prefab): never awake, never found, kept across loads.</summary>
        public static GameObject MakeAsset(GameObject go)
        {
            go.m_isAsset = true;
            return go;
        }

        internal static IEnumerable<MonoBehaviour> Behaviours()
        {
            return s_objects.Where(go => !go.m_destroyed && go.activeInHierarchy)
                .SelectMany(go => go.m_components.OfType<MonoBehaviour>()).ToList();
        }

        internal static IEnumerable<Object> FindAll(Type type, bool includeInactive)
        {
            IEnumerable<GameObject> live = s_objects.Where(go => !go.m_destroyed && !go.transform.root.gameObject.m_isAsset
                && (includeInactive || go.activeInHierarchy));
            if (type == typeof(GameObject) || type == typeof(Object))
                return live;
            return live.SelectMany(go => go.m_components).Where(type.IsInstanceOfType).ToList();
        }

        // ---- lifecycle ----

        internal static void Activate(GameObject go)
        {
            if (s_deferDepth > 0)
            {
                s_deferred.Add(go);
                return;
            }
            foreach (GameObject g in go.Tree(false).ToList())
                foreach (MonoBehaviour mb in g.m_components.OfType<MonoBehaviour>().ToList())
                    ActivateComponent(mb);
        }

        internal static void ActivateComponent(Component component)
        {
            if (!(component is MonoBehaviour mb))
                return;
            if (s_deferDepth > 0)
            {
                s_deferred.Add(mb.gameObject);
                return;
            }
            if (mb.m_destroyed || !mb.gameObject.activeInHierarchy)
                return;
            if (!mb.m_awoken)
            {
                mb.m_awoken = true;
                Send(mb, "Awake");
            }
            if (mb.enabled && !mb.m_onEnabled && mb.gameObject.activeInHierarchy)
            {
                mb.m_onEnabled = true;
                Send(mb, "OnEnable");
            }
        }

        internal static void DisableComponent(MonoBehaviour mb)
        {
            if (!mb.m_onEnabled)
                return;
            mb.m_onEnabled = false;
            Send(mb, "OnDisable");
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (GameObject g in go.Tree(true).ToList())
                foreach (MonoBehaviour mb in g.m_components.OfType<MonoBehaviour>().ToList())
                {
                    DisableComponent(mb);
                    foreach (Coroutine c in s_coroutines.Where(c => ReferenceEquals(c.m_owner, mb)))
                        c.m_done = true;
                }
        }

        private static MethodInfo FindMethod(Type type, string name)
        {
            if (s_methods.TryGetValue((type, name), out MethodInfo found))
                return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
            s_methods[(type, name)] = found;
            return found;
        }

        /// <summary>Calls a Unity message (or an animation-event method) on a script, if it has one.</summary>
        internal static bool Send(MonoBehaviour mb, string name, object[] args = null, bool lifecycle = true)
        {
            MethodInfo method = FindMethod(mb.GetType(), name);
            if (method == null)
                return false;
            ParameterInfo[] parameters = method.GetParameters();
            object[] callArgs = parameters.Length == 0 ? null
                : new[] { args != null && args.Length > 0 ? Convert(args[0], parameters[0].ParameterType) : DefaultOf(parameters[0].ParameterType) };
            try
            {
                object result = method.Invoke(mb, callArgs);
                if (result is IEnumerator routine && mb.gameObject.activeInHierarchy)
                    mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return true;
        }

        private static object DefaultOf(Type type)
        {
            return type.IsValueType ? Activator.CreateInstance(type) : null;
        }

        private static object Convert(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value))
                return value;
            if (value is string s)
            {
                if (type == typeof(float))
                    return float.Parse(s, System.Globalization.CultureInfo.InvariantCulture);
                if (type == typeof(int))
                    return int.Parse(s);
                if (type.IsEnum)
                    return Enum.Parse(type, s);
            }
            if (type.IsPrimitive && value is IConvertible)
                return System.Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
            return DefaultOf(type);
        }

        // ---- the frame ----

        /// <summary>Runs one frame of dt seconds: Start, FixedUpdate steps, Update, coroutines, LateUpdate, then destruction and scene loads.</summary>
        public static void Frame(float dt)
        {
            Time.BeginFrame(dt);
            RunStarts();
            s_fixedAccumulator += Time.deltaTime;
            while (s_fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
            {
                s_fixedAccumulator -= Time.fixedDeltaTime;
                Time.s_inFixedStep = true;
                foreach (MonoBehaviour mb in Behaviours())
                    if (mb.m_started && mb.isActiveAndEnabled)
                        Send(mb, "FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
                Time.s_inFixedStep = false;
            }
            foreach (MonoBehaviour mb in Behaviours())
                if (mb.m_started && mb.isActiveAndEnabled && !mb.m_destroyed)
                    Send(mb, "Update");
            StepCoroutines();
            foreach (MonoBehaviour mb in Behaviours())
                if (mb.m_started && mb.isActiveAndEnabled && !mb.m_destroyed)
                    Send(mb, "LateUpdate");
            Cinemachine.CinemachineVirtualCameraBase.PlaceMainCamera();
            Input.EndFrame();
            EndOfFrame();
        }

        private static void RunStarts()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (MonoBehaviour mb in Behaviours())
                    if (mb.m_onEnabled && !mb.m_started && !mb.m_destroyed)
                    {
                        mb.m_started = true;
                        any = true;
                        Send(mb, "Start");
                    }
            }
        }

        internal static void EndOfFrame()
        {
            foreach (Object obj in s_toDestroy.Where(o => o.m_destroyAt <= Time.time).ToList())
            {
                s_toDestroy.Remove(obj);
                DestroyNow(obj);
            }
            SceneManagement.SceneManager.ProcessLoads();
        }

        // ---- coroutines ----

        private static void StepCoroutines()
        {
            foreach (Coroutine c in s_coroutines.ToList())
            {
                if (c.m_done || c.m_startFrame == Time.frameCount)
                    continue;
                if (!c.m_owner || !c.m_owner.gameObject.activeInHierarchy)
                {
                    c.m_done = true;
                    continue;
                }
                if (c.m_waitFor is WaitForSeconds && Time.time < c.m_resumeAt)
                    continue;
                if (c.m_waitFor is Coroutine other && !other.m_done)
                    continue;
                if (c.m_waitFor is AsyncOperation op && !op.isDone)
                    continue;
                Step(c);
            }
            s_coroutines.RemoveAll(c => c.m_done);
        }

        internal static void Step(Coroutine c)
        {
            c.m_waitFor = null;
            while (!c.m_done)
            {
                if (c.m_stack.Count == 0)
                {
                    c.m_done = true;
                    return;
                }
                IEnumerator top = c.m_stack.Peek();
                try
                {
                    if (!top.MoveNext())
                    {
                        c.m_stack.Pop();
                        continue;
                    }
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    c.m_done = true;
                    return;
                }
                object yielded = top.Current;
                if (yielded is IEnumerator nested)
                {
                    c.m_stack.Push(nested);
                    continue;
                }
                if (yielded is WaitForSeconds wait)
                    c.m_resumeAt = Time.time + wait.m_seconds;
                c.m_waitFor = yielded;
                return;
            }
        }

        // ---- destruction ----

        internal static void DestroyNow(Object obj)
        {
            if (obj == null)
                return;
            if (obj is GameObject go)
            {
                List<GameObject> tree = go.Tree(true).ToList();
                if (go.activeInHierarchy)
                    Deactivate(go);
                foreach (GameObject g in tree)
                    foreach (MonoBehaviour mb in g.m_components.OfType<MonoBehaviour>().ToList())
                        if (mb.m_awoken)
                            Send(mb, "OnDestroy");
                go.transform.m_parent?.m_children.Remove(go.transform);
                foreach (GameObject g in tree)
                {
                    g.m_destroyed = true;
                    foreach (Component c in g.m_components)
                        c.m_destroyed = true;
                    s_objects.Remove(g);
                }
            }
            else if (obj is Component component)
            {
                // Passing a Transform here destroys its whole GameObject in this stub, whereas
                // Unity refuses to destroy a Transform and only logs an error.
                if (component is Transform)
                {
                    DestroyNow(component.gameObject);
                    return;
                }
                if (component is MonoBehaviour mb)
                {
                    DisableComponent(mb);
                    if (mb.m_awoken)
                        Send(mb, "OnDestroy");
                }
                component.gameObject.m_components.Remove(component);
                component.m_destroyed = true;
            }
            else
                obj.m_destroyed = true;
        }

        // ---- Instantiate ----

        internal static T Clone<T>(T original, Transform parent, Vector3? position, Quaternion? rotation, bool worldPositionStays) where T : Object
        {
            if (original == null)
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            if (source == null)
                return (T)CopyValue(original, map, true);
            BeginLoad();
            GameObject copy = CloneTree(source, map);
            foreach (KeyValuePair<object, object> pair in map.ToList())
                if (pair.Key is Component from && from.GetType() != typeof(Transform))
                    CopyFields(from, pair.Value, map);
            copy.name = source.name + "(Clone)";
            if (parent != null)
                copy.transform.SetParent(parent, worldPositionStays);
            if (position.HasValue)
            {
                copy.transform.position = position.Value;
                copy.transform.rotation = rotation.Value;
            }
            EndLoad();
            return (T)map[original];
        }

        private static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            copy.m_activeSelf = source.m_activeSelf;
            map[source] = copy;
            foreach (Component from in source.m_components)
            {
                Component to = from is Transform && from.GetType() == typeof(Transform) ? copy.transform : copy.AddComponent(from.GetType());
                map[from] = to;
                if (to is Transform t)
                {
                    t.localPosition = source.transform.localPosition;
                    t.localRotation = source.transform.localRotation;
                    t.localScale = source.transform.localScale;
                }
            }
            foreach (Transform child in source.transform.m_children)
                CloneTree(child.gameObject, map).transform.SetParent(copy.transform, false);
            return copy;
        }

        private static readonly Type[] s_coreTypes = { typeof(Object), typeof(Component), typeof(GameObject), typeof(MonoBehaviour), typeof(Transform) };

        private static IEnumerable<FieldInfo> SerializedFields(Type type, bool all)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                if (s_coreTypes.Contains(t))
                    continue;
                bool engineType = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (all || engineType || f.IsDefined(typeof(SerializeField)) || (f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly))
                        yield return f;
            }
        }

        /// <summary>As Unity's serializer does, a serialized field never holds null: strings, lists, arrays and serializable classes get an empty value.</summary>
        internal static void SerializedDefaults(object target, int depth = 0)
        {
            foreach (FieldInfo f in SerializedFields(target.GetType(), false))
            {
                Type type = f.FieldType;
                if (f.GetValue(target) != null || (type.Assembly == typeof(Object).Assembly && !type.IsArray) || f.DeclaringType.Assembly == typeof(Object).Assembly)
                    continue;
                if (type == typeof(string))
                    f.SetValue(target, "");
                else if (type.IsArray)
                    f.SetValue(target, Array.CreateInstance(type.GetElementType(), 0));
                else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                    f.SetValue(target, Activator.CreateInstance(type));
                else if (type.IsClass && !typeof(Object).IsAssignableFrom(type) && type.IsDefined(typeof(SerializableAttribute)) && type.GetConstructor(Type.EmptyTypes) != null)
                {
                    object value = Activator.CreateInstance(type);
                    f.SetValue(target, value);
                    if (depth < 7)
                        SerializedDefaults(value, depth + 1);
                }
            }
        }

        private static void CopyFields(object from, object to, Dictionary<object, object> map, bool all = false)
        {
            foreach (FieldInfo f in SerializedFields(from.GetType(), all))
                f.SetValue(to, CopyValue(f.GetValue(from), map, false));
        }

        private static object CopyValue(object value, Dictionary<object, object> map, bool top)
        {
            if (value == null)
                return null;
            if (map.TryGetValue(value, out object mapped))
                return mapped;
            if (value is Object && !top)
                return value;
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is string || type.IsValueType)
                return value;
            // Delegate fields are copied here, with each target remapped to its clone. Unity's
            // serializer does not serialize plain delegates, so in Unity an instantiated copy
            // keeps its field-initialiser value instead.
            if (value is Delegate d)
                return Delegate.Combine(d.GetInvocationList().Select(p => p.Target != null && map.TryGetValue(p.Target, out object target)
                    ? Delegate.CreateDelegate(p.GetType(), target, p.Method) : p).ToArray());
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                    copy.SetValue(CopyValue(array.GetValue(i), map, false), i);
                return copy;
            }
            if (value is IList list && type.IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(type);
                foreach (object item in list)
                    copy.Add(CopyValue(item, map, false));
                return copy;
            }
            // Dictionaries are copied entry by entry here. Unity's serializer does not serialize
            // Dictionary fields, so in Unity the copy keeps its field-initialiser value.
            if (value is IDictionary dictionary)
            {
                var copy = (IDictionary)Activator.CreateInstance(type);
                foreach (DictionaryEntry entry in dictionary)
                    copy[entry.Key] = CopyValue(entry.Value, map, false);
                return copy;
            }
            if (!type.IsDefined(typeof(SerializableAttribute)) && type.Assembly != typeof(Object).Assembly && !top)
                return value;
            object clone = RuntimeHelpers.GetUninitializedObject(type);
            map[value] = clone;
            CopyFields(value, clone, map, true);
            return clone;
        }
    }
}
