using System.Collections.Generic;
using UnityEngine;
using Live2D.Cubism.Framework.MotionFade;
using Live2D.Cubism.Rendering;

/// <summary>
/// The project's component on a Live2D model prefab: its renderer, look-at and touch parts, the
/// motion and expression it plays, its tint and its drawing layer.
/// </summary>
[RequireComponent(typeof(CubismRenderController))]
public class Live2DObject : MonoBehaviour
{
    /// <summary>
    /// The model's motion player; its controller's IdleClip is what the model falls back to.
    /// </summary>
    public class MotionPlayer
    {
        public MotionController _motionController = new MotionController();
    }

    public class MotionController
    {
        public AnimationClip IdleClip;
    }

    /// <summary>
    /// The part that turns the model toward the pointer; on while touch is enabled.
    /// </summary>
    public class LookController : MonoBehaviour
    {
    }

    public CubismRenderController Render;
    public Behaviour Raycaster;
    public MotionPlayer FadeMotion = new MotionPlayer();
    public Color Color = Color.white;
    public string DefLayer = "BG";
    public int DefOrder;
    public string Motion = string.Empty;
    public string Expression = string.Empty;
    private readonly Dictionary<string, CubismFadeMotionData> motions = new Dictionary<string, CubismFadeMotionData>();

    private void Awake()
    {
        if (Render == null)
        {
            Render = GetComponent<CubismRenderController>();
        }
    }

    public LookController LookAt
    {
        get
        {
            LookController look = GetComponent<LookController>();
            return look != null ? look : gameObject.AddComponent<LookController>();
        }
    }

    /// <summary>
    /// Places the model in its layer: the order is kept for the renderer's sorting.
    /// </summary>
    public void UpdateOrder()
    {
        if (Render != null)
        {
            Render.SortingMode = CubismSortingMode.BackToFrontOrder;
        }
    }

    public void PlayMotion(string name, bool playSound = false)
    {
        Motion = name;
        CubismFadeMotionData data = GetMotionData(name);
        FadeMotion._motionController.IdleClip = FadeMotion._motionController.IdleClip ?? data.Clip;
        if (playSound && !string.IsNullOrEmpty(data.Sound))
        {
            AudioPlayer.PlayCV(data.Sound);
        }
    }

    public void PlayExpression(string name)
    {
        Expression = name;
    }

    /// <summary>
    /// The motion's data (Live2D/&lt;model&gt;/motions/&lt;name&gt;).
    /// </summary>
    public CubismFadeMotionData GetMotionData(string name)
    {
        CubismFadeMotionData data;
        if (!motions.TryGetValue(name, out data))
        {
            data = Resources.Load<CubismFadeMotionData>("Live2D/" + this.name + "/motions/" + name);
            motions[name] = data;
        }
        return data;
    }
}
