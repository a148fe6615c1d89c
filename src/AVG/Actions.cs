using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace AVG
{
    public delegate void ActCallBack();

    /// <summary>
    /// A timed change of one object (its position, alpha, a number...): run(go) starts it on the
    /// object's ActionRunner; each frame it advances by the frame time, and when time has passed it
    /// lands on its end and calls onEnd.
    /// </summary>
    public abstract class ActBase
    {
        public double time;
        public ActCallBack onEnd;
        protected GameObject target;
        private double elapsed;
        private bool started;

        public void run(GameObject go)
        {
            target = go;
            elapsed = 0;
            started = false;
            ActionRunner.Of(go).Add(this);
        }

        protected virtual void OnStart()
        {
        }

        protected abstract void Step(float t);

        internal bool Advance(float dt)
        {
            if (!started)
            {
                started = true;
                OnStart();
            }
            elapsed += dt;
            float t = time <= 0 ? 1f : Mathf.Clamp01((float)(elapsed / time));
            Step(t);
            return t >= 1f;
        }
    }

    /// <summary>
    /// Moves localPosition to end; easeAccel above 1 starts slow and speeds up (t^easeAccel).
    /// </summary>
    public class ActMoveTo : ActBase
    {
        public Vector3 end;
        public float easeAccel = 1f;
        private Vector3 start;

        protected override void OnStart()
        {
            start = target.transform.localPosition;
        }

        protected override void Step(float t)
        {
            float k = easeAccel == 1f ? t : (float)System.Math.Pow(t, easeAccel);
            target.transform.localPosition = start + (end - start) * k;
        }
    }

    /// <summary>
    /// Moves along a Bezier curve from the current position through the pushed handles to end.
    /// </summary>
    public class ActBezierTo : ActBase
    {
        public Vector3 end;
        private readonly List<Vector3> points = new List<Vector3>();

        public void pushHandler(Vector3 handler)
        {
            points.Add(handler);
        }

        protected override void OnStart()
        {
            points.Insert(0, target.transform.localPosition);
            points.Add(end);
        }

        protected override void Step(float t)
        {
            Vector3[] p = points.ToArray();
            for (int n = p.Length - 1; n > 0; n--)
            {
                for (int i = 0; i < n; i++)
                {
                    p[i] = p[i] + (p[i + 1] - p[i]) * t;
                }
            }
            target.transform.localPosition = p[0];
        }
    }

    /// <summary>
    /// Fades the object's CanvasGroup alpha, or else its Graphic's colour alpha, to end.
    /// </summary>
    public class ActFadeTo : ActBase
    {
        public float end;
        private float start;
        private CanvasGroup group;
        private Graphic graphic;

        protected override void OnStart()
        {
            group = target.GetComponent<CanvasGroup>();
            graphic = target.GetComponent<Graphic>();
            start = group != null ? group.alpha : graphic != null ? graphic.color.a : 1f;
        }

        protected override void Step(float t)
        {
            float a = start + (end - start) * t;
            if (group != null)
            {
                group.alpha = a;
            }
            else if (graphic != null)
            {
                Color c = graphic.color;
                c.a = a;
                graphic.color = c;
            }
        }
    }

    /// <summary>
    /// Changes nothing: onEnd is called once time has passed.
    /// </summary>
    public class ActDelayTime : ActBase
    {
        protected override void Step(float t)
        {
        }
    }

    /// <summary>
    /// Counts the object's Text from start to end, written with format ({0} the number).
    /// </summary>
    public class ActNumber : ActBase
    {
        public int start;
        public int end;
        public string format = "{0}";

        protected override void Step(float t)
        {
            Text text = target.GetComponent<Text>();
            if (text != null)
            {
                text.text = string.Format(string.IsNullOrEmpty(format) ? "{0}" : format, (int)System.Math.Round(start + (end - start) * t));
            }
        }
    }

    /// <summary>
    /// Fills the object's MaskSlider from where it is to end.
    /// </summary>
    public class ActProgressTimer : ActBase
    {
        public float end;
        private float start;
        private MaskSlider slider;

        protected override void OnStart()
        {
            slider = target.GetComponent<MaskSlider>();
            RectTransform bar = target.GetComponent<RectTransform>();
            start = slider != null && slider.Mask != null && bar != null && bar.sizeDelta.x > 0 ? slider.Mask.sizeDelta.x / bar.sizeDelta.x : 0f;
        }

        protected override void Step(float t)
        {
            if (slider != null)
            {
                slider.SetFillAmount(start + (end - start) * t);
            }
        }
    }

    public static class Action
    {
        /// <summary>
        /// Drops the actions running on the object, where they are, without their onEnd.
        /// </summary>
        public static void StopAllActions(GameObject go)
        {
            ActionRunner runner = go == null ? null : go.GetComponent<ActionRunner>();
            if (runner != null)
            {
                runner.Clear();
            }
        }
    }

    /// <summary>
    /// Runs the actions of its object each frame (they pause while it is inactive).
    /// </summary>
    public class ActionRunner : MonoBehaviour
    {
        private readonly List<ActBase> actions = new List<ActBase>();

        public static ActionRunner Of(GameObject go)
        {
            ActionRunner runner = go.GetComponent<ActionRunner>();
            return runner != null ? runner : go.AddComponent<ActionRunner>();
        }

        public void Add(ActBase act)
        {
            actions.Add(act);
        }

        public void Clear()
        {
            actions.Clear();
        }

        private void Update()
        {
            foreach (ActBase act in actions.ToArray())
            {
                if (actions.Contains(act) && act.Advance(Time.deltaTime))
                {
                    actions.Remove(act);
                    if (act.onEnd != null)
                    {
                        act.onEnd();
                    }
                }
            }
        }
    }
}
