using UnityEngine;

/// <summary>
/// Book cell showing one config row: InfoNode when the row is owned, NullNode otherwise, with a
/// "new" tag on owned rows not seen yet.
/// </summary>
public class SubGridBookItem<T> : SubBookItem where T : ConfigModel<T>
{
    public UIText RoleName;
    public UIText RoleID;
    public UIImage Icon;
    public GameObject Frame;
    public GameObject Selected;
    public GameObject InfoNode;
    public GameObject NullNode;
    public GameObject NewTag;

    protected T mBookConfig;

    public virtual void SetBookConfig(T config)
    {
        mBookConfig = config;
        SetDefault();
        bool owned = config != null && config.IsGet;
        InfoNode.SetActiveEx(owned);
        NullNode.SetActiveEx(!owned);
        SetNewTag(owned && config.IsNew);
    }

    public virtual void SetDefault()
    {
        SetSelected(false);
        SetNewTag(false);
        RoleName.text = string.Empty;
        RoleID.text = string.Empty;
    }

    public override void SetSelected(bool selected)
    {
        Selected.SetActiveEx(selected);
    }

    public override void SetNewTag(bool isNew)
    {
        NewTag.SetActiveEx(isNew);
    }
}
