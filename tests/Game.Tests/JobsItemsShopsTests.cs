/*
 * Drives a booted game session through the bag, the random and common shops, the tavern draw,
 * crystal spending, the recharge shop and promotion packs. Each test opens a fresh GameSession,
 * reaches a screen through TapBuilding or a tap on a named child, and waits for it with Open. Open
 * polls Ui from JobsMercenaryTests once per stepped frame. Checks read both the role systems under
 * GameLayer (coins, crystals, item counts, shop data) and the shown labels through Shows. All
 * tests but the last end by asserting that the session caught no exceptions.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Game.Tests.JobsMercenaryTests;

namespace Game.Tests
{
	// The item and shop jobs (J36-J42) against the sample role: the bag, the shops, the tavern and the purchases.
	public class JobsItemsShopsTests
	{
		// A camp building's function bar, as a tap on the building shows it.
		static UIBuildingFunction TapBuilding(GameSession game, int id)
		{
			CampController.Instance.GetBuildingUnit(id).TriggerClick();
			// Unity's implicit bool on Inst is false while the singleton is unset or destroyed, so
			// the activeSelf read after it cannot hit a missing object.
			game.StepUntil(() => UIBuildingFunction.Inst && UIBuildingFunction.Inst.gameObject.activeSelf);
			return UIBuildingFunction.Inst;
		}

		static T Open<T>(GameSession game) where T : Component
		{
			T ui = null;
			// The assignment inside the predicate keeps the last found component, so the value
			// returned is the one that ended the wait.
			game.StepUntil(() => (ui = Ui<T>()) != null);
			return ui;
		}

		[Fact]
		public void J36ViewTheBagAndSellAnItem()
		{
			using (var game = new GameSession())
			{
				game.Boot();
				TapBuilding(game, 3).ShowInfo();
				var bag = Open<ItemPkgUI>(game);
				ItemCell cell = null;
				// Cells fill after the bag appears, so the test polls for the cell holding item 1
				// rather than reading the children once.
				game.StepUntil(() => (cell = bag.GetComponentsInChildren<ItemCell>().FirstOrDefault(c => c.itemObj != null && c.itemObj.itemID == 1)) != null);
				var tab = bag.tabsRoot.Find("All").GetComponent<TabButton>();
				// The All tab is the selected one on opening: its toggle value is set and both its
				// sprites are shown.
				Assert.True(tab.value && tab.bgSprite.gameObject.activeInHierarchy && tab.fgSprite.gameObject.activeInHierarchy);

				cell.gameObject.SendMessage("OnClick");
				Open<UIItemMsgBox>(game).OnBuyOrSale();
				var sale = Open<UISaleUseMsgBox>(game);
				// One Bread is the default count, and it brings 10 coins.
				Assert.Equal("10", sale.harvestLabel.text);
				sale.btn.button.gameObject.SendMessage("OnClick");
				// One Bread sold at 10 takes the role from 100000 to 100010 coins, and the bag
				// count goes from 10 to 9.
				game.StepUntil(() => GameLayer.RoleSystem.coin == 100010 && !sale.showing);
				Shows("9", cell.CountLabel);
				// The coins fly to the camp's counter, then the item's box opens again with its name, price and cell, and shows its details.
				game.StepUntil(() => !GameLayer.RoleSystem.notifyDelay && PlayerInfo.Inst.coinLabel.text == "100010");
				cell.gameObject.SendMessage("OnClick");
				var box = Open<UIItemMsgBox>(game);
				Shows("Bread", box._headLabel);
				Shows("10", box._coinLabel);
				Assert.True(box.itemCell.gameObject.activeInHierarchy);
				box._btnProduce.SendMessage("OnClick");
				Assert.Equal(Localization.Get("item_name_1"), Open<UIItemDetailBox>(game).headLabel.text);
				// A second sale in the same visit shows its box again, with the count and the coins it brings.
				cell.gameObject.SendMessage("OnClick");
				Open<UIItemMsgBox>(game).OnBuyOrSale();
				// The sale box is the same instance as before, so the wait is on its showing flag
				// turning back on.
				game.StepUntil(() => sale.showing);
				Shows("How many to sell?", sale.headLabel);
				// The count starts at 1 of the 9 left after the first sale.
				Shows("1/9", sale.numLabel);
				Shows("10", sale.harvestLabel);
				Assert.Empty(game.Exceptions);
			}
		}

		[Fact]
		public void J37RandomShopUnlockBuyAndRefresh()
		{
			using (var game = new GameSession())
			{
				game.Boot();
				// With RequireReceiver, Unity reports a message that no component handles instead
				// of dropping it silently.
				TapBuilding(game, 2).infoButton.SendMessage("OnClick", SendMessageOptions.RequireReceiver);
				var shop = Open<RandShopController>(game);
				var cells = shop.GetComponentsInChildren<RandShopItemCell>();
				Assert.Equal(8, cells.Length);
				// The countdown to the next restock.
				game.StepUntil(() => shop.ShopInfo.text.StartsWith("New goods in "));
				// Passing the label's own text checks only that the countdown label is active and
				// enabled, since its text keeps changing.
				Shows(shop.ShopInfo.text, shop.ShopInfo);

				cells[6].buyBtn.SendMessage("OnClick", SendMessageOptions.RequireReceiver);
				Confirm();
				// The purchase drops GetItemsCount from 8 to 7 and costs 2000 coins (100000 to
				// 98000).
				game.StepUntil(() => GameLayer.RandShopSystem.GetItemsCount() == 7 && GameLayer.RoleSystem.coin == 98000);

				Shows("Potion", cells[1].NameNum);
				cells[1].buyBtn.SendMessage("OnClick", SendMessageOptions.RequireReceiver);
				Open<UIItemMsgBox>(game).OnBuyOrSale();
				// The purchase goes through the item box, and the slot's data turns to sold; its
				// cell then hides the buy container.
				game.StepUntil(() => GameLayer.RandShopSystem.GetItemDataByPos(1).isSaled);
				Assert.False(cells[1].buyContainer.activeSelf);

				JobsMercenaryTests.Tap(shop, "Refresh");
				Confirm();
				// A confirmed refresh restocks the slot, so position 1 is unsold again, and the
				// day's refresh count becomes 1.
				game.StepUntil(() => !GameLayer.RandShopSystem.GetItemDataByPos(1).isSaled);
				Assert.Equal(1u, GameLayer.RandShopSystem.GetRefreshToday());
				Assert.Empty(game.Exceptions);
			}
		}

		[Fact]
		public void J38BuyInACommonShop()
		{
			using (var game = new GameSession())
			{
				game.Boot();
				TapBuilding(game, 6)._shopBtn.SendMessage("OnClick", SendMessageOptions.RequireReceiver);
				var shop = Open<CommonShopUI>(game);
				// CoinNUM is the shop's own currency count. One cell at price 10 takes it from 50
				// to 40.
				Shows("50", shop.CoinNUM);
				var cell = shop.GetComponentInChildren<CommonShopItemCell>();
				Shows("10", cell.Price);

				cell.buyBtn.SendMessage("OnClick", SendMessageOptions.RequireReceiver);
				var box = Open<UIItemMsgBox>(game);
				box.OnBuyOrSale();
				game.StepUntil(() => shop.CoinNUM.text == "40" && !box.showing);
				// Item 2702 goes from 5 to 6.
				Assert.Equal(6, GameLayer.ItemSystem.GetItemObjNum(2702));

				// A second purchase in the same visit shows its box again.
				shop.GetComponentInChildren<CommonShopItemCell>().gameObject.SendMessage("OnClick");
				// The purchase box is the same instance as before, so a second tap only has to
				// show it again.
				game.StepUntil(() => box.showing);
				Assert.Empty(game.Exceptions);
			}
		}

		[Fact]
		public void J39DrawForFreeInTheTavern()
		{
			using (var game = new GameSession())
			{
				game.Boot();
				// MainUI and its function bar load the tavern's altar scene too; its back button returns to the camp.
				JobsMercenaryTests.Tap(MainUI.Instance, "TravellerBar");
				Open<TravellerBarController>(game).OnClose();
				// Closing from MainUI must leave the camp's function bar in place, since the
				// second open goes through it.
				game.StepUntil(() => !Ui<TravellerBarController>() && Ui<PlayerFunctionBehaviour>());
				JobsMercenaryTests.Tap(Ui<PlayerFunctionBehaviour>(), "TravellerBar");
				Open<TravellerBarController>(game).OnClose();
				game.StepUntil(() => !Ui<TravellerBarController>() && GameSession.InCamp);
				TapBuilding(game, 4).ShowInfo();
				var bar = Open<TravellerBarController>(game);
				// Coin1 is the cost of one coin draw. The wait covers the labels filling after the
				// screen opens.
				game.StepUntil(() => bar.Coin1.text == "1000");
				Shows("Free today: 3", bar.coinFreeLable);
				Shows("9000", bar.Coin10);

				bar.OnCoinOne();
				// A free draw puts one item in the result box and takes the free count from 3 to
				// 2. The drawn item here raises item 1 from 10 to 12.
				game.StepUntil(() => bar.ResultBox.itemContain.transform.childCount == 1 && GameLayer.TravellerSystem._coinFreeLeftNum == 2, 10);
				Assert.Equal(12, GameLayer.ItemSystem.GetItemObjNum(1));
				game.StepUntil(() => bar.QuickSummonCoin.activeSelf);

				// The result's buy button draws the same kind again; the crystal + opens the recharge shop.
				var first = bar.ResultBox.itemContain.transform.GetChild(0);
				JobsMercenaryTests.Tap(bar.ResultBox, "BuyAgain");
				// Buy again replaces the result, so the wait is for a new child transform, not
				// just a count of 1.
				game.StepUntil(() => bar.ResultBox.itemContain.transform.childCount == 1 && bar.ResultBox.itemContain.transform.GetChild(0) != first, 10);
				JobsMercenaryTests.Tap(bar, "AddCrystal");
				Open<RMBShopController>(game);
				Assert.Empty(game.Exceptions);
			}
		}

		[Fact]
		public void J40SpendCrystalsOnActionPoints()
		{
			using (var game = new GameSession())
			{
				game.Boot();
				JobsMercenaryTests.Tap(PlayerInfo.Inst, "AddActionPoint");
				var box = Open<BoughtMentionUI>(game);
				Shows("50", box.costLabel);

				box.buyBtn.SendMessage("OnClick", SendMessageOptions.RequireReceiver);
				// One purchase raises the action-point consume count to 1 and spends 50 crystals
				// (5000 to 4950). The next cost becomes 100.
				game.StepUntil(() => GameLayer.RoleSystem.GetConsumeTimesByConsumeType(ConsumeType.ACTIONPOINT) == 1);
				Assert.Equal(4950, GameLayer.RoleSystem.tokenCoin);
				Assert.Equal(100, GameLayer.RoleSystem.GetConsumeCost(ConsumeType.ACTIONPOINT));
				JobsMercenaryTests.Tap(PlayerInfo.Inst, "AddActionPoint");   // the box again, at the next cost
				// The same BoughtMentionUI instance comes back with the raised cost.
				game.StepUntil(() => box.showing && box.costLabel.text == "100");
				box.OnClose();

				// Skill points from the hall: VIP 0 buys them 5 times a day.
				Ui<PlayerFunctionBehaviour>()._heroHallBtnGo.SendMessage("OnClick", SendMessageOptions.RequireReceiver);
				// The hall's skill-point button reuses that same box, so the test waits on the
				// earlier reference.
				Open<UIMercenaryPortal>(game)._spAddBtn.SendMessage("OnClick", SendMessageOptions.RequireReceiver);
				game.StepUntil(() => box.showing);
				Shows("5", box.timesLabel);
				Assert.Empty(game.Exceptions);
			}
		}

		[Fact]
		public void J41BuyingCrystalsWithMoneyCreditsNothing()
		{
			using (var game = new GameSession())
			{
				game.Boot();
				JobsMercenaryTests.Tap(PlayerInfo.Inst, "AddCrystal");
				var shop = Open<RMBShopController>(game);
				RechargeCell cell = null;
				// Recharge cells are built after the shop opens, so the cell with charge ID 2701
				// is polled for.
				game.StepUntil(() => (cell = shop.GetComponentsInChildren<RechargeCell>().FirstOrDefault(c => c.chargeData.ID == 2701)) != null);

				Shows("60 crystals", cell._chargeLabel);
				JobsMercenaryTests.Tap(cell, "Buy");
				// The lock screen is up at once after the tap, before any frame is stepped.
				Assert.True(Ui<LockScreenRequest>().showing);
				Shows("Waiting for the payment...", Ui<LockScreenRequest>()._requestLabel);
				// The store never answers here; were its callbacks to come, the server's verify says unpaid.
				var sdk = GameObject.Find("SDKManager");
				// The three messages feed SDKManager the signature, product ID and sign data in
				// turn. The data string carries the order after its && separator, as the wait on
				// orderID shows.
				sdk.SendMessage("SetSignature", "signature", SendMessageOptions.RequireReceiver);
				sdk.SendMessage("SetProductID", "crystal_60", SendMessageOptions.RequireReceiver);
				sdk.SendMessage("VerifySignData", "data&&order", SendMessageOptions.RequireReceiver);
				game.StepUntil(() => GoogleAccountManager.orderID == "order");
				// Crystals stay at the starting 5000, since the verify finds the order unpaid.
				Assert.Equal(5000, GameLayer.RoleSystem.tokenCoin);
				Assert.Empty(game.Exceptions);
			}
		}

		[Fact]
		public void TheRechargeShopWithoutPromotionsOpensAndCloses()
		{
			// An empty m_bPromotionShow array: the shop must still build its cells and close.
			using (var game = new GameSession(role => role["role"]["m_bPromotionShow"] = new System.Text.Json.Nodes.JsonArray()))
			{
				game.Boot();
				JobsMercenaryTests.Tap(PlayerInfo.Inst, "AddCrystal");
				var shop = Open<RMBShopController>(game);
				game.StepUntil(() => shop.GetComponentsInChildren<RechargeCell>().Length > 0);
				shop.OnClose();
				game.StepUntil(() => !shop.showing);
				Assert.Empty(game.Exceptions);
			}
		}

		[Fact]
		public void J42BuyAPromotionPackWithCrystalsButNotWithMoney()
		{
			using (var game = new GameSession())
			{
				game.Boot();
				Ui<MainUI>().OnActivityClick();
				var detail = Open<PromotionDetailUI>(game);
				detail._mainRewardItem.gameObject.SendMessage("OnClick");
				// Tapping the main reward shows the shared item tip.
				Assert.True(UIManager.itemTip.isVisible);
				Shows("x5", detail._mainRewardLabel);
				detail._disBtn.button.gameObject.SendMessage("OnClick");
				Confirm();
				// Paying with crystals after the confirm switches the first promotion's show type
				// to 1 and closes the detail. It costs 100 crystals (5000 to 4900) and adds the x5
				// reward to item 2702 (5 to 10).
				game.StepUntil(() => GameLayer.PaySystem.goodPromotionList[0].m_nShowType == 1 && !detail.showing);
				Assert.Equal(4900, GameLayer.RoleSystem.tokenCoin);
				Assert.Equal(10, GameLayer.ItemSystem.GetItemObjNum(2702));
				Ui<MainUI>().OnActivityClick();   // the box again in the same visit
				game.StepUntil(() => detail.showing);

				JobsMercenaryTests.Tap(PlayerInfo.Inst, "AddCrystal");
				GoodsPromotionCell pack = null;
				game.StepUntil(() => (pack = Ui<GoodsPromotionCell>()) != null);
				// The pack's buy button is a money purchase: it only raises the payment lock
				// screen and leaves crystals at 4900.
				pack._uigrayer.gameObject.SendMessage("OnClick");   // its buy button, greyed by that grayer
				Assert.True(Ui<LockScreenRequest>().showing);
				Assert.Equal(4900, GameLayer.RoleSystem.tokenCoin);
				Assert.Empty(game.Exceptions);
			}
		}

		[Fact]
		public void CrystalCostsGrowPastTheTableAndStopAtTheDailyLimit()
		{
			// The second entry of the role's daily limit list is set to 6 before boot.
			using (var game = new GameSession(role => role["role"]["m_dailyLimitList"][1] = 6))
			{
				game.Boot();
				JobsMercenaryTests.Tap(PlayerInfo.Inst, "AddActionPoint");
				var box = Open<BoughtMentionUI>(game);
				// The expected 3200 is 50 doubled six times (50, 100, 200, 400, 800, 1600, 3200),
				// matching the 50 then 100 seen in J40. Zero times left keeps the buy button
				// disabled.
				Assert.Equal("3200", box.costLabel.text);
				Assert.Equal("0", box.timesLabel.text);
				Assert.False(box.buyBtn.isEnabled);
			}
		}
	}
}
