/*
 * Keeps this transform on a named bone of a SkeletonAnimation. BindBone caches the screen
 * RectTransform and the bone, then places the object once. Start binds only when SpineTransforn is
 * already set, so otherwise a caller must call BindBone. Update follows the bone while AlwaysBind
 * is set.
 */
using BattleECS;
using Spine.Unity;
using UnityEngine;
using Bone = Spine.Bone;

public class SpineBoneEffect : MonoBehaviour
{
    public string Target;

    public Transform SpineTransforn;
    public bool AlwaysBind = true;


    [HideInInspector] public Bone Bone;
    private RectTransform _screen;

    // Use this for initialization
    private void Start()
    {
        if (SpineTransforn != null)
        {
            BindBone(SpineTransforn.GetComponent<SkeletonAnimation>());
        }
    }

    public void BindBone(SkeletonAnimation spine)
    {
        _screen = ECS.Screen.GetComponent<RectTransform>();
        Bone = SpineManager.FindBone(spine, Target);
        SpineTransforn = spine.transform;
        UpdatePosition();
    }
    
    void Update()
    {
        if (Bone != null && AlwaysBind)
        {
            UpdatePosition();
        }
    }

    private void UpdatePosition()
    {
        if (Bone != null)
        {
            // Offsets the skeleton's position by the bone's world coordinates times both scales
            // and keeps the skeleton's z. Example: bone (10, 20), skeleton scale 0.5 and screen
            // scale 0.01 give an offset of (0.05, 0.1).
            transform.position =
                new Vector3(SpineTransforn.position.x + Bone.WorldX * SpineTransforn.localScale.x * _screen.localScale.x,
                            SpineTransforn.position.y + Bone.WorldY * SpineTransforn.localScale.y * _screen.localScale.y,
                            SpineTransforn.position.z);
        }
    }
}
