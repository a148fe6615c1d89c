/*
 * Reads and changes message board content. Each method posts form fields and then refreshes a
 * MessageBoardModel or MessageModel from the response. Paged reads take index and num from the
 * model, and writes fetch again afterwards, either the board page or a message's reply list. Two
 * static fields steer GetRepliedList, and each send records MessageBoardModel.lastMessageTime.
 */
using LitJson;
using UnityEngine;

public class MessageBoardRequest : Request
{
    /// <summary>
    /// When true, every reply-list response also calls UpdateNewestCommentByDel; nothing here
    /// resets it.
    /// </summary>
    public static bool delNewestComment;
    /// <summary>
    /// Counts how many coming reply-list responses should also call UpdateNewestCommentByDel. Each
    /// such response decrements it while it is above 0, and -1 or 0 turns the behaviour off. For
    /// example, a value of 2 covers the next two responses.
    /// </summary>
    public static int getRepliedByMainMessage = -1;

    public static void GetMessageBoard(MessageBoardModel model, Callback_JsonData callBack = null)
    {
        PostData data = new PostData();
        data["index"] = model.GetBeginIndex().ToString();
        data["num"] = model.GetPageCount().ToString();

        Post("message/MessageBoard", data, (ret) =>
        {
            model.ParseData(ret);
            if (callBack != null)
            {
                callBack(ret);
            }
        });
    }

    public static void GetOtherMessageBoard(MessageBoardModel model, Callback_JsonData callBack = null)
    {
        PostData data = new PostData();
        // Differs from GetMessageBoard only by sending the model owner's uid as fUid and by using
        // the TaMessageBoard endpoint.
        data["fUid"] = model.user.uid.ToString();
        data["index"] = model.GetBeginIndex().ToString();
        data["num"] = model.GetPageCount().ToString();

        Post("message/TaMessageBoard", data, (ret) =>
        {
            model.ParseData(ret);
            if (callBack != null)
            {
                callBack(ret);
            }
        });
    }

    public static void GetFootmark(MessageBoardModel model, Callback_JsonData callBack = null)
    {
        PostData data = new PostData();
        data["index"] = model.GetBeginIndex().ToString();
        data["num"] = model.GetPageCount().ToString();

        Post("message/LeaveBoard", data, (ret) =>
        {
            model.ParseData(ret);
            if (callBack != null)
            {
                callBack(ret);
            }
        });
    }

    public static void GetRepliedList(MessageModel model)
    {
        PostData data = new PostData();
        data["message_id"] = model.message_id.ToString();

        Post("message/Reply", data, (ret) =>
        {
            model.UpdateRepliedList(ret);
            if(delNewestComment || getRepliedByMainMessage > 0)
            {
                model.UpdateNewestCommentByDel();
            }
            if(getRepliedByMainMessage > 0)
            {
                getRepliedByMainMessage--;
            } 
        });
    }

    public static void LeaveMessage(MessageBoardModel model, string message, MessageModel.MessageType type)
    {
        PostData data = new PostData();
        data["fUid"] = model.user.uid.ToString();
        data["type"] = ((int)type).ToString();
        data["message"] = message;

        Request.Post("message/LeaveMessage", data, (ret) =>
        {
            model.FirstPage();
        });

        // Set as soon as the request is posted, without waiting for the response.
        MessageBoardModel.lastMessageTime = Time.unscaledTime;
    }

    public static void ReplyMessage(MessageModel model, string message, MessageModel.MessageType type)
    {
        PostData data = new PostData();
        data["message_id"] = model.message_id.ToString();
        data["type"] = ((int)type).ToString();
        data["message"] = message;

        Request.Post("message/ReplyMessage", data, (ret) =>
        {
            GetRepliedList(model);
        });

        MessageBoardModel.lastMessageTime = Time.unscaledTime;
    }

    /// <summary>
    /// Replies to a nested comment by its own id, but refreshes the parent message's reply list so
    /// the thread shows the new comment.
    /// </summary>
    public static void ReplyComment(MessageModel parent, int messageId, string message, MessageModel.MessageType type)
    {
        PostData data = new PostData();
        data["message_id"] = messageId.ToString();
        data["type"] = ((int)type).ToString();
        data["message"] = message;

        Request.Post("message/ReplyMessage", data, (ret) =>
        {
            GetRepliedList(parent);
        });

        MessageBoardModel.lastMessageTime = Time.unscaledTime;
    }

    public static void DelMessage(MessageBoardModel boardModel, MessageModel model, int id)
    {
        PostData data = new PostData();
        data["message_id"] = id.ToString();

        Request.Post("message/DelMessage", data, (ret) =>
        {
            // A board model takes priority and its current page is reloaded. The reply list is
            // refreshed only when there is no board model, and with neither nothing reloads.
            if (boardModel != null)
            {
                boardModel.CurrPage();
            }
            else if (model != null)
            {
                GetRepliedList(model);
            }
        });
    }

    public static void LikeMessage(MessageModel model, Callback_JsonData callBack = null)
    {
        PostData data = new PostData();
        data["message_id"] = model.message_id.ToString();

        Request.Post("message/Like", data, (ret) =>
        {
            // The like state is toggled locally rather than read from the response: liking adds
            // one to like_count and unliking subtracts one.
            model.isLike = !model.isLike;
            if (model.isLike)
            {
                model.like_count++;
            }
            else
            {
                model.like_count--;
            }
            if (callBack != null)
            {
                callBack(ret);
            }
        });
    }

    /// <summary>
    /// The response is ignored, and BuyEmote likewise changes nothing locally.
    /// </summary>
    public static void CopyMessage(MessageModel model)
    {
        PostData data = new PostData();
        data["message_id"] = model.message_id.ToString();

        Request.Post("message/CopyMessage", data, (ret) =>
        {

        });
    }

    public static void EmoteTrace()
    {
        Request.Post("message/EmoteTrace", null, (ret) =>
        {
            EmoteGroupModel.Update(ret);
        });
    }

    public static void BuyEmote(EmoteGroupModel model)
    {
        PostData data = new PostData();
        data["item_id"] = model.group_id.ToString();
        Request.Post("message/BuyEmote", data, (ret) =>
        {
            
        });
    }
}
