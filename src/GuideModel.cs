using System.Collections.Generic;

/// <summary>
/// The tutorial state of the player (UserModel.User): the last guide reached per guide type, the
/// stage guide in progress, and what the running guide step waits for.
/// </summary>
public class GuideModel : UserModel<GuideModel, GuideConfig>
{
    public enum Wait
    {
        WaitNone,
        ViewOpen,
        ViewClose,
        WaitRequest,
        Success,
        Next,
        Focus,
        TouchBuild,
    }

    public class GuideResult
    {
        public int GuideId;
        public int GuideType;
        public bool Finished;
    }

    /// <summary>
    /// The last guide reached per guide type; a type not reached reads as not started (id 0).
    /// </summary>
    public class GuideResults : Dictionary<int, GuideResult>
    {
        public new GuideResult this[int guideType]
        {
            get
            {
                GuideResult result;
                return TryGetValue(guideType, out result) ? result : new GuideResult { GuideType = guideType };
            }
            set { base[guideType] = value; }
        }
    }

    public GuideResults Results = new GuideResults();
    public int StageGuideId;
    public string Tips = string.Empty;
    public Wait WaitType = Wait.WaitNone;
    public string ViewName = string.Empty;
    public string ReceiveLabel = string.Empty;
    private GuideModel current;

    /// <summary>
    /// The stage guide in progress, as a model whose Config is its row.
    /// </summary>
    public GuideModel Current
    {
        get
        {
            if (current == null || current.config_id != StageGuideId)
            {
                current = new GuideModel();
                current.id = StageGuideId.ToString();
                current.config_id = StageGuideId;
                current.Config = ConfigModel<GuideConfig>.Get(StageGuideId, true);
            }
            return current;
        }
    }

    /// <summary>
    /// True once every guide type reached has reached the end of its flow (finish 1).
    /// </summary>
    public bool Finished
    {
        get
        {
            if (Results.Count == 0)
            {
                return false;
            }
            foreach (GuideResult result in Results.Values)
            {
                GuideConfig config = ConfigModel<GuideConfig>.Get(result.GuideId, true);
                if (config == null || config.finish != 1 || !result.Finished)
                {
                    return false;
                }
            }
            return true;
        }
    }

    /// <summary>
    /// Whether the player's guide of that type has reached the guide.
    /// </summary>
    public bool CheckFinished(int guideId)
    {
        GuideConfig config = ConfigModel<GuideConfig>.Get(guideId, true);
        GuideResult result;
        if (config == null || !Results.TryGetValue(config.guide_type, out result))
        {
            return false;
        }
        return result.GuideId > guideId || (result.GuideId == guideId && result.Finished);
    }
}
