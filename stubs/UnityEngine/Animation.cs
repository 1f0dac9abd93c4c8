// Stand-in for Unity's particle systems and animators; nothing moves, only time and events (the engine is not available here).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public bool playOnAwake = true;
        public bool isPlaying { get; private set; }

        // Like Unity, Play and Stop reach the child systems too.
        public void Play() { foreach (var p in GetComponentsInChildren<ParticleSystem>(true)) p.isPlaying = true; }
        public void Stop() { foreach (var p in GetComponentsInChildren<ParticleSystem>(true)) p.isPlaying = false; }

        protected internal override void EngineAwake()
        {
            if (playOnAwake) isPlaying = true;
        }
    }

    public class AnimationEvent
    {
        public float time;
        public string functionName;
        public string stringParameter;
    }

    public class AnimationClip : Object
    {
        public float length;
        readonly List<AnimationEvent> list = new List<AnimationEvent>();
        public AnimationEvent[] events => list.ToArray();
        public void AddEvent(AnimationEvent e) => list.Add(e);
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips = new AnimationClip[0];
    }

    // Plays the controller's first clip, looping, and sends each event whose time passes.
    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        float clock;
        bool started;

        protected internal override void EngineTick()
        {
            var clip = runtimeAnimatorController?.animationClips.FirstOrDefault();
            if (clip == null) return;
            var events = clip.events;
            // An event set after the end (AnimationEventUtil adds a delta) still fires once a loop.
            float period = events.Select(e => e.time).Append(clip.length).Max();
            if (period <= 0) return;
            float from = clock, to = clock + Time.deltaTime;
            bool atStart = !started;  // an event at the loop's start time fires too
            started = true;
            while (true)
            {
                foreach (var e in events)
                    if ((e.time > from || atStart && e.time == from) && e.time <= to)
                        gameObject.SendMessage(e.functionName, e);
                if (to < period) break;
                to -= period;
                from = 0;
                atStart = true;
            }
            clock = to;
        }
    }
}
