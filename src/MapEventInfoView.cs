/*
 * Dialog with an event's details and its drop list. The caller must set a config with SetConfig or
 * SetConfigByBossActivity before Start runs. Start builds _reward from whichever config was set,
 * checking _config first. It drops exp units, removes duplicates by IsEquals, sorts by id and
 * reloads DropTable, whose data-source methods read _reward by cell index. SetConfig also makes
 * one icon per first-clear extra reward by cloning Template.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using DG.Tweening;
using LitJson;

public class MapEventInfoView : ViewController, ITableViewDataSource
{
    public TableViewController DropTable;
    public GameObject FirstPassTip;
    public UIImage ElementIcon;//属性图标
    public UIImage BG;//背景
    public UIImage FG;
    public UIText WaveCount;//波数
    public UIText Level;//等级
    public UIText Cost;//消耗
    public UIImage BossBg;
    public UIText BossWaveCount;
    public ResourceIcon Template;
    public Transform AniTrans;
    protected MapEventConfig _config;//活动数据
    /// <summary>
    /// Used by Start only when _config is null.
    /// </summary>
    BossEventConfig _bossEventConfig;
    
    private List<ItemConfig> Drops;
    /// <summary>
    /// First-clear extra rewards. OnClickResourceIcon reads them by each cloned icon's Index.
    /// </summary>
    private List<CRUnit> mCRUnits;
    /// <summary>
    /// Backing list for DropTable; every cell's Index points into it.
    /// </summary>
    private List<CRUnit> _reward = new List<CRUnit>();

    public override ViewQueue MyViewQueue
    {
        get { return ViewQueue.DialogView; }
    }

    public override AidViewType MyAidType  
    {
        get { return AidViewType.None; }
    }

    protected virtual void Start()
    {
        // Cleared first because the multi-boss branch appends with AddRange.
        _reward.Clear();
        if (_config != null)
        {
            // Multi-boss events merge the base reward with the fail, success and damage rewards
            // from the MultipleBossConfig that has the same event_id.
            if (_config.event_type == 6)
            {
                _reward.AddRange(_config.Reward);
                MultipleBossConfig cfg = ConfigModel<MultipleBossConfig>.Get(_config.event_id);
                _reward.AddRange(cfg.FailReward);
                _reward.AddRange(cfg.SuccessReward);
                _reward.AddRange(cfg.DamageReward);
                _reward = _reward.FindAll((cr) => { return cr.type != CRUnit.Type.exp; }).Distinct(new CSharpExtensions.ListCompare<CRUnit>(IsEquals)).ToList();
            }
            else
            {
                _reward =
                _config.Reward.
                    FindAll((cr) => { return cr.type != CRUnit.Type.exp; }).
                    Distinct(new CSharpExtensions.ListCompare<CRUnit>(IsEquals)).ToList();
            }

            WaveCount.text = BattleConfig.GetWaveCount(_config.battle_id).ToString();
            Level.text = _config.enemy_level.ToString();
            // A null cost unit shows 0.
            Cost.text = (_config.Cost.Unit != null ? _config.Cost.Unit.num : 0).ToString();
            BossBg.SetActiveEx(false);
            BG.SetActiveEx(true);
            BG.spriteInfo = Loader.GetSpriteInfo(PathInfo.ImageBossPath + _config.pic_name_bg);
            FG.spriteInfo = Loader.GetSpriteInfo(PathInfo.ImageBossPath + _config.pic_name_fg);
            FG.SetNativeSize();
            SetAdvElement(_config.AdvElement);
        }
        else if (_bossEventConfig != null)
        {
            _reward =
                _bossEventConfig.RewardShow.
                    FindAll((cr) => { return cr.type != CRUnit.Type.exp; }).
                    Distinct(new CSharpExtensions.ListCompare<CRUnit>(IsEquals)).ToList();
            // For boss events, the wave count is the number of enemy_id entries.
            BossWaveCount.text = ((ICollection<JsonData>)_bossEventConfig.enemy_id.ToArray()).Count.ToString();
            BossBg.SetActiveEx(true);
            BG.SetActiveEx(false);
            BossBg.spriteInfo = Loader.GetSpriteInfo(PathInfo.ImageBossPath + _bossEventConfig.pic_name_bg);
            SetAdvElement(_bossEventConfig.AdvElement);
        }

        // Sorting by id ascending orders units of different types only by their id values.
        _reward.Sort((u1, u2) => { return u1.id.CompareTo(u2.id); });
        DropTable.Reload();
    }

    private void SetAdvElement(List<int> advElement)
    {
        // With no elements, the whole element container (the icon's parent) is hidden.
        if (advElement == null || advElement.Count == 0)
        {
            ElementIcon.transform.parent.SetActiveEx(false);
            return;
        }
        ElementIcon.transform.parent.SetActiveEx(true);
        // The first element reuses ElementIcon and each later one gets a clone in the same parent.
        // For example, [3,5] sets ElementIcon to 3 and one clone to 5.
        for (int i = 0; i < advElement.Count; i++)
        {
            if (i == 0)
            {
                GameImageTool.SetElementIconAsync(ElementIcon, advElement[i]);
                ElementIcon.SetActiveEx(true);
            }
            else
            {
                UIImage element = UnityEngine.Object.Instantiate(ElementIcon.gameObject, ElementIcon.transform.parent).GetComponent<UIImage>();
                element.SetActiveEx(true);
                GameImageTool.SetElementIconAsync(element, advElement[i]);
            }
        }
    }

    /// <summary>
    /// Units of different types are never equal. For item, role, trump, memory and skin the ids
    /// must match. Any other type compares equal to any unit of the same type, whatever its id.
    /// </summary>
    private bool IsEquals(CRUnit u1, CRUnit u2)
    {
        if (u1.type != u2.type) return false;

        switch (u1.type)
        {
            case CRUnit.Type.item:
            case CRUnit.Type.role:
            case CRUnit.Type.trump:
            case CRUnit.Type.memory:
            case CRUnit.Type.skin:
            {
                return u1.id == u2.id;
            }
            default:
                return true;
        }
    }

    public void OnCellClick(TableViewController table, TableViewCell cell)
    {
        CommonInfoViewHelper.OpenAssetInfoView(_reward[cell.Index]);
    }

    public int OnCellCountGet(TableViewController table)
    {
        return _reward.Count;
    }

    public void OnCellLongTouch(TableViewController table, TableViewCell cell)
    {
        Utils.Log("LongTouchDrop:" + cell.Index);
    }

    public Vector2 OnCellSizeGet(TableViewController table, int index)
    {
        return new Vector2(125, 125);
    }

    public void OnCellUpdate(TableViewController table, TableViewCell cell)
    {
        ((ResourceIcon) cell).SetCrUnit(_reward[cell.Index]);
    }

    public void SetConfig(MapEventConfig cfg)
    {
        _config = cfg;
        mCRUnits = cfg.ExtraReward;
        // The template is activated before cloning so the clones start active. It is hidden
        // afterwards so only the clones remain visible.
        if (mCRUnits != null && mCRUnits.Count > 0)
        {
            FirstPassTip.SetActiveEx(true);
            Template.gameObject.SetActiveEx(true);
            for (int i = 0; i < mCRUnits.Count; i++)
            {
                GameObject obj = UnityEngine.Object.Instantiate(Template.gameObject, Template.transform.parent);
                ResourceIcon icon = obj.GetComponent<ResourceIcon>();
                // OnCreate runs before Index and SetCrUnit are assigned.
                icon.OnCreate();
                icon.Index = i;
                icon.SetCrUnit(mCRUnits[i]);
            }
            Template.gameObject.SetActiveEx(false);
        }
        else
        {
            Template.gameObject.SetActiveEx(false);
            FirstPassTip.SetActiveEx(false);
        }
    }

    public void SetConfigByBossActivity(BossEventConfig cfg)
    {
        _bossEventConfig = cfg;
        // Boss activities have no first-clear rewards, so the template and tip are hidden.
        Template.gameObject.SetActiveEx(false);
        FirstPassTip.SetActiveEx(false);
    }

    void OnClickResourceIcon(object data)
    {
        // data is expected to be a ResourceIcon made in SetConfig; its Index selects the matching
        // extra reward.
        int index = (data as ResourceIcon).Index;
        if (mCRUnits != null && mCRUnits.Count > 0)
        {
            CommonInfoViewHelper.OpenAssetInfoView(mCRUnits[index]);
        }
    }
    //@Unity
    public void OnViewOpenBegan()
    {
        // Pops in to 1.1 scale over 0.1s, then settles back to 1 over 0.08s.
        AniTrans.DOScale(Vector3.one * 1.1f, 0.1f).OnComplete(()=>
        {
            AniTrans.DOScale(Vector3.one, 0.08f);
        });
    }

    //@Unity
    public void OnViewOpenEnded()
    {
    }

    //@Unity
    public void OnViewCloseBegan()
    {
    }

    //@Unity
    public void OnViewCloseEnded()
    {
    }
}
