// Stand-in for Unity's UI parts the game's scripts reach (UnityEngine.UI, UnityEngine.Events,
// UnityEngine.EventSystems): Image, Text, Button with its UnityEvent, CanvasScaler, and the drop
// interfaces. A picture or text that changes is reported through EngineHost.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveAllListeners() => listeners.Clear();
        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray()) call();
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Image : Behaviour
    {
        private Sprite shown;
        private Color tint = new Color(1, 1, 1, 1);

        public Color color
        {
            get => tint;
            set { if (EngineHost.Changes(ref tint, value)) EngineHost.SayChange("color " + name, value.ToString()); }
        }
        public bool raycastTarget { get; set; } = true;

        public Sprite sprite
        {
            get => shown;
            set { if (EngineHost.Changes(ref shown, value)) EngineHost.Say("image " + name + " " + (value == null ? "none" : value.name)); }
        }

        /// <summary>
        /// Does nothing in this stub, unlike Unity, which resizes the image's RectTransform to the
        /// sprite's native pixel size.
        /// </summary>
        public void SetNativeSize() { }
    }

    public class Text : Behaviour
    {
        private string shown = "";
        private Font face;
        private int size = 14;
        private Color tint = new Color(0, 0, 0, 1);

        public Font font
        {
            get => face;
            set { if (EngineHost.Changes(ref face, value)) EngineHost.Say("font " + name + " " + (value == null ? "none" : value.name)); }
        }

        public int fontSize
        {
            get => size;
            set { if (EngineHost.Changes(ref size, value)) EngineHost.Say("font size " + name + " " + value); }
        }

        public Color color
        {
            get => tint;
            set { if (EngineHost.Changes(ref tint, value)) EngineHost.SayChange("text color " + name, value.ToString()); }
        }

        public string text
        {
            get => shown;
            set { if (EngineHost.Changes(ref shown, value)) EngineHost.Say("text " + name + " \"" + value + "\""); }
        }
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
    }

    public class CanvasScaler : Behaviour
    {
        public float matchWidthOrHeight { get; set; }
        public Vector2 referenceResolution { get; set; } = new Vector2(800, 600);
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Made with no arguments here, unlike Unity, whose PointerEventData constructor takes an
    /// EventSystem, and only these three fields exist.
    /// </summary>
    public class PointerEventData
    {
        public GameObject pointerDrag;
        public GameObject pointerEnter;
        public Vector2 delta;
    }

    public interface IDropHandler
    {
        void OnDrop(PointerEventData eventData);
    }

    public interface IEndDragHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }
}
