// Stand-in for Unity's Input System package (UnityEngine.InputSystem): action assets, maps, actions and binding overrides, written from the game's calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine.InputSystem.Utilities;

namespace UnityEngine.InputSystem
{
    public enum InputActionPhase
    {
        Disabled,
        Waiting,
        Started,
        Performed,
        Canceled
    }

    public interface IInputInteraction
    {
    }

    public interface IInputActionCollection : IEnumerable<InputAction>
    {
    }

    public interface IInputActionCollection2 : IInputActionCollection
    {
    }

    /// <summary>
    /// Holds only an id, its action's name and an override path. Unity's binding also carries the
    /// path, groups, interactions and processors, and there hasOverrides also counts interaction
    /// and processor overrides.
    /// </summary>
    public struct InputBinding
    {
        public string id;
        public string overridePath;
        public string action;

        public bool hasOverrides => overridePath != null;
    }

    public class InputActionAsset : ScriptableObject, IInputActionCollection2
    {
        internal readonly List<InputActionMap> m_maps = new List<InputActionMap>();

        // Raised after an action of any map has raised its own callbacks (PlayerInput listens here).
        internal event Action<InputAction.CallbackContext> anyActionTriggered;

        public ReadOnlyArray<InputActionMap> actionMaps => new ReadOnlyArray<InputActionMap>(m_maps.ToArray());

        public IEnumerable<InputBinding> bindings => m_maps.SelectMany(m => m.m_bindings);

        // Reads a Unity .inputactions file: {"name", "maps": [{"name", "actions": [...], "bindings": [...]}]}.
        public static InputActionAsset FromJson(string json)
        {
            // Only names, expectedControlType and each binding's id and action are read. Binding
            // paths, composites, interactions and processors in the file are dropped, which
            // Unity's own loader keeps.
            JObject root = JObject.Parse(json);
            var asset = new InputActionAsset();
            asset.name = (string)root["name"] ?? "";
            foreach (JObject jmap in (root["maps"] as JArray ?? new JArray()).OfType<JObject>())
            {
                var map = new InputActionMap((string)jmap["name"]) { asset = asset };
                foreach (JObject ja in (jmap["actions"] as JArray ?? new JArray()).OfType<JObject>())
                {
                    var action = new InputAction((string)ja["name"], (string)ja["expectedControlType"]);
                    map.AddAction(action);
                }
                foreach (JObject jb in (jmap["bindings"] as JArray ?? new JArray()).OfType<JObject>())
                {
                    map.m_bindings.Add(new InputBinding
                    {
                        // A binding without an id gets one from its place in the file, so it stays the same between loads.
                        id = (string)jb["id"] ?? map.name + ":" + map.m_bindings.Count,
                        action = (string)jb["action"] ?? ""
                    });
                }
                asset.m_maps.Add(map);
            }
            return asset;
        }

        /// <summary>
        /// Matches by name only, ignoring case. Unity also accepts the map's id here.
        /// </summary>
        public InputActionMap FindActionMap(string nameOrId, bool throwIfNotFound = false)
        {
            InputActionMap map = m_maps.FirstOrDefault(m => string.Equals(m.name, nameOrId, StringComparison.OrdinalIgnoreCase));
            if (map == null && throwIfNotFound)
                throw new ArgumentException("Cannot find action map '" + nameOrId + "' in '" + name + "'");
            return map;
        }

        // "Map/Action" or an action name searched in every map (action names may contain '/').
        public InputAction FindAction(string actionNameOrId, bool throwIfNotFound = false)
        {
            // Matches names only, never ids, where Unity accepts either.
            InputAction action = null;
            int slash = actionNameOrId.IndexOf('/');
            if (slash > 0)
                action = FindActionMap(actionNameOrId.Substring(0, slash))?.FindAction(actionNameOrId.Substring(slash + 1));
            if (action == null)
                action = m_maps.Select(m => m.FindAction(actionNameOrId)).FirstOrDefault(a => a != null);
            if (action == null && throwIfNotFound)
                throw new KeyNotFoundException("Cannot find action '" + actionNameOrId + "' in '" + name + "'");
            return action;
        }

        public IEnumerator<InputAction> GetEnumerator()
        {
            return m_maps.SelectMany(m => m.m_actions).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        internal void RaiseTriggered(InputAction.CallbackContext context)
        {
            anyActionTriggered?.Invoke(context);
        }
    }

    public class InputActionMap : IInputActionCollection2
    {
        internal readonly List<InputAction> m_actions = new List<InputAction>();
        internal readonly List<InputBinding> m_bindings = new List<InputBinding>();

        public InputActionMap(string name = null)
        {
            this.name = name ?? "";
        }

        public string name { get; }
        public InputActionAsset asset { get; internal set; }
        public bool enabled => m_actions.Any(a => a.enabled);

        public event Action<InputAction.CallbackContext> actionTriggered;

        public InputAction this[string actionNameOrId] =>
            FindAction(actionNameOrId) ?? throw new KeyNotFoundException("Cannot find action '" + actionNameOrId + "' in '" + name + "'");

        public InputAction FindAction(string actionNameOrId, bool throwIfNotFound = false)
        {
            InputAction action = m_actions.FirstOrDefault(a => string.Equals(a.name, actionNameOrId, StringComparison.OrdinalIgnoreCase));
            if (action == null && throwIfNotFound)
                throw new ArgumentException("No action '" + actionNameOrId + "' in '" + name + "'");
            return action;
        }

        internal void AddAction(InputAction action)
        {
            action.actionMap = this;
            m_actions.Add(action);
        }

        public void Enable()
        {
            foreach (InputAction action in m_actions)
                action.Enable();
        }

        public void Disable()
        {
            foreach (InputAction action in m_actions)
                action.Disable();
        }

        public IEnumerator<InputAction> GetEnumerator()
        {
            return m_actions.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        internal void RaiseTriggered(InputAction.CallbackContext context)
        {
            actionTriggered?.Invoke(context);
            asset?.RaiseTriggered(context);
        }
    }

    public class InputAction
    {
        private object m_value;
        private IInputInteraction m_interaction;

        public InputAction(string name = null, string expectedControlType = null)
        {
            this.name = name ?? "";
            this.expectedControlType = expectedControlType;
        }

        public string name { get; }
        public string expectedControlType { get; }
        public InputActionMap actionMap { get; internal set; }
        public bool enabled { get; private set; }
        public InputActionPhase phase { get; private set; } = InputActionPhase.Disabled;
        public bool inProgress => phase == InputActionPhase.Started || phase == InputActionPhase.Performed;

        public event Action<CallbackContext> started;
        public event Action<CallbackContext> performed;
        public event Action<CallbackContext> canceled;

        public T ReadValue<T>() where T : struct
        {
            return ConvertValue<T>(m_value, this);
        }

        public void Enable()
        {
            if (enabled)
                return;
            enabled = true;
            phase = InputActionPhase.Waiting;
        }

        // Disabling an action in progress cancels it first, as Unity does.
        public void Disable()
        {
            if (!enabled)
                return;
            if (inProgress)
                HostCancel();
            enabled = false;
            phase = InputActionPhase.Disabled;
        }

        // Host-facing: the control was actuated. Sets the value (1 for a button when none is given), raises
        // started (if the action was waiting) and performed. Does nothing and returns false if the action is disabled.
        public bool HostPerform(object value = null, IInputInteraction interaction = null)
        {
            if (!enabled)
                return false;
            m_value = value ?? (expectedControlType == "Vector2" ? null : (object)1f);
            m_interaction = interaction;
            if (phase == InputActionPhase.Waiting)
                Raise(InputActionPhase.Started, started);
            Raise(InputActionPhase.Performed, performed);
            return true;
        }

        // Host-facing: the control was released. Resets the value and raises canceled if the action was in progress.
        public bool HostCancel()
        {
            if (!enabled || !inProgress)
                return false;
            m_value = null;
            Raise(InputActionPhase.Canceled, canceled);
            m_interaction = null;
            phase = InputActionPhase.Waiting;
            return true;
        }

        private void Raise(InputActionPhase newPhase, Action<CallbackContext> callbacks)
        {
            phase = newPhase;
            var context = new CallbackContext(this, newPhase, m_interaction, m_value);
            InvokeEach(callbacks, context);
            actionMap?.RaiseTriggered(context);
        }

        // Like Unity, an exception in one callback is logged and does not stop the others.
        internal static void InvokeEach(Action<CallbackContext> callbacks, CallbackContext context)
        {
            foreach (Action<CallbackContext> callback in callbacks?.GetInvocationList() ?? new Delegate[0])
            {
                try
                {
                    callback(context);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        internal static T ConvertValue<T>(object value, InputAction action) where T : struct
        {
            if (value == null)
                return default(T);
            if (value is T t)
                return t;
            // A number stored as one numeric type is converted when read as float, double or int.
            // Unity instead throws InvalidOperationException when the type asked for differs from
            // the control's value type.
            if (value is IConvertible && (typeof(T) == typeof(float) || typeof(T) == typeof(double) || typeof(T) == typeof(int)))
                return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
            throw new InvalidOperationException("Cannot read value of type '" + typeof(T).Name + "' from action '" + action?.name + "' (value is a '" + value.GetType().Name + "')");
        }

        public override string ToString()
        {
            return (actionMap != null ? actionMap.name + "/" : "") + name;
        }

        public struct CallbackContext
        {
            private readonly object m_value;

            internal CallbackContext(InputAction action, InputActionPhase phase, IInputInteraction interaction, object value)
            {
                this.action = action;
                this.phase = phase;
                this.interaction = interaction;
                m_value = value;
            }

            public InputAction action { get; }
            public InputActionPhase phase { get; }
            public IInputInteraction interaction { get; }
            public bool performed => phase == InputActionPhase.Performed;

            public T ReadValue<T>() where T : struct
            {
                return ConvertValue<T>(m_value, action);
            }
        }
    }

    // Binding overrides are kept on the bindings (overridePath) and saved as {"bindings":[{"action","id","path"}]}.
    public static class InputActionRebindingExtensions
    {
        private static IEnumerable<InputActionMap> Maps(IInputActionCollection2 actions)
        {
            if (actions is InputActionAsset asset)
                return asset.m_maps;
            if (actions is InputActionMap map)
                return new[] { map };
            return Enumerable.Empty<InputActionMap>();
        }

        public static string SaveBindingOverridesAsJson(this IInputActionCollection2 actions)
        {
            var list = new JArray();
            foreach (InputActionMap map in Maps(actions))
            {
                foreach (InputBinding b in map.m_bindings.Where(b => b.hasOverrides))
                    list.Add(new JObject { ["action"] = map.name + "/" + b.action, ["id"] = b.id, ["path"] = b.overridePath, ["interactions"] = "", ["processors"] = "" });
            }
            return new JObject { ["bindings"] = list }.ToString(Formatting.None);
        }

        /// <summary>
        /// Only each entry's path is applied, and only to the binding with the same id. Unity also
        /// restores the saved interactions and processors.
        /// </summary>
        public static void LoadBindingOverridesFromJson(this IInputActionCollection2 actions, string json, bool removeExisting = true)
        {
            if (removeExisting)
                actions.RemoveAllBindingOverrides();
            var list = JObject.Parse(json)["bindings"] as JArray ?? new JArray();
            foreach (JObject jb in list.OfType<JObject>())
            {
                string id = (string)jb["id"];
                foreach (InputActionMap map in Maps(actions))
                {
                    int index = map.m_bindings.FindIndex(b => b.id == id);
                    if (index >= 0)
                        SetOverride(map, index, (string)jb["path"]);
                }
            }
        }

        public static void RemoveAllBindingOverrides(this IInputActionCollection2 actions)
        {
            foreach (InputActionMap map in Maps(actions))
            {
                for (int i = 0; i < map.m_bindings.Count; i++)
                    SetOverride(map, i, null);
            }
        }

        // Overrides the action's bindingIndex-th binding (counted among that action's bindings).
        public static void ApplyBindingOverride(this InputAction action, int bindingIndex, string path)
        {
            InputActionMap map = action.actionMap ?? throw new InvalidOperationException("Action '" + action.name + "' has no map");
            var indices = Enumerable.Range(0, map.m_bindings.Count).Where(i => map.m_bindings[i].action == action.name).ToList();
            if (bindingIndex < 0 || bindingIndex >= indices.Count)
                throw new ArgumentOutOfRangeException(nameof(bindingIndex));
            SetOverride(map, indices[bindingIndex], path);
        }

        private static void SetOverride(InputActionMap map, int index, string path)
        {
            InputBinding binding = map.m_bindings[index];
            binding.overridePath = path;
            map.m_bindings[index] = binding;
        }
    }
}

namespace UnityEngine.InputSystem.Interactions
{
    /// <summary>
    /// Empty here. Unity's HoldInteraction has its own duration and press point and decides when
    /// the action starts and is performed. In this stub it is only passed to HostPerform and handed
    /// back in the callback context.
    /// </summary>
    public class HoldInteraction : IInputInteraction
    {
    }
}

namespace UnityEngine.InputSystem.Utilities
{
    public struct ReadOnlyArray<TValue> : IReadOnlyList<TValue>
    {
        private readonly TValue[] m_array;

        public ReadOnlyArray(TValue[] array)
        {
            m_array = array;
        }

        public int Count => m_array?.Length ?? 0;

        public TValue this[int index] =>
            index >= 0 && index < Count ? m_array[index] : throw new ArgumentOutOfRangeException(nameof(index));

        public IEnumerator<TValue> GetEnumerator()
        {
            return ((IEnumerable<TValue>)(m_array ?? new TValue[0])).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
