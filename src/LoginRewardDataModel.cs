using System.Collections.Generic;
using LitJson;

/// <summary>
/// The login-reward pages the player has to see today. user_daily and User/LoginReward's reply
/// carry them as "login_reward": {page id: page} (LoginRewardPage.Update reads a page).
/// </summary>
public class LoginRewardDataModel : BaseDataModel
{
    public bool homeLoginIsOpened;
    public LoginRewardOpenState openState = LoginRewardOpenState.ShowGetingAni;
    private readonly List<LoginRewardPage> pages = new List<LoginRewardPage>();

    /// <summary>
    /// From the heartbeat: new pages mean a new day's rewards, to show with the stamp animation.
    /// The heartbeat comes before any of the views SocialPrefabs prepares can open.
    /// </summary>
    public void Init(JsonData userDaily)
    {
        SocialPrefabs.Prepare();
        if (Load(JsonField.Get(userDaily, "login_reward")))
        {
            openState = LoginRewardOpenState.ShowGetingAni;
        }
    }

    /// <summary>
    /// From User/LoginReward.
    /// </summary>
    public void InitData(JsonData reply)
    {
        Load(JsonField.Get(reply, "login_reward"));
    }

    private bool Load(JsonData json)
    {
        if (json == null || !json.IsObject)
        {
            return false;
        }
        pages.Clear();
        foreach (string key in json.Keys)
        {
            LoginRewardPage page = new LoginRewardPage();
            page.id = int.Parse(key);
            page.Update(json[key]);
            pages.Add(page);
        }
        pages.Sort((a, b) => a.CompareTo(b));
        return pages.Count > 0;
    }

    public List<LoginRewardPage> GetPages()
    {
        return new List<LoginRewardPage>(pages);
    }

    public bool HaveNext()
    {
        return pages.Count > 0;
    }
}
