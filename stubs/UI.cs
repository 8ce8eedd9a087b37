// Stands in for Unity's UI (UnityEngine.UI), event system (UnityEngine.EventSystems) and events (UnityEngine.Events).
// Widgets hold their values; a label's text changes go to the screen notes instead of being drawn.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        readonly List<(Object, Action<Object>)> persistent = new List<(Object, Action<Object>)>();

        public void AddListener(UnityAction call) { calls.Add(call); }
        public void RemoveListener(UnityAction call) { calls.Remove(call); }

        // A listener as a scene file holds it: a clone of a template calls it on the target's clone.
        public void AddPersistentListener<T>(T target, Action<T> call) where T : Object { persistent.Add((target, o => call((T)o))); }

        public void Invoke()
        {
            foreach (var p in persistent.ToArray())
                p.Item2(p.Item1);
            foreach (UnityAction c in calls.ToArray())
                c();
        }

        internal UnityEvent Clone(Dictionary<Object, Object> map)
        {
            var e = (UnityEvent)Activator.CreateInstance(GetType());
            foreach (var p in persistent)
                e.persistent.Add((map.TryGetValue(p.Item1, out Object t) ? t : p.Item1, p.Item2));
            return e;
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = new Color(1, 1, 1);
    }

    public class Text : Graphic
    {
        [SerializeField] string m_Text = "";

        public string text
        {
            get { return m_Text; }
            set {
                if (m_Text == (value ?? ""))
                    return;
                m_Text = value ?? "";
                Engine.Note(gameObject, "label " + Engine.PathOf(gameObject) + ": " + m_Text);
            }
        }

        // Ten units a character.
        public float preferredWidth { get { return m_Text.Length * 10f; } }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        [SerializeField] float m_FillAmount = 1;
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Math.Clamp(value, 0, 1); } }
    }

    public class LayoutElement : Behaviour
    {
        public float preferredWidth = -1;
    }

    public class ScrollRect : Behaviour
    {
        public float verticalNormalizedPosition = 1;
    }

    public class GraphicRaycaster : Behaviour { }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public class ButtonClickedEvent : UnityEvent { }
    }
}

namespace UnityEngine.EventSystems
{
    // No UI is drawn, so nothing is ever under the pointer.
    public class EventSystem
    {
        /// <summary>
        /// Unity's EventSystem.current is null until an EventSystem component is enabled in a
        /// scene, while this one always exists.
        /// </summary>
        public static EventSystem current { get; } = new EventSystem();
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults) { }
    }

    public class PointerEventData
    {
        public Vector2 position;
        /// <summary>
        /// Unity's PointerEventData keeps the event system it is built with, but this one ignores
        /// the argument.
        /// </summary>
        public PointerEventData(EventSystem eventSystem) { }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
}
