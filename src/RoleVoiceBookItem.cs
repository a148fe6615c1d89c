using UnityEngine;

/// <summary>
/// One voice line of a role in its book page: its name, or the lock while not unlocked.
/// </summary>
public class RoleVoiceBookItem : TableViewCell
{
    public UIText NameText;
    public GameObject Selected;
    public GameObject LockGo;

    public void SetBookConfig(RoleConfig config, BookModel.RoleVoiceModel model)
    {
        NameText.text = model.Config != null ? model.Config.name : string.Empty;
        LockGo.SetActiveEx(!model.IsGet);
        SetSelected(false);
    }

    public void SetSelected(bool selected)
    {
        Selected.SetActiveEx(selected);
    }
}
