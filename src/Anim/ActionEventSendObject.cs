/*
 * Provides two sets of building blocks for battle effects. ActionEventSendObject is a base
 * behaviour whose hooks do nothing and whose GetSpine returns null; effect actions call these
 * hooks on the object that starts them, and subclasses override the ones they need. The Anim
 * classes are tweens. Action owns timing, delay, easing and release. Each subclass records its
 * start value in OnStart and, in OnUpdate, writes a value interpolated by the eased progress that
 * Action passes in. Replay reruns a tween from the start values already recorded.
 */
using UnityEngine;

public class ActionEventSendObject : MonoBehaviour
{
    public virtual void OnEffectTimelineFinished(EffectTimeline timeline)
    {
    }

    public virtual void OnEffectPlayHitAnimation()
    {
    }

    public virtual void OnEffectPlayDamage(EffectActionHit hit, int idx,bool shake)
    {
    }

    public virtual void OnEffectPlaySumDamage(EffectTimeline timeline)
    {
    }

    public virtual void OnEffectPlayHealth(EffectActionHit hit, int idx)
    {
    }

    public virtual void OnEffectPlayBuff(EffectActionBuff hit)
    {
    }

    public virtual void OnEffectPlayDebuff(EffectActionDebuff hit)
    {
    }

	/// <summary>
	/// A null result means no Spine skeleton; TargetConfig then mirrors its x offset and uses
	/// (0,-100,0) as the hit point.
	/// </summary>
	public virtual Spine.Unity.SkeletonAnimation GetSpine()
	{
		return null;
	}

	public virtual void PlayAnimation(string name,bool loop = true, bool ignoreVertigo = false)
	{
	}
}

namespace Anim
{
    #region ANIM

    [System.Serializable]
    public class FinishedCallback : UnityEngine.Events.UnityEvent
    {

    }

    [System.Serializable]
    public class DisableCallback : UnityEngine.Events.UnityEvent
    {

    }

    /// <summary>
    /// Base tween: while enabled it adds up time, maps elapsed/Duration through Ease and passes the
    /// result to OnUpdate. When finished it disables itself, fires OnFinished and applies
    /// ReleaseType. Being disabled is what pauses it, because Unity skips Update on disabled
    /// behaviours.
    /// </summary>
    public class Action : MonoBehaviour
    {
        public float Duration = 1.0f;
        /// <summary>
        /// Maps linear progress 0..1 to the value OnUpdate receives; the default leaves it
        /// unchanged.
        /// </summary>
        public AnimationCurve Ease = AnimationCurve.Linear(0, 0, 1, 1);
        public FinishedCallback OnFinished = new FinishedCallback();
        public DisableCallback OnDisabled = new DisableCallback();

        /// <summary>
        /// Applied after finishing: None keeps everything, ReleaseAction destroys only this
        /// component, ReleaseObject destroys the whole GameObject.
        /// </summary>
        public ReleaseType ReleaseType;
        public bool IgnoreTimeScale;

        public bool IsHideAtDelay;
        public float Delay;

        private float _realDuration;
        private float _duration;

        private bool _started;

        public static T AddAction<T>(Component com) where T : Action
        {
            return AddAction<T>(com.gameObject);
        }

        public static T AddAction<T>(GameObject obj) where T : Action
        {
            return obj.AddComponent<T>();
        }

        public void Start()
        {
            _started = true;

            // A delayed start disables the component so no time accumulates, and schedules
            // OnStart, which shows the object and re-enables it through Init. This disabling also
            // fires OnDisabled.
            if (Delay > 0)
            {
                enabled = false;
                CancelInvoke();
                Invoke("OnStart", Delay);
                if (IsHideAtDelay)
                    gameObject.SetActive(false);
            }
            else
            {
                OnStart();
            }

        }

        /// <summary>
        /// Restarts from the start values already recorded, because OnStart is not called again; a
        /// MoveBy therefore replays towards the same absolute EndPos. Before the first Start it
        /// only enables the component and leaves the run to Start.
        /// </summary>
        public void Replay()
        {
            if (_started)
            {
                if (Delay > 0)
                {
                    enabled = false;
                    CancelInvoke();
                    Invoke("DelayedInit", Delay);
                    if (IsHideAtDelay)
                        gameObject.SetActive(false);
                }
                else
                {
                    enabled = true;
                    Init();
                }
            }
            else
            {
                this.enabled = true;
            }
        }

        private void Init()
        {
            enabled = true;
            _realDuration = 0;
        }

        private void DelayedInit()
        {
            if (IsHideAtDelay)
                gameObject.SetActive(true);
            Init();
        }

        /// <summary>
        /// Subclasses override this to record their start value after calling the base, which shows
        /// the object and resets elapsed time to zero.
        /// </summary>
        public virtual void OnStart()
        {
            gameObject.SetActive(true);
            Init();
        }

        /// <summary>
        /// Fires each time the enabled component becomes disabled: at a delayed Start, on finishing
        /// (before OnFinished), or when the GameObject is deactivated.
        /// </summary>
        private void OnDisable()
        {
            OnDisabled.Invoke();
        }

        private void Update()
        {
            if (enabled)
                ExecUpdate(IgnoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime);
        }

        private void ExecUpdate(float deltaTime)
        {
            _realDuration += deltaTime;

            bool isFinished = false;

            if (_realDuration >= Duration)
            {
                _realDuration = Duration;
                isFinished = true;
            }

            // Example: with Duration 2 and the linear Ease, 0.5 s elapsed passes 0.25 to OnUpdate.
            // Once elapsed time reaches 2 it is clamped there, so the last call gets
            // Ease.Evaluate(1).
            _duration = Ease.Evaluate(_realDuration / Duration);

            OnUpdate(_duration);


            // The order is disable, then notify, then release; Unity carries out Destroy at the
            // end of the frame, so OnFinished listeners still see the component and its object.
            if (isFinished)
            {
                enabled = false;
                OnFinished.Invoke();

                switch (ReleaseType)
                {
                    case ReleaseType.None:
                        break;
                    case ReleaseType.ReleaseAction:
                        Destroy(this);
                        break;
                    case ReleaseType.ReleaseObject:
                        Destroy(gameObject);
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// dt is eased progress, normally 0 to 1, not a time step; subclasses lerp from start to
        /// end by it.
        /// </summary>
        protected virtual void OnUpdate(float dt)
        {
        }
    }

    /// <summary>
    /// Tweens the orthographicSize of a Camera on this GameObject from its value at OnStart to End;
    /// for example start 5, End 3 and progress 0.5 give 4.
    /// </summary>
    public class CameraScale : Action
    {
        protected Camera _camera;
        protected float _start;
        public float End;

        public override void OnStart()
        {
            base.OnStart();
            _camera = GetComponent<Camera>();
            _start = _camera.orthographicSize;
        }

        protected override void OnUpdate(float dt)
        {
            _camera.orthographicSize = _start + (End - _start) * dt;
        }
    }

    /// <summary>
    /// Tints a UI Graphic if one is present; otherwise it tints a SkeletonAnimation's skeleton. The
    /// colour goes from its value at OnStart to EndColor.
    /// </summary>
    public class ColorTo : Action
    {
        private Color _startColor;
        public Color EndColor;

        private UnityEngine.UI.Graphic graphic;
        private Spine.Unity.SkeletonAnimation spine;


        public override void OnStart()
        {
            base.OnStart();
            graphic = GetComponent<UnityEngine.UI.Graphic>();
            if (graphic == null)
            {
                spine = GetComponent<Spine.Unity.SkeletonAnimation>();
                _startColor = new Color(spine.skeleton.R, spine.skeleton.G, spine.skeleton.B, spine.skeleton.A);
            }
            else
            {
                _startColor = graphic.color;
            }
        }

        protected override void OnUpdate(float dt)
        {
            if (graphic != null)
            {
                graphic.color = Color.Lerp(_startColor, EndColor, dt);
            }
            else if (spine != null)
            {
                var c = Color.Lerp(_startColor, EndColor, dt);
                spine.skeleton.R = c.r;
                spine.skeleton.G = c.g;
                spine.skeleton.B = c.b;
                spine.skeleton.A = c.a;
            }
        }
    }

    /// <summary>
    /// Changes alpha only, keeping RGB. It acts on the first component found in this order:
    /// Graphic, SpriteRenderer, TextMesh, SkeletonAnimation, CanvasGroup. Only that component is
    /// stored, so OnUpdate writes to exactly one target.
    /// </summary>
    public class FadeTo : Action
    {
        private float _start;
        public float End;

        private UnityEngine.UI.Graphic graph;
        private SpriteRenderer sprite;
        private Spine.Unity.SkeletonAnimation spine;
        private TextMesh mesh;
        private CanvasGroup cg;


        public override void OnStart()
        {
            base.OnStart();
            graph = GetComponent<UnityEngine.UI.Graphic>();
            if (graph == null)
            {
                sprite = GetComponent<SpriteRenderer>();
                if (sprite == null)
                {
                    mesh = GetComponent<TextMesh>();
                    if (mesh == null)
                    {
                        spine = GetComponent<Spine.Unity.SkeletonAnimation>();
                        if (spine == null)
                        {
                            cg = GetComponent<CanvasGroup>();
                            _start = cg.alpha;
                        }
                        else
                        {
                            _start = spine.skeleton.A;
                        }
                    }
                    else
                    {
                        _start = mesh.color.a;
                    }
                }
                else
                {
                    _start = sprite.color.a;
                }
            }
            else
            {
                _start = graph.color.a;
            }
        }

        protected override void OnUpdate(float dt)
        {
            if (graph != null)
            {
                // RGB is read fresh on each frame, so colour changes made elsewhere during the
                // fade are kept.
                graph.color = new Color(graph.color.r, graph.color.g, graph.color.b, (End - _start) * dt + _start);
            }
            else if (sprite != null)
            {
                sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, (End - _start) * dt + _start);
            }
            else if (mesh != null)
            {
                mesh.color = new Color(mesh.color.r, mesh.color.g, mesh.color.b, (End - _start) * dt + _start);
            }
            else if (spine != null)
            {
                spine.skeleton.A = (End - _start) * dt + _start;
            }
            else if (cg != null)
            {
                cg.alpha = (End - _start) * dt + _start;
            }
        }
    }

    public class GlobalMoveTo : Action
    {
        protected Vector3 _startPos;
        public Vector3 EndPos;

        public override void OnStart()
        {
            base.OnStart();
            _startPos = transform.position;
        }

        protected override void OnUpdate(float dt)
        {
            transform.position = _startPos + (EndPos - _startPos) * dt;
        }
    }

    public class MoveBy : MoveTo
    {
        public override void OnStart()
        {
            base.OnStart();
            // Turns EndPos from an offset into an absolute local target after MoveTo records the
            // start: start (10,0,0) with EndPos (5,5,0) becomes (15,5,0).
            EndPos = _startPos + EndPos;
        }
    }

    public class MoveTo : Action
    {
        protected Vector3 _startPos;
        public Vector3 EndPos;

        public override void OnStart()
        {
            base.OnStart();
            _startPos = transform.localPosition;
        }

        protected override void OnUpdate(float dt)
        {
            transform.localPosition = _startPos + (EndPos - _startPos) * dt;
        }
    }

    public class ScaleTo : Action
    {
        private Vector3 _startScale;
        public Vector3 EndScale = Vector3.one;

        public override void OnStart()
        {
            base.OnStart();
            _startScale = transform.localScale;
        }

        protected override void OnUpdate(float dt)
        {
            transform.localScale = _startScale + (EndScale - _startScale) * dt;
        }
    }

    /// <summary>
    /// Moves localPosition by a new random offset within ±Wave on every frame, then restores the
    /// start position when progress reaches 1.
    /// </summary>
    public class Shake : Action
    {
        public Vector2 Wave;
        private Vector3 _startPos;

        public override void OnStart()
        {
            base.OnStart();
            _startPos = transform.localPosition;
        }

        protected override void OnUpdate(float dt)
        {
            // With timeScale 0 the position is left as it is instead of jittering.
            if (Time.timeScale == 0)
            {
                return;
            }

            // The reset depends on Ease ending at 1; CreateUnit sets up a 0.1 s shake with Wave
            // (10,10).
            if (dt >= 1.0f)
            {
                transform.localPosition = _startPos;
            }
            else
            {
                transform.localPosition = _startPos + new Vector3(
                    Random.Range(-Wave.x, Wave.x), Random.Range(-Wave.y, Wave.y)
                    );
            }
        }
    }

    /// <summary>
    /// Starts a named Spine animation on Entity's unit when the tween starts, skipping it if either
    /// Entity or AnimationName is missing. The rest is Action's own timing and release.
    /// </summary>
    public class SpineAnim : Action
    {
		public string AnimationName;
        public BattleEntity Entity;
		public bool Loop;

        public bool IgnoreVertigo = true;

        public override void OnStart()
        {
            base.OnStart();
            if (Entity != null && !string.IsNullOrEmpty(AnimationName))
                Entity.Spine.Unit.PlayAnimation(AnimationName, Loop, IgnoreVertigo);
        }
    }

    /// <summary>
    /// Multiplies the global Time.timeScale by TimeScale for the tween's length and restores the
    /// earlier value at the end.
    /// </summary>
    public class TimeScaleTo : Action
    {
        public float TimeScale = 1;

        private float _oldTimeScale = 1;

        public override void OnStart()
        {
            base.OnStart();
            _oldTimeScale = Time.timeScale;
            Time.timeScale = TimeScale * _oldTimeScale;
            // Keeps the length in unscaled seconds: with an old scale of 1, TimeScale 0.5 and
            // Duration 1, Duration becomes 0.5 scaled seconds, which take 1 real second at
            // timeScale 0.5. With IgnoreTimeScale on, that example lasts half a real second
            // instead.
            Duration *= TimeScale;
        }

        protected override void OnUpdate(float dt)
        {
            // Any eased progress above 0.9999 counts as the end, so a curve ending just below 1
            // still restores the scale.
            if (dt > 0.9999)
            {
                Time.timeScale = _oldTimeScale;
            }
        }
    }


    #endregion
}
