// Stand-in for the DOTween plug-in (DG.Tweening): transform tweens stepped each frame, with completion callbacks.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public abstract class Tween
    {
        public TweenCallback onComplete;

        // Advances by dt seconds; true once finished (or its target is gone).
        internal abstract bool Step(float dt);
    }

    // Interpolates a value of the target from where it is when the tween starts to the end value
    // with DOTween's default ease (OutQuad).
    public class Tweener : Tween
    {
        readonly Transform target;
        readonly Func<Vector3> getter;
        readonly Action<Vector3> setter;
        readonly Vector3 end;
        readonly float duration;
        Vector3 start;
        float elapsed = -1;

        internal Tweener(Transform target, Func<Vector3> getter, Action<Vector3> setter, Vector3 end, float duration)
        {
            this.target = target;
            this.getter = getter;
            this.setter = setter;
            this.end = end;
            this.duration = duration;
            TweenDriver.Add(this);
        }

        internal override bool Step(float dt)
        {
            if (target == null)
            {
                return true;
            }
            if (elapsed < 0)
            {
                start = getter();
                elapsed = 0;
            }
            elapsed += dt;
            float t = duration > 0 ? Mathf.Clamp01(elapsed / duration) : 1;
            setter(Vector3.Lerp(start, end, t * (2 - t)));
            if (t < 1)
            {
                return false;
            }
            if (onComplete != null)
            {
                onComplete();
            }
            return true;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, () => target.localScale, v => target.localScale = v, endValue, duration);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return new Tweener(target, () => target.localPosition, v => target.localPosition = Snap(v, snapping), endValue, duration);
        }

        // Only x moves; y and z stay as they are on each step.
        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return new Tweener(target, () => new Vector3(target.localPosition.x, 0, 0), v =>
            {
                Vector3 p = target.localPosition;
                p.x = Snap(v, snapping).x;
                target.localPosition = p;
            }, new Vector3(endValue, 0, 0), duration);
        }

        static Vector3 Snap(Vector3 v, bool snapping)
        {
            return snapping ? new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z)) : v;
        }
    }

    // Hidden driver, made on first use and kept across scenes (the player counts running tweens
    // as busy, so a command's animations finish before it returns): steps every live tween by
    // Time.deltaTime each frame. A tween started during a step begins with the next frame; an
    // exception in a callback is logged and ends that tween only.
    class TweenDriver : MonoBehaviour
    {
        static TweenDriver instance;
        readonly List<Tween> tweens = new List<Tween>();

        internal static void Add(Tween tween)
        {
            if (instance == null)
            {
                GameObject go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<TweenDriver>();
                Player.AddBusyCheck(() => instance != null && instance.tweens.Count > 0);
            }
            instance.tweens.Add(tween);
        }

        void Update()
        {
            foreach (Tween tween in tweens.ToArray())
            {
                bool done = true;
                try
                {
                    done = tween.Step(Time.deltaTime);
                }
                catch (Exception e)
                {
                    Debug.LogError(e.ToString());
                }
                if (done)
                {
                    tweens.Remove(tween);
                }
            }
        }
    }
}
