// Stand-in for DOTween (DG.Tweening), the tween library: linear tweens stepped each frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum LoopType { Restart, Yoyo }

    public class Tween
    {
        internal UnityEngine.Object target;
        internal Action<float> setter;  // applies progress 0..1 from start to end
        internal float duration, elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        internal TweenCallback onComplete;

        // n loops = n legs; Yoyo legs go back and forth.
        public Tween SetLoops(int loops, LoopType loopType)
        {
            this.loops = loops;
            this.loopType = loopType;
            return this;
        }

        public Tween OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        // Returns false once the tween is done.
        internal bool Step(float dt)
        {
            elapsed += dt;
            // Progress is linear in this stub, where DOTween defaults to an OutQuad ease. A loops
            // of -1, which DOTween plays forever, ends here on the first step.
            if (elapsed >= duration * loops)
            {
                setter(loopType == LoopType.Yoyo && loops % 2 == 0 ? 0 : 1);
                return false;
            }
            int leg = (int)(elapsed / duration);
            float t = elapsed / duration - leg;
            setter(loopType == LoopType.Yoyo && leg % 2 == 1 ? 1 - t : t);
            return true;
        }
    }

    // The component made in the inspector; no idle tween runs here, so DOKill has nothing to stop.
    public class DOTweenAnimation : MonoBehaviour
    {
    }

    // Steps every tween once a frame; made on first use and kept across scenes.
    public class DOTweenComponent : MonoBehaviour
    {
        static DOTweenComponent runner;
        static readonly List<Tween> tweens = new List<Tween>();

        internal static Tween Add(UnityEngine.Object target, float duration, Action<float> setter)
        {
            if (runner == null)
            {
                runner = new GameObject("[DOTween]").AddComponent<DOTweenComponent>();
                DontDestroyOnLoad(runner.gameObject);
            }
            Tween tween = new Tween { target = target, duration = duration, setter = setter };
            tweens.Add(tween);
            return tween;
        }

        internal static void Kill(UnityEngine.Object target)
        {
            tweens.RemoveAll(t => t.target == target);
        }

        void Update()
        {
            foreach (Tween tween in tweens.ToArray())
            {
                if (!tweens.Contains(tween)) continue;
                if (tween.target == null) { tweens.Remove(tween); continue; }
                if (tween.Step(Time.deltaTime)) continue;
                tweens.Remove(tween);
                if (tween.onComplete != null) tween.onComplete();
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static void DOKill(this Component target)
        {
            DOTweenComponent.Kill(target);
        }

        public static Tween DOAnchorPosX(this RectTransform target, float endValue, float duration)
        {
            float start = target.anchoredPosition.x;
            return DOTweenComponent.Add(target, duration, t =>
                target.anchoredPosition = new Vector2(Mathf.Lerp(start, endValue, t), target.anchoredPosition.y));
        }

        public static Tween DOAnchorPosY(this RectTransform target, float endValue, float duration)
        {
            float start = target.anchoredPosition.y;
            return DOTweenComponent.Add(target, duration, t =>
                target.anchoredPosition = new Vector2(target.anchoredPosition.x, Mathf.Lerp(start, endValue, t)));
        }

        public static Tween DORotateQuaternion(this Transform target, Quaternion endValue, float duration)
        {
            Vector3 start = target.rotation.eulerAngles;
            // Euler angles are lerped here, so a turn from 350° to 10° passes through 180°;
            // DOTween's quaternion tween takes the shorter way.
            return DOTweenComponent.Add(target, duration, t =>
                target.rotation = Quaternion.Euler(Vector3.Lerp(start, endValue.eulerAngles, t)));
        }
    }
}
