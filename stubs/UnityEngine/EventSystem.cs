// Stand-in for Unity's EventSystem (UnityEngine.EventSystems): each frame it turns the mouse into
// pointer events on the topmost Graphic under it, and raycasts for the scripts.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public class PointerEventData
    {
        public Vector2 position;

        public PointerEventData(EventSystem eventSystem)
        {
        }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current;
        private Component pressed;
        private Component clicked;

        private void Awake()
        {
            current = this;
        }

        /// <summary>
        /// The active raycast-target Graphics whose rect holds the point, topmost (drawn last) first.
        /// </summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            // Hits are tested against an axis-aligned box of sizeDelta times localScale around the
            // world position, across all roots at once. Unity instead uses per-canvas raycasters
            // that take rotation, pivot and anchors into account.
            var drawn = Host.Graphics();
            for (int i = drawn.Count - 1; i >= 0; i--)
            {
                var rect = drawn[i].rectTransform;
                Vector3 centre = rect.position;
                if (drawn[i].raycastTarget &&
                    Mathf.Abs(eventData.position.x - centre.x) <= rect.sizeDelta.x * rect.localScale.x / 2 &&
                    Mathf.Abs(eventData.position.y - centre.y) <= rect.sizeDelta.y * rect.localScale.y / 2)
                {
                    raycastResults.Add(new RaycastResult { gameObject = drawn[i].gameObject });
                }
            }
        }

        internal void Process()
        {
            // Only press and release frames send events here; Unity's EventSystem also sends
            // enter, exit, drag and other pointer events.
            if (!Input.down && !Input.up)
            {
                return;
            }

            var eventData = new PointerEventData(this) { position = Input.mousePosition };
            var hits = new List<RaycastResult>();
            this.RaycastAll(eventData, hits);
            GameObject hit = hits.Count > 0 ? hits[0].gameObject : null;
            if (Input.down)
            {
                this.pressed = Handler<IPointerDownHandler>(hit);
                this.clicked = Handler<IPointerClickHandler>(hit);
                (this.pressed as IPointerDownHandler)?.OnPointerDown(eventData);
            }

            if (Input.up)
            {
                if (this.pressed)
                {
                    (this.pressed as IPointerUpHandler)?.OnPointerUp(eventData);
                }

                if (this.clicked && this.clicked == Handler<IPointerClickHandler>(hit))
                {
                    ((IPointerClickHandler)this.clicked).OnPointerClick(eventData);
                }

                this.pressed = null;
                this.clicked = null;
            }
        }

        /// <summary>
        /// The nearest component of that kind at or above the object hit.
        /// </summary>
        private static Component Handler<T>(GameObject hit)
        {
            for (Transform at = hit == null ? null : hit.transform; at != null; at = at.parent)
            {
                Component found = at.GetComponent<T>() as Component;
                if (found != null)
                {
                    return found;
                }
            }

            return null;
        }
    }
}
