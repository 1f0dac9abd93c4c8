/*
 * Relays Unity's 2D trigger and collision messages for this GameObject to public delegates, so
 * other scripts can react without their own physics callbacks. Each handler passes this component
 * along with the other collider or the collision data, which lets one handler serve many such
 * objects. A handler left null is skipped. Trigger entry also writes the other collider's name to
 * the log.
 */
using UnityEngine;
using UnityEngine.Events;

public class TriggerEvent : MonoBehaviour
{
    /// <summary>
    /// The trigger delegates fire only for contacts involving a Collider2D set as a trigger.
    /// </summary>
    public UnityAction<TriggerEvent, Collider2D> onTriggerEnter2D;
    public UnityAction<TriggerEvent, Collider2D> onTriggerStay2D;
    public UnityAction<TriggerEvent, Collider2D> onTriggerExit2D;


    /// <summary>
    /// The collision delegates receive a Collision2D, which holds contact details rather than a
    /// bare collider.
    /// </summary>
    public UnityAction<TriggerEvent, Collision2D> onCollisionEnter2D;
    public UnityAction<TriggerEvent, Collision2D> onCollisionStay2D;
    public UnityAction<TriggerEvent, Collision2D> onCollisionExit2D;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        if(onCollisionEnter2D != null)
        {
            onCollisionEnter2D(this, coll);
        }
    }

    void OnCollisionStay2D(Collision2D coll)
    {
        if(onCollisionStay2D != null)
        {
            onCollisionStay2D(this, coll);
        }
    }

    void OnCollisionExit2D(Collision2D coll)
    {
        if(onCollisionExit2D != null)
        {
            onCollisionExit2D(this, coll);
        }
    }

	void OnTriggerEnter2D (Collider2D collider)
	{
        // Logs on every trigger entry, whether or not a listener is set.
        Debug.Log("OnTriggerEnter2D: " + collider.name);
        if (onTriggerEnter2D != null)
        {
            onTriggerEnter2D(this, collider);
        }
    }

    void OnTriggerExit2D (Collider2D collider)
	{
        if(onTriggerExit2D != null)
        {
            onTriggerExit2D(this, collider);
        }
    }

    void OnTriggerStay2D(Collider2D collider)
    {
        if(onTriggerStay2D != null)
        {
            onTriggerStay2D(this, collider);
        }
    }
}
