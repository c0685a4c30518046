// Stand-in for the Unity engine's UI, events and event-system interfaces: plain components
// holding what the scripts read and set. Nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            listeners.Add(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in listeners.ToArray())
            {
                call(arg0);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public class PointerEventData
    {
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Text : MonoBehaviour
    {
        public string text = "";
        public Color color;
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        /// <summary>
        /// Starts at 0 and is not clamped here; Unity's Image starts at 1 and clamps it to 0..1.
        /// </summary>
        public float fillAmount;
    }

    public class Slider : MonoBehaviour
    {
        /// <summary>
        /// Setting it fires no event and applies no clamp here, unlike Unity's Slider.
        /// </summary>
        public float value;
    }

    public class Button : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Toggle : MonoBehaviour
    {
        public bool isOn;
    }

    public class Dropdown : MonoBehaviour
    {
        public class DropdownEvent : UnityEvent<int>
        {
        }

        int selected;

        public DropdownEvent onValueChanged = new DropdownEvent();

        /// <summary>
        /// Setting another value fires onValueChanged, as a player's choice does.
        /// </summary>
        public int value
        {
            get { return selected; }
            set
            {
                if (selected != value)
                {
                    selected = value;
                    onValueChanged.Invoke(value);
                }
            }
        }
    }
}
