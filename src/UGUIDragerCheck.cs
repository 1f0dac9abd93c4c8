/*
 * Tracks the set of 2D colliders reported as hovering over this object and raises onHover for each
 * one as it arrives. It then raises onHoverOut for all of them at once before emptying the list.
 * Both callbacks get the other object, this object and the other object's name. m_Current is
 * created in Start, so neither method may run before Start.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class UGUIDragerCheck: MonoBehaviour
{
    public UnityAction<GameObject, GameObject, string> onHover;
    public UnityAction<GameObject, GameObject, string> onHoverOut;
    /// <summary>
    /// Colliders reported by OnHover and not yet released; entries are not de-duplicated, so a
    /// collider passed twice gets two onHoverOut calls.
    /// </summary>
    private List<Collider2D> m_Current;

    // Use this for initialization
    void Start()
    {
        m_Current = new List<Collider2D>();
    }

    void OnDestroy()
    {
        // Dropping the listeners on teardown keeps subscribers from being called through a
        // destroyed object.
        onHover = null;
        onHoverOut = null;
    }

    private void OnHover(Collider2D[] cols)
    {
        for (int i = 0; i < cols.Length; i++)
        {
            m_Current.Add(cols[i]);
            if (gameObject != null)
            {
                if (onHover != null)
                {
                    onHover(cols[i].gameObject, gameObject, cols[i].gameObject.name);
                }
            }
        }
    }

    // host上的一个collider离开
    private void OnHoverOut()
    {
        for (int i = 0; i < m_Current.Count; i++)
        {
            if (onHoverOut != null && m_Current != null)
            {
                onHoverOut(m_Current[i].gameObject, gameObject, m_Current[i].gameObject.name);
            }
        }
        // Clearing after the loop lets each later OnHover begin with an empty set.
        m_Current.Clear();
    }
}
