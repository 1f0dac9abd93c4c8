using System;
using UnityEngine;
using UnityEngine.EventSystems;

// A sticker in the list dragged onto the picture. While dragged it follows the pointer in world
// space and tells the UGUIDragerCheck on its object which colliders are under the pointer. The
// event system sends nothing to it while it is disabled.
public class UGUIDrag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public Action<UGUIDrag, PointerEventData> OnPrevBeginDragAction;
    public Action<UGUIDrag, PointerEventData> OnEndDragAction;
    private Vector3 beginPos;
    private Collider2D[] hovered = new Collider2D[0];

    public void OnBeginDrag(PointerEventData eventData)
    {
        beginPos = transform.position;
        if (OnPrevBeginDragAction != null)
        {
            OnPrevBeginDragAction(this, eventData);
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        Vector3 worldPoint = Camera.main.ScreenToWorldPoint(eventData.position);
        transform.position = new Vector3(worldPoint.x, worldPoint.y, transform.position.z);

        Collider2D[] cols = Physics2D.OverlapPointAll(worldPoint);
        bool changed = cols.Length != hovered.Length;
        for (int i = 0; i < cols.Length && !changed; i++)
        {
            changed = Array.IndexOf(hovered, cols[i]) < 0;
        }
        if (changed)
        {
            if (hovered.Length > 0) SendMessage("OnHoverOut");
            if (cols.Length > 0) SendMessage("OnHover", cols);
            hovered = cols;
        }
    }

    // The listeners read the hover state first, then it is reported out.
    public void OnEndDrag(PointerEventData eventData)
    {
        if (OnEndDragAction != null)
        {
            OnEndDragAction(this, eventData);
        }
        if (hovered.Length > 0) SendMessage("OnHoverOut");
        hovered = new Collider2D[0];
    }

    public void BackPosition()
    {
        transform.position = beginPos;
    }
}
