// Stand-in for Unity's UnityEngine.UI, Canvas and Font (the engine is not available here).
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Font : Object {}

    public class Canvas : Behaviour
    {
        // A root canvas covers the screen: 100 UI pixels to a world unit, centred on the origin,
        // so a UI object's world position is the world point under it on screen.
        protected internal override void EngineAwake()
        {
            if (transform.parent != null) return;
            var rt = (RectTransform)transform;
            rt.sizeDelta = new Vector2(Screen.width, Screen.height);
            rt.position = Vector3.zero;
            rt.localScale = Vector3.one * 0.01f;
        }
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : Behaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
    }

    public class Image : Graphic
    {
        public Sprite sprite;

        public void SetNativeSize()
        {
            if (sprite != null) ((RectTransform)transform).sizeDelta = sprite.rect.size;
        }
    }

    public class Text : Graphic
    {
        public string text;
        public Font font;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent {}
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> {}
        public ToggleEvent onValueChanged = new ToggleEvent();
        bool on;
        ToggleGroup toggleGroup;

        public bool isOn
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                // In a group, the last toggle on stays on unless the group allows switching off.
                if (toggleGroup != null && (on || !toggleGroup.allowSwitchOff && !toggleGroup.toggles.Exists(t => t.on)))
                {
                    on = true;
                    toggleGroup.NotifyToggleOn(this);
                }
                onValueChanged.Invoke(on);
            }
        }

        public ToggleGroup group
        {
            get => toggleGroup;
            set
            {
                if (toggleGroup != null) toggleGroup.toggles.Remove(this);
                toggleGroup = value;
                if (value == null) return;
                value.toggles.Add(this);
                if (on) value.NotifyToggleOn(this);
            }
        }
    }

    public class ToggleGroup : Behaviour
    {
        public bool allowSwitchOff;
        internal readonly List<Toggle> toggles = new();

        internal void NotifyToggleOn(Toggle toggle)
        {
            foreach (var t in toggles.ToArray())
                if (t != toggle) t.isOn = false;
        }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> {}
        public SliderEvent onValueChanged = new SliderEvent();
        /// <summary>
        /// Changing minValue or maxValue here leaves the current value unclamped, unlike Unity,
        /// which re-clamps value when either bound changes.
        /// </summary>
        public float minValue = 0, maxValue = 1;
        float current;

        public float value
        {
            get => current;
            set
            {
                value = Mathf.Clamp(value, minValue, maxValue);
                if (current == value) return;
                current = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    /// <summary>
    /// This stub only holds settings and never moves content on drag, unlike Unity's ScrollRect.
    /// </summary>
    public class ScrollRect : Behaviour
    {
        public RectTransform content;
        public bool horizontal = true, vertical = true;
    }
}
