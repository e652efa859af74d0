// Stand-in for Unity's UI (UnityEngine.UI: Graphic, Image, Text, Button) and UnityEngine.Events.
// Graphics hold their colour and text; Host.Graphics() lists them in drawing order. Nothing is rendered.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);

        public bool raycastTarget { get; set; } = true;

        public RectTransform rectTransform
        {
            get { return (RectTransform)this.transform; }
        }

        internal override void CopyFrom(Component source, Dictionary<Object, Object> map)
        {
            this.color = ((Graphic)source).color;
            this.raycastTarget = ((Graphic)source).raycastTarget;
        }
    }

    public class Image : Graphic
    {
    }

    public class Text : Graphic
    {
        public string text { get; set; } = string.Empty;

        internal override void CopyFrom(Component source, Dictionary<Object, Object> map)
        {
            base.CopyFrom(source, map);
            this.text = ((Text)source).text;
        }
    }

    /// <summary>
    /// Clicked by a press and a release on it.
    /// </summary>
    public class Button : MonoBehaviour, IPointerClickHandler
    {
        public UnityEvent onClick { get; } = new UnityEvent();

        public void OnPointerClick(PointerEventData eventData)
        {
            this.onClick.Invoke();
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private UnityAction listeners;

        public void AddListener(UnityAction call)
        {
            this.listeners += call;
        }

        public void Invoke()
        {
            this.listeners?.Invoke();
        }
    }
}
