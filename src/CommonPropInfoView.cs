/*
 * Dialog showing an item's icon, name, count and description, filled from an ItemModel,
 * ItemConfig, CRUnit or RewardModel. Each overload sets the icon at native size. On opening, the
 * content pops with a short scale tween.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CommonPropInfoView : ViewController {

    public UIImage Frame;
    public UIImage Icon;
    public UIText Name;
    public UIText Count;

    public UIText EffectText;
    public UIText DesText;
    public UIText ConfirmText;

    public GameObject Confirm;
    public Transform AniTrans;
    
    private ItemModel _model;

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

    public void SetInfo(ItemModel item)
    {
        this._model = item;
        DesText.text = item.Config.description;
        Icon.spriteInfo = item.Config.GetIcon();
        Icon.SetNativeSize();
        Name.text = item.Config.item_name;
        // For an owned item, the count comes from the model's num field.
        Count.text = this._model.num.ToString();
        SetUse(item.Config.use > 0);
    }

    public void SetInfo(ItemConfig config)
    {
        DesText.text = config.description;
        Icon.spriteInfo = config.GetIcon();
        Icon.SetNativeSize();
        Name.text = config.item_name;
        // Without a model, the count is read back by item_id through ItemModel.GetCount.
        Count.SetText(ItemModel.GetCount(config.item_id));
        SetUse(config.use > 0);
    }

    public void SetInfo(CRUnit unit)
    {
        DesText.text = unit.GetDescribe();
        Icon.spriteInfo = unit.GetIcon();
        Icon.SetNativeSize();
        Name.text = unit.GetName();
        // Units and rewards show GetMax as their count, and the same is done in the RewardModel
        // overload.
        Count.SetText(unit.GetMax().ToString());
        SetUse(true);
    }

    public void SetInfo(RewardModel unit)
    {
        DesText.text = unit.GetDescribe();
        Icon.spriteInfo = unit.GetIcon();
        Icon.SetNativeSize();
        Name.text = unit.GetName();
        Count.SetText(unit.GetMax().ToString());
        SetUse(true);
    }

    private void SetUse(bool used)
    {
        this.ConfirmText.text = $"{R.item.recharge_go_check}";
    }

    public void OnViewOpenBegan()
    {
        // Scales up to 1.1 over 0.1 s, then back to 1 over 0.08 s once the first tween completes,
        // giving a small overshoot.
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
