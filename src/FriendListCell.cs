using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A player in the follow, fans or black list: head, last login and signature, and a mark when
/// the player is chosen in batch mode. A click goes to the page (view the player, or choose him).
/// </summary>
public class FriendListCell : TableViewCell
{
    public static Vector2 CellSize = new Vector2(727, 162);

    public FriendHeadIcon Head;
    public UIText LoginTime;
    public UIText Summary;
    public GameObject SelectedMark;
    public Button Btn;

    protected void Awake()
    {
        Btn.onClick.AddListener(OnCellClick);
    }

    public void SetModel(FriendModel model, FriendViewPage page, bool selected)
    {
        Head.SetInfo(model.nickname, model.level, model.Helper.helper_id, model.Helper.star);
        LoginTime.text = GameTimeTool.GetLoginTime(model.last_logintime);
        Summary.text = model.summary;
        OnFriendSelected(selected);
    }

    public void OnFriendSelected(bool selected)
    {
        SelectedMark.SetActiveEx(selected);
    }
}
