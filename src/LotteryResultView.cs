using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// What the last draw gave (LotteryRequest.LotteryTrumps, in draw order, marked when new or when
/// it brought a new role) and the draw's tips; shown over the gacha when MainScene comes back
/// from the reveal.
/// </summary>
public class LotteryResultView : ViewController
{
    public UIText TipText;
    public ListRowCell ItemRow;
    public Button CloseBtn;

    private readonly List<ListRowCell> mItems = new List<ListRowCell>();

    public override ViewQueue MyViewQueue
    {
        get { return ViewQueue.DialogView; }
    }

    protected override void Awake()
    {
        base.Awake();
        CloseBtn.onClick.AddListener(OnCloseClick);
    }

    public override void RefreshUI()
    {
        base.RefreshUI();
        List<TrumpLottery> trumps = LotteryRequest.LotteryTrumps;
        ListRowCell.Show(ItemRow, mItems, trumps.Count, null);
        for (int i = 0; i < trumps.Count; i++)
        {
            TrumpLottery trump = trumps[i];
            string info = new string('*', trump.config.rarity);
            if (trump.isnew)
            {
                info += " NEW";
            }
            if (trump.haveRole)
            {
                info += " " + ConfigModel<RoleConfig>.Get(trump.config.role_id, true).role_name;
            }
            mItems[i].Set(trump.config.trump_name, info, false);
        }
        TipText.SetText(LotteryRequest.LotteryTips + "\n" + LotteryRequest.AllLotteryTips);
    }
}
