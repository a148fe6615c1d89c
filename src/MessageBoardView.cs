/*
 * Drives a two-level message board screen: a paged list of top-level messages and, once a message
 * is picked, the list of its replies. The model's current list is copied into messageList, and the
 * table reads that copy through the data-source callbacks for count, size and cell content.
 * Opening a message slides the content left with DOTween, then SwitchToComment clears the list and
 * waits for the reply data. Back only asks the model for the current page, and the board callback
 * that follows slides back through MoveToMessage. isMove is true while a slide runs, and the
 * model's SelectedMessage decides which level is shown.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using DG.Tweening;

public class MessageBoardView : ViewController, ITableViewDataSource
{
	public VFreeListController Table;
	public InputField inputField;
	public VELDEBEXButton backBtn;
	public Transform tabParent;
	public VELDEBEXScrollRect scrollRect;
	public Text upSlideText;
	public Text downSlideText;
	public Text noMessageText;
	public PageIndex page;
	public TabHeader tab;
	/// <summary>
	/// Set while a slide tween runs and cleared by SwitchToComment or SwitchToMessage when it ends;
	/// cells read it too and ignore clicks mid-slide.
	/// </summary>
	[HideInInspector]
	public bool isMove;
	/// <summary>
	/// How far the content must be dragged past a viewport edge in OnEndDrag before the reply list
	/// is requested again.
	/// </summary>
	public int refreshThreshold = 100;

	/// <summary>
	/// Becomes true when the reply callback arrives; if that happens during the slide,
	/// SwitchToComment loads the replies when it finishes.
	/// </summary>
	private bool getDataReady;
	/// <summary>
	/// Set by Back so the next board callback slides back to the message list instead of only
	/// reloading it.
	/// </summary>
	private bool isInTheBack;
	/// <summary>
	/// Row to scroll to on the next RefreshList; -1 means scroll to top, and it is reset to -1
	/// after one use.
	/// </summary>
	private int moveToIndex = -1;
	private MessageBoardModel _model;
	private List<MessageModel> messageList;
	/// <summary>
	/// Index 0 is the own-board tab, 1 the visitor tab and 2 the reply list.
	/// </summary>
	private Vector2[] m_tableSize = new Vector2[] { new Vector2(1020, 425), new Vector2(1020, 475), new Vector2(1020, 535) };
	/// <summary>
	/// Pager positions for tab 0 and tab 1.
	/// </summary>
	private Vector2[] m_pagePos = new Vector2[] { new Vector2(0, 120), new Vector2(0, 65) };
	private Vector3 tabParentPos;
	/// <summary>
	/// Horizontal slide distance; the tab header also moves down by m_downShiftDis on entering
	/// replies and back up on leaving.
	/// </summary>
	private float m_leftShiftDis = 1300;
	private float m_downShiftDis = 60;
	private float m_moveDuration = 0.5f;

	public override ViewQueue MyViewQueue { get{ return ViewQueue.NeedCommonView; } }
	public override AidViewType MyAidType { get { return AidViewType.Top; } }
	/// <summary>
	/// Title falls back to a default text with no model, uses a fixed text for the local player's
	/// own board, and otherwise puts the board owner's name before a suffix.
	/// </summary>
	public override string ViewNameStr {
		get {
			if (_model == null)
				return TextConfig.Tr(10200074);

			if (_model.user.uid == PlayerModel.I.user_id)
				return TextConfig.Tr(11800003);
			else
				return _model.user.name + TextConfig.Tr(10200073);
		}
	}

	//-------------- 基础函数 ----------------

	protected override void Awake()
	{
		base.Awake();
		scrollRect.onEndnDrag.AddListener(OnEndDrag);

		// Kept so ReloadView can put the header back after a slide has shifted it.
		tabParentPos = tabParent.localPosition;
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		scrollRect.onEndnDrag.RemoveListener(OnEndDrag);

		// Shared model state is reset only while the view is enabled; OnClickTargetName disables
		// the view while it loads another user's board.
		if (enabled)
			MessageBoardModel.Reset(false);
	}

	//-------------- model处理 ----------------

	public void ReloadView(MessageBoardModel model)
	{
		// SetModel runs first so the later steps, which read _model, see the new board.
		SetModel(model);
		tab.OnHeadClick(0);
		SwitchToMessage();
		tabParent.localPosition = tabParentPos;
		RefreshUI();
	}

	public void SetModel(MessageBoardModel model)
	{
		_model = model;
		SetMessageList(_model.GetMessageList());
	}

	private void SetMessageList(List<MessageModel> list)
	{
		// The view keeps its own list and refills it in place, so clearing it in SwitchToComment
		// leaves the model's list untouched.
		if (messageList == null)
			messageList = new List<MessageModel>(list);
		else
		{
			messageList.Clear();
			messageList.AddRange(list);
		}

		// On empty, the message level hides the pager and names the board type in the empty text,
		// while the reply level shows a no-replies text and leaves the pager as it is.
		if (messageList.Count == 0)
		{
			noMessageText.gameObject.SetActiveEx(true);
			upSlideText.text = downSlideText.text = string.Empty;

			if (_model.SelectedMessage == null)
			{
				page.gameObject.SetActiveEx(false);
				if (_model == MessageBoardModel.LeaveMessage)
					noMessageText.text = TextConfig.Tr(11800004);
				else if (_model == MessageBoardModel.Footmark)
					noMessageText.text = TextConfig.Tr(11800005);
			}
			else
			{
				noMessageText.text = TextConfig.Tr(11800006);
			}
		}
		else
		{
			noMessageText.gameObject.SetActiveEx(false);
			// Slide hints are shown only at reply level, where dragging refreshes instead of
			// paging.
			if (_model.SelectedMessage == null)
			{
				page.gameObject.SetActiveEx(true);
				upSlideText.text = downSlideText.text = string.Empty;
			}
			else
				upSlideText.text = downSlideText.text = TextConfig.Tr(10200075);
		}

		RefreshList();
	}

	/// <summary>
	/// Reloads, then scrolls either to the top or, once, to moveToIndex, so returning from replies
	/// lands on the message that was open. pageIndex is zero-based, so pageIndex 0 shows as page 1.
	/// </summary>
	private void RefreshList()
	{
		Table.Reload();
		if (moveToIndex < 0)
			Table.MoveToTop();
		else
		{
			Table.MoveToIndex(moveToIndex);
			moveToIndex = -1;
		}
		if (_model.SelectedMessage == null)
			page.SetPageShow(_model.pageIndex + 1, _model.pageMax);
	}

	//-------------- 页面导航 ----------------

	private void OnEndDrag(PointerEventData data)
	{
		// Drag refresh runs only at reply level, with no slide running and at least one entry.
		if (isMove)
			return;
		if (messageList.Count == 0)
			return;
		if (_model.SelectedMessage == null)
			return;

		// Corners come back as bottom-left, top-left, top-right, bottom-right, so index 1 gives a
		// rect's top y and index 0 its bottom y.
		Vector3[] fPivots = new Vector3[4];
		scrollRect.viewport.GetLocalCorners(fPivots);
		float contentTop = fPivots[1].y;
		float tableTop = fPivots[0].y;
		scrollRect.content.GetLocalCorners(fPivots);
		float contentBottom = fPivots[1].y;
		float tableBottom = fPivots[0].y;
		float localPosY = scrollRect.content.localPosition.y;

		// First test: the content top has been pulled below the viewport top by more than the
		// threshold; second: the content bottom has been pushed above the viewport bottom by more.
		// E.g. viewport top 300, content top 300, localPosY -150 gives 300 - 150 = 150 > 100.
		if (contentTop - (localPosY + contentBottom) > refreshThreshold)
			MessageBoardRequest.GetRepliedList(_model.SelectedMessage);
		else if (localPosY + tableBottom - tableTop > refreshThreshold)
			MessageBoardRequest.GetRepliedList(_model.SelectedMessage);
	}

	/// <summary>
	/// The pager's page is one-based and pageIndex zero-based, and only one step is taken: pageNum
	/// 3 with pageIndex 0 still calls NextPage once.
	/// </summary>
	public void OnPageChange(int pageNum)
	{
		if (isMove)
			return;
		if (_model.SelectedMessage != null)
			return;

		if (pageNum - 1 < _model.pageIndex)
			_model.PreviousPage();
		else if (pageNum - 1 > _model.pageIndex)
			_model.NextPage();
	}

	/// <summary>
	/// Ignored at reply level. Tab 0 shows the input and reloads LeaveMessage only when coming from
	/// the visitor board; tab 1 hides the input and always requests Footmark data for the user
	/// built from PlayerModel.
	/// </summary>
	public void OnTabChange(int index, GameObject tabObj)
	{
		if (isMove)
			return;
		if (_model.SelectedMessage != null)
			return;

		if (index == 0)//留言板
		{
			inputField.gameObject.SetActiveEx(true);

			page.Rect().anchoredPosition = m_pagePos[0];
			Table.Rect().sizeDelta = m_tableSize[0];

			if (_model == MessageBoardModel.Footmark)
				MessageBoardModel.LeaveMessage.GetData(MessageBoardModel.LeaveMessage.user);
		}
		else if (index == 1)//访客留言
		{
			inputField.gameObject.SetActiveEx(false);

			page.Rect().anchoredPosition = m_pagePos[1];
			Table.Rect().sizeDelta = m_tableSize[1];

			MessageBoardModel.Footmark.GetData(UserStruct.GetFromPlayerModel());
		}
	}

	//-------------- 主页相关 ----------------

	public void LeaveMessage()
	{
		if (isMove)
			return;

		// A 10-second cooldown shared through MessageBoardModel.lastMessageTime; unscaledTime
		// keeps it independent of the time scale.
		if (Time.unscaledTime - MessageBoardModel.lastMessageTime < 10f)
		{
			TextChangedView.AddChangedAndShow(TextConfig.Tr(10200068));
			return;
		}

		// At message level, only the own-board model posts and the visitor board sends nothing. At
		// reply level, the selected comment is the target if one is marked, otherwise the message,
		// and Especial targets are refused with the text kept. Other paths clear the input even
		// when nothing was sent.
		if (_model.SelectedMessage == null)
		{
			if (_model == MessageBoardModel.LeaveMessage)
				if (!string.IsNullOrEmpty(inputField.text))
					MessageBoardRequest.LeaveMessage(_model, MaskWordTool.ReplaceMaskWord(inputField.text), MessageModel.MessageType.String);
		}
		else
		{
			if (!string.IsNullOrEmpty(inputField.text))
			{
				if (_model.SelectedMessage.selectComment == null)
				{
					if (_model.SelectedMessage.type == MessageModel.MessageType.Especial)
					{
						TextChangedView.AddChangedAndShow(TextConfig.Tr(10200075));
						return;
					}
					MessageBoardRequest.ReplyMessage(_model.SelectedMessage, MaskWordTool.ReplaceMaskWord(inputField.text), MessageModel.MessageType.String);
				}
				else
				{
					if (_model.SelectedMessage.selectComment.type == MessageModel.MessageType.Especial)
					{
						TextChangedView.AddChangedAndShow(TextConfig.Tr(10200076));
						return;
					}
					MessageBoardRequest.ReplyComment(_model.SelectedMessage, _model.SelectedMessage.selectComment.message_id, MaskWordTool.ReplaceMaskWord(inputField.text), MessageModel.MessageType.String);
				}
			}
		}
		inputField.text = string.Empty;
	}

	/// <summary>
	/// Clears the single highlighted cell and the reply selection, so the message list comes back
	/// with nothing selected.
	/// </summary>
	private void Reset()
	{
		if (MessageListCell.lastSelectCell)
		{
			MessageListCell.lastSelectCell.HideSelectObj();
			MessageListCell.lastSelectCell = null;
		}

		if (_model != null && _model.SelectedMessage != null)
		{
			_model.SelectedMessage.selectComment = null;
			_model.SelectedMessage = null;
		}
	}

	/// <summary>
	/// Starts the slide into replies; isMove stays true until the content tween completes and
	/// SwitchToComment builds the reply view.
	/// </summary>
	private void MoveToComment()
	{
		isMove = true;
		Vector3 nowPos = scrollRect.content.localPosition;
		nowPos.x = -m_leftShiftDis;
		scrollRect.content.DOLocalMove(nowPos, m_moveDuration).onComplete = SwitchToComment;
		nowPos = tabParent.localPosition;
		nowPos.y -= m_downShiftDis;
		tabParent.DOLocalMove(nowPos, m_moveDuration);
	}

	/// <summary>
	/// Nothing slides here: isInTheBack is flagged and the model reloads the current page, and the
	/// board callback then runs MoveToMessage.
	/// </summary>
	public void Back()
	{
		if (isMove)
			return;

		if (_model.SelectedMessage == null)
			return;
		isInTheBack = true;
		_model.CurrPage();
	}

	/// <summary>
	/// Rebuilds the message list off screen to the left, records where the open message sits so
	/// RefreshList scrolls to it, then slides the content back in.
	/// </summary>
	private void MoveToMessage()
	{
		if (_model == MessageBoardModel.Footmark)
			Table.Rect().sizeDelta = m_tableSize[1];
		else
			Table.Rect().sizeDelta = m_tableSize[0];

		Vector3 nowPos = scrollRect.content.localPosition;
		nowPos.x = -m_leftShiftDis;
		scrollRect.content.localPosition = nowPos;
		// Must run before Reset clears SelectedMessage; FindIndex returns -1 when the message is
		// no longer on the page, which makes RefreshList scroll to the top.
		moveToIndex = _model.GetMessageList().FindIndex(m => m.message_id == _model.SelectedMessage.message_id);
		Reset();
		SetModel(_model);

		isMove = true;
		nowPos = scrollRect.content.localPosition;
		nowPos.x = 0;
		scrollRect.content.DOLocalMove(nowPos, m_moveDuration).onComplete = SwitchToMessage;
		nowPos = tabParent.localPosition;
		nowPos.y += m_downShiftDis;
		tabParent.DOLocalMove(nowPos, m_moveDuration);
	}

	/// <summary>
	/// Emptying the list before Reload keeps the old messages from showing while replies load; if
	/// the reply data already arrived during the slide, it is filled here, otherwise
	/// __message_Reply fills it.
	/// </summary>
	private void SwitchToComment()
	{
		messageList.Clear();
		Table.Reload();

		Table.Rect().sizeDelta = m_tableSize[2];

		Vector3 nextPos = scrollRect.content.localPosition;
		nextPos.x = 0;
		scrollRect.content.localPosition = nextPos;

		inputField.gameObject.SetActiveEx(true);
		(inputField.placeholder as Text).text = TextConfig.Tr(10200070);

		backBtn.gameObject.SetActiveEx(true);
		page.gameObject.SetActiveEx(false);

		isMove = false;

		if (getDataReady)
			SetMessageList(_model.SelectedMessage.RepliedList);
	}

	/// <summary>
	/// The input stays hidden on the visitor board.
	/// </summary>
	private void SwitchToMessage()
	{
		if (_model == MessageBoardModel.Footmark)
			inputField.gameObject.SetActiveEx(false);

		(inputField.placeholder as Text).text = TextConfig.Tr(10200071);

		backBtn.gameObject.SetActiveEx(false);
		page.gameObject.SetActiveEx(true);

		isMove = false;
	}

	/// <summary>
	/// Posts an entry's own content and type again: a top-level entry gets it as a reply and its
	/// reply list opens, while a comment gets it as a reply to that comment under its parent. An
	/// emoji from a closed group shows the unlock condition when it has no cost, or a purchase
	/// prompt when it does.
	/// </summary>
	public void AddOne(MessageModel model)
	{
		if (isMove)
			return;

		if (model.type == MessageModel.MessageType.Emoji)
		{
			EmoteGroupModel groupModel = EmoteGroupModel.GetByGroupId(model.emoteConfig.item_id);
			if (!groupModel.isOpen)
			{
				if (groupModel.config.EmoteCost.Unit == null)
				{
					string conditionStr = groupModel.config.EmoteCondition.Unit.GetConditionDes();
					AlertHelper.Open(TextConfig.Tr(10102030, conditionStr));
				}
				else
					BuyEmote(groupModel);
				return;
			}
		}

		if (Time.unscaledTime - MessageBoardModel.lastMessageTime < 10f)
		{
			TextChangedView.AddChangedAndShow(TextConfig.Tr(10200068));
			return;
		}

		if (model.parent == null)
		{
			if (model.type == MessageModel.MessageType.Especial)
			{
				TextChangedView.AddChangedAndShow(TextConfig.Tr(10200075));
				return;
			}
			getDataReady = false;
			_model.SelectedMessage = model;
			MessageBoardRequest.ReplyMessage(model, model.message, model.type);
			MoveToComment();
		}
		else
		{
			if (model.type == MessageModel.MessageType.Especial)
			{
				TextChangedView.AddChangedAndShow(TextConfig.Tr(10200076));
				return;
			}
			// Only a repeat on the parent's newestComment selects the parent and slides into its
			// replies.
			if (model == model.parent.newestComment)
			{
				_model.SelectedMessage = model.parent;
				MoveToComment();
			}
			getDataReady = false;
			MessageBoardRequest.ReplyComment(model.parent, model.message_id, model.message, model.type);
		}
	}

	/// <summary>
	/// Deleting a top-level entry adds a second warning line. For a comment, delNewestComment tells
	/// __message_Reply to reload only the current board.
	/// </summary>
	public void Delete(MessageModel model)
	{
		if (isMove)
			return;

		string disStr = (model.parent == null) ? TextConfig.Tr(10102026) + "\n\n" + TextConfig.Tr(10102032) :
			TextConfig.Tr(10102027);
		string confirmStr = TextConfig.Tr(10200072);
		AlertHelper.Ask(disStr, TextAnchor.MiddleCenter, () => {
			if (model.parent == null)
				MessageBoardRequest.DelMessage(_model, null, model.message_id);
			else
			{
				MessageBoardRequest.delNewestComment = (model.parent != null) && (model.parent.newestComment == model);
				MessageBoardRequest.DelMessage(null, model.parent, model.message_id);
			}
		}, null, confirmStr);
	}

	public void OpenEmote()
	{
		MessageBoardRequest.EmoteTrace();
	}

	private void BuyEmote(EmoteGroupModel groupModel)
	{
		Cost need = groupModel.config.EmoteCost;
		AlertHelper.OpenUsedCost(TextConfig.Tr(10101028), TextConfig.Tr(10102029), need, () => {
			MessageBoardRequest.BuyEmote(groupModel);
		});
	}

	/// <summary>
	/// A top-level non-Especial entry opens its replies. A comment toggles its highlight, and the
	/// placeholder then names the commenter, so LeaveMessage replies to that comment.
	/// </summary>
	public void OnCellClick(TableViewController table, TableViewCell cell)
	{
		if (isMove)
			return;

		MessageModel curMessage = messageList[cell.Index];
		if (curMessage.parent == null)
		{
			if (curMessage.type == MessageModel.MessageType.Especial)
				return;
			getDataReady = false;
			_model.SelectedMessage = curMessage;
			MessageBoardRequest.GetRepliedList(curMessage);
			MoveToComment();
		}
		else
		{
			MessageListCell selectCell = cell as MessageListCell;
			if (selectCell.ChangeSelect())
				(inputField.placeholder as Text).text = TextConfig.Tr(11800002, new object[] { curMessage.fromUser.name });
			else
				(inputField.placeholder as Text).text = TextConfig.Tr(10200070);
		}
	}

	//-------------- visual free list ----------------

	public int OnCellCountGet(TableViewController table)
	{
		return messageList.Count;
	}
	public void OnCellLongTouch(TableViewController table, TableViewCell cell)
	{
	}
	/// <summary>
	/// Rows with a newestComment take the taller size to fit the nested preview cell.
	/// </summary>
	public Vector2 OnCellSizeGet(TableViewController table, int index)
	{
		if (messageList == null)
			return Vector2.zero;
		else
			return messageList[index].newestComment == null ? MessageListCell.cellSize : MessageListCell.cellSizeExtra;
	}
	public void OnCellUpdate(TableViewController table, TableViewCell cell)
	{
		(cell as MessageListCell).SetModel(messageList[cell.Index]);
	}

	//-------------- message call back ----------------

	private void __message_MessageBoard()
	{
		// Skipped while the view is disabled or LeaveMessage data is incomplete; otherwise it
		// finishes a Back by sliding or simply reloads.
		if (!enabled)
			return;
		if (!MessageBoardModel.LeaveMessage.IsUpdateDataComplete)
			return;

		if (isInTheBack)
		{
			isInTheBack = false;
			MoveToMessage();
		}
		else
			SetModel(MessageBoardModel.LeaveMessage);
	}

	/// <summary>
	/// Same handling as __message_MessageBoard.
	/// </summary>
	private void __message_TaMessageBoard()
	{
		if (!enabled)
			return;
		if (!MessageBoardModel.LeaveMessage.IsUpdateDataComplete)
			return;

		if (isInTheBack)
		{
			isInTheBack = false;
			MoveToMessage();
		}
		else
			SetModel(MessageBoardModel.LeaveMessage);
	}

	/// <summary>
	/// Re-enables the view that OnClickTargetName disabled and calls MessageBoardModel.Restore.
	/// </summary>
	private void Error_message_TaMessageBoard()
	{
		enabled = true;
		MessageBoardModel.Restore();
	}

	/// <summary>
	/// Ignored while getRepliedByMainMessage is non-negative, because __message_Reply then does the
	/// refresh.
	/// </summary>
	private void __message_LeaveBoard()
	{
		if (!MessageBoardModel.Footmark.IsUpdateDataComplete)
			return;
		if (MessageBoardRequest.getRepliedByMainMessage >= 0)
			return;

		if (isInTheBack)
		{
			isInTheBack = false;
			MoveToMessage();
		}
		else
			SetModel(MessageBoardModel.Footmark);
	}

	/// <summary>
	/// A non-negative getRepliedByMainMessage marks a visitor-board reply flow, and only value 0
	/// acts: it resets to -1, steps back a page if the Footmark page is empty and not the first,
	/// and otherwise finishes a Back or reloads Footmark.
	/// </summary>
	private void __message_Reply()
	{
		if (MessageBoardRequest.getRepliedByMainMessage >= 0)
		{
			if (MessageBoardRequest.getRepliedByMainMessage == 0)
			{
				MessageBoardRequest.getRepliedByMainMessage = -1;
				if (MessageBoardModel.Footmark.GetMessageList().Count == 0 && MessageBoardModel.Footmark.pageIndex > 0)
					MessageBoardModel.Footmark.PreviousPage();
				else
				{
					if (isInTheBack)
					{
						isInTheBack = false;
						MoveToMessage();
					}
					else
						SetModel(MessageBoardModel.Footmark);
				}
			}
			return;
		}

		if (MessageBoardRequest.delNewestComment)//删除最新评论的回调，不需要刷新主体
		{
			MessageBoardRequest.delNewestComment = false;
			SetModel(_model);
			return;
		}

		// During a slide the list is left for SwitchToComment to fill.
		getDataReady = true;

		if (!isMove)
			SetMessageList(_model.SelectedMessage.RepliedList);
	}

	private void __message_EmoteTrace()
	{
		ViewController.Navigation.OpenViewAsync<EmoteView>();
	}

	private void __message_BuyEmote()
	{
		TextChangedView.AddChangedAndShow(TextConfig.Tr(10200020));
	}
}
