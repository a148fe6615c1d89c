/*
 * A tab button for one emote group. SetConfig binds a model and updates the lock icon,
 * recommendation badge, label and highlight, while a static reference keeps at most one tab drawn
 * as selected. Clicking selects the group through EmoteGroupModel.selectGroup and asks the owning
 * view to reload its emote list. Dragging a group that is not recommended and has an item config
 * creates a faded copy under the view that follows the pointer. Dropping destroys the copy and
 * passes the drop to view.DropDown, which handles reordering.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class EmoteGroupIcon : MonoBehaviour {
	/// <summary>
	/// Shared by all tab instances, so SetSelectState can clear the previous tab's highlight when
	/// another tab becomes selected.
	/// </summary>
	private static EmoteGroupIcon SelectedIcon;

	public EmoteView view;
	public UIImage Icon;
	public UIImage lockIcon;
	public UIImage BG;
	public UIImage RecommendIcon;
	public SpriteInfo SelectedSprite;
	public UIText groupName;
	public RectTransform dropDownArea;
	private EmoteGroupIcon dragIcon;

	public EmoteGroupModel _model;


	public void SetConfig(EmoteGroupModel model) {
		_model = model;

		RecommendIcon.gameObject.SetActiveEx(_model.isRecommended);

		if (_model.itemConfig != null) {
			groupName.text = _model.itemConfig.item_name;
		} else {
			groupName.text = TextConfig.Tr(11800003);
		}

		SetOpenState();

		SetSelectState(_model == EmoteGroupModel.selectGroup);
	}

	private void SetOpenState() {
		if (_model.isOpen) {
			lockIcon.gameObject.SetActiveEx(false);
			groupName.alignment = TextAnchor.MiddleCenter;
		} else {
			lockIcon.gameObject.SetActiveEx(true);
			groupName.alignment = TextAnchor.MiddleLeft;
		}
	}

	private void SetSelectState(bool isSelected) {
		if (isSelected) {
			if (SelectedIcon != null && SelectedIcon != this) {
				SelectedIcon.SetSelectState(false);
			}
			// A selected tab gets the highlight sprite and 22pt text; deselecting clears the
			// override and goes back to 20pt.
			BG.overrideSpriteInfo = SelectedSprite;
			SelectedIcon = this;
			groupName.fontSize = 22;
		} else {
			BG.overrideSpriteInfo = null;
			groupName.fontSize = 20;
		}
	}

	public void OnPointerClick() {
		if (view.isMove) {
			return;
		}

		if (EmoteGroupModel.selectGroup != _model) {
			EmoteGroupModel.selectGroup = _model;
			SetSelectState(true);
			view.OnTabChenge();
		}
	}

	public void OnBeginDrag(PointerEventData eventData) {
		if (_model.isRecommended || _model.itemConfig == null || view.isMove) {
			return;
		}

		dragIcon = GameObject.Instantiate(this, view.transform, false);
		// The copy gets a CanvasGroup at 30% opacity with raycasts off, so it does not catch
		// pointer events while it follows the drag.
		CanvasGroup canvasGroup = dragIcon.gameObject.AddComponent<CanvasGroup>();
		canvasGroup.alpha = 0.3f;
		canvasGroup.blocksRaycasts = false;
	}

	public void OnDrag(PointerEventData eventData) {
		if (_model.isRecommended || _model.itemConfig == null || view.isMove) {
			return;
		}

		Vector2 localPoint;
		RectTransformUtility.ScreenPointToLocalPointInRectangle(view.transform as RectTransform, eventData.position, eventData.pressEventCamera, out localPoint);
		dragIcon.transform.localPosition = localPoint;
	}

	public void OnEndDrag(PointerEventData eventData) {
		if (_model.isRecommended || _model.itemConfig == null || view.isMove) {
			return;
		}

		Destroy(dragIcon.gameObject);
		view.DropDown(eventData, this);
	}
}
