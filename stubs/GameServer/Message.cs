// Stand-in for the game's server: the players' message boards and emotes (message).
using System.Collections.Generic;
using LitJson;

public partial class GameServer
{
    public const int NoSuchMessage = 36, BadMessage = 37, EmoteLocked = 38;

    /// <summary>A message left on a board (Parent 0) or a comment on one; ToSec is the commented player of a reply to a
    /// comment (0 when none); Floor its number on the board.</summary>
    class Message
    {
        public int Id, Type, Time, Parent, Floor;
        public string Text;
        public long From, To, ToSec;
        public HashSet<long> Likes = new HashSet<long>();
    }

    readonly List<Message> messages = new List<Message>();
    /// <summary>The last message id when each player looked at his board; the emotes each player used, latest first.</summary>
    readonly Dictionary<long, int> boardRead = new Dictionary<long, int>();
    readonly Dictionary<long, List<int>> emoteTrace = new Dictionary<long, List<int>>();
    int messageSerial;

    JsonData MessageUser(long id)
    {
        Account o = ById(id.ToString());
        return o == null ? null : Obj("user_id", o.Id, "nickname", o.Nickname, "level", o.Level, "helper_id", HelperOf(o));
    }

    List<Message> Comments(Message m)
    {
        return messages.FindAll(x => x.Parent == m.Id);
    }

    JsonData MessageEntry(Account me, Message m, bool withNewest)
    {
        List<Message> comments = Comments(m);
        return Obj("message_id", m.Id, "type", m.Type, "message", m.Text, "message_time", m.Time, "like_count", m.Likes.Count,
            "is_like", m.Likes.Contains(me.Id) ? 1 : 0, "reply_count", comments.Count, "floors", m.Floor,
            "from_user", MessageUser(m.From), "to_user", MessageUser(m.To), "to_sec_user", m.ToSec == 0 ? null : MessageUser(m.ToSec),
            "newest_comment", withNewest && comments.Count > 0 ? MessageEntry(me, comments[comments.Count - 1], false) : null);
    }

    /// <summary>{total_num, list: [a page (index, num) of the messages, newest first]}.</summary>
    JsonData MessagePage(Account me, Call c, List<Message> list)
    {
        list.Reverse();
        JsonData page = Arr();
        for (int i = c.Int("index"); i >= 0 && i < list.Count && page.Count < c.Int("num"); i++)
        {
            page.Add(MessageEntry(me, list[i], true));
        }
        return Obj("total_num", list.Count, "list", page);
    }

    /// <summary>index, num: the account's own board (marks it read).</summary>
    JsonData message_MessageBoard(Call c)
    {
        Account me = c.User;
        boardRead[me.Id] = messageSerial;
        return MessagePage(me, c, messages.FindAll(m => m.Parent == 0 && m.To == me.Id));
    }

    /// <summary>fUid, index, num: another player's board.</summary>
    JsonData message_TaMessageBoard(Call c)
    {
        Account me = c.User, o = Player(me, c["fUid"]);
        return MessagePage(me, c, messages.FindAll(m => m.Parent == 0 && m.To == o.Id));
    }

    /// <summary>index, num: the messages the account left on others' boards.</summary>
    JsonData message_LeaveBoard(Call c)
    {
        Account me = c.User;
        return MessagePage(me, c, messages.FindAll(m => m.Parent == 0 && m.From == me.Id && m.To != me.Id));
    }

    /// <summary>message_id: {list: [its comments, oldest first]}.</summary>
    JsonData message_Reply(Call c)
    {
        Account me = c.User;
        return Obj("list", Arr(Comments(FindMessage(c)).ConvertAll(m => MessageEntry(me, m, false))));
    }

    Message FindMessage(Call c)
    {
        Message m = messages.Find(x => x.Id.ToString() == c["message_id"]);
        if (m == null)
        {
            throw new GameError(NoSuchMessage, "no such message");
        }
        return m;
    }

    /// <summary>type 0: a text (not empty, at most 200 characters); type 1: an emote id of an open emote group. Notes
    /// the emote as used.</summary>
    Message NewMessage(Account me, Call c)
    {
        int type = c.Int("type");
        string text = c["message"].Trim();
        if (type == 1)
        {
            int id;
            int.TryParse(text, out id);
            JsonData emote = Row("emote", "id", id);
            if (emote == null)
            {
                throw new GameError(BadMessage, "no such emote");
            }
            if (!EmoteOpen(me, Int(emote, "item_id")))
            {
                throw new GameError(EmoteLocked, "emote group locked");
            }
            List<int> trace = EmoteTraceOf(me);
            trace.Remove(Int(emote, "id"));
            trace.Insert(0, Int(emote, "id"));
        }
        else if (type != 0 || text == "" || text.Length > 200)
        {
            throw new GameError(BadMessage, "empty or too long message");
        }
        return new Message { Id = ++messageSerial, Type = type, Text = text, Time = Now, From = me.Id };
    }

    /// <summary>fUid (the account itself or another player not blacking it), type, message: a new message on that board.</summary>
    JsonData message_LeaveMessage(Call c)
    {
        Account me = c.User;
        Account to = c["fUid"] == me.Id.ToString() ? me : Player(me, c["fUid"]);
        if (to != me && Relation(me, to) == 5)
        {
            throw new GameError(FriendBlacked, "black list");
        }
        Message m = NewMessage(me, c);
        m.To = to.Id;
        m.Floor = messages.FindAll(x => x.Parent == 0 && x.To == to.Id).Count + 1;
        messages.Add(m);
        return Obj("message_id", m.Id);
    }

    /// <summary>message_id, type, message: a comment on a message; on a comment, it goes under that comment's message
    /// and names its writer (to_sec_user).</summary>
    JsonData message_ReplyMessage(Call c)
    {
        Account me = c.User;
        Message on = FindMessage(c);
        Message parent = on.Parent == 0 ? on : messages.Find(x => x.Id == on.Parent);
        Message m = NewMessage(me, c);
        m.Parent = parent.Id;
        m.To = parent.To;
        m.ToSec = on == parent ? 0 : on.From;
        m.Floor = Comments(parent).Count + 1;
        messages.Add(m);
        return Obj("message_id", m.Id);
    }

    /// <summary>message_id: deletes a message (with its comments) its writer or the board's owner deletes.</summary>
    JsonData message_DelMessage(Call c)
    {
        Account me = c.User;
        Message m = FindMessage(c);
        if (m.From != me.Id && m.To != me.Id)
        {
            throw new GameError(NoSuchMessage, "not yours to delete");
        }
        messages.RemoveAll(x => x == m || x.Parent == m.Id);
        return Obj();
    }

    /// <summary>message_id: likes the message, or takes the like back.</summary>
    JsonData message_Like(Call c)
    {
        Account me = c.User;
        Message m = FindMessage(c);
        if (!m.Likes.Remove(me.Id))
        {
            m.Likes.Add(me.Id);
        }
        return Obj("like_count", m.Likes.Count, "is_like", m.Likes.Contains(me.Id) ? 1 : 0);
    }

    /// <summary>Messages others left on the account's board since he last looked at it (the red dot).</summary>
    int MessageUnread(Account a)
    {
        int read = boardRead.GetValueOrDefault(a.Id);
        return messages.FindAll(m => m.To == a.Id && m.From != a.Id && m.Id > read).Count;
    }

    List<int> EmoteTraceOf(Account a)
    {
        List<int> list;
        if (!emoteTrace.TryGetValue(a.Id, out list))
        {
            list = new List<int>();
            emoteTrace[a.Id] = list;
        }
        return list;
    }

    /// <summary>An emote group (emote_group row, id = its item id) is open when it costs nothing or its item is held.</summary>
    bool EmoteOpen(Account a, int group)
    {
        JsonData cost = Units(Field(Row("emote_group", "id", group), "EmoteCost"));
        return cost.Count == 0 || a.Items.GetValueOrDefault(group) > 0;
    }

    /// <summary>{constant: [emote ids used, latest first, up to 8], recommend: [ids of groups not open yet]}.</summary>
    JsonData message_EmoteTrace(Call c)
    {
        Account me = c.User;
        List<int> trace = EmoteTraceOf(me);
        JsonData recommend = Arr();
        foreach (JsonData row in Rows("emote_group"))
        {
            if (!EmoteOpen(me, Int(row, "id"))) recommend.Add(Int(row, "id"));
        }
        return Obj("constant", Arr(trace.GetRange(0, System.Math.Min(8, trace.Count))), "recommend", recommend);
    }

    /// <summary>item_id (an emote group): pays its EmoteCost and gives its item: {changed}.</summary>
    JsonData message_BuyEmote(Call c)
    {
        Account me = c.User;
        int group = c.Int("item_id");
        JsonData row = Row("emote_group", "id", group);
        if (row == null || EmoteOpen(me, group))
        {
            throw new GameError(BadMessage, "nothing to buy");
        }
        ShopMark mark = Mark(me);
        ShopPay(me, Field(row, "EmoteCost"), 1);
        JsonData block = Obj();
        ShopGive(me, Unit("item", group, 1), 1, block);
        return Obj("changed", ShopChanged(me, mark, block));
    }
}
