/*
 * These tests cover the shops through GameSession scripts: gacha with faith and tickets, the
 * memory lottery, the stores and barter, the mystery shop, recharge and energy refills. Each test
 * checks the dumped screen and the client's models. Home gives an account past the tutorial,
 * logged in again, with 10000 gold and 300 free faith, as the asserts below show. Buy builds the
 * click path for buying a number of one goods item in one store.
 */
using Xunit;

public class ShopTests
{
    private const string Draw = "click MainScene/HomeView/OnClickZhaoHuan";

    /// <summary>
    /// A new account past the tutorial, logged in anew at the home screen.
    /// </summary>
    private static GameSession Home(string name)
    {
        GameSession game = GameSession.AtHome(name);
        // The tutorial is ended on the server before the login that follows, so that login
        // receives the account past the tutorial.
        game.Server.EndTutorial(name);
        new GameSession(null, game.Server);
        game.Run("click LoginScene/LoginView/StartBtn", "type LoginScene/LoginInputView/AccountInput " + name,
            "type LoginScene/LoginInputView/PasswordInput pw", "click LoginScene/LoginInputView/LoginBtn");
        return game;
    }

    private static string[] Buy(string store, string goods, int count)
    {
        // The store name completes its tab button ("On" + store + "Click") and goods picks the
        // cell. The count is typed into the confirm view before buying.
        return new[] { "click MainScene/HomeView/OnClickShops", "click MainScene/StoreMainView/On" + store + "Click",
            "click MainScene/StoreView/Table/m_Content/Goods" + goods + "/OnCellClick",
            "type MainScene/BuyConfirmView/CountInput " + count, "click MainScene/BuyConfirmView/OnClikBuy" };
    }

    [Fact]
    public void GachaDrawsOneWithFaithThroughTheRevealToTheResultAndShowsTheRates()
    {
        using (var game = Home("gacha"))
        {
            string screen = game.Run(Draw, "click MainScene/LotterySelectView/PoolRow0/Btn", "show");
            // The pool offers one draw for 100 faith and ten draws for 1000.
            Assert.Contains("CostText \"100\"", screen);
            Assert.Contains("CostText \"1000\"", screen);
            // The plain BtnItemTemplate is the single draw; the cloned button is the ten-draw used
            // further down.
            screen = game.Run("click MainScene/LotteryMainView/BtnItemTemplate/Btn", "click MainScene/AlertRewardView/BtnYes", "show");
            Assert.Contains("[scene LotteryScene]", screen);
            Assert.Contains("E_extract_ten_balls9", screen);
            screen = game.Run("click LotteryScene/LotteryEffectView/OnScreenClick", "wait 2",
                "click LotteryScene/LotteryEffectView/OnSkipClick", "show");
            Assert.Contains("LotteryMainView", screen);
            // Assert.Single also requires that exactly one card was drawn. The result's first row
            // must carry its name, one level below ItemRow0 in the dump.
            TrumpConfig trump = Assert.Single(LotteryRequest.LotteryTrumps).config;
            Assert.Contains("ItemRow0\n      Title \"" + trump.trump_name + "\"", screen);
            // One draw took 100 of the 300 free faith, leaving 200.
            Assert.Equal(200, PlayerModel.I.faith_free);
            Assert.Contains("XinYang \"200\"", screen);
            screen = game.Run("click MainScene/LotteryResultView/CloseBtn", "click MainScene/LotteryMainView/OnLotteryProbabilityClick", "show");
            Assert.Contains("LotteryProbabilityView", screen);
            Assert.Contains("ProbabilityText \"70%\"", screen);
            Assert.Contains("ContentText \"2003\\n2003\\n2002\\n2001\"", screen);
        }
    }

    [Fact]
    public void GachaDrawsOneAndTenWithTicketsBoughtInTheGoldStore()
    {
        using (var game = Home("tickets"))
        {
            game.Run(Buy("Gold", "102", 11));
            Assert.Equal(11, ItemModel.GetCount(103));
            // Eleven tickets (item 103) at 500 gold each take 10000 gold down to 4500.
            Assert.Equal(10000 - 11 * 500, PlayerModel.I.gold);
            game.Run("click MainScene/CommonView/TopInfo/CommonTop/OnGoHomeClick", Draw, "click MainScene/LotterySelectView/PoolRow0/Btn",
                "click MainScene/LotteryMainView/BtnItemTemplate/Btn", "click MainScene/AlertRewardView/BtnYes",
                "click LotteryScene/LotteryEffectView/OnSkipClick", "click MainScene/LotteryResultView/CloseBtn");
            // The single draw paid with one ticket, leaving 10.
            Assert.Equal(10, ItemModel.GetCount(103));
            string screen = game.Run("click MainScene/LotteryMainView/BtnItemTemplate(Clone)/Btn", "click MainScene/AlertRewardView/BtnYes",
                "click LotteryScene/LotteryEffectView/OnScreenClick", "click LotteryScene/LotteryEffectView/OnSkipClick", "show");
            // The ten-draw used the remaining 10 tickets and filled ten result rows. Free faith
            // stays at 300 because tickets paid for every draw.
            Assert.Equal(0, ItemModel.GetCount(103));
            Assert.Equal(10, LotteryRequest.LotteryTrumps.Count);
            Assert.Contains("ItemRow9", screen);
            Assert.Equal(300, PlayerModel.I.faith_free);
        }
    }

    [Fact]
    public void TenDrawsWithoutEnoughFaithShowTheGamesMessageAndDrawNothing()
    {
        using (var game = Home("poor"))
        {
            int trumps = UserModel<TrumpModel, TrumpConfig>.Datas.Count;
            string screen = game.Run(Draw, "click MainScene/LotterySelectView/PoolRow0/Btn",
                "click MainScene/LotteryMainView/BtnItemTemplate(Clone)/Btn", "show");
            // The ten-draw costs 1000 faith and the account holds 300, so the confirm dialog
            // already shows its tip in red.
            Assert.Contains("Tips \"<color=red>10200099</color>\"", screen);
            screen = game.Run("click MainScene/AlertRewardView/BtnYes", "show");
            // Confirming anyway gets the server's not-enough error. No lottery scene opens, and
            // neither faith nor the card count changes.
            Assert.Contains("MsgText \"not enough faith_free (" + GameServer.Errors.NotEnough + ")\"", screen);
            Assert.DoesNotContain("LotteryScene", screen);
            Assert.Equal(300, PlayerModel.I.faith_free);
            Assert.Equal(trumps, UserModel<TrumpModel, TrumpConfig>.Datas.Count);
        }
    }

    [Fact]
    public void MemoryLotteryDrawsWithGoldAndFaithThroughTheRevealToTheResult()
    {
        using (var game = Home("memory"))
        {
            int memories = UserModel<MemoryModel, MemoryConfig>.Datas.Count;
            string screen = game.Run("click MainScene/HomeView/OnClickMemoryLottery", "click MainScene/MemoryLotteryView/btns/LotteryByGold",
                "click MainScene/AlertRewardView/BtnYes", "show");
            int drawn = Assert.Single(MemoryLotteryModel.resultIds);
            Assert.Contains("[scene MemoryLotteryScene]", screen);
            Assert.Contains("Name \"" + drawn + "\"", screen);
            // The gold draw cost 5000, taking 10000 down to 5000.
            Assert.Equal(5000, PlayerModel.I.gold);
            screen = game.Run("click MemoryLotteryScene/MemoryLotteryEffectView/OnClick", "wait 4",
                "click MemoryLotteryScene/MemoryLotteryEffectView/OnClick", "wait 4",
                "click MemoryLotteryScene/MemoryLotteryEffectView/SkipBtn", "show");
            Assert.Contains("MemoryLotteryResultView", screen);
            Assert.Contains("tipText \"10200080\"", screen);
            Assert.Equal(memories + 1, UserModel<MemoryModel, MemoryConfig>.Datas.Count);
            game.Run("click MainScene/MemoryLotteryResultView/OnCloseClick", "click MainScene/MemoryLotteryView/btns/LotteryByFaith",
                "click MainScene/AlertRewardView/BtnYes", "click MemoryLotteryScene/MemoryLotteryEffectView/SkipBtn");
            // The faith draw cost 50 free faith, taking 300 down to 250.
            Assert.Equal(250, PlayerModel.I.faith_free);
        }
    }

    [Fact]
    public void StoresListTheirGoodsBuyAndBarter()
    {
        using (var game = Home("stores"))
        {
            // Each entry pairs a store's tab name with one goods id it must list, split at the
            // space.
            foreach (string store in new[] { "Gold 101", "Faith 201", "Friend 301", "RoleCoin 401" })
            {
                string[] s = store.Split(' ');
                string list = game.Run("click MainScene/HomeView/OnClickShops", "click MainScene/StoreMainView/On" + s[0] + "Click", "show",
                    "click MainScene/CommonView/TopInfo/CommonTop/OnGoHomeClick");
                // The goods name must stand alone on its own line at the dump's eight-space
                // indent, not just appear inside a longer name.
                Assert.Contains("\n        Goods" + s[1] + "\n", list);
            }
            string screen = game.Run(Buy("Gold", "101", 2));
            // Two goods 101 cost 2000 of the 10000 gold, and the item count ends at 7.
            Assert.Equal(8000, PlayerModel.I.gold);
            Assert.Equal(7, ItemModel.GetCount(101));
            Assert.Contains("Gold \"8000\"", game.Show());
            screen = game.Run("click MainScene/CommonView/TopInfo/CommonTop/OnGoHomeClick", "click MainScene/HomeView/OnClickShops",
                "click MainScene/StoreMainView/OnChangeClick", "show");
            Assert.Contains("Cells2", screen);
            // The dump lists Cells0, Cells1 and Cells2 in order, so where "Btns0" appears tells
            // which cell holds it. If it comes before Cells1 it is cell 0; if it comes before
            // Cells2 it is cell 1; otherwise it is cell 2.
            int cell = screen.IndexOf("Btns0") < screen.IndexOf("Cells1") ? 0 : screen.IndexOf("Btns0") < screen.IndexOf("Cells2") ? 1 : 2;
            // The barter offers are read in the same order as the cells, so index `cell` is the
            // offer behind the button that will be clicked.
            BusinessModel offer = UserModel<BusinessModel, StoreConfig>.List(true)[cell];
            int held = ItemModel.GetCount(offer.reward.Unit.id);
            screen = game.Run("click MainScene/BusinessView/Cells" + cell + "/OnChangeClick", "show");
            // The exchange adds exactly the offer's reward amount to the item held before.
            Assert.Equal(held + offer.reward.Unit.num, ItemModel.GetCount(offer.reward.Unit.id));
            Assert.Contains("Btns2", screen);
            game.Run("click MainScene/BusinessView/OnRefreshClick", "click MainScene/AlertRewardView/BtnYes");
            // Refreshing the barter list costs 10 free faith, taking 300 down to 290.
            Assert.Equal(290, PlayerModel.I.faith_free);
        }
    }

    [Fact]
    public void MysteryShopOpensAfterAWonQuestBattleAndBuys()
    {
        using (var game = Home("mystery"))
        {
            string screen = game.Run("click MainScene/HomeView/OnClickMysteryShop", "show");
            // With no quest battle won yet, the mystery shop neither opens nor shows its button.
            Assert.DoesNotContain("MysteryShopView", screen);
            Assert.DoesNotContain("mysteryShopBtn", screen);
            game.Run("click MainScene/HomeView/OnClickTanSuo", "click MainScene/QuestView/Point100101",
                "click MainScene/MapEventListView/Event10010101/OnCellClick", "click MainScene/TeamChooseView/OnClickConfirm",
                "click MainScene/QuestHelperView/NoHelperBtn", "wait 60", "click BattleScene/BattleResultView/OnQuitClick",
                "click MainScene/AlertRewardView/BtnConfirm", "click MainScene/CommonView/TopInfo/CommonTop/OnGoHomeClick");
            long wealth = PlayerModel.I.gold + PlayerModel.I.faith_free;
            screen = game.Run("click MainScene/HomeView/OnClickMysteryShop", "show");
            // The timer may read 2:00:00 or a second or so less, depending on when the screen is
            // dumped.
            Assert.Matches("TimeText \"(2:00:00|1:59:..)\"", screen);
            Assert.Contains("GoodsRow2", screen);
            // Every goods row starts at 0 bought, and the first row reads 1 bought after one
            // purchase.
            Assert.Contains("  0/", screen);
            screen = game.Run("click MainScene/MysteryShopView/GoodsRow0/Btn", "click MainScene/BuyConfirmView/OnClikBuy", "show");
            Assert.Contains("  1/", screen);
            // The price may be in gold or in faith, so only their sum is checked to have fallen.
            Assert.True(PlayerModel.I.gold + PlayerModel.I.faith_free < wealth);
        }
    }

    [Fact]
    public void RechargeListsProductsAndAPurchaseGrantsNothing()
    {
        using (var game = Home("recharge"))
        {
            string screen = game.Run("click MainScene/HomeView/HomeTopView/OnClickXinYangPlus", "show");
            Assert.Contains("Product1", screen);
            Assert.Contains("Product2", screen);
            screen = game.Run("click MainScene/RechargeStoreView/Table/m_Content/Product1/OnCellClick", "show");
            Assert.Contains("Used \"￥ 6.00\"", screen);
            screen = game.Run("click MainScene/RechargePurchaseView/OnBuyClikk", "show");
            Assert.Contains("Text \"#$8eba1af2$#\"", screen);
            // A purchase changes neither paid nor free faith.
            Assert.Equal(0, PlayerModel.I.faith);
            Assert.Equal(300, PlayerModel.I.faith_free);
        }
    }

    [Fact]
    public void EnergyRefillsWithAnItemAndWithFaith()
    {
        using (var game = Home("energy"))
        {
            int ap = PlayerModel.I.ap, items = ItemModel.GetCount(101);
            string screen = game.Run("click MainScene/HomeView/HomeTopView/OnClickEnergyPlus", "show");
            // The first refill option offers one of item 101.
            Assert.Contains("TipText1 \"101 x1\"", screen);
            game.Run("click MainScene/EnergyTipView/OnClickType1");
            // Using one item 101 adds 60 AP.
            Assert.Equal(ap + 60, PlayerModel.I.ap);
            Assert.Equal(items - 1, ItemModel.GetCount(101));
            screen = game.Run("click MainScene/HomeView/HomeTopView/OnClickEnergyPlus", "click MainScene/EnergyTipView/OnClickType3", "show");
            Assert.Equal(ap + 120, PlayerModel.I.ap);
            // The faith refill also adds 60 AP and costs 50 free faith. Only this purchase counts
            // toward ApBuyTimes, which is 1 afterwards, and the tip view closes.
            Assert.Equal(250, PlayerModel.I.faith_free);
            Assert.Equal(1, PlayerModel.I.ApBuyTimes);
            Assert.DoesNotContain("EnergyTipView", screen);
        }
    }
}
