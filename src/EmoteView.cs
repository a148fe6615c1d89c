/*
 * A dialog that lists emote group tabs and the emotes of the selected group, and posts the chosen
 * emote to the current message board. Input is blocked through isMove until aniGo finishes sliding
 * in. RefreshUI loads the groups and the selected group's emotes, fills the tab row for the
 * current page and reloads the table, which reads emoteList through the data-source methods.
 * Clicking an emote in a locked group shows either its unlock condition or a purchase offer.
 * Clicking one in an unlocked group sends it and closes the view.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

[ViewAsset]
public class EmoteView : ViewController, ITableViewDataSource {
	public override ViewQueue MyViewQueue { get { return ViewQueue.DialogView; } }
	public override AidViewType MyAidType { get { return AidViewType.None; } }

	public TableViewController Table;
	public UIImage leftArrow;
	public UIImage rightArrow;
	public EmoteGroupIcon[] tabs;
	public UIText tips;
	public Transform aniGo;

	[HideInInspector]
	public bool isMove;
	private List<EmoteGroupModel> groupList;
	private List<EmoteConfig> emoteList;

	private static AlertTrueCallback clp;

	void Start() {

		// Set before the tween starts so tab, arrow and cell clicks are ignored during the 0.5 s
		// slide; the completion callback clears it.
		isMove = true;

		aniGo.DOLocalMove(Vector3.zero, 0.5f)
			.onComplete = () => {
			isMove = false;
		};
	}

	public override void RefreshUI() {
		base.RefreshUI();
		groupList = EmoteGroupModel.GetGroupList();
		if (EmoteGroupModel.selectGroup != null) {
			emoteList = EmoteGroupModel.selectGroup.emoteList;
		}
		SetTabs();
		Table.Reload();
		// emoteList stays null if no group is selected, which counts as an empty list here.
		tips.SetActiveEx(emoteList == null || emoteList.Count <= 0);
	}

	private void SetTabs() {
		int startIndex = EmoteGroupModel.GetStartIndex();
		for (int i = 0; i < tabs.Length; i++) {
			// Tabs show a window of groupList that begins at the start index; e.g. with 4 tabs,
			// start 4 and 6 groups, tabs 0–1 show groups 4–5 and tabs 2–3 are hidden.
			int index = startIndex + i;
			if (index < groupList.Count) {
				tabs[i].gameObject.SetActiveEx(true);
				tabs[i].SetConfig(groupList[index]);
			} else {
				tabs[i].gameObject.SetActiveEx(false);
			}
		}
		// The arrows are only dimmed to 40% alpha; OnLeftClick and OnRightClick check the page
		// bounds themselves.
		leftArrow.color = EmoteGroupModel.HavePreviousPage() ? Color.white : new Color(1, 1, 1, 0.4f);
		rightArrow.color = EmoteGroupModel.HaveNextPage() ? Color.white : new Color(1, 1, 1, 0.4f);
	}

	public void OnTabChenge() {
		if (isMove) {
			return;
		}
		emoteList = EmoteGroupModel.selectGroup.emoteList;
		Table.Reload();
		tips.SetActiveEx(emoteList.Count <= 0);
	}

	public void DropDown(PointerEventData eventData, EmoteGroupIcon icon) {
		foreach (var ele in tabs) {
			if (ele.gameObject.activeSelf == false) {
				continue;
			}

			// A drop counts only on another visible tab that could itself be dragged, and only the
			// first tab whose drop area contains the pointer is swapped.
			if (ele != icon && !ele._model.isRecommended && ele._model.itemConfig != null && RectTransformUtility.RectangleContainsScreenPoint(ele.dropDownArea, eventData.position, eventData.pressEventCamera)) {
				EmoteGroupModel.ChangeGroupPos(ele._model, icon._model);
				break;
			}
		}
		SetTabs();
	}

	public void OnLeftClick() {
		if (isMove) {
			return;
		}
		if (EmoteGroupModel.HavePreviousPage()) {
			EmoteGroupModel.pageIndex--;
			SetTabs();
		}
	}

	public void OnRightClick() {
		if (isMove) {
			return;
		}
		if (EmoteGroupModel.HaveNextPage()) {
			EmoteGroupModel.pageIndex++;
			SetTabs();
		}
	}

	public Vector2 OnCellSizeGet(TableViewController table, int index) {
		return EmoteIcon.CellSize;
	}

	public int OnCellCountGet(TableViewController table) {
		return emoteList != null ? emoteList.Count : 0;
	}

	public void OnCellUpdate(TableViewController table, TableViewCell cell) {
		if (emoteList == null) {
			return;
		}
		var icon = cell as EmoteIcon;
		icon.SetConfig(emoteList[cell.Index]);
	}

	#region  点击&长按
	public void OnCellClick(TableViewController table, TableViewCell cell) {
		if (isMove) {
			return;
		}
		// In a locked group, a group with no cost shows its unlock condition and one with a cost
		// opens the purchase dialog; either way nothing is sent.
		if (!EmoteGroupModel.selectGroup.isOpen) {
			table.PlayAudio(0);
			if (EmoteGroupModel.selectGroup.config.EmoteCost.Unit == null) {
				string condition = EmoteGroupModel.selectGroup.config.EmoteCondition.Unit.GetConditionDes();
				AlertHelper.Open(TextConfig.Tr(10102030, condition));
			} else {
				BuyEmote();
			}
			return;
		}

		// Sending is limited to one message per 10 seconds of unscaled time since
		// MessageBoardModel.lastMessageTime.
		table.PlayAudio(1);

		// 发送评论
		if (Time.unscaledTime - MessageBoardModel.lastMessageTime < 10) {
			TextChangedView.AddChangedAndShow(TextConfig.Tr(10200068));
			return;
		}

		var config = emoteList[cell.Index];
		var currBoard = MessageBoardModel.currBoard;
		// No selected message posts a public message, but only on the LeaveMessage board. A
		// selected message gets a reply, and a selected comment gets a nested comment. Especial
		// targets are refused.
		if (currBoard.SelectedMessage == null) {
			if (currBoard == MessageBoardModel.LeaveMessage) {
				//发表公共留言
				MessageBoardRequest.LeaveMessage(currBoard, config.id.ToString(), MessageModel.MessageType.Emoji);
			}
		} else if (currBoard.SelectedMessage.selectComment == null) {
			if (currBoard.SelectedMessage.type == MessageModel.MessageType.Especial) {
				TextChangedView.AddChangedAndShow(TextConfig.Tr(10200075));
				return;
			}
			//对活动帖子进行回复
			MessageBoardRequest.ReplyMessage(currBoard.SelectedMessage, config.id.ToString(), MessageModel.MessageType.Emoji);
		} else {
			if (currBoard.SelectedMessage.selectComment.type == MessageModel.MessageType.Especial) {
				TextChangedView.AddChangedAndShow(TextConfig.Tr(10200076));
				return;
			}
			//对活动评论进行评论
			MessageBoardRequest.ReplyComment(currBoard.SelectedMessage, currBoard.SelectedMessage.selectComment.message_id, config.id.ToString(), MessageModel.MessageType.Emoji);
		}
		
		OnCloseClick();
	}

	public void OnCellLongTouch(TableViewController table, TableViewCell cell) {

	}
	#endregion

	#region 表情购买
	private void BuyEmote() {
		Cost cost = EmoteGroupModel.selectGroup.config.EmoteCost;
		AlertHelper.OpenUsedCost(TextConfig.Tr(10101028), TextConfig.Tr(10102029), cost, () => {
			MessageBoardRequest.BuyEmote(EmoteGroupModel.selectGroup);
		});
	}

	private void __message_BuyEmote() {
		SetTabs();
	}

	[ContextMenu("DeleteEmoteGroupSort")]
	private void DeleteEmoteGroupSort() {
		// Clears the saved group order both without a key and under the current user's id.
		LocalData.DeleteData(LocalDataType.EmoteGroupSort);
		LocalData.DeleteData(LocalDataType.EmoteGroupSort, PlayerModel.I.user_id);
	}
	#endregion
}
