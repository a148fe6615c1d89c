using System.Collections.Generic;

/// <summary>
/// A story the player can read: a role's story (StoryRoleConfig, a story row) or a town story
/// (StoryTownConfig), keyed by its row id, which the two tables keep apart. InitWithConfig makes
/// one per row at login, Opend; the story records the server sends mark them Done.
/// </summary>
public class StoryModel
{
    /// <summary>
    /// What a story shows whichever table it comes from.
    /// </summary>
    public class StoryInfo
    {
        private readonly IStoryConfig config;

        public StoryInfo(IStoryConfig config)
        {
            this.config = config;
        }

        public int id
        {
            get { return config.get_id(); }
        }

        public string name
        {
            get { return config.get_name(); }
        }

        public int role_id
        {
            get { return config.get_role_id(); }
        }

        public Reward reward
        {
            get { return config.get_reward(); }
        }

        public bool CanEnter()
        {
            return config.CanEnter();
        }
    }

    /// <summary>
    /// A role's main story line: its stories by step (from 1, choices of a step together), the
    /// stories done in step order, and the one to read next.
    /// </summary>
    public class RoleStory
    {
        public Dictionary<int, List<StoryModel>> StoryByStep = new Dictionary<int, List<StoryModel>>();
        public List<StoryModel> StoryLines = new List<StoryModel>();
        public StoryModel Current;
    }

    public static Dictionary<int, StoryModel> Datas = new Dictionary<int, StoryModel>();
    /// <summary>
    /// Town stories by type_son, each list in index order; main stories are type_son 0.
    /// </summary>
    public static Dictionary<int, List<StoryModel>> StoryWithTypeSon = new Dictionary<int, List<StoryModel>>();
    /// <summary>
    /// The town's own stories (type 1).
    /// </summary>
    public static Dictionary<int, StoryModel> TownStorys = new Dictionary<int, StoryModel>();

    public StoryConfig StoryRoleConfig;
    public StoryTownConfig StoryTownConfig;
    public StoryInfo Config;
    public StoryState State = StoryState.Opend;

    /// <summary>
    /// The story of this id, made from the loaded story tables if no InitWithConfig has run yet (the
    /// login block's activities look their stories up before the login calls it).
    /// </summary>
    public static StoryModel Get(int id)
    {
        if (Datas.Count == 0)
        {
            InitWithConfig();
        }
        StoryModel model;
        Datas.TryGetValue(id, out model);
        return model;
    }

    /// <summary>
    /// A story per row, Opend. A story made before keeps its object, so that the lists taken before
    /// this call (the activities') hold the stories that the story records then mark.
    /// </summary>
    public static void InitWithConfig()
    {
        StoryWithTypeSon.Clear();
        StoryWithTypeSon[0] = new List<StoryModel>();
        TownStorys.Clear();
        foreach (StoryConfig config in ConfigModel<StoryConfig>.Datas.Values)
        {
            GetOrCreate(config).StoryRoleConfig = config;
        }
        foreach (StoryTownConfig config in ConfigModel<StoryTownConfig>.Datas.Values)
        {
            StoryModel model = GetOrCreate(config);
            model.StoryTownConfig = config;
            if (!StoryWithTypeSon.ContainsKey(config.type_son))
            {
                StoryWithTypeSon[config.type_son] = new List<StoryModel>();
            }
            StoryWithTypeSon[config.type_son].Add(model);
            if (config.type == (int)StoryTownType.BaiYe)
            {
                TownStorys[config.id] = model;
            }
        }
        foreach (List<StoryModel> list in StoryWithTypeSon.Values)
        {
            list.Sort((a, b) => a.StoryTownConfig.index.CompareTo(b.StoryTownConfig.index));
        }
    }

    /// <summary>
    /// The story of this row, Opend: the one in Datas, or a new one put there.
    /// </summary>
    private static StoryModel GetOrCreate(IStoryConfig config)
    {
        StoryModel model;
        if (!Datas.TryGetValue(config.get_id(), out model))
        {
            Datas[config.get_id()] = model = new StoryModel();
        }
        model.Config = new StoryInfo(config);
        model.State = StoryState.Opend;
        return model;
    }

    public static RoleStory GetRoleStory(int roleId)
    {
        RoleStory story = new RoleStory();
        foreach (StoryModel model in Datas.Values)
        {
            StoryConfig config = model.StoryRoleConfig;
            if (config == null || config.role_id != roleId || config.type != 1)
            {
                continue;
            }
            if (!story.StoryByStep.ContainsKey(config.step))
            {
                story.StoryByStep[config.step] = new List<StoryModel>();
            }
            story.StoryByStep[config.step].Add(model);
        }
        for (int step = 1; story.StoryByStep.ContainsKey(step); step++)
        {
            List<StoryModel> choices = story.StoryByStep[step];
            choices.Sort((a, b) => a.StoryRoleConfig.id.CompareTo(b.StoryRoleConfig.id));
            StoryModel done = choices.Find(m => m.State == StoryState.Done);
            if (done == null)
            {
                story.Current = choices.Find(m => m.State == StoryState.Opend);
                break;
            }
            story.StoryLines.Add(done);
        }
        return story;
    }

    /// <summary>
    /// The story before this one in its list, or null for the first.
    /// </summary>
    public StoryModel GetLastStory()
    {
        if (StoryTownConfig != null)
        {
            List<StoryModel> list = StoryWithTypeSon[StoryTownConfig.type_son];
            int index = list.IndexOf(this);
            return index > 0 ? list[index - 1] : null;
        }
        RoleStory line = GetRoleStory(StoryRoleConfig.role_id);
        List<StoryModel> before;
        if (line.StoryByStep.TryGetValue(StoryRoleConfig.step - 1, out before))
        {
            StoryModel done = before.Find(m => m.State == StoryState.Done);
            return done != null ? done : (before.Count > 0 ? before[0] : null);
        }
        return null;
    }

    public RoleModel GetRoleModel()
    {
        return RoleModel.Get(Config.role_id);
    }
}
