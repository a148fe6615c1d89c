/*
 * Loads a Spine prefab under a node and starts one animation on it, either as a UI SkeletonGraphic
 * or as a world SkeletonAnimation. Every path goes through Create, which empties the node first,
 * so each call replaces the previous character instead of adding another. The optional callback
 * gets the new object only after its animation is set.
 */
using Spine;
using Spine.Unity;
using UnityEngine;

/// <summary>
/// Puts a Spine character (prefab Spine/&lt;name&gt;) under a node, playing an animation: as a UI
/// graphic (SkeletonGraphic) or in the world (SkeletonAnimation). It replaces what the node held.
/// </summary>
public static class SpineManager
{
    public static void SetSpineGraphic(Transform parent, string spine, string anim, string skin = null, bool loop = true, Callback_Prefab cb = null)
    {
        SkeletonGraphic graphic = Create(parent, spine).GetOrAddComponent<SkeletonGraphic>();
        // Track 0 is the base track, so setting it replaces whatever animation that track was
        // playing.
        graphic.AnimationState.SetAnimation(0, anim, loop);
        if (cb != null)
        {
            cb(graphic.gameObject);
        }
    }

    public static void SetSpineAnim(Transform parent, string spine, string anim, string skin = null, bool loop = true, Callback_Prefab cb = null)
    {
        SkeletonAnimation animation = GetSpineAnimation(spine, parent, anim, skin, loop);
        if (cb != null)
        {
            cb(animation.gameObject);
        }
    }

    public static SkeletonAnimation GetSpineAnimation(string spine, Transform parent, string anim, string skin = null, bool loop = true)
    {
        SkeletonAnimation animation = Create(parent, spine).GetOrAddComponent<SkeletonAnimation>();
        animation.AnimationState.SetAnimation(0, anim, loop);
        return animation;
    }

    public static Bone FindBone(SkeletonAnimation spine, string boneName)
    {
        return spine.Skeleton.FindBone(boneName);
    }

    private static GameObject Create(Transform parent, string spine)
    {
        // Clearing the node first keeps one character per node, so calling this twice on the same
        // parent leaves only the second.
        parent.RemoveAllChildren();
        GameObject go = (GameObject)AssetsLoadMgr.I.LoadSync("Spine/" + spine, parent);
        go.transform.Init();
        return go;
    }
}
