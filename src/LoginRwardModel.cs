/*
 * Turns a login-bonus page from JSON into a LoginRewardPage that holds one LoginRewardModel per
 * day entry. Update reads the page fields and then builds one reward per key of the "reward"
 * object. Each key is parsed as the reward's day index and compared with the page's current day to
 * give a state, and the rewards are then sorted by that index.
 */
using System.Collections.Generic;
using LitJson;
using System;

public class LoginRewardPage
{
    public int id;
    public int start_time;
    public int end_time;
    public string name;
    public int bg_pic;
    public int sort;
    public LoginPageType pageType = LoginPageType.Common;
    public List<LoginRewardModel> Rewards = new List<LoginRewardModel>();
    public int day;

    public LoginRewardPage ()
    {
    }

    public void Update(JsonData data)
    {
        pageType = (LoginPageType)data["type"].ToInt();
        start_time = data["start_time"].ToInt();
        end_time = data["end_time"].ToInt();
        name = data["name"].ToString();
        bg_pic = data["bg_pic"].ToInt();
        day = data["day"].ToInt();
        sort = data["sort"].ToInt();
        JsonData rewards = data["reward"];
        foreach(var item in rewards.ToObject())
        {
            LoginRewardModel model = new LoginRewardModel();
            // int.Parse throws if a key is not integer text; the parsed key is used both for the
            // state and for the sort order.
            int index = int.Parse(item.Key);
            model.InitReward(item.Value);
            // SetState reads day, so day must be assigned above before this loop runs.
            model.SetState(index, day);
            Rewards.Add(model);
        }
        // The list order does not depend on the JSON key order: keys "3","1","2" end up as indexes
        // 1, 2, 3.
        Rewards.Sort((a,b)=> { return a.Index - b.Index; });
    }

    public SpriteInfo GetIcon()
    {
        return GameImageTool.GetLoginBonusBG(bg_pic);
    }

    public SpriteInfo GetTitleBG()
    {
        return GameImageTool.GetLoginBonusTitle(bg_pic);
    }

    public int CompareTo(LoginRewardPage y)
    {
        // Orders by sort and breaks ties by id; sort 2 against 5 gives -3, so the first page comes
        // earlier.
        var dSort = this.sort - y.sort;
        if (dSort != 0) return dSort;
        return this.id - y.id;
    }
}

public class LoginRewardModel
{
    public LoginRewardState state;
    public Reward reward;
    public int Index { get; private set; }

    public LoginRewardModel ()
    {
    }

    public void InitReward(JsonData data)
    {
        // Goes through a JSON string so that JsonMapper can map the fields onto a Reward.
        reward = JsonMapper.ToObject<Reward>(data.ToJson());
    }

    public void SetState(int index, int day)
    {
        Index = index;
        // The offset of the reward from the current day is clamped to -1..2 before the cast: with
        // day 3, index 1 gives -2 and becomes -1, index 3 gives 0, and index 7 gives 4 and becomes
        // 2.
        int stateIndex = index - day;
        if (stateIndex < -1)
        {
            stateIndex = -1;
        }
        else if (stateIndex > 2)
        {
            stateIndex = 2;
        }

        state = (LoginRewardState)stateIndex;
    }
}
