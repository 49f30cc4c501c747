// Stand-in for UnityEngine.UI: the widgets' state, nothing drawn. The host clicks a Button by
// invoking onClick and flips a Toggle through isOn.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public struct ColorBlock
    {
        public Color disabledColor;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
        public ColorBlock colors;

        /// <summary>The target image: the Image on the same object.</summary>
        public Image image { get { return GetComponent<Image>(); } }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick;
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged;
        [SerializeField] bool m_isOn;
        [SerializeField] ToggleGroup m_group;

        public ToggleGroup group
        {
            get { return m_group; }
            set
            {
                m_group?.m_toggles.Remove(this);
                m_group = value;
                m_group?.m_toggles.Add(this);
            }
        }

        /// <summary>A change raises onValueChanged; turning on turns the rest of its group off.</summary>
        public bool isOn
        {
            get { return m_isOn; }
            set
            {
                if (m_isOn == value) return;
                m_isOn = value;
                if (value && m_group != null)
                    foreach (Toggle other in m_group.m_toggles.ToArray()) if (other != this) other.isOn = false;
                onValueChanged.Invoke(value);
            }
        }
    }

    /// <summary>Toggles of which at most one is on.</summary>
    public class ToggleGroup : Behaviour
    {
        internal readonly List<Toggle> m_toggles = new List<Toggle>();
    }

    public class ScrollRect : Behaviour
    {
        public float verticalNormalizedPosition;
    }

    public class Scrollbar : Selectable { }

    public class GridLayoutGroup : Behaviour { }

    public class Canvas : Behaviour
    {
        public static void ForceUpdateCanvases() { }
    }
}
