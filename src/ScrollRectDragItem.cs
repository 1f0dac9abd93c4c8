using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

// An item in a tool list; a click raises onToolClick.
public class ScrollRectDragItem : MonoBehaviour, IPointerClickHandler
{
    public UnityEvent onToolClick = new UnityEvent();

    public void OnPointerClick(PointerEventData eventData)
    {
        onToolClick.Invoke();
    }
}
