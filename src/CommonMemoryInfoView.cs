/*
 * Dialog for one memory: icon, frame, name, description, up to two sub-skill descriptions and the
 * names of the roles that can wear it. Every SetInfo overload ends in SetInfo(MemoryConfig). That
 * overload stores the config and calls SetMemoryInfo to fill the fields, while a null config
 * leaves the view unchanged.
 */
using System.Collections.Generic;
using UnityEngine;

public class CommonMemoryInfoView : ViewController
{
    public UIImage Icon;
    public UIImage IconFrame;

    public UIText MemoryName;
    public UIText RoleNames;

    public GameObject FirstGo;
    public UIText FirstDes;
    public GameObject SecondGo;
    public UIText SecondDes;
    public UIText MainDes;

    private MemoryModel mMemoryModel;
    private MemoryConfig mMemoryConfig;

    private List<RoleConfig> mCanEquippedRoles = new List<RoleConfig>();

    #region Attr

    public override ViewQueue MyViewQueue
    {
        get { return ViewQueue.DialogView; }
    }

    public override AidViewType MyAidType
    {
        get { return AidViewType.None; }
    }

    #endregion

    public void SetInfo(int id)
    {
        // The looked-up config may be null, which the overload it is passed to handles by
        // returning early.
        this.mMemoryConfig = ConfigModel<MemoryConfig>.Get(id, true);
        SetInfo(this.mMemoryConfig);
    }

    public void SetInfo(MemoryConfig cfg)
    {
        this.mMemoryConfig = cfg;
        if (cfg == null)
            return;

        SetMemoryInfo();
    }

    public void SetInfo(MemoryModel model)
    {
        this.mMemoryModel = model;
        // Keeps the model, but only its config is used to fill the view.
        SetInfo(this.mMemoryModel.Config);
    }

    protected void SetMemoryInfo()
    {
        this.Icon.spriteInfo = this.mMemoryConfig.GetIcon();
        this.IconFrame.spriteInfo = this.mMemoryConfig.GetMemoryFrame();
        this.MemoryName.text = this.mMemoryConfig.name;

        this.MainDes.text = this.mMemoryConfig.description;

        // Only the first two sub-skill ids are shown, and each slot is hidden when the list is too
        // short. With one id, only the first slot is shown.
        if (this.mMemoryConfig.SubSkillIds.Count > 0)
        {
            this.FirstGo.SetActiveEx(true);
            this.FirstDes.text = ConfigModel<SubSkillConfig>.Get(this.mMemoryConfig.SubSkillIds[0], true).description;
        }
        else
        {
            this.FirstGo.SetActiveEx(false);
        }

        if (this.mMemoryConfig.SubSkillIds.Count > 1)
        {
            this.SecondGo.SetActiveEx(true);
            this.SecondDes.text = ConfigModel<SubSkillConfig>.Get(this.mMemoryConfig.SubSkillIds[1], true).description;
        }
        else
        {
            this.SecondGo.SetActiveEx(false);
        }

        RoleConfig roleCfg;
        this.mCanEquippedRoles.Clear();
        // Role ids that have no config are skipped, so they add no name.
        foreach (var id in this.mMemoryConfig.WearRoleIds)
        {
            roleCfg = ConfigModel<RoleConfig>.Get(id, true);
            if (roleCfg != null)
            {
                // Appends to the list, which is cleared above, so each SetInfo call shows only
                // this memory's roles.
                this.mCanEquippedRoles.Add(roleCfg);
            }
        }
        if (this.mCanEquippedRoles.Count > 0)
        {
            // Joins the names with commas and no spaces, so two roles come out as "A,B".
            this.RoleNames.SetText(string.Join(",", this.mCanEquippedRoles.ConvertAll<string>(u => u.role_name).ToArray()));
        }
        else
        {
            // Falls back to a localized common label when no wearable role config was found.
            this.RoleNames.SetText($"{R.role.common}");
        }
    }
}
