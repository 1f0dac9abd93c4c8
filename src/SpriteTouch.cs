/*
 * Raises onTouch only when the left button goes down and comes up with the pointer over this
 * object's 2D collider. A press begun elsewhere, or one released off the collider, raises nothing.
 */
using UnityEngine;
using UnityEngine.Events;

// A press and release on its collider raises onTouch.
public class SpriteTouch : MonoBehaviour
{
    public UnityEvent<SpriteTouch> onTouch = new UnityEvent<SpriteTouch>();
    private bool pressed;

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            pressed = PointerOnCollider();
        }
        if (Input.GetMouseButtonUp(0))
        {
            if (pressed && PointerOnCollider())
            {
                onTouch.Invoke(this);
            }
            pressed = false;
        }
    }

    bool PointerOnCollider()
    {
        return GetComponent<Collider2D>().OverlapPoint(Camera.main.ScreenToWorldPoint(Input.mousePosition));
    }
}
