/// <summary>
/// Describes where an effect spawns or lands: a reference point chosen by 坐标类型 plus the offset
/// 坐标偏移. GetPos(timeline, target) works out the position, and SetPos writes it to an object's
/// localPosition. HitConfig is a shared preset for the target's hit bone with no offset.
/// </summary>
[System.Serializable]
public class TargetConfig
{
    public enum TargetType
    {
        发起方原点,
        发起方hit骨骼,
        目标方原点,
        目标方hit骨骼,
        地面坐标,
    }

    public TargetConfig.TargetType 坐标类型;
    public UnityEngine.Vector3 坐标偏移 = UnityEngine.Vector3.zero;

    public static TargetConfig HitConfig = new TargetConfig() {坐标类型 = TargetType.目标方hit骨骼,坐标偏移 = UnityEngine.Vector3.zero};

	public UnityEngine.Vector3 GetPos(EffectTimeline timeline,ActionEventSendObject target)
	{    
        UnityEngine.Vector3 新坐标偏移 = 坐标偏移;
        Spine.Unity.SkeletonAnimation sp = timeline.发起方.GetSpine();
        // The x offset is mirrored when 发起方 has no spine or a negative x scale: offset (50,0,0)
        // with x scale -1 becomes (-50,0,0). timeline.发起方 is read without a null check.
        if (sp == null || sp.transform.localScale.x < 0)
        {
            新坐标偏移.x *= -1;
        }
        switch (坐标类型)
        {
            case TargetType.发起方原点:
                return GetPos(timeline.发起方,false) + 新坐标偏移;
            case TargetType.发起方hit骨骼:
                return GetPos(timeline.发起方,true) + 新坐标偏移;
            case TargetType.目标方原点:
                return GetPos(target,false) + 新坐标偏移;
            case TargetType.目标方hit骨骼:
                return GetPos(target,true) + 新坐标偏移;
            case TargetType.地面坐标:
                // 地面坐标 uses the unmirrored offset and takes only z from the target.
                if (target == null)
                {
                    return 坐标偏移;
                }
                return 坐标偏移 + new UnityEngine.Vector3(0, 0, target.transform.localPosition.z);
            default:
                break;
        }

        return UnityEngine.Vector3.zero;
	}

    public UnityEngine.Vector3 GetPos(ActionEventSendObject target,bool ishit)
	{
        if (ishit)
        {
            if (target == null)
            {
                return UnityEngine.Vector3.zero;
            }

            var spine = target.GetSpine();
            if (spine == null)
            {
                return new UnityEngine.Vector3(0,-100,0);
            }
            var bone = SpineManager.FindBone(spine, "hit");
            if (bone==null)
            {
                return target.transform.localPosition;
            }
            // The bone offset is scaled by the transform scale and the root bone scale: target x
            // 100, bone.X 20, scale -1 and root 1 give 80. z is one less than the target's.
            var p = new UnityEngine.Vector3(target.transform.localPosition.x + bone.X * spine.transform.localScale.x * spine.Skeleton.RootBone.ScaleX,
            target.transform.localPosition.y + bone.Y * spine.transform.localScale.y * spine.Skeleton.RootBone.ScaleY,
            target.transform.localPosition.z - 1);
            return p;
        }
        else
        {
            if (target == null)
            {
                return UnityEngine.Vector3.zero;
            }
            return target.transform.localPosition;
        }
	}
    public void SetPos(EffectTimeline timeline,UnityEngine.GameObject obj, ActionEventSendObject target)
	{
		UnityEngine.Vector3 pos = GetPos(timeline, target);
        obj.transform.localPosition = pos;
	}
}
