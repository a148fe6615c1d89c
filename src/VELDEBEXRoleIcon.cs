/*
 * Grid cell for one town role slot, drawn in one of three states: locked (lock text over a gray
 * shadow), open but empty (selection tip), or filled (the role's icon, name, level, production,
 * skill icons and idle animation). SetRole picks the state, and ShowGameObject switches between
 * the three child roots. The skills list holds the role's open production skills in display order,
 * and OnClickSkillIcon indexes into that same list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class VELDEBEXRoleIcon : TableViewCell
{
    /// <summary>
    /// The owning view returns this size for every cell.
    /// </summary>
    public static Vector2 CellSize = new Vector2(225f, 530f);
    public UIImage RoleIcon;
    public UIImage PrdTypeIcon;
    public UIText PrdCount;
    public UIText Level;
    public UIText RoleName;
    public GameObject[] SkillGos;
    public UIImage[] SkillIcons;
    public RectTransform SpineNode;
    public UIImage ShadowIcon;

    public GameObject SelectTipGo;
    public GameObject InfoGo;
    public GameObject LockGo;

    public UIText LockTerxt;
    private RoleModel _role;
    private List<ISkillConfig> skills = new List<ISkillConfig>();

    public void SetRole(RoleModel model, bool isOpen, string levelLockStr)
    {
        this._role = model;
        // The shadow turns gray for locked slots and white for open ones, whether empty or filled.
        this.ShadowIcon.color = isOpen ? Color.white : Color.gray;

        if (!isOpen)
        {
            //显示遮罩
            SetLockTip();
            this.LockTerxt.text = levelLockStr;
        }
        else
        {
            if (_role == null)
                SetSelectTip();
            else
                SetRoleInfo();
        }
    }

    private void SetRoleInfo()
    {
        // Cells are reused, so the previous role's skill list is cleared first.
        skills.Clear();

        ShowGameObject(SelectTipGo, false);
        ShowGameObject(LockGo, false);
        ShowGameObject(InfoGo, true);

        foreach (ISkillConfig skill in _role.finalSkills)
        {
            // Only open production skills are listed, so skills[i] lines up with SkillIcons[i] and
            // with the index used by OnClickSkillIcon.
            if (skill.ConfigType == SkillConfigType.ProductSkill && skill.OpenState)
            {
                skills.Add(skill);
            }
        }


        // 显示角色图片
        this.RoleIcon.spriteInfo = _role.GetIcon();

        // 显示角色名字
        this.RoleName.text = _role.GetNickName();

        // 显示角色等级
        this.Level.text = TextConfig.Tr(10000005) + _role.level;

        // 显示产出能力
        this.PrdCount.text = _role.productionAbility.ToString();


        // 显示角色相关的技能
        int skillCount = skills.Count;
        // The loop runs over SkillIcons and indexes SkillGos with the same i, so skills beyond the
        // number of icons are not shown.
        for (int i = 0, count = SkillIcons.Length; i < count; i++)
        {
            if (i < skillCount)
            {
                SkillGos[i].SetActiveEx(true);
                SkillIcons[i].spriteInfo = skills[i].GetSkillSprite(); ;
            }
            else
            {
                SkillGos[i].SetActiveEx(false);
            }
        }
        // 下面是显示英雄
        ResourcesConfig graphicConfig = ConfigModel<ResourcesConfig>.Get(_role.Config.GetDefaultSkin().resource_id);
        // The idle animation is shown at half scale.
        SpineNode.localScale = Vector3.one * 0.5f;
        // 设置spine的图片
        SpineManager.SetSpineGraphic(SpineNode, graphicConfig.spine, "idle");
    }
    /// <summary>
    /// 点击技能小图标
    /// </summary>
    private void OnClickSkillIcon(object o)
    {
        SkillIcon skillIcon = o as SkillIcon;
        ViewController.Navigation.OpenViewAsync<SkillTipView>(false, delegate (ViewController ret)
       {
           SkillTipView skillTip = ret as SkillTipView;

           skillTip.SetSkillTip(skills[skillIcon.Index], skillIcon.GetComponent<RectTransform>(), 1334, _role);
       });
    }

    /// <summary>
    /// 设置选择英雄的tip
    /// </summary>
    private void SetSelectTip()
    {
        ShowGameObject(LockGo, false);
        ShowGameObject(InfoGo, false);
        ShowGameObject(SelectTipGo, true);
    }

    private void SetLockTip()
    {
        ShowGameObject(this.SelectTipGo, false);
        ShowGameObject(this.InfoGo, false);
        ShowGameObject(LockGo, true);

    }

    private void ShowGameObject(GameObject go, bool isShow)
    {
        // An object is toggled only when its active state differs from the one wanted.
        if (go.activeSelf != isShow)
        {
            go.SetActiveEx(isShow);
        }
    }
}
