/*
 * Renders one table row, a top-level message or a comment, with sender, text or emoji, time,
 * likes, reply count and delete button. SetModel starts the RefreshUI coroutine, which may wait a
 * frame in SetTipInfo to measure the reply-target header and build a spacer of non-breaking spaces
 * so the message text starts after it. A row with a newestComment clones itself once into a scaled
 * child cell that shows that comment. The static lastSelectCell keeps one highlighted comment, and
 * button handlers forward to the owning MessageBoardView unless it is sliding.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using System.Collections;
using System.Text;

public class MessageListCell : TableViewCell
{
	public RectTransform cellContent;

	public UIImage playerIcon;
	public EmoteIcon emoji;
	public UIText playerLevel;
	public UIText playerName;
	public UIText messageText;
	public UIText alreadyDeleted;
	public UIText floors;
	public UIText messageTime;
	public UIText likeNum;
	public UIText commentNum;
	public GameObject bg;
	public GameObject commentBg;
	public GameObject selectObj;
	public VELDEBEXButton likeBtn;
	public VELDEBEXButton addBtn;
	public VELDEBEXButton delBtn;

	// 评论会回复谁
	public GameObject targetTipObj;
	public UIText targetName;
	public UIText leftTip;
	public UIText rightTip;

	/// <summary>
	/// Read by MessageBoardView.OnCellSizeGet; the extra height fits the nested newest-comment
	/// cell.
	/// </summary>
	public static Vector2 cellSize = new Vector2(1000, 142);
	public static Vector2 cellSizeExtra = new Vector2(1000, 250);

	private bool selected;
	private string formatStr = "<color=#FFFFFF00>{0}</color>";
	private MessageModel _model;
	/// <summary>
	/// Shared by all cells so selecting one comment can unhighlight the previous one; the view's
	/// Reset clears it.
	/// </summary>
	public static MessageListCell lastSelectCell;

	//-------------- 基础函数 ----------------

	public void SetModel(MessageModel model)
	{
		_model = model;
		StartCoroutine(RefreshUI());
	}

	IEnumerator RefreshUI()
	{
		playerIcon.spriteInfo = _model.fromUser.GetIcon();
		playerLevel.text = TextConfig.Tr(10000005) + _model.fromUser.level;
		playerName.text = _model.fromUser.name;

		// The header appears for a top-level entry on the visitor board or for a comment aimed at
		// a second user, never for Especial entries.
		bool b1 = _model.parent == null && MessageBoardModel.currBoard == MessageBoardModel.Footmark;
		bool b2 = _model.parent != null && _model.toSecUser != null;
		targetTipObj.SetActiveEx((b1 || b2) && _model.type != MessageModel.MessageType.Especial);
		// Reset on every refresh so a reused cell with no header doesn't keep the previous model's
		// spacer.
		placeholderStr = string.Empty;
		if (targetTipObj.activeSelf) {
			yield return StartCoroutine(SetTipInfo(_model.parent != null));
		}
		switch (_model.type)
		{
			case MessageModel.MessageType.Emoji:
				emoji.gameObject.SetActiveEx(true);
				messageText.gameObject.SetActiveEx(true);
				alreadyDeleted.gameObject.SetActiveEx(false);

				// The text holds only the spacer and the emoji sits right after it, at text x plus
				// preferred width.
				messageText.text = placeholderStr;
				float right = messageText.transform.localPosition.x + messageText.preferredWidth;
				Vector3 vec3 = emoji.transform.localPosition;
				vec3.x = right;
				emoji.transform.localPosition = vec3;
				emoji.SetConfig(_model.emoteConfig);
				break;
			case MessageModel.MessageType.String:
				emoji.gameObject.SetActiveEx(false);
				messageText.gameObject.SetActiveEx(true);
				alreadyDeleted.gameObject.SetActiveEx(false);

				messageText.text = placeholderStr + _model.message;
				break;
			case MessageModel.MessageType.Especial:
				emoji.gameObject.SetActiveEx(false);
				messageText.gameObject.SetActiveEx(false);
				alreadyDeleted.gameObject.SetActiveEx(true);

				string mStr = TextConfig.Tr(11800007);
				if (MessageBoardModel.currBoard == MessageBoardModel.Footmark)
					mStr = TextConfig.Tr(11800010, new object[] { _model.toUser.name });
				string sStr = TextConfig.Tr(11800008);
				alreadyDeleted.text = (_model.parent == null) ? mStr : sStr;
				break;
		}

		// Floors show for top-level entries on the own board and for comments that are neither the
		// newest preview nor aimed at a second user.
		b1 = MessageBoardModel.currBoard == MessageBoardModel.LeaveMessage && _model.parent == null;
		b2 = (_model.parent != null) && (_model != _model.parent.newestComment) && _model.toSecUser == null;
		floors.gameObject.SetActiveEx(b1 || b2);
		floors.text = _model.floors + TextConfig.Tr(10200069);

		messageTime.text = GameTimeTool.GetDate(_model.message_time).ToString("yyyy-MM-dd  HH:mm");
		// Time is shifted to -315 for top-level rows and -190 for comments.
		messageTime.rectTransform.anchoredPosition = (_model.parent == null) ? Vector2.right * -315 : Vector2.right * -190;

		likeNum.text = _model.like_count.ToString();
		likeBtn.SetActiveEx(_model.isLike);

		commentNum.transform.parent.gameObject.SetActiveEx(_model.parent == null && _model.type != MessageModel.MessageType.Especial);
		commentNum.text = _model.reply_count.ToString();

		bg.SetActiveEx(_model.parent == null);
		commentBg.SetActiveEx(_model.parent != null);

		delBtn.gameObject.SetActiveEx(_model.fromUser.uid == PlayerModel.I.user_id || _model.toUser.uid == PlayerModel.I.user_id);

		SetBottomActive(_model.type != MessageModel.MessageType.Especial);

		// Restores highlight state on reuse: the cell matching the parent's selectComment is
		// selected, any other one cleared.
		if (_model.parent != null && _model.parent.selectComment != null)
		{
			if (_model.parent.selectComment.message_id == _model.message_id)
			{
				if (!selected)
					ChangeSelect();
			}
			else
				HideSelectObj();
		}

		if (_model.newestComment != null)
		{
			// Created once and reused: 0.8 scale, 120 wider, comment background flipped
			// vertically, and given this cell's OnCellClick and OnLongTouch.
			if (!newestCell)
			{
				newestCell = Object.Instantiate(this, transform, false);
				newestCell.transform.localScale = Vector3.one * 0.8f;
				newestCell.rectTransform.localPosition = cellContent.localPosition;
				Vector2 size = newestCell.rectTransform.sizeDelta;
				size.x += 120;
				newestCell.rectTransform.sizeDelta = size;
				newestCell.commentBg.transform.localScale = new Vector3(1f, -1f, 1f);
			}
			newestCell.gameObject.SetActiveEx(true);
			newestCell.ResetAction(OnCellClick, OnLongTouch);
			newestCell.SetModel(_model.newestComment);
		}
		else
		{
			if (newestCell)  
				newestCell.gameObject.SetActiveEx(false);
		}
	}

	private IEnumerator SetTipInfo(bool isComment)
	{
		// The header is measured by its preferred width and divided by one space's width, e.g.
		// header 230 and space 12 give ceil(19.17) = 20 spaces.
		string left = isComment ? TextConfig.Tr(10205070) : TextConfig.Tr(10205069);
		string right = isComment ? "：" : TextConfig.Tr(10205068);
		string tName = isComment ? _model.toSecUser.name : _model.toUser.name;
		leftTip.text = left;
		rightTip.text = right;
		targetName.text = tName;
		messageText.text = no_breaking_space; // for count length
		yield return null; // waiting for ui display on screen, so count correct width
		HorizontalLayoutGroup h_group = targetTipObj.GetComponent<HorizontalLayoutGroup>();
		h_group.CalculateLayoutInputHorizontal();
		float sum = h_group.preferredWidth;
		float unit = messageText.preferredWidth;
		int num = Mathf.CeilToInt(sum / unit);
		StringBuilder sb = new StringBuilder(num);
		for (int i = 0; i < num; i++) {
			sb.Append(no_breaking_space);
		}
		placeholderStr = sb.ToString();
	}

	private void SetBottomActive(bool active)
	{
		messageTime.gameObject.SetActiveEx(active);
		likeBtn.transform.parent.gameObject.SetActiveEx(active);
		addBtn.gameObject.SetActiveEx(active);
	}

	//-------------- 点击事件 ----------------

	public bool ChangeSelect()
	{
		// Needs _model.parent, so it applies to comments only; selecting records the comment on
		// the parent, deselecting clears it and lastSelectCell.
		selected = !selected;
		selectObj.SetActiveEx(selected);
		if (selected)
		{
			_model.parent.selectComment = _model;
			if (lastSelectCell && lastSelectCell != this)
				lastSelectCell.HideSelectObj();
			lastSelectCell = this;
		}
		else
		{
			_model.parent.selectComment = null;
			lastSelectCell = null;
		}

		return selected;
	}

	/// <summary>
	/// Clears only the visual and flag, leaving parent.selectComment and lastSelectCell unchanged.
	/// </summary>
	public void HideSelectObj()
	{
		selected = false;
		selectObj.SetActiveEx(false);
	}

	//-------------- 外部事件 ----------------

	public void Like()
	{
		if ((tableViewController.View as MessageBoardView).isMove)
			return;
		// The callback refreshes just the like button and count from the model once the request
		// answers.
		MessageBoardRequest.LikeMessage(_model, (JsonData data) => 
		{
				likeBtn.SetActiveEx(_model.isLike);
				likeNum.text = _model.like_count.ToString();
		});
	}

	public void AddOne()
	{
		MessageBoardView ret = tableViewController.View as MessageBoardView;
		if (ret.isMove)
			return;
		ret.AddOne(_model);
	}

	public void Delete()
	{
		// Same rule as the delete button's visibility: the sender or the board target must be the
		// local player.
		if (_model.fromUser.uid != PlayerModel.I.user_id && _model.toUser.uid != PlayerModel.I.user_id)
			return;

		MessageBoardView ret = tableViewController.View as MessageBoardView;
		if (ret.isMove)
			return;
		ret.Delete(_model);
	}

	/// <summary>
	/// For another user, the follow list and then the friend info are fetched in sequence before
	/// FriendView opens with the info view on top.
	/// </summary>
	public void OnClickPlayerIcon()
	{
		if (_model.fromUser.uid == PlayerModel.I.user_id)
		{
			ViewController.Navigation.SwitchView<FriendInfoView>((ret) => (ret as FriendInfoView).SetModel(FriendInfoModel.GetSelfModel()));
		}
		else
		{
			FriendRequest.GetFollowList(() =>
			{
				FriendRequest.GetFriendInfo(_model.fromUser.uid, () =>
				{
					ViewController.Navigation.SwitchView<FriendView>((obj) => 
					ViewController.Navigation.OpenViewAsync<FriendInfoView>(true, ret => (ret as FriendInfoView).SetModel(FriendInfoModel.CurrentFriend)));
				});
			});
		}
	}

	/// <summary>
	/// Same condition as the header. The view is disabled so board callbacks and OnDestroy's reset
	/// are skipped while that user's board loads, and it is reloaded once data is complete.
	/// </summary>
	public void OnClickTargetName()
	{
		bool b1 = _model.parent == null && MessageBoardModel.currBoard == MessageBoardModel.Footmark;
		bool b2 = _model.parent != null && _model.toSecUser != null;
		if (b1 || b2)
		{
			tableViewController.View.enabled = false;
			MessageBoardModel.Reset(true);
			var user = b1 ? _model.toUser : _model.toSecUser;
			MessageBoardModel.LeaveMessage.GetData(user, () =>
			{
				if (!MessageBoardModel.LeaveMessage.IsUpdateDataComplete)
					return;

				tableViewController.View.enabled = true;
				MessageBoardView ret = tableViewController.View as MessageBoardView;
				ret.ReloadView(MessageBoardModel.LeaveMessage);
			});
		}
	}

	private MessageListCell newestCell;

	/// <summary>
	/// A non-breaking space keeps the spacer from wrapping.
	/// </summary>
	private readonly string no_breaking_space = "\u00A0";

	/// <summary>
	/// Filled by SetTipInfo and put in front of the message text.
	/// </summary>
	private string placeholderStr = string.Empty;
}
