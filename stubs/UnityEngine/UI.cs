// Stand-in for the Unity engine: UnityEngine.Events, UnityEngine.EventSystems and UnityEngine.UI.
// The UI components hold their values; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft = 0, MiddleCenter = 4 }

    public interface ICanvasRaycastFilter { bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera); }
}

namespace UnityEngine.Networking
{
    // Only the namespace is named by the game (a using line); a namespace needs a type to exist.
    static class Namespace { }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>
    /// Runtime listeners (AddListener) and persistent ones (a target and a method name, as set in the
    /// inspector). Instantiate copies only the persistent ones, re-pointed to the copy.
    /// </summary>
    public abstract class UnityEventBase
    {
        /// <summary>A persistent listener: its target, method and the static argument the inspector gives it (or null).</summary>
        internal sealed class Persistent
        {
            public Object target;
            public string method;
            public object argument;
        }

        internal readonly List<Persistent> persistent = new List<Persistent>();
        internal readonly List<Delegate> runtime = new List<Delegate>();

        public void AddPersistentListener(Object target, string methodName, object argument = null)
        {
            persistent.Add(new Persistent { target = target, method = methodName, argument = argument });
        }

        public void RemoveAllListeners() { runtime.Clear(); }

        internal UnityEventBase CloneWith(Func<Object, Object> remap)
        {
            UnityEventBase copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            foreach (Persistent p in persistent)
                copy.persistent.Add(new Persistent { target = remap(p.target), method = p.method, argument = p.argument is Object o ? remap(o) : p.argument });
            return copy;
        }

        protected void InvokeAll(object arg)
        {
            foreach (Persistent p in persistent.ToArray())
            {
                object value = p.argument ?? arg;
                // Only a MonoBehaviour target's method, through Player.Call, or SetActive with a
                // bool on a GameObject runs here; a persistent listener on any other target or
                // method is skipped without notice, while Unity can call a public method on any
                // object.
                if (p.target is MonoBehaviour mb && !mb.IsDead) Player.Call(mb, p.method, value);
                else if (p.target is GameObject go && !go.IsDead && p.method == "SetActive" && value is bool b) go.SetActive(b);
            }
            foreach (Delegate d in runtime.ToArray())
            {
                try
                {
                    if (d is UnityAction a) a();
                    else d.DynamicInvoke(arg);
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex is System.Reflection.TargetInvocationException t ? t.InnerException : ex);
                }
            }
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { runtime.Add(call); }
        public void Invoke() { InvokeAll(null); }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { runtime.Add(call); }
        public void Invoke(T0 arg0) { InvokeAll(arg0); }
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData { }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position;
        public GameObject pointerEnter;
        public GameObject pointerPress;
        public GameObject pointerDrag;
        public Camera pressEventCamera;
    }

    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IInitializePotentialDragHandler : IEventSystemHandler { void OnInitializePotentialDrag(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public abstract class UIBehaviour : MonoBehaviour { }

    public enum EventTriggerType { PointerEnter = 0, PointerExit = 1, PointerDown = 2, PointerUp = 3, PointerClick = 4, Drag = 5, BeginDrag = 13, EndDrag = 14 }

    /// <summary>Calls the events that the inspector wired to each pointer event it receives.</summary>
    public class EventTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public class TriggerEvent : UnityEvent<BaseEventData> { }

        [Serializable]
        public class Entry
        {
            public EventTriggerType eventID;
            public TriggerEvent callback = new TriggerEvent();
        }

        public List<Entry> triggers = new List<Entry>();

        void Execute(EventTriggerType id, BaseEventData eventData)
        {
            foreach (Entry entry in triggers.ToArray())
                if (entry.eventID == id) entry.callback.Invoke(eventData);
        }

        public void OnPointerEnter(PointerEventData eventData) { Execute(EventTriggerType.PointerEnter, eventData); }
        public void OnPointerExit(PointerEventData eventData) { Execute(EventTriggerType.PointerExit, eventData); }
        public void OnPointerDown(PointerEventData eventData) { Execute(EventTriggerType.PointerDown, eventData); }
        public void OnPointerUp(PointerEventData eventData) { Execute(EventTriggerType.PointerUp, eventData); }
        public void OnPointerClick(PointerEventData eventData) { Execute(EventTriggerType.PointerClick, eventData); }
        public void OnBeginDrag(PointerEventData eventData) { Execute(EventTriggerType.BeginDrag, eventData); }
        public void OnDrag(PointerEventData eventData) { Execute(EventTriggerType.Drag, eventData); }
        public void OnEndDrag(PointerEventData eventData) { Execute(EventTriggerType.EndDrag, eventData); }
    }

    /// <summary>Sends a pointer event to the handlers of one object, as Unity's ExecuteEvents does.</summary>
    public static class ExecuteEvents
    {
        public static bool Execute<T>(GameObject target, PointerEventData data, Action<T, PointerEventData> handler) where T : IEventSystemHandler
        {
            bool any = false;
            foreach (Component c in target.components.ToArray())
            {
                if (!(c is T h) || c.IsDead) continue;
                if (c is Behaviour b && !b.isActiveAndEnabled) continue;
                any = true;
                try { handler(h, data); }
                catch (Exception ex) { Debug.LogException(ex); }
            }
            return any;
        }
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
        public Material material;

        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple = 0, Sliced = 1, Tiled = 2, Filled = 3 }

        public Sprite sprite;
        public Type type;
        /// <summary>
        /// A plain field, so values outside 0 to 1 are kept, while Unity's fillAmount clamps to
        /// that range.
        /// </summary>
        public float fillAmount = 1f;

        public void SetNativeSize()
        {
            if (sprite != null && sprite.texture != null) rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
        }
    }

    public class Text : MaskableGraphic
    {
        public string text = "";
        public Font font;
        public int fontSize = 14;
        public TextAnchor alignment;
        public bool resizeTextForBestFit;
        public int resizeTextMinSize = 10;
        public int resizeTextMaxSize = 40;

        /// <summary>An estimate: half the font size a character, one font size a line.</summary>
        public float preferredWidth
        {
            get
            {
                float widest = 0f;
                foreach (string line in text.Split('\n')) widest = Math.Max(widest, line.Length * fontSize * 0.5f);
                return widest;
            }
        }

        public float preferredHeight { get { return text.Split('\n').Length * fontSize; } }
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
        public Graphic targetGraphic;
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public void OnPointerClick(PointerEventData eventData)
        {
            // Any pointer button clicks here, since PointerEventData has no button field; Unity
            // reacts to the left button only.
            if (isActiveAndEnabled && interactable) onClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool> { }

        public ToggleEvent onValueChanged = new ToggleEvent();
        [SerializeField] bool m_IsOn = true;

        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                onValueChanged.Invoke(value);
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // As with Button, every pointer button toggles, and no toggle group is consulted,
            // unlike Unity.
            if (isActiveAndEnabled && interactable) isOn = !isOn;
        }
    }

    public class InputField : Selectable
    {
        public class OnChangeEvent : UnityEvent<string> { }

        /// <summary>Called when the text changes, also when a script sets it, as in Unity.</summary>
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        [SerializeField] string m_Text = "";

        public string text
        {
            get { return m_Text; }
            set
            {
                if (m_Text == (value ?? "")) return;
                m_Text = value ?? "";
                onValueChanged.Invoke(m_Text);
            }
        }
    }

    /// <summary>
    /// Dragging moves the content with the pointer (along the enabled axes); no inertia. The normalized
    /// positions take the content as anchored at the view's top left.
    /// </summary>
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public class ScrollRectEvent : UnityEvent<Vector2> { }

        public RectTransform content;
        public bool horizontal = true;
        public bool vertical = true;
        public Vector2 velocity;
        /// <summary>Raised in the frame's late update when the content has moved (a drag, its position set, or its scrollbar's value), as in Unity.</summary>
        public ScrollRectEvent onValueChanged = new ScrollRectEvent();
        /// <summary>Shows the horizontal position, and moves the content when its value is set.</summary>
        public Scrollbar horizontalScrollbar;
        Vector2 pointerStart, contentStart;
        [NonSerialized] Vector2 previous;
        [NonSerialized] float barValue;

        public Vector2 normalizedPosition { get { return new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); } }

        internal override void Tick()
        {
            if (content == null) return;
            if (horizontalScrollbar != null && horizontalScrollbar.value != barValue)
            {
                barValue = horizontalScrollbar.value;
                horizontalNormalizedPosition = barValue;
            }
            if ((Vector3)content.anchoredPosition != previous)
            {
                previous = content.anchoredPosition;
                if (horizontalScrollbar != null)
                {
                    horizontalScrollbar.value = horizontalNormalizedPosition;
                    barValue = horizontalScrollbar.value;
                }
                onValueChanged.Invoke(normalizedPosition);
            }
        }

        public float horizontalNormalizedPosition
        {
            get
            {
                float room = content.sizeDelta.x - rectTransform.sizeDelta.x;
                return room <= 0f ? 0f : -content.anchoredPosition.x / room;
            }
            set
            {
                float room = content.sizeDelta.x - rectTransform.sizeDelta.x;
                content.anchoredPosition = new Vector2(-value * Math.Max(room, 0f), content.anchoredPosition.y);
            }
        }

        public float verticalNormalizedPosition
        {
            get
            {
                float room = content.sizeDelta.y - rectTransform.sizeDelta.y;
                return room <= 0f ? 0f : 1f - content.anchoredPosition.y / room;
            }
            set
            {
                float room = content.sizeDelta.y - rectTransform.sizeDelta.y;
                content.anchoredPosition = new Vector2(content.anchoredPosition.x, (1f - value) * Math.Max(room, 0f));
            }
        }

        RectTransform rectTransform { get { return transform as RectTransform; } }

        Vector2 Local(PointerEventData data)
        {
            Vector2 local;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, data.position, data.pressEventCamera, out local);
            return local;
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            pointerStart = Local(eventData);
            contentStart = content.anchoredPosition;
        }

        public void OnDrag(PointerEventData eventData)
        {
            Vector2 moved = Local(eventData) - pointerStart;
            Vector2 now = content.anchoredPosition;
            // The content is not held within the view, so it can be dragged past either edge;
            // Unity's ScrollRect clamps it or pulls it back according to its movement type.
            content.anchoredPosition = new Vector2(horizontal ? contentStart.x + moved.x : now.x, vertical ? contentStart.y + moved.y : now.y);
        }

        public void OnEndDrag(PointerEventData eventData) { velocity = Vector2.zero; }
    }

    /// <summary>
    /// Has no pointer handlers, so its value changes only when code sets it; in Unity, dragging the
    /// handle or clicking the track also moves it.
    /// </summary>
    public class Scrollbar : Selectable
    {
        public class ScrollEvent : UnityEvent<float> { }

        public ScrollEvent onValueChanged = new ScrollEvent();
        [SerializeField] float m_Value;

        /// <summary>Between 0 and 1; setting it raises onValueChanged, as in Unity, and its ScrollRect follows it.</summary>
        public float value
        {
            get { return m_Value; }
            set
            {
                value = Mathf.Clamp01(value);
                if (m_Value == value) return;
                m_Value = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Mask : UIBehaviour
    {
        public bool showMaskGraphic = true;
    }

    /// <summary>
    /// Only stores the ratio and never changes the rect's size, whereas Unity's fitter resizes it
    /// according to its aspect mode.
    /// </summary>
    public class AspectRatioFitter : UIBehaviour
    {
        public float aspectRatio = 1f;
    }
}
