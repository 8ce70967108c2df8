// Stand-in for Unity's Input System package (UnityEngine.InputSystem): PlayerInput, devices and layouts, written from the game's calls.
using System;
using System.Collections.Generic;
using UnityEngine.InputSystem.Controls;

namespace UnityEngine.InputSystem
{
    // Behaviour "Invoke Unity Events": handlers bound per action ("Map/Action") by the host, as the scene would.
    public class PlayerInput : MonoBehaviour
    {
        private static readonly List<PlayerInput> s_all = new List<PlayerInput>();

        private InputActionAsset m_actions;
        // The current map is kept by name, so a copy made by Instantiate still points into the shared asset.
        private string m_currentMapName;
        private Dictionary<string, Action<InputAction.CallbackContext>> m_events = new Dictionary<string, Action<InputAction.CallbackContext>>();

        public string defaultActionMap;

        public InputActionAsset actions
        {
            get => m_actions;
            set
            {
                if (ReferenceEquals(m_actions, value))
                    return;
                // While enabled (listed in s_all), the old asset is let go and the new one activated.
                bool wasHooked = s_all.Contains(this);
                if (wasHooked)
                    OnDisable();
                m_actions = value;
                m_currentMapName = null;
                if (wasHooked)
                    OnEnable();
            }
        }

        // Before any switch, the default map (or the first one).
        public InputActionMap currentActionMap
        {
            get
            {
                if (m_actions == null)
                    return null;
                return m_currentMapName != null ? m_actions.FindActionMap(m_currentMapName) : DefaultMap();
            }
        }

        public bool inputIsActive => currentActionMap != null && currentActionMap.enabled;

        public void ActivateInput()
        {
            currentActionMap?.Enable();
        }

        public void DeactivateInput()
        {
            currentActionMap?.Disable();
        }

        // Host-facing: bind "Map/Action" (exact names) to a handler, as an entry of the inspector's event list. It runs for
        // started, performed and canceled while this PlayerInput is enabled (the action fires only while enabled).
        public void HostBindEvent(string actionPath, Action<InputAction.CallbackContext> handler)
        {
            m_events.TryGetValue(actionPath, out Action<InputAction.CallbackContext> existing);
            m_events[actionPath] = existing + handler;
        }

        private InputActionMap DefaultMap()
        {
            if (!string.IsNullOrEmpty(defaultActionMap))
                return m_actions.FindActionMap(defaultActionMap);
            return m_actions.m_maps.Count > 0 ? m_actions.m_maps[0] : null;
        }

        private void OnEnable()
        {
            if (m_actions != null)
                m_actions.anyActionTriggered -= OnActionTriggered;
            if (!s_all.Contains(this))
                s_all.Add(this);
            if (m_actions == null)
                return;
            m_actions.anyActionTriggered += OnActionTriggered;
            ActivateInput();
        }

        private void OnDisable()
        {
            DeactivateInput();
            if (m_actions != null)
                m_actions.anyActionTriggered -= OnActionTriggered;
            s_all.Remove(this);
        }

        private void OnActionTriggered(InputAction.CallbackContext context)
        {
            string key = context.action.actionMap.name + "/" + context.action.name;
            if (m_events.TryGetValue(key, out Action<InputAction.CallbackContext> handler))
                InputAction.InvokeEach(handler, context);
        }
    }

    public class InputControl
    {
        public string name { get; set; }
    }

    public class InputDevice : InputControl
    {
    }

    // No gamepad is connected here: current stays null.
    public class Gamepad : InputDevice
    {
        public static Gamepad current { get; }

        public ButtonControl buttonSouth { get; }
        public DpadControl dpad { get; }
    }

    public class Mouse : InputDevice
    {
        public Mouse()
        {
            name = "Mouse";
        }

        public static Mouse current { get; } = new Mouse();

        // No cursor is moved here.
        public void WarpCursorPosition(Vector2 position)
        {
        }
    }

    public static class InputSystem
    {
        // The base of each known layout; a layout not listed has no base.
        private static readonly Dictionary<string, string> s_baseLayouts = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "DualShockGamepad", "Gamepad" },
            { "DualShock3GamepadHID", "DualShockGamepad" },
            { "DualShock4GamepadHID", "DualShockGamepad" },
            { "DualSenseGamepadHID", "DualShockGamepad" },
            { "XInputController", "Gamepad" },
            { "XInputControllerWindows", "XInputController" },
            { "SwitchProControllerHID", "Gamepad" },
        };

        public static bool IsFirstLayoutBasedOnSecond(string firstLayoutName, string secondLayoutName)
        {
            if (string.IsNullOrEmpty(firstLayoutName))
                throw new ArgumentNullException(nameof(firstLayoutName));
            if (string.IsNullOrEmpty(secondLayoutName))
                throw new ArgumentNullException(nameof(secondLayoutName));
            for (string layout = firstLayoutName; layout != null; s_baseLayouts.TryGetValue(layout, out layout))
            {
                if (string.Equals(layout, secondLayoutName, StringComparison.OrdinalIgnoreCase))
                    return true;
            }
            return false;
        }
    }
}

namespace UnityEngine.InputSystem.Controls
{
    public class ButtonControl : InputControl
    {
        public bool wasPressedThisFrame { get; }
    }

    public class DpadControl : InputControl
    {
        public ButtonControl up { get; }
        public ButtonControl down { get; }
        public ButtonControl left { get; }
        public ButtonControl right { get; }
    }
}

namespace UnityEngine.InputSystem.Users
{
    // Only the namespace is imported by the scripts (LvUpgrade); no user pairing is done here.
    public struct InputUser
    {
    }
}

namespace UnityEngine.InputSystem.UI
{
    // Only the namespace is imported by the scripts (MenuAction); UI navigation is driven by the host.
    public class InputSystemUIInputModule : MonoBehaviour
    {
    }
}
