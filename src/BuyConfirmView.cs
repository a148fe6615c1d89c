/*
 * Purchase confirmation dialog for either a store item (SetBuyInfo) or a mystery shop item
 * (SetMysteryItem). Whichever setter runs decides which of _model and _shopItemModel is set, and
 * OnClikBuy and InputChange branch on _model being null. Both setters show the cost for the
 * current count, fill a larger trump or memory detail panel when the reward is one, and record
 * _Rest and _buyTrumpResult. After a purchase, __Store_BuyGoods or __mystery_Buy queues a
 * BuyTrumpResultView, jumps to the memory's AVG scene, or shows a message, and closes the dialog.
 */
using GD.MiniJSON;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;

public class BuyConfirmView : ViewController, ITableViewDataSource
{
    public InputField CountInput;
    public RectTransform AniTrans;
    public RectTransform InfoTrans;

    public ResourceIcon icon;
    public UIText Info;
    public UIText Name;
    public DBText HaveNum;
    public UIText Used;
    public UIImage UsedIcon;
    public UIText Have;
    public UIImage HaveIcon;
    public VELDEBEXButton BtnOk;
    public UIText RestTimeTip;

    [Space(10), Header("--------------Trump Info Fields--------------"), Space]
    public GameObject TrumpInfoObj;
    public UIImage Quality;
    public UIText HP;
    public UIText ATK;
    public UIText SPD;
    public UIText SkillName;
    public UIText SkillTime;
    public SkillIcon Skill;
    public UIText SkillDes1;
    public GameObject Skill2Go;
    public UIText SkillDes2;
    public GameObject AidSkillGo;
    public UIText AidSkillDes;
    public UIText AidSkillCount;
    public GameObject MasterSkillGo;
    public UIText MasterSkillDes;
    public UIText MasterSkillCount;
    public UIText TrumpDes;

    [Space(10), Header("--------------Memory Info Fields--------------"), Space]
    public GameObject MemoryInfoObj;
    public UIImage Rarity;
    public GameObject FirstGo;
    public GameObject SecondGo;
    public UIText FirstDes;
    public UIText SecondDes;
    public UIText MainDes;
    public GameObject EquipAllTipGo;
    public TableViewController Grid;

    /// <summary>
    /// Set only for memory rewards, and its presence after a purchase selects the AVG scene switch.
    /// </summary>
    private MemoryConfig memoryConfig;
    private StoreModel _model;
    private ShopItemModel _shopItemModel;
    /// <summary>
    /// Remaining purchases. 0 blocks buying, a positive value caps the count, and a negative value
    /// has no cap other than MaxBuyCount.
    /// </summary>
    private int _Rest;
    private const int MaxBuyCount = 1000;
    protected List<RoleConfig> mRoles = new List<RoleConfig>();

    private string redStrFormat = "<color=red>{0}</color>";
    /// <summary>
    /// -1 when the reward is not a trump linked to a role, 0 when that role is not owned, 1 when it
    /// is. SetResult assigns it.
    /// </summary>
    private int _buyTrumpResult = -1;
    /// <summary>
    /// Count being bought. It multiplies the unit cost and is sent with the buy request.
    /// </summary>
    private int _buyCount = 1;

    public override ViewQueue MyViewQueue
    {
        get
        {
            return ViewQueue.DialogView;
        }
    }
    public override AidViewType MyAidType
    {
        get
        {
            return AidViewType.None;
        }
    }

    protected override void Awake()
    {
        base.Awake();
        icon.OnCreate();
    }

    public override void RefreshUI()
    {
        base.RefreshUI();
    }

    public void SetBuyInfo(StoreModel model)
    {
        _model = model;
        _Rest = _model.Rest;
        var config = model.Config;
        Name.text = config.Reward.Unit.GetName();
        HaveNum.SetValues(config.Reward.Unit.GetMax());
        Info.text = model.Config.Reward.Unit.GetDescribe();
        icon.SetCrUnit(config.Reward.Unit);

        var used = config.Cost.Unit;
        UsedIcon.spriteInfo = used.GetSmallIcon();
        HaveIcon.spriteInfo = UsedIcon.spriteInfo;
        // Total cost is the unit cost times the count. For example, a unit cost of 50 and a count
        // of 3 give 150; holding 120 shows 120 in red and disables BtnOk.
        int num = used.num * _buyCount;
        long github = used.GetMax();
        Used.text = num.ToString();
        Have.text = (github >= num) ? github.ToString() : string.Format(redStrFormat, github);

        BtnOk.SetEnabled(_Rest != 0 && (github >= num));
        // The font size goes back to 20 here because SetResult may append a second line and lower
        // it to 18.
        RestTimeTip.fontSize = 20;
        RestTimeTip.SetText(model.RestTip);
        // The dialog starts in the small layout, and only trump and memory rewards switch it to
        // the large one with their detail panel.
        SetStyle(false);
        var reward = model.Config.Reward.Unit;
        switch (reward.type)
        {
            case CRUnit.Type.trump:
                this.SetStyle(true);
                TrumpInfoObj.SetActiveEx(true);
                MemoryInfoObj.SetActiveEx(false);
                TrumpConfig trumpConfig = ConfigModel<TrumpConfig>.Get(reward.id, true);
                // SetConfig overwrites Name with the trump name, replacing the reward unit name
                // set above.
                SetConfig(trumpConfig);
                // SetResult must run after RestTimeTip is set, because it appends to that text.
                SetResult(trumpConfig);
                break;
            case CRUnit.Type.memory:
                this.SetStyle(true);
                TrumpInfoObj.SetActiveEx(false);
                MemoryInfoObj.SetActiveEx(true);
                // memoryConfig stays set after this and steers the post-purchase handler.
                memoryConfig = ConfigModel<MemoryConfig>.Get(model.Config.Reward.Unit.id, true);
                Rarity.spriteInfo = memoryConfig.GetRarityIcon();
                MainDes.SetText(memoryConfig.description);
                SetSkillInfo(memoryConfig);
                SetRoleInfo(memoryConfig);
                break;
        }
    }

    /// <summary>
    /// Records whether the trump's role is already owned. It adds a line built from the role's name
    /// and its Decompose unit count to RestTimeTip. A role_id of 0 or less leaves both
    /// _buyTrumpResult and the tip unchanged.
    /// </summary>
    private void SetResult(TrumpConfig config)
    {
        if (config.role_id > 0)
        {
            if (UserModel<RoleModel, RoleConfig>.Get(config.role_id) == null)
            {
                _buyTrumpResult = 0;
            }
            else
            {
                _buyTrumpResult = 1;
            }
            var role = ConfigModel<RoleConfig>.Get(config.role_id, true);
            var ress = TextConfig.Tr(11000007, role.role_name, role.Decompose.Unit.num);
            // An empty tip takes the line as is; otherwise the line goes on a new line and the
            // text shrinks to size 18 to fit.
            if (string.IsNullOrEmpty(RestTimeTip.text))
            {
                RestTimeTip.text = ress;
            }
            else
            {
                this.RestTimeTip.fontSize = 18;
                RestTimeTip.text = RestTimeTip.text + "\n" + ress;
            }
        }
    }

    public void SetMysteryItem(ShopItemModel model)
    {
        _shopItemModel = model;
        // Remaining count is num minus buyNum, so num 5 with 2 bought leaves 3.
        _Rest = _shopItemModel.num - _shopItemModel.buyNum;

        Name.text = _shopItemModel.config.goods_name;
        HaveNum.SetValues(_shopItemModel.reward.Unit.GetMax());
        Info.text = _shopItemModel.config.goods_descriptiom;
        icon.SetCrUnit(_shopItemModel.reward.Unit);

        var used = _shopItemModel.cost.Unit;
        UsedIcon.spriteInfo = used.GetSmallIcon();
        HaveIcon.spriteInfo = UsedIcon.spriteInfo;
        int num = used.num * _buyCount;
        long github = used.GetMax();
        Used.text = num.ToString();
        Have.text = (github >= num) ? github.ToString() : string.Format(redStrFormat, github);

        BtnOk.SetEnabled(_Rest != 0 && (github >= num));
        // A negative remaining count shows a fixed text instead of a number.
        var reStr = _Rest < 0 ? TextConfig.Tr(11000001) : _Rest.ToString();
        RestTimeTip.SetText(TextConfig.Tr(11000002, reStr));

        SetStyle(false);
        var reward = model.reward.Unit;
        switch (reward.type)
        {
            case CRUnit.Type.trump:
                SetStyle(true);
                TrumpInfoObj.SetActiveEx(true);
                MemoryInfoObj.SetActiveEx(false);
                TrumpConfig trumpConfig = ConfigModel<TrumpConfig>.Get(reward.id, true);
                SetConfig(trumpConfig);
                SetResult(trumpConfig);
                break;
            case CRUnit.Type.memory:
                SetStyle(true);
                TrumpInfoObj.SetActiveEx(false);
                MemoryInfoObj.SetActiveEx(true);
                memoryConfig = ConfigModel<MemoryConfig>.Get(model.reward.Unit.id, true);
                Rarity.spriteInfo = this.memoryConfig.GetRarityIcon();
                MainDes.SetText(this.memoryConfig.description);
                SetSkillInfo(memoryConfig);
                SetRoleInfo(memoryConfig);
                break;
        }
    }

    /// <summary>
    /// Switches between two layouts. The small one is 626x560 with the plain Info text and an info
    /// area 174 high. The large one is 750x650, hides Info and grows the info area to 260.
    /// </summary>
    private void SetStyle(bool big)
    {
        Info.gameObject.SetActiveEx(!big);
        if (big)
        {
            AniTrans.sizeDelta = new Vector2(750, 650);
            InfoTrans.sizeDelta = new Vector2(InfoTrans.sizeDelta.x, 260f);
        }
        else
        {
            AniTrans.sizeDelta = new Vector2(626, 560);
            InfoTrans.sizeDelta = new Vector2(InfoTrans.sizeDelta.x, 174f);
        }
    }

    private void SetConfig(TrumpConfig cfg)
    {
        this.Name.text = cfg.trump_name;
        Quality.spriteInfo = cfg.GetRarityIcon();
        HP.text = cfg.hp.ToString();
        ATK.text = cfg.attack.ToString();
        SPD.text = cfg.speed.ToString();

        SetBupEffect(cfg);
    }

    /// <summary>
    /// Fills the trump's skill section from its SkillConfig and its sub-skill configs.
    /// </summary>
    private void SetBupEffect(TrumpConfig cfg)
    {
        var config = ConfigModel<SkillConfig>.Get(cfg.skill_id, true);
        SkillName.text = config.skill_name;
        SkillDes1.text = config.description;
        // power is shown with an "s" suffix, so 12 reads as 12s.
        SkillTime.text = string.Format("{0}s", config.power);

        if (string.IsNullOrEmpty(config.description2))
        {
            this.Skill2Go.SetActiveEx(false);
        }
        else
        {
            this.Skill2Go.SetActiveEx(true);
            // The second description is placed below the first text's parent, moved down by the
            // first text's preferred height plus 8, so longer first text pushes it lower.
            var size = this.SkillDes1.transform.parent as RectTransform;
            var howto = this.Skill2Go.transform as RectTransform;
            howto.anchoredPosition = size.anchoredPosition - Vector2.up * (this.SkillDes1.preferredHeight + 8);
            this.SkillDes2.text = config.description2;
        }

        // Passing false turns off the lock overlay in SkillIcon.
        Skill.SetConfig(config, null, false);

        SubSkillConfig AidSkill = null;
        SubSkillConfig MasterSkill = null;
        // skill_type 3 fills MasterSkill and 4 fills AidSkill. Other types and missing configs are
        // skipped, and a later sub-skill of the same type replaces an earlier one.
        foreach (var item in cfg.SubSkillId)
        {
            var subSkill = ConfigModel<SubSkillConfig>.Get(item, true);
            if (subSkill == null)
                continue;
            switch (subSkill.skill_type)
            {
                case 3:
                    MasterSkill = subSkill;
                    break;
                case 4:
                    AidSkill = subSkill;
                    break;
            }
        }

        if (AidSkill != null)
        {
            AidSkillGo.SetActiveEx(true);
            AidSkillDes.text = AidSkill.description;
        }
        else
        {
            AidSkillGo.SetActiveEx(false);
        }

        if (MasterSkill != null)
        {
            MasterSkillGo.SetActiveEx(true);
            MasterSkillDes.text = MasterSkill.description;
        }
        else
        {
            MasterSkillGo.SetActiveEx(false);
        }

        TrumpDes.text = cfg.description;
    }

    #region Memory

    /// <summary>
    /// Shows the descriptions of the first two sub-skills and hides each slot that has no id. Ids
    /// past the second are not shown.
    /// </summary>
    protected void SetSkillInfo(MemoryConfig config)
    {
        if (config.SubSkillIds.Count > 0)
        {
            FirstGo.SetActiveEx(true);
            FirstDes.text = ConfigModel<SubSkillConfig>.Get(config.SubSkillIds[0], true).description;
        }
        else
        {
            FirstGo.SetActiveEx(false);
        }

        if (config.SubSkillIds.Count > 1)
        {
            SecondGo.SetActiveEx(true);
            SecondDes.text = ConfigModel<SubSkillConfig>.Get(config.SubSkillIds[1], true).description;
        }
        else
        {
            SecondGo.SetActiveEx(false);
        }
    }

    /// <summary>
    /// Rebuilds mRoles from WearRoleIds and drops ids with no RoleConfig. An empty list shows
    /// EquipAllTipGo instead of the grid.
    /// </summary>
    protected void SetRoleInfo(MemoryConfig config)
    {
        mRoles.Clear();
        foreach (var id in config.WearRoleIds)
        {
            var roleConfig = ConfigModel<RoleConfig>.Get(id, true);
            if (roleConfig != null) mRoles.Add(roleConfig);
        }

        EquipAllTipGo.SetActiveEx(mRoles.Count <= 0);
        Grid.gameObject.SetActiveEx(mRoles.Count > 0);

        if (mRoles.Count > 0)
        {
            // Reload makes the grid read OnCellCountGet and OnCellUpdate, which use mRoles, so the
            // list must be filled first.
            Grid.Reload();
        }
    }

    #endregion

    #region TableViewDataSource

    public Vector2 OnCellSizeGet(TableViewController table, int index)
    {
        return RoleIcon.CellSize;
    }

    public int OnCellCountGet(TableViewController table)
    {
        return mRoles.Count;
    }

    /// <summary>
    /// Cells must be MemoryRoleIcon, and cell.Index selects the role from mRoles.
    /// </summary>
    public void OnCellUpdate(TableViewController table, TableViewCell cell)
    {
        (cell as MemoryRoleIcon).SetRole(mRoles[cell.Index]);
    }

    public void OnCellClick(TableViewController table, TableViewCell cell)
    {
    }

    public void OnCellLongTouch(TableViewController table, TableViewCell cell)
    {
    }


    #endregion

    /// <summary>
    /// Sends the buy request only when purchases remain and the item's condition passes; otherwise
    /// the condition description, joined with commas, is shown. Store models use StoreRequest and
    /// mystery items use MysteryShopRequest.
    /// </summary>
    public void OnClikBuy()
    {
        if (_Rest == 0)
        {
            return;
        }
        if (_model != null)
        {
            if (_model.Config.Condition.CanEnter())
                StoreRequest.StoreBuy(_model.id, _buyCount);
            else
                TextChangedView.AddChangedAndShow(_model.Config.Condition.GetConditionDes(","));
        }
        else
        {
            if (_shopItemModel.config.Conditon.CanEnter())
                MysteryShopRequest.BuyItem(_shopItemModel, _buyCount);
            else
                TextChangedView.AddChangedAndShow(_shopItemModel.config.Conditon.GetConditionDes(","));
        }
    }

    /// <summary>
    /// Handles a finished store purchase. A trump result comes first, then a memory reward opens
    /// its AVG scene, and anything else shows a message. The dialog closes in every branch.
    /// </summary>
    void __Store_BuyGoods()
    {
        if (OpenBuyTrumpResultView())
        {
            return;
        }

        if (this.memoryConfig != null)
        {
            this.OnCloseClick();
            // SwitchState marks this switch as coming from the store, and the mystery handler sets
            // MysteryShopToAvg instead.
            NavigateController.SwitchState = SceneSwitchState.StoreToAvg;
            YLAVGView.SwitchToAVG(memoryConfig.call_memory);
        }
        else
        {
            TextChangedView.AddChangedAndShow(TextConfig.Tr(10200020));
            this.OnCloseClick();
        }
    }

    /// <summary>
    /// Returns true and closes the dialog whenever the reward was a trump linked to a role. For an
    /// unowned role the result view opens only when more than one was bought, with the count
    /// lowered by one, so buying 3 shows 2. For an owned role it uses the full count, so buying 3
    /// shows 3.
    /// </summary>
    private bool OpenBuyTrumpResultView()
    {
        if (_buyTrumpResult > -1)
        {
            this.OnCloseClick();
            if (_buyTrumpResult == 0)
            {
                if (_buyCount > 1)
                {
                    ViewSequence.I.AddView<BuyTrumpResultView>(ViewHideType.None, view =>
                    {
                        var result = view as BuyTrumpResultView;
                        if (_model != null)
                        {
                            result.SetModel(_model, _buyCount - 1);
                        }
                        else
                        {
                            result.SetModel(_shopItemModel, _buyCount - 1);
                        }
                    }, null, true);
                }
            }
            else if (_buyTrumpResult == 1)
            {
                ViewSequence.I.AddView<BuyTrumpResultView>(ViewHideType.None, view =>
                {
                    var result = view as BuyTrumpResultView;
                    if (_model != null)
                    {
                        result.SetModel(_model, _buyCount);
                    }
                    else
                    {
                        result.SetModel(_shopItemModel, _buyCount);
                    }
                }, null, true);
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Same flow as __Store_BuyGoods for a mystery shop purchase.
    /// </summary>
    void __mystery_Buy()
    {
        if (OpenBuyTrumpResultView())
        {
            return;
        }

        if (memoryConfig != null)
        {
            OnCloseClick();
            NavigateController.SwitchState = SceneSwitchState.MysteryShopToAvg;
            YLAVGView.SwitchToAVG(memoryConfig.call_memory);
        }
        else
        {
            TextChangedView.AddChangedAndShow(TextConfig.Tr(10200020));
            this.OnCloseClick();
        }
    }

    void __mystery_Close()
    {
        this.OnCloseClick();
    }

    public void InputChange(string count)
    {
        // Reads CountInput.text rather than the argument, and a failed parse leaves 0, which the
        // next check raises to 1.
        int.TryParse(CountInput.text, out _buyCount);

        // A count below 1 becomes 1, a count above a positive _Rest becomes _Rest, and otherwise a
        // count above 1000 becomes 1000. Each clamp writes the field back and returns before the
        // cost refresh. For example, _Rest 5 with 8 typed gives 5.
        if (_buyCount < 1)
        {
            _buyCount = 1;
            CountInput.text = _buyCount.ToString();
            return;
        }
        if (_Rest > 0)
        {
            if (_buyCount > _Rest)
            {
                _buyCount = _Rest;
                CountInput.text = _buyCount.ToString();
                return;
            }
        }
        else
        {
            if (_buyCount > MaxBuyCount)
            {
                _buyCount = MaxBuyCount;
                CountInput.text = _buyCount.ToString();
                return;
            }
        }

        // Recomputes cost, held amount and button state exactly as the two setters do, for
        // whichever model is set.
        var used = _model == null ? _shopItemModel.cost.Unit : _model.Config.Cost.Unit;
        int num = used.num * _buyCount;
        long num2 = used.GetMax();
        Used.text = num.ToString();
        Have.text = (num2 >= num) ? num2.ToString() : string.Format(redStrFormat, num2);
        BtnOk.SetEnabled(_Rest != 0 && (num2 >= num));
    }

    /// <summary>
    /// Only steps the count and writes it to CountInput. Clamping and the cost refresh are done in
    /// InputChange.
    /// </summary>
    public void OnLeftClick()
    {
        _buyCount--;
        CountInput.text = _buyCount.ToString();
    }

    public void OnRightClick()
    {
        _buyCount++;
        CountInput.text = _buyCount.ToString();
    }

    /// <summary>
    /// Pops the dialog to 1.1 scale over 0.1 s, then back to 1 over 0.08 s.
    /// </summary>
    public void OnViewOpenBegan()
    {
        AniTrans.DOScale(Vector3.one * 1.1f, 0.1f).OnComplete(() =>
        {
            AniTrans.DOScale(Vector3.one, 0.08f);
        });
    }


    public void OnViewOpenEnded()
    {

    }

    public void OnViewCloseBegan()
    {

    }

    public void OnViewCloseEnded()
    {

    }
}
