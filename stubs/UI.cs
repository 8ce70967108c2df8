// Stand-in for Unity's UI (UnityEngine.UI, plus Canvas and RectTransform): state only, written from the game's calls; button and slider events really fire.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public enum RenderMode
    {
        ScreenSpaceOverlay,
        ScreenSpaceCamera
    }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode = RenderMode.ScreenSpaceOverlay;
        public Camera worldCamera;
        public float planeDistance = 100f;
    }

    /// <summary>
    /// The transform of a UI element. The pivot is taken at the centre, so rect is centred on it.
    /// </summary>
    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
        public Vector2 sizeDelta;

        public Rect rect
        {
            get { return new Rect(-sizeDelta.x / 2f, -sizeDelta.y / 2f, sizeDelta.x, sizeDelta.y); }
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public Vector4 raycastPadding;

        public RectTransform rectTransform
        {
            get
            {
                RectTransform own = transform as RectTransform;
                return own != null ? own : GetComponent<RectTransform>();
            }
        }
    }

    public class Image : Graphic
    {
        private float fill = 1f;

        public Sprite sprite;

        public float fillAmount
        {
            get { return fill; }
            set { fill = Math.Clamp(value, 0f, 1f); }
        }
    }

    public class RawImage : Graphic
    {
    }

    [Serializable]
    public struct ColorBlock
    {
        public Color normalColor;
        public Color highlightedColor;
        public Color disabledColor;
        public float colorMultiplier;
    }

    [Serializable]
    public struct SpriteState
    {
    }

    public class Selectable : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        public bool interactable = true;
        public ColorBlock colors = new ColorBlock
        {
            normalColor = Color.white,
            highlightedColor = new Color(0.96f, 0.96f, 0.96f, 1f),
            disabledColor = new Color(0.78f, 0.78f, 0.78f, 0.5f),
            colorMultiplier = 1f
        };
        public SpriteState spriteState;

        /// <summary>
        /// Pointer enter and exit do nothing in this stub. Unity's Selectable moves to its
        /// highlighted state and back, tinting by colors.
        /// </summary>
        public virtual void OnPointerEnter(PointerEventData eventData)
        {
        }

        public virtual void OnPointerExit(PointerEventData eventData)
        {
        }
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    /// <summary>
    /// Setting value clamps it between 0 and maxValue and runs onValueChanged when it changes.
    /// </summary>
    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        private float min = 0f;
        private float max = 1f;
        private float current = 0f;

        public SliderEvent onValueChanged = new SliderEvent();

        /// <summary>
        /// maxValue has only a setter here, and the minimum is fixed at 0 because there is no
        /// minValue. Unity's Slider exposes both as readable properties.
        /// </summary>
        public float maxValue
        {
            set
            {
                max = value;
                this.value = current;
            }
        }

        public float value
        {
            get { return current; }
            set
            {
                float clamped = Math.Clamp(value, Math.Min(min, max), Math.Max(min, max));
                if (clamped == current)
                {
                    return;
                }
                current = clamped;
                onValueChanged.Invoke(current);
            }
        }
    }

    /// <summary>
    /// The value is kept in [0, 1].
    /// </summary>
    public class Scrollbar : Selectable
    {
        private float current = 0f;

        public float value
        {
            get { return current; }
            set { current = Math.Clamp(value, 0f, 1f); }
        }
    }

    /// <summary>
    /// With a vertical scrollbar, the vertical position is the scrollbar's value.
    /// </summary>
    public class ScrollRect : MonoBehaviour
    {
        public Scrollbar verticalScrollbar;

        /// <summary>
        /// Only passes the value on to the vertical scrollbar, and does nothing without one.
        /// Unity's ScrollRect also moves its content.
        /// </summary>
        public float verticalNormalizedPosition
        {
            set
            {
                if (verticalScrollbar != null)
                {
                    verticalScrollbar.value = value;
                }
            }
        }
    }
}
