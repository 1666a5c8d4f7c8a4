// Stands in for Unity's UI (UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems) and for
// TextMeshPro (TMPro): components that keep their state and call their listeners; nothing is drawn.
using System;
using UnityEngine;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        Action listeners;

        public void AddListener(Action call) => listeners += call;
        public void Invoke() => listeners?.Invoke();
    }

    public class UnityEvent<T>
    {
        Action<T> listeners;

        public void AddListener(Action<T> call) => listeners += call;
        public void Invoke(T value) => listeners?.Invoke(value);
    }
}

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public UnityEvent onClick = new UnityEvent();
        public bool interactable = true;

        public bool IsInteractable()
        {
            // Only the nearest CanvasGroup is consulted; Unity checks every group up the hierarchy
            // until one sets ignoreParentGroups.
            CanvasGroup group = GetComponentInParent<CanvasGroup>();
            return interactable && (group == null || group.interactable);
        }
    }

    public class Toggle : Behaviour
    {
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
        bool on = true;

        public bool isOn
        {
            get => on;
            set
            {
                if (on == value)
                    return;
                on = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class RawImage : Behaviour
    {
        public Texture texture;
        public bool raycastTarget = true;
    }

    public class HorizontalLayoutGroup : Behaviour
    {
        public float spacing;

        // Enabling the group sets its children in a row again.
        public override bool enabled
        {
            get => base.enabled;
            set
            {
                base.enabled = value;
                for (int i = 0; value && i < transform.childCount; i++)
                    transform.GetChild(i).position = new Vector3(transform.position.x + i * spacing, transform.position.y, 0);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }
}

namespace TMPro
{
    public class TMP_Text : Behaviour
    {
        public string text = "";

        public void SetText(string value) => text = value;
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public class TMP_InputField : Behaviour
    {
        /// <summary>
        /// Setting text raises no event here, while TMP_InputField raises onValueChanged.
        /// </summary>
        public string text = "";
    }
}
