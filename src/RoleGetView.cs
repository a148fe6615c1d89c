using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Shows the roles just gained outside a lottery (RoleModel.modelsAdd, queued by MainScene), one
/// after the other; OkBtn goes to the next and closes after the last.
/// </summary>
public class RoleGetView : ViewController
{
    public UIImage Icon;
    public UIText RoleName;
    public Button OkBtn;

    private readonly List<RoleModel> mRoles = new List<RoleModel>();
    private int mIndex;

    public override ViewQueue MyViewQueue
    {
        get { return ViewQueue.DialogView; }
    }

    protected override void Awake()
    {
        base.Awake();
        mRoles.AddRange(RoleModel.modelsAdd);
        RoleModel.modelsAdd.Clear();
        OkBtn.onClick.AddListener(OnOkClick);
    }

    public override void RefreshUI()
    {
        base.RefreshUI();
        if (mIndex < mRoles.Count)
        {
            RoleName.text = mRoles[mIndex].GetNickName();
            Icon.spriteInfo = mRoles[mIndex].Config.GetCharaIcon(mRoles[mIndex].star);
        }
    }

    private void OnOkClick()
    {
        mIndex++;
        if (mIndex >= mRoles.Count)
        {
            OnCloseClick();
            return;
        }
        RefreshUI();
    }
}
