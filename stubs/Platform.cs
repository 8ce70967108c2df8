// Stand-in for Unity's platform state (Screen, Cursor, QualitySettings, legacy Input, Gizmos) and inspector attributes, written from the game's calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Screen
    {
        public static int width = 1920;
        public static int height = 1080;
        public static bool fullScreen = true;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            Screen.fullScreen = fullscreen;
        }
    }

    public enum CursorLockMode
    {
        None,
        Locked
    }

    public static class Cursor
    {
        public static CursorLockMode lockState = CursorLockMode.None;
        public static bool visible = true;
    }

    public static class QualitySettings
    {
        public static int vSyncCount = 1;
    }

    public enum KeyCode
    {
        None,
        E,
        K,
        Keypad0
    }

    /// <summary>
    /// Legacy input: nothing feeds it here, so axes read 0 and no key is down; key presses are
    /// cleared at the end of each frame (EndFrame, called by the frame loop). Keys use Unity's
    /// key names: "e", "k", "[0]" (keypad 0), "p", "left", "right".
    /// </summary>
    public static class Input
    {
        private static readonly Dictionary<string, float> s_axes = new Dictionary<string, float>();
        private static readonly HashSet<string> s_keysDown = new HashSet<string>();

        public static float GetAxis(string axisName)
        {
            float value;
            return s_axes.TryGetValue(axisName, out value) ? value : 0f;
        }

        public static bool GetKeyDown(string name)
        {
            return s_keysDown.Contains(name.ToLowerInvariant());
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return s_keysDown.Contains(KeyName(key));
        }

        /// <summary>Called by the frame loop after a frame: clears this frame's key presses.</summary>
        public static void EndFrame()
        {
            s_keysDown.Clear();
        }

        private static string KeyName(KeyCode key)
        {
            if (key == KeyCode.Keypad0)
            {
                return "[0]";
            }
            return key.ToString().ToLowerInvariant();
        }
    }

    /// <summary>Editor drawing: does nothing.</summary>
    public static class Gizmos
    {
        public static Color color;

        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }

        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName;
    }
}
