/*
 * Adds an end-of-clip animation event to the animation clips reachable from this object's child
 * armatures and forwards those events to a single public callback. Start runs
 * AddAnimationEndEvents once; it scans every child Armature's Animator controller and appends an
 * event named OnAnimationEnd to each clip. When Unity fires that event, OnAnimationEnd hands the
 * AnimationEvent to onAnimationEnd. Listeners must subscribe to onAnimationEnd themselves, and
 * they can tell clips apart by the event's string parameter.
 */
using UnityEngine;
using UnityEngine.Events;

using Bones2D;
public class AnimationEventUtil : MonoBehaviour
{
    /// <summary>
    /// Receives the fired AnimationEvent, whose stringParameter holds the name of the clip that
    /// ended.
    /// </summary>
    public UnityAction<AnimationEvent> onAnimationEnd;
    /// <summary>
    /// Offset in seconds added to each clip's length to get the event time; for example, a 1.5 s
    /// clip with a delta of -0.1 fires at 1.4 s.
    /// </summary>
    public float animationLenthDelta = 0;

    private void Awake()
    {
    }

    protected void OnEnable()
    {
    }

    private void Start()
    {
        AddAnimationEndEvents();
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Covers every Armature under this object, not only the first. Armatures without an Animator,
    /// without a controller or without clips are skipped.
    /// </summary>
    private void AddAnimationEndEvents()
    {
        foreach (var armature in GetComponentsInChildren<Armature>())
        {
            Animator animator = armature.animator;

            if (null == animator || null == animator.runtimeAnimatorController)
            {
                continue;
            }
            RuntimeAnimatorController ac = animator.runtimeAnimatorController;
            AnimationClip[] clips = ac.animationClips;
            if (null == clips || 0 == clips.Length)
            {
                continue;
            }
            foreach (var clip in ac.animationClips)
            {
                // A clip that already has the end event, shared or set up before, gets no second one.
                if (null != clip && !System.Array.Exists(clip.events, e => e.functionName == "OnAnimationEnd"))
                {
                    AnimationEvent clipEvent = new AnimationEvent();
                    // The time is read from the clip length when the event is added, so changing
                    // animationLenthDelta afterwards does not move events that already exist.
                    clipEvent.time = clip.length + animationLenthDelta;
                    clipEvent.functionName = "OnAnimationEnd";
                    // Carries the clip name so one shared callback can tell which clip finished.
                    clipEvent.stringParameter = clip.name;
                    clip.AddEvent(clipEvent);
                }
            }
        }

    }

    /// <summary>
    /// Single-armature form of AddAnimationEndEvents: it only looks at the first Armature found
    /// under this object and stops at the first missing piece.
    /// </summary>
    private void AddAnimationEndEvent()
    {
        if (GetComponentInChildren<Armature>() == null)
        {
            return;
        }
        Animator animator = GetComponentInChildren<Armature>().animator;
        if (null == animator || null == animator.runtimeAnimatorController)
        {
            return;
        }
        RuntimeAnimatorController ac = animator.runtimeAnimatorController;
        AnimationClip[] clips = ac.animationClips;
        if (null == clips || 0 == clips.Length)
        {
            return;
        }
        foreach (var clip in ac.animationClips)
        {
            if (null != clip && !System.Array.Exists(clip.events, e => e.functionName == "OnAnimationEnd"))
            {
                AnimationEvent clipEvent = new AnimationEvent();
                clipEvent.time = clip.length + animationLenthDelta;
                clipEvent.functionName = "OnAnimationEnd";
                clipEvent.stringParameter = clip.name;
                clip.AddEvent(clipEvent);
            }
        }
    }

    /// <summary>
    /// Unity calls this by the function name stored in the event; it forwards the event only when a
    /// listener is set.
    /// </summary>
    private void OnAnimationEnd(AnimationEvent ae)
    {
        if(onAnimationEnd != null)
        {
            onAnimationEnd(ae);
        }
    }
}
