/*
 * Lets the player draw a memory with gold or faith once the memory pool has loaded. CheckNetwork
 * fetches the list, keeps the first MemoryLotteryModel and reveals the buttons. Until then, both
 * draw methods return without acting. Gold confirms Cost1 and sends mode 2; faith uses a
 * cost-and-buy dialog for Cost and sends mode 1.
 */
using UnityEngine;

public class MemoryLotteryView : ViewController
{
    public GameObject btns;
    private MemoryLotteryModel model;

    public override ViewQueue MyViewQueue => ViewQueue.NeedCommonView;

    public override AidViewType MyAidType => AidViewType.Top;

    public override string ViewNameStr => TextConfig.Tr(11900016);

    void Start()
    {
    }

    public override void CheckNetwork()
    {
        base.CheckNetwork();
        LotteryRequest.GetMemoryList(() =>
        {
            model = UserModel<MemoryLotteryModel, MemoryGroupConfig>.First();
            btns.SetActiveEx(true);
        });
    }

    public void LotteryByGold()
    {
        if(model == null)
        {
            return;
        }
        AlertHelper.OpenUsedCost(TextConfig.Tr(10101004), TextConfig.Tr(10200081), model.Config.Cost1, () =>
        {
            LotteryRequest.LotteryMemory(model.id, 2);
        });
    }

    public void LotteryByFaith()
    {
        if(model == null)
        {
            return;
        }
        AlertHelper.OpenUsedCostAndBuy(TextConfig.Tr(10101004), TextConfig.Tr(10200081), model.Config.Cost, () =>
        {
            LotteryRequest.LotteryMemory(model.id, 1);
        });
    }

    /// <summary>
    /// Switches to the lottery scene that plays the reveal.
    /// </summary>
    private void __lottery_Memory()
    {
        NavigateController.SwitchScene<MemoryLotteryScene>();
    }
}
