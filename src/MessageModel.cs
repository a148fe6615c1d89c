using System.Collections.Generic;
using LitJson;

/// <summary>
/// A message on a board, or a comment on one (parent set). Entry: {message_id, type, message
/// (text, or the emote id), message_time, like_count, is_like, reply_count, floors, from_user,
/// to_user, to_sec_user (the commented player, or null), newest_comment (entry or null)}; a user
/// is {user_id, nickname, level, helper_id: {role_id, star}}. message/Reply's reply is
/// {list: [comment entries]}.
/// </summary>
public class MessageModel
{
    public enum MessageType
    {
        String = 0,
        Emoji = 1,
        Especial = 2,
    }

    public int message_id;
    public MessageType type;
    public string message = string.Empty;
    public long message_time;
    public int like_count;
    public bool isLike;
    public int reply_count;
    public int floors;
    public UserStruct fromUser = new UserStruct();
    public UserStruct toUser = new UserStruct();
    public UserStruct toSecUser;
    public MessageModel parent;
    public MessageModel newestComment;
    public MessageModel selectComment;
    public List<MessageModel> RepliedList = new List<MessageModel>();

    public EmoteConfig emoteConfig
    {
        get
        {
            int id;
            return type == MessageType.Emoji && int.TryParse(message, out id) ? ConfigModel<EmoteConfig>.Get(id, true) : null;
        }
    }

    public static MessageModel FromJson(JsonData json, MessageModel parent)
    {
        MessageModel model = new MessageModel { parent = parent };
        JsonData value;
        if ((value = JsonField.Get(json, "message_id")) != null) model.message_id = value.ToInt();
        if ((value = JsonField.Get(json, "type")) != null) model.type = (MessageType)value.ToInt();
        if ((value = JsonField.Get(json, "message")) != null) model.message = value.ToString();
        if ((value = JsonField.Get(json, "message_time")) != null) model.message_time = value.ToLong();
        if ((value = JsonField.Get(json, "like_count")) != null) model.like_count = value.ToInt();
        if ((value = JsonField.Get(json, "is_like")) != null) model.isLike = value.ToInt() > 0;
        if ((value = JsonField.Get(json, "reply_count")) != null) model.reply_count = value.ToInt();
        if ((value = JsonField.Get(json, "floors")) != null) model.floors = value.ToInt();
        model.fromUser.UpdateInfoForMessage(JsonField.Get(json, "from_user"));
        model.toUser.UpdateInfoForMessage(JsonField.Get(json, "to_user"));
        if ((value = JsonField.Get(json, "to_sec_user")) != null)
        {
            model.toSecUser = new UserStruct();
            model.toSecUser.UpdateInfoForMessage(value);
        }
        if ((value = JsonField.Get(json, "newest_comment")) != null && value.IsObject)
        {
            model.newestComment = FromJson(value, model);
        }
        return model;
    }

    public void UpdateRepliedList(JsonData reply)
    {
        RepliedList.Clear();
        JsonData list = JsonField.Get(reply, "list");
        for (int i = 0; list != null && list.IsArray && i < list.Count; i++)
        {
            RepliedList.Add(FromJson(list[i], this));
        }
        reply_count = RepliedList.Count;
    }

    /// <summary>
    /// After a comment was deleted: the newest is the last comment left.
    /// </summary>
    public void UpdateNewestCommentByDel()
    {
        newestComment = RepliedList.Count > 0 ? RepliedList[RepliedList.Count - 1] : null;
        reply_count = RepliedList.Count;
    }
}
