// Stand-in for spine-unity (namespace Spine.Unity): SkeletonRenderer, SkeletonAnimation and SkeletonGraphic driving their AnimationState each frame.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Spine.Unity
{
    public class SkeletonRenderer : MonoBehaviour
    {
        [NonSerialized] public Skeleton skeleton;

        public Skeleton Skeleton
        {
            get
            {
                Initialize(false);
                return skeleton;
            }
        }

        public virtual void Awake()
        {
            Initialize(false);
        }

        // Makes a fresh skeleton when there is none or when overwrite is set; the skeleton data
        // (the animations named so far) is kept.
        public virtual void Initialize(bool overwrite)
        {
            if (skeleton == null || overwrite)
            {
                // spine-unity builds the skeleton from its SkeletonDataAsset; this stub has no
                // asset, so it starts from empty data or reuses the previous skeleton's data.
                skeleton = new Skeleton(skeleton != null ? skeleton.Data : new SkeletonData());
            }
        }
    }

    public class SkeletonAnimation : SkeletonRenderer
    {
        public float timeScale = 1;
        [NonSerialized] AnimationState state;

        public AnimationState AnimationState
        {
            get
            {
                Initialize(false);
                return state;
            }
        }

        public override void Initialize(bool overwrite)
        {
            bool fresh = skeleton == null || overwrite;
            base.Initialize(overwrite);
            if (fresh || state == null)
            {
                state = new AnimationState(skeleton.Data);
            }
        }

        void Update()
        {
            if (state != null)
            {
                // This only advances the state's time. spine-unity's SkeletonAnimation also
                // applies the state to the skeleton each frame.
                state.Update(Time.deltaTime * timeScale);
            }
        }
    }

    public class SkeletonGraphic : MaskableGraphic
    {
        public float timeScale = 1;
        public bool startingLoop;
        [NonSerialized] Skeleton skeleton;
        [NonSerialized] AnimationState state;

        public Skeleton Skeleton
        {
            get
            {
                Initialize(false);
                return skeleton;
            }
        }

        public SkeletonData SkeletonData
        {
            get { return Skeleton.Data; }
        }

        public AnimationState AnimationState
        {
            get
            {
                Initialize(false);
                return state;
            }
        }

        void Awake()
        {
            Initialize(false);
        }

        // As SkeletonRenderer.Initialize; also starts a fresh AnimationState.
        public void Initialize(bool overwrite)
        {
            if (skeleton == null || overwrite)
            {
                skeleton = new Skeleton(skeleton != null ? skeleton.Data : new SkeletonData());
                state = new AnimationState(skeleton.Data);
            }
        }

        void Update()
        {
            if (state != null)
            {
                state.Update(Time.deltaTime * timeScale);
            }
        }
    }
}
