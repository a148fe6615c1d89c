/*
 * Reads one mail entry from JSON into text fields, times and a single CRUnit reward.
 */
using LitJson;
using System;

public class MailModel
{
    public string mail_id;
    public string title;
    public string content;
    public CRUnit reward;
    public int create_time;
    public int expire_time;

    public MailModel()
    {

    }

    public void Update(JsonData data)
    {
        mail_id = data["mail_id"].ToString();
        title = data["title"].ToString();
        content = data["content"].ToString();
        create_time = data["create_time"].ToInt();
        // The JSON expire_time is a duration added to create_time, so the field holds an absolute
        // time: created at 1000 with 3600 gives 4600.
        expire_time = create_time + data["expire_time"].ToInt();
        JsonData rewardJson = data["reward"];
        reward = new CRUnit();
        // Enum.Parse accepts the member name or numeric text and throws on anything else.
        reward.type = (CRUnit.Type)Enum.Parse(typeof(CRUnit.Type), rewardJson["type"].ToString());
        reward.num = rewardJson["num"].ToInt();
        reward.id = rewardJson["id"].ToInt();
    }
}
