using System.Collections.Generic;
using LitJson;

/// <summary>
/// A page-wise message list: LeaveMessage is a player's board (the player's own or another's),
/// Footmark the messages the player left elsewhere; currBoard is the one shown. The board replies
/// are {total_num, list: [message entries]} (see MessageModel).
/// </summary>
public class MessageBoardModel
{
    public const int PageSize = 10;

    public static MessageBoardModel LeaveMessage = new MessageBoardModel();
    public static MessageBoardModel Footmark = new MessageBoardModel();
    public static MessageBoardModel currBoard = LeaveMessage;
    /// <summary>
    /// When the player last sent a message (unscaled time), for the send cooldown.
    /// </summary>
    public static float lastMessageTime = -100f;

    public UserStruct user;
    public int pageIndex;
    public int pageMax = 1;
    public bool IsUpdateDataComplete;
    public MessageModel SelectedMessage;

    private UserStruct lastUser;
    private readonly List<MessageModel> messages = new List<MessageModel>();

    /// <summary>
    /// Clears both boards' pages; with keepUser false also whose boards they were (with true the
    /// board shown so far can still be restored).
    /// </summary>
    public static void Reset(bool keepUser)
    {
        foreach (MessageBoardModel board in new[] { LeaveMessage, Footmark })
        {
            board.messages.Clear();
            board.pageIndex = 0;
            board.pageMax = 1;
            board.SelectedMessage = null;
            board.IsUpdateDataComplete = false;
            if (!keepUser)
            {
                board.user = null;
                board.lastUser = null;
            }
        }
        currBoard = LeaveMessage;
    }

    /// <summary>
    /// Another player's board failed to load: the board shows whose it showed before.
    /// </summary>
    public static void Restore()
    {
        LeaveMessage.user = LeaveMessage.lastUser;
        LeaveMessage.IsUpdateDataComplete = true;
    }

    /// <summary>
    /// Loads the first page of the user's board; the callback runs once it is in.
    /// </summary>
    public void GetData(UserStruct boardUser, Callback callback = null)
    {
        lastUser = user;
        user = boardUser;
        pageIndex = 0;
        currBoard = this;
        Request(callback);
    }

    public List<MessageModel> GetMessageList()
    {
        return messages;
    }

    public int GetBeginIndex()
    {
        return pageIndex * PageSize;
    }

    public int GetPageCount()
    {
        return PageSize;
    }

    public void FirstPage()
    {
        pageIndex = 0;
        Request();
    }

    public void CurrPage()
    {
        Request();
    }

    public void NextPage()
    {
        if (pageIndex < pageMax - 1)
        {
            pageIndex++;
        }
        Request();
    }

    public void PreviousPage()
    {
        if (pageIndex > 0)
        {
            pageIndex--;
        }
        Request();
    }

    public void ParseData(JsonData reply)
    {
        messages.Clear();
        JsonData list = JsonField.Get(reply, "list");
        for (int i = 0; list != null && list.IsArray && i < list.Count; i++)
        {
            messages.Add(MessageModel.FromJson(list[i], null));
        }
        JsonData total = JsonField.Get(reply, "total_num");
        int count = total == null ? messages.Count : total.ToInt();
        pageMax = count <= 0 ? 1 : (count + PageSize - 1) / PageSize;
        IsUpdateDataComplete = true;
    }

    private void Request(Callback callback = null)
    {
        IsUpdateDataComplete = false;
        Callback_JsonData done = null;
        if (callback != null)
        {
            done = reply => callback();
        }
        if (this == Footmark)
        {
            MessageBoardRequest.GetFootmark(this, done);
        }
        else if (user == null || user.uid == PlayerModel.I.user_id)
        {
            MessageBoardRequest.GetMessageBoard(this, done);
        }
        else
        {
            MessageBoardRequest.GetOtherMessageBoard(this, done);
        }
    }
}
