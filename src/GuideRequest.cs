/*
 * Reports a triggered guide step to the server and mirrors its completion into the local guide
 * user model.
 */
using UnityEngine;
using LitJson;

public class GuideRequest : Request
{
    public static void Trigger(string guide_id, Callback cb = null)
    {
        PostData data = new PostData();
        GuideConfig guideConfig = ConfigModel<GuideConfig>.Get(guide_id.ToInt());
        // StageGuideId is set before sending when the config's finish is 1, without waiting for
        // the reply.
        if (guideConfig.finish == 1)
            UserModel<GuideModel, GuideConfig>.User.StageGuideId = guideConfig.guide_id;

        data["id"] = guide_id;
        Post("guide/Trigger", data, (ret) =>
        {
            if (guideConfig.stage_finish == 1)
            {
                GuideModel.GuideResult result = new GuideModel.GuideResult();
                result.GuideId = guideConfig.guide_id;
                result.GuideType = guideConfig.guide_type;
                result.Finished = true;
                // Keyed by guide_type, so a later finished guide of the same type overwrites this
                // result.
                UserModel<GuideModel, GuideConfig>.User.Results[guideConfig.guide_type] = result;
            }
            if (cb != null)
                cb();
        });
    }


    void Start()
    {
    }

}
