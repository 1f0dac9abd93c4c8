// Stand-in for Unity's UnityEngine.EventSystems (the engine is not available here).
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        static EventSystem last;
        // The newest one; null once it is destroyed.
        public static EventSystem current { get => last != null ? last : null; set => last = value; }

        protected internal override void EngineAwake() => last = this;

        public bool IsPointerOverGameObject() => IsOverUI(Input.mousePosition);

        public bool IsPointerOverGameObject(int pointerId)
        {
            for (int i = 0; i < Input.touchCount; i++)
                if (Input.GetTouch(i).fingerId == pointerId) return IsOverUI(Input.GetTouch(i).position);
            return IsOverUI(Input.mousePosition);
        }

        // Whether the screen point is on an active raycast target; off a Canvas a rect is empty.
        static bool IsOverUI(Vector2 point)
        {
            foreach (var g in FindObjectsOfType<Graphic>())
                if (g.raycastTarget && g.isActiveAndEnabled && ((RectTransform)g.transform).GetScreenRect().Contains(point)) return true;
            return false;
        }
    }

    public class PointerEventData
    {
        public Vector2 position;
        public PointerEventData(EventSystem eventSystem) {}
    }

    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
}
