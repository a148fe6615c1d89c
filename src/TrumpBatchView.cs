/*
 * A confirmation dialog for batch selling or decomposing. SetModelsForBatch takes the chosen items
 * and the mode. It sets the title, the tip and the reward grid offset, fills _GetModels with the
 * rewards, and hands both lists to the two child pages. OnClickConfirm then sends the matching
 * sell or decompose request. Selling adds up gold by rarity, while decomposing merges every item's
 * decompose entries by reward id. The __Trump_Sell and __Trump_Decompose methods show a localized
 * message and close the dialog.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using LitJson;

/// <summary>
/// Selects the dialog's batch action. None sets no title or rewards, and confirming with None sends
/// no request.
/// </summary>
public enum TrumpBatchType
{
    None,
    Sell,
    Broken
} 

public class TrumpBatchView : ViewController 
{
    public TrumpBatchSelectedPage SelectedPage;
    public TrumpBatchGetPage GetPage;
    public UIText TitleText;
    public UIText TipText;
    public Transform AniTrans;

    private List<TrumpModel> _models;
    private TrumpBatchType batchType;
    private List<CRUnit> _GetModels = new List<CRUnit>();
    /// <summary>
    /// A merge buffer keyed by reward id, cleared at the start of each reward calculation.
    /// </summary>
    private Dictionary<int, CRUnit> _rewardModels = new Dictionary<int, CRUnit>(); 

    public override ViewQueue MyViewQueue
    {
        get { return ViewQueue.DialogView; } 
    }

    public override AidViewType MyAidType
    {
        get { return AidViewType.None; }
    }

    public override void RefreshUI()
    {
        base.RefreshUI();
        SelectedPage.RefreshUI();
        GetPage.RefreshUI();
    }

    public void SetModelsForBatch(List<TrumpModel> models, TrumpBatchType bathtype)
    {
        _models = models;
        batchType = bathtype;
        switch (batchType)
        {
            case TrumpBatchType.Sell:
                GetPage.Gird.CellOffset = new Vector2(90, 40);
                TitleText.text = TextConfig.Tr(10500005);
                TipText.text = TextConfig.Tr(10500006);

             break; 
             case TrumpBatchType.Broken:
                 GetPage.Gird.CellOffset = new Vector2(90, 0);
                 TitleText.text = TextConfig.Tr(10500007);
                 TipText.text = TextConfig.Tr(10500008);
             break; 
        }
        // Rewards are calculated before the pages get their lists, so GetPage receives _GetModels
        // already filled.
        SetRewardModels();
        SelectedPage.SetModelsForSelected(models);

        GetPage.SetModels(_GetModels);
    }

    void SetRewardModels()
    {
        _rewardModels.Clear();
        switch (batchType)
        {
            case TrumpBatchType.Sell:
                BatchSell();
                break;
            case TrumpBatchType.Broken:
                BatchBroken();
            break;
        }
    }

    void BatchSell()
    {
        CRUnit gold = new CRUnit();
        gold.type = CRUnit.Type.gold;
        gold.num = 0;
        foreach (TrumpModel trumpModel in _models)
        {
            // Looks up the gold for this item's rarity in the configured TrumpSellGold table. For
            // example, items worth 100, 100 and 250 give one gold unit of 450.
            int result = ExtraType.GetRarity(ConfigModel<GameConfigConfig>.User.TrumpSellGold,(int)trumpModel.Config.rarity);
            gold.num += result;
        }
        _GetModels.Add(gold);
    }

    void BatchBroken()
    {
        foreach (TrumpModel trumpModel in _models)
        {
            List<CRUnit> list = trumpModel.Config.Decompose;
            foreach (CRUnit model in list)
            {
                AddReward(model);
            }
        }

        foreach (var dic in _rewardModels)
        {
            _GetModels.Add(dic.Value);
        }
    }

    void AddReward(CRUnit unit)
    {
        CRUnit value = null;
        // Units with the same id are merged, so two entries for id 7 with 3 and 5 become one unit
        // of 8.
        if (_rewardModels.ContainsKey(unit.id))
        {
            value = _rewardModels[unit.id];
        }
        else
        {
            value = new CRUnit();
            _rewardModels[unit.id] = value;
            value.type = unit.type;
            value.id = unit.id;
        }
        value.num += unit.num;
    }

    public void OnClickConfirm()
    {
        switch (batchType)
        {
            case TrumpBatchType.Sell:
                TrumpRequest.TrumpSell(_models);
                break;
            case TrumpBatchType.Broken:
                TrumpRequest.TrumpDecompose(_models);
                break;
        }
    }

    public void OnClickCancel()
    {
        OnCloseClick();
    }

    void __Trump_Sell()
    {
        TextChangedView.AddChangedAndShow(TextConfig.Tr(10200013));
        OnCloseClick();
    }

    void __Trump_Decompose()
    {
        TextChangedView.AddChangedAndShow(TextConfig.Tr(10200014));
        OnCloseClick();
    }

    public void OnViewOpenBegan()
    {
        // On open, the panel grows to 110% over 0.1 seconds and then shrinks back to normal size
        // over 0.08 seconds.
        AniTrans.DOScale(Vector3.one * 1.1f, 0.1f).OnComplete(()=>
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
