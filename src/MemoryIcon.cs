using UnityEngine;

/// <summary>
/// Memory card icon: picture, frame, name, a lock for closed slots and a mark for the card being
/// replaced.
/// </summary>
public class MemoryIcon : TableViewCell
{
    public static Vector2 CellSize = new Vector2(150, 150);

    public UIImage Icon;
    public UIImage Frame;
    public UIText NameText;
    public GameObject LockGo;
    public GameObject ReplaceTag;

    public void SetMemory(MemoryConfig config, bool replaced = false)
    {
        LockGo.SetActiveEx(false);
        ReplaceTag.SetActiveEx(replaced);
        Icon.SetActiveEx(true);
        Icon.spriteInfo = config.GetIcon();
        Frame.spriteInfo = config.GetMemoryFrame();
        NameText.text = config.name;
    }

    /// <summary>
    /// A role's memory slot: locked when not opened, empty when nothing is worn.
    /// </summary>
    public void SetRoleMemory(MemoryModel model, bool opened)
    {
        if (opened && model != null)
        {
            SetMemory(model.Config);
            return;
        }
        LockGo.SetActiveEx(!opened);
        ReplaceTag.SetActiveEx(false);
        Icon.SetActiveEx(false);
        NameText.text = string.Empty;
    }
}
