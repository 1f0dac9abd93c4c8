using System;
using UnityEngine;

// A placed sticker: pressing on its collider and moving drags it in world space. On release it
// raises OnEndDragAction with whether it moved.
public class SpriteDrag : MonoBehaviour
{
    public Action<SpriteDrag, bool> OnEndDragAction;
    private bool dragging;
    private bool moved;
    private Vector3 lastPoint;

    void Update()
    {
        Vector3 point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        point.z = 0;
        if (Input.GetMouseButtonDown(0) && GetComponent<Collider2D>().OverlapPoint(point))
        {
            dragging = true;
            moved = false;
            lastPoint = point;
        }
        else if (dragging && Input.GetMouseButton(0))
        {
            if (point != lastPoint)
            {
                transform.position += point - lastPoint;
                moved = true;
            }
            lastPoint = point;
        }
        else if (dragging)
        {
            dragging = false;
            if (OnEndDragAction != null)
            {
                OnEndDragAction(this, moved);
            }
        }
    }

    // A drag cut off by disabling is dropped, not ended.
    void OnDisable()
    {
        dragging = false;
    }
}
