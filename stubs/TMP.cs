// Stand-in for TextMesh Pro (TMPro): state only, written from the game's calls; dropdown and input field events really fire.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : Graphic
    {
        public string text = "";
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    /// <summary>
    /// Setting value keeps it within the options (when there are any) and runs onValueChanged when it changes.
    /// </summary>
    public class TMP_Dropdown : Selectable
    {
        [Serializable]
        public class DropdownEvent : UnityEvent<int>
        {
        }

        [Serializable]
        public class OptionData
        {
            public OptionData(string text)
            {
            }
        }

        private int current = 0;

        public List<OptionData> options = new List<OptionData>();
        public DropdownEvent onValueChanged = new DropdownEvent();

        public int value
        {
            get { return current; }
            set
            {
                if (options.Count > 0)
                    value = Math.Clamp(value, 0, options.Count - 1);
                if (value == current)
                {
                    return;
                }
                current = value;
                onValueChanged.Invoke(current);
            }
        }
    }

    /// <summary>
    /// Setting text runs onValueChanged when it changes; null is kept as an empty string.
    /// </summary>
    public class TMP_InputField : Selectable
    {
        [Serializable]
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        private string current = "";

        public OnChangeEvent onValueChanged = new OnChangeEvent();

        public string text
        {
            get { return current; }
            set
            {
                string next = value ?? "";
                if (next == current)
                {
                    return;
                }
                current = next;
                onValueChanged.Invoke(current);
            }
        }
    }
}
