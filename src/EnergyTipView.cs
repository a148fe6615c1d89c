/*
 * Dialog with three ways to buy AP: spend one of two configured items, or spend faith. Start reads
 * the game config and the player's models, then fills icons, counts and prices, and enables only
 * the options the player can pay for. Each click handler sends StoreRequest.FaithToAp with its
 * option number, and __User_FaithToAp closes the dialog. OnViewOpenBegan plays a short pop-in
 * scale animation.
 */
using UnityEngine;
using LitJson;
using DG.Tweening;

public class EnergyTipView : ViewController
{
    public UIImage TipIcon1;
    public UIImage TipIcon2;
    public UIText TipText1;
    public UIText TipText2;
    public UIText TipText3;
    public UIText CountText1;
    public UIText CountText2;
    public UIText CountText3;
    public VELDEBEXButton Btn1;
    public VELDEBEXButton Btn2;
    public VELDEBEXButton Btn3;
    public Transform AniTrans;
    public UIText Tips;

    void Start()
    {
        // The two item ids come from the ApBuy list, picked by the position arguments 1 and 2.
        int item1 = ExtraType.GetRarity(ConfigModel<GameConfigConfig>.User.ApBuy, 1);
        int item2 = ExtraType.GetRarity(ConfigModel<GameConfigConfig>.User.ApBuy, 2);
        int count = ConfigModel<GameConfigConfig>.User.ApCost.Count;
        int times = PlayerModel.I.ApBuyTimes;
        int need = 0;
        // The faith price depends on how many purchases were made. Below the table size it uses
        // entry times+1. Past that it stays at the last entry. For example, with 3 ApCost entries,
        // times 0 uses entry 1 and times 5 uses entry 3.
        if (times < count)
        {
            need = ExtraType.GetRarity(ConfigModel<GameConfigConfig>.User.ApCost, times + 1);
        }
        else
        {
            need = ExtraType.GetRarity(ConfigModel<GameConfigConfig>.User.ApCost, count);
        }

        ItemConfig cfgItem1 = ConfigModel<ItemConfig>.Get(item1);
        var itemNum1 = UserModel<ItemModel, ItemConfig>.Get(item1.ToString());
        ItemConfig cfgItem2 = ConfigModel<ItemConfig>.Get(item2);
        var itemNum2 = UserModel<ItemModel, ItemConfig>.Get(item2.ToString());

        TipIcon1.spriteInfo = cfgItem1.GetIcon();
        TipIcon1.SetNativeSize();
        TipText1.text = cfgItem1.item_name + " x1";
        string AssetStr = TextConfig.Tr(11900005);
        // A missing item model counts the same as zero owned: the button is disabled and the count
        // shows 0.
        if (itemNum1 == null || itemNum1.num == 0)
        {
            Btn1.SetEnabled(false);
            CountText1.text = string.Format(AssetStr, 0);
        }
        else
        {
            CountText1.text = string.Format(AssetStr, itemNum1.num);
            Btn1.SetEnabled(true);
        }

        TipIcon2.spriteInfo = cfgItem2.GetIcon();
        TipIcon2.SetNativeSize();
        TipText2.text = cfgItem2.item_name + " x1";
        if (itemNum2 == null || itemNum2.num == 0)
        {
            Btn2.SetEnabled(false);
            CountText2.text = string.Format(AssetStr, 0);
        }
        else
        {
            Btn2.SetEnabled(true);
            CountText2.text = string.Format(AssetStr, itemNum2.num);
        }

        // Paid and free faith are pooled. For example, faith 30 plus faith_free 20 gives 50, which
        // is below a need of 60, so the price turns red and the button is disabled.
        if (PlayerModel.I.faith +  PlayerModel.I.faith_free < need)
        {
            TipText3.color = Color.red;
            Btn3.SetEnabled(false);
        }
        else
        {
            // Sets the normal, non-red price colour when the player can afford it.
            TipText3.color = new Vector4(0.4745098f, 0.30588236f, 0.09803922f,1);
            Btn3.SetEnabled(true);
        }

        TipText3.text = TextConfig.Tr(11900006, need);
        CountText3.text = string.Format(AssetStr, PlayerModel.I.faith + PlayerModel.I.faith_free);
        Tips.text = TextConfig.Tr(11900031);
    }

    public override ViewQueue MyViewQueue
    {
        get { return ViewQueue.DialogView; }
    }

    public override AidViewType MyAidType  
    {
        get { return AidViewType.None;}
    }

    public void OnClickType1()
    {
        // The argument 1, 2 or 3 selects which payment option the request uses, matching Btn1 to
        // Btn3.
        StoreRequest.FaithToAp(1);
    }

    public void OnClickType2()
    {
        StoreRequest.FaithToAp(2);
    }

    public void OnClickType3()
    {
        StoreRequest.FaithToAp(3);
    }

    public void __User_FaithToAp()
    {
        OnCloseClick();
    }

    //@Unity
    public void OnViewOpenBegan()
    {
        // Scales up to 1.1 over 0.1s, then back to 1 over 0.08s once the first tween finishes.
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
