/*
 * Provides a table cell that shows one reward or resource, either as an item icon or as a trump
 * icon. OnCreate instantiates one of each prefab under the cell once, scales both to 0.8 and gives
 * both the cell's click and long-touch handlers. Most Set methods then activate one of the two
 * icons and fill it from a CRUnit, a RewardModel, a CombineConfig or a config id. Non-trump types
 * such as gold and ap also use the item icon, while role rewards are only logged as errors.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class ResourceIcon : TableViewCell
{
    public GameObject TrumpIconPrefab;
    public GameObject ItemIconPrefab;
    public GameObject firstMark;

    TrumpIconNew _trumpIcon;
    GameObject TrumpGo;

    ItemIconNew _itemIcon;
    GameObject ItemGo;

    /// <summary>
    /// Static, so every ResourceIcon shares this size and a change affects all of them.
    /// </summary>
    public static Vector2 CellSize = new Vector2(150, 150);

    public override void OnCreate()
    {
        base.OnCreate();
        // The null checks let OnCreate run again on a recycled cell without instantiating a second
        // icon, while position, scale and sibling order are reset on every call.
        if(ItemGo == null)
        {
            ItemGo = UnityEngine.Object.Instantiate(ItemIconPrefab, gameObject.Rect());
        }
        RectTransform ir = ItemGo.GetComponent<RectTransform>();
        ir.anchoredPosition = Vector2.zero;
        ir.localScale = Vector3.one * 0.8f;
        // Moving an icon to the first sibling draws it behind the cell's other children, such as
        // firstMark.
        ir.SetAsFirstSibling();
        _itemIcon = ItemGo.GetComponent<ItemIconNew>();
        _itemIcon.OnCreate();

        if (TrumpGo == null)
        {
            TrumpGo = UnityEngine.Object.Instantiate(TrumpIconPrefab, gameObject.Rect());
        }
        RectTransform tr = TrumpGo.GetComponent<RectTransform>();
        tr.anchoredPosition = Vector2.zero;
        tr.localScale = Vector3.one * 0.8f;
        tr.SetAsFirstSibling();
        _trumpIcon = TrumpGo.GetComponent<TrumpIconNew>();
        _trumpIcon.OnCreate();

        // Both icons get the same handlers, so whichever icon is active forwards clicks to the
        // cell.
        ResetAction(OnCellClick, OnLongTouch);
    }

    /// <summary>
    /// Calls into both icons, so this must not run before OnCreate has created them.
    /// </summary>
    public override void ResetAction(UnityEngine.Events.UnityAction click = null, UnityEngine.Events.UnityAction longTouched = null)
    {
        _itemIcon.ResetAction(click, longTouched);
        _trumpIcon.ResetAction(click, longTouched);
    }

    public void SetCrUnit(CRUnit unit, bool showItemNum = true, bool isFirst = false)
    {
        // firstMark is optional, and Unity's bool conversion skips it when it is unassigned or
        // destroyed.
        if(firstMark)
        {
            firstMark.SetActiveEx(isFirst);
        }
        switch (unit.type)
        {
            case CRUnit.Type.ap:
            case CRUnit.Type.gold:
            case CRUnit.Type.faith:
            case CRUnit.Type.faith_free:
            case CRUnit.Type.soul:
            case CRUnit.Type.item:
            case CRUnit.Type.memory:
            case CRUnit.Type.skin:
            case CRUnit.Type.exp:
            case CRUnit.Type.role_exp:
            case CRUnit.Type.item_cr:
            case CRUnit.Type.friendly:
            case CRUnit.Type.rolecoin:
                TrumpGo.SetActiveEx(false);
                ItemGo.SetActiveEx(true);
                // For the listed non-trump types, showItemNum chooses between the two ItemIconNew
                // setters.
                if (showItemNum)
                {
                    _itemIcon.SetCrUnit(unit);
                }
                else
                {
                    _itemIcon.SetMapEventCrUnit(unit);
                }
                break;
            // Role units only log an error and change neither icon, so the cell keeps whatever it
            // last displayed.
            case CRUnit.Type.role:
                Utils.LogError("角色奖励未定义");
                break;
            case CRUnit.Type.trump:
                ItemGo.SetActiveEx(false);
                TrumpGo.SetActiveEx(true);
                _trumpIcon.SetNormalFrame(ConfigModel<TrumpConfig>.Get(unit.id));
                break;
            default:
                Utils.LogError("未定义类型：" + unit.type);
                break;
        }
    }

    public void SetReward(RewardModel unit)
    {
        // Same split as SetCrUnit but keyed on RewardType. RewardType.mat appears only here, while
        // faith_free and item_cr appear only in SetCrUnit.
        switch (unit.type)
        {
            case RewardType.ap:
            case RewardType.gold:
            case RewardType.faith:
            case RewardType.soul:
            case RewardType.item:
            case RewardType.mat:
            case RewardType.memory:
            case RewardType.skin:
            case RewardType.exp:
            case RewardType.role_exp:
            case RewardType.friendly:
            case RewardType.rolecoin:// 新增代币
                TrumpGo.SetActiveEx(false);
                ItemGo.SetActiveEx(true);
                _itemIcon.SetReward(unit);
                break;
            case RewardType.role:
                Utils.LogError("角色奖励未定义");
                 break;
            case RewardType.trump:
                ItemGo.SetActiveEx(false);
                TrumpGo.SetActiveEx(true);
                _trumpIcon.SetNormalFrame(ConfigModel<TrumpConfig>.Get(unit.id));
                break;
            default:
                Utils.LogError("未定义类型：" + unit.type);
                break;
        }
    }

    public void SetResourceInMerge(CombineConfig config)
    {
        // The unit type is compared to RewardType by enum name, so only types named trump or item
        // display anything; any other type leaves the cell unchanged.
        string type = config.Reward.Unit.type.ToString();
        int id = config.Reward.Unit.id;
        if (type == RewardType.trump.ToString())
        {
            SetTrumpIcon(id);

            if (!config.openState)
            {
                // A locked recipe shows text 10000005 followed by a space and build_lv as extra
                // text.
                string str = TextConfig.Tr(10000005) + " " + config.build_lv;
                _trumpIcon.SetExtra(str);
            }
            else
            {
                _trumpIcon.FormTag.SetActiveEx(false);
                _trumpIcon.FormTxt.text = string.Empty;
            }
        }
        else if (type == RewardType.item.ToString())
        { 
            SetItemIcon(id);
            if (!config.openState)
            {
                string str = TextConfig.Tr(10000005) + " "+config.build_lv;
                _itemIcon.SetExtraDes(str);
            }
            else
            {
                _trumpIcon.FormTag.SetActiveEx(false);
                _trumpIcon.FormTxt.text = string.Empty;
            }
            // The item count is hidden for merge items whether or not the recipe is locked.
            _itemIcon.HideCount();
        }
    }

    public void SetCRUnit(CRUnit unit)
    {
        // An empty string means no extra text. SetTrumpExtra then skips SetExtra, while
        // SetItemExtra still passes the empty string on.
        string str = string.Empty;
        if (unit.type == CRUnit.Type.trump)
        {
            SetTrumpExtra(unit.id, str);
            // Restores full size in place of the 0.8 scale set in OnCreate.
            _trumpIcon.transform.localScale = Vector3.one;
        }
        else
        {
            SetItemExtra(unit.id, str);
            _itemIcon.SetCount(unit.num);
            _itemIcon.transform.localScale = Vector3.one;
        }
    }

    public void SetResourceInAutoQuest(CRUnit unit, RoleModel selectRole)
    {
        string str = string.Empty;
        // An autoquest of 0 means no requirement. Otherwise the text appears when no role is
        // selected or the role's questAbility is below it. For example, autoquest 5 against an
        // ability of 3 shows text 11600010 built with 5.
        if (unit.autoquest != 0)
        {
            if (selectRole == null ||unit.autoquest > selectRole.questAbility)
            {
                str = TextConfig.Tr(11600010, unit.autoquest);
            }
        }
        if (unit.type == CRUnit.Type.trump)
        {
            SetTrumpExtra(unit.id, str);
        }
        else if (unit.type == CRUnit.Type.item)
        {
            SetItemExtra(unit.id, str);
        }
        else
        {
           // All other types go through SetResExtra, which shows the item icon by resource type
           // instead of by config id.
           SetResExtra( unit.type, txt:str);
        }
    }

    public void SetResourceHaveNeed(CRUnit reward, long count)
    {
        if (reward.type.ToString() == CRUnit.Type.trump.ToString())
        {
            // Neither branch changes which icon is active, so the matching icon must already be
            // shown.
            SetTrumpHaveNeed(reward, count);
        }
        else
        {
            SetItemHaveNeed(reward, count);
        }
    }

    public void SetTrumpIcon(int trump_id)
    {
        ItemGo.SetActiveEx(false);
        TrumpGo.SetActiveEx(true);
        _trumpIcon.Rect().localPosition = Vector3.zero;
        TrumpConfig config = ConfigModel<TrumpConfig>.Get(trump_id);
        _trumpIcon.SetConfig(config);
    }

    public void SetTrumpExtra(int trump_id, string str)
    {
        SetTrumpIcon(trump_id);
        if (str != string.Empty)
        {
            _trumpIcon.GetComponent<TrumpIconNew>().SetExtra(str);
        }
    }

    public void SetTrumpHaveNeed(CRUnit reward, long count)
    {
        TrumpConfig config = ConfigModel<TrumpConfig>.Get(reward.id);
        // The amount is the per-unit num times count, computed as long; num 3 with count 4 gives
        // 12.
        long have_num = reward.num*count;
        _trumpIcon.GetComponent<TrumpIconNew>().SetModelHaveNeed(config, have_num);
    }


    public void SetItemIcon(int item_id, int num = 0,float scale =1f)
    {
        ItemGo.SetActiveEx(true);
        TrumpGo.SetActiveEx(false);
        _itemIcon.Rect().localPosition = Vector3.zero;
        ItemConfig config = ConfigModel<ItemConfig>.Get(item_id);
        // Passes num, which defaults to 0, as the count.
        _itemIcon.SetModelCount(config, num);
    }

    public void SetItemExtra(int item_id, string str)
    {
        SetItemIcon(item_id);
        _itemIcon.SetExtraDes(str);
    }

    public void SetItemHaveNeed(CRUnit reward, long count)
    {
        ItemConfig config = ConfigModel<ItemConfig>.Get(reward.id);
        long have_num = reward.num*count;
        _itemIcon.SetModelCostNum(config, have_num);
    }

    public void SetResIcon(CRUnit.Type type, int num = 0,float scale = 1f)
    {
        if (_itemIcon != null) _itemIcon.gameObject.SetActiveEx (true);
        if (_trumpIcon != null) _trumpIcon.gameObject.SetActiveEx (false);
        _itemIcon.rectTransform.anchoredPosition = Vector2.zero;
        // The item icon is filled with a null config plus the resource type, so no config id is
        // needed.
        _itemIcon.SetModelRes(null,type,num);
    }

    public void SetResExtra(CRUnit.Type type, int num = 0, float scale = 1f ,string txt="")
    {
        SetResIcon(type, num, scale);
        // An empty txt leaves any existing extra text untouched, unlike SetItemExtra, which always
        // sets it.
        if (txt != string.Empty)
        {
            _itemIcon.SetExtraDes(txt);
        }
    }
}
