/*
 * End-to-end tests of the camp buildings, alchemy and the daily challenge. Each opens a
 * GameSession, often edits the role JSON first (attributes, buildings, resources or canned
 * replies), taps buildings by id, waits for screens, then checks labels and system state. Popup
 * and Front poll the popup and front UI roots until an active instance appears, within StepUntil's
 * default 20 s. Settle makes a test wait for replies to requests already sent, so a check that
 * nothing changed does not pass just because a reply has not arrived yet. The damage-band test
 * calls pure helpers with no session.
 */
using System.Linq;
using System.Text.Json.Nodes;
using CProto;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// Camp (J21-J26), alchemy (J43-J47) and the daily challenge (J48), from the start against the server stand-in.
	public class JobsCampTests
	{
		/// <summary>
		/// GetComponentInChildren without includeInactive skips inactive objects, and
		/// activeInHierarchy rejects a parent that is hidden. The last value found is returned once
		/// the check passes.
		/// </summary>
		static T Popup<T>(GameSession game) where T : Component
		{
			T ui = null;
			game.StepUntil(() => (ui = UIManager.Inst.popupUIRoot.GetComponentInChildren<T>()) != null && ui.gameObject.activeInHierarchy);
			return ui;
		}

		static T Front<T>(GameSession game) where T : Component
		{
			T ui = null;
			game.StepUntil(() => (ui = UIManager.Inst.frontUIRoot.GetComponentInChildren<T>()) != null && ui.gameObject.activeInHierarchy);
			return ui;
		}

		/// <summary>
		/// Building 12 is the alchemy building. ShowInfo opens its screen, which is then awaited.
		/// </summary>
		static UIAlchemy OpenAlchemy(GameSession game)
		{
			Click(12);
			UIBuildingFunction.Inst.ShowInfo();
			return Popup<UIAlchemy>(game);
		}

		/// <summary>
		/// Grid child order is slot order. Index 2 is the temporary slot and index 3 the first
		/// locked slot, as J45 and J46 use them.
		/// </summary>
		static FormulaCell Cell(UIAlchemy alchemy, int index)
		{
			return alchemy._alchemyGridTrans.GetChild(index).GetComponent<FormulaCell>();
		}

		/// <summary>Waits for the reply to a request sent now, and so for the replies to every request sent before it.</summary>
		static void Settle(GameSession game)
		{
			bool answered = false;
			// Each call adds another handler; none is ever removed.
			GameLayer.CampSystem.onInvasionScoreChangeEvent += () => answered = true;
			GameLayer.CampSystem.RequestInvasionScore();
			game.StepUntil(() => answered);
		}

		static void Reply(JsonObject role, string cmd, string fields)
		{
			// Replaces whatever canned reply the sample role has for cmd. fields may be one object
			// or an array of rules.
			role["replies"][cmd] = JsonNode.Parse(fields);
		}

		/// <summary>Taps the first idle mercenary once its work bubble is ready; returns the bubble's first building.</summary>
		static BubbleItem TapIdleMercenary(GameSession game)
		{
			var mercenary = WorkingMerManage.Ins.merWorks[0];
			// The wait ends when the bubble exists but is still hidden, so the tap is what opens
			// it. RequireReceiver makes Unity report an error when nothing handles OnClick.
			game.StepUntil(() => mercenary.workBubble != null && !mercenary.workBubble.gameObject.activeSelf);
			mercenary.SendMessage("OnClick", SendMessageOptions.RequireReceiver);
			return mercenary.workBubble.cellTable.GetCell(0).GetComponent<BubbleItem>();
		}

		static void Click(int building)
		{
			CampController.Instance.GetBuildingUnit(building).TriggerClick();
		}

		[Fact]
		public void J21UpgradingABuildingFromItsMenuRaisesItsLevelAndPlaysTheParticle()
		{
			using (var game = new GameSession())
			{
				game.Boot();
				Click(1);
				Assert.True(UIBuildingFunction.Inst.gameObject.activeSelf);
				// Btns[1] is the upgrade entry in the building menu.
				JobsMercenaryTests.Tap(UIBuildingFunction.Inst.Btns[1]);   // the upgrade button
				var build = Popup<UIBuildingBuild>(game);
				JobsMercenaryTests.Shows("Forge", build.titleLabel);
				JobsMercenaryTests.Shows("Upgrade the Forge to level 2", build.nextLevelLabel);
				Assert.True(build.buildBtn.gameObject.activeSelf);
				JobsMercenaryTests.Tap(build.buildBtn);
				// The level is read once CampController starts its upgrade effect.
				game.StepUntil(() => CampController.Instance.upgrading);
				Assert.Equal(2, GameLayer.CampSystem.GetBuildingLevel(1));
				Assert.Empty(game.Exceptions);
			}
		}

		[Fact]
		public void TheUpgradeBoxShowsACostThePlayerCannotPayInRed()
		{
			using (var game = new GameSession(role => role["attributes"]["PLAYERATT_COIN"] = 0))
			{
				game.Boot();
				Click(1);
				JobsMercenaryTests.Tap(UIBuildingFunction.Inst.Btns[1]);
				var build = Popup<UIBuildingBuild>(game);
				// The cost label has to begin with the bracketed colour code that ColorConvertCSS
				// gives for red.
				Assert.StartsWith("[" + Assets.Core.Helper.DRAVEVANHelper.ColorConvertCSS(Color.red) + "]", build.coinCostLabel.text);
				Assert.Empty(game.Exceptions);
			}
		}

		[Fact]
		public void AnEmptyPlotOpensTheBuildBoxWithTheOutputOfItsFirstLevel()
		{
			using (var game = new GameSession(role =>
			{
				// Building ids and levels are parallel arrays, so building 8's level is found by
				// the position of its id.
				var ids = role["buildings"]["m_szBuildingIDs"].AsArray().Select(n => (int)n).ToList();
				role["buildings"]["m_szBuildingLevels"][ids.IndexOf(8)] = 0;
				Reply(role, "CMD_CAMP_BUILD", "{ \"m_nBuildingLevel\": 1 }");
			}))
			{
				game.Boot();
				Click(8);
				var build = Popup<UIBuildingBuild>(game);
				Assert.Equal("0", build.levelLabel.text);
				Assert.True(build.resourceBuildingUnlock.activeSelf);
				// The build box for an unbuilt plot shows level 0 and the output of level 1.
				Assert.Contains("100", build.buildingProductivityLabel.text);
				build.BuildBuilding();
				game.StepUntil(() => GameLayer.CampSystem.GetBuildingLevel(8) == 1);
				// Once built, buildingIds holds just 8.
				Assert.Equal(new[] { 8 }, GameLayer.CampSystem.buildingIds);
				Assert.Empty(game.Exceptions);
			}
		}

		[Fact]
		public void J22TheResourceBuildingsInfoButtonOpensItsPanel()
		{
			// Without the resources block, the info panel still shows the mine's rate and its
			// captured levels.
			using (var game = new GameSession(role => role.Remove("resources")))
			{
				game.Boot();
				Click(8);
				JobsMercenaryTests.Tap(UIBuildingFunction.Inst.infoButton.transform);
				var info = Popup<UIResourceHallInfo>(game);
				JobsMercenaryTests.Shows("100", info.rateLabel);
				JobsMercenaryTests.Shows("Mine level 1", info.constructionDescLabel);
				var captured = info.resLevelListRoot.GetComponentsInChildren<ResItem>();
				Assert.Equal(GameLayer.MapSystem.GetCapturedLevelList(8).Count, captured.Length);

				// The plots of buildings 9 and 10 take taps too: an unbuilt one opens its build box.
				Assert.NotNull(CampController.Instance.GetBuildingUnit(9).GetComponent<BoxCollider>());
				Assert.NotNull(CampController.Instance.GetBuildingUnit(10).GetComponent<BoxCollider>());
				// Building 10 is unbuilt, so a tap opens the build box at level 0.
				Click(10);
				Assert.Equal("0", Popup<UIBuildingBuild>(game).levelLabel.text);
				Assert.Empty(game.Exceptions);
			}
		}

		[Fact]
		public void J23ClickingAFullResourceBuildingGathersItsOutput()
		{
			using (var game = new GameSession())
			{
				game.Boot();
				var mine = CampController.Instance.GetBuildingUnit(8);
				// The sample's stock of 50 makes the mine ready to gather, and one tap takes coin
				// from 100000 to 100050.
				game.StepUntil(() => mine.ShouldGatherRes);
				Assert.Equal(50, GameLayer.ResourceSystem.GetNumberOfRes(8));
				mine.TriggerClick();
				game.StepUntil(() => GameLayer.RoleSystem.coin == 100050);
				Assert.Equal(0, GameLayer.ResourceSystem.GetNumberOfRes(8));
				Assert.False(mine.ShouldGatherRes);
				// The coins fly to the camp's counter; once they land, the labels follow the role again.
				game.StepUntil(() => !GameLayer.RoleSystem.notifyDelay && PlayerInfo.Inst.coinLabel.text == "100050");
				// Once the fly-in delay ends, a pushed coin attribute reaches the label directly.
				JobsSessionTests.PushRoleAttrs(game, new PROPERTY { m_bPropType = (byte)CONSTANT.PLAYERATT_COIN, m_dwPropValue = 100070 });
				game.StepUntil(() => PlayerInfo.Inst.coinLabel.text == "100070");
				Assert.Empty(game.Exceptions);
			}
			// Below its hint the mine opens its menu instead, whose gather button collects the stock.
			using (var game = new GameSession(role =>
			{
				// Updated just now with only 5 in stock, the mine is below its gather hint, so a
				// tap opens the menu instead.
				role["resources"]["m_ulLastUpdateTime"] = (ulong)System.DateTimeOffset.UtcNow.ToUnixTimeSeconds();
				role["resources"]["m_rgResItem"][0]["m_rgRewardItem"][0]["m_nNum"] = 5;
			}))
			{
				game.Boot();
				Click(8);
				JobsMercenaryTests.Tap(UIBuildingFunction.Inst.gatherButton);
				game.StepUntil(() => GameLayer.RoleSystem.coin == 100050);   // the stand-in's reply
				Assert.Equal(0, GameLayer.ResourceSystem.GetNumberOfRes(8));
				game.StepUntil(() => !GameLayer.RoleSystem.notifyDelay && PlayerInfo.Inst.coinLabel.text == "100050");
				Assert.Empty(game.Exceptions);
			}
		}

		[Fact]
		public void J24ANewBallDropsInTheCampAndPickingItUpCreditsTheRole()
		{
			using (var game = new GameSession())
			{
				game.Boot();
				game.Server.Push(command.CMD_BALL_NEW, p =>
				{
					var push = (CMD_BALL_NEWSC)p;
					// One ball, worth 20, so coin goes from 100000 to 100020 when it is picked up.
					push.m_data = new[] { new BallInfo { m_nId = 7, m_nType = 101, m_nNum = 20 } };
					push.m_data_arraylen = 1;
				});
				var drop = CampController.Instance.resDropRoot;
				RandomDropItem ball = null;
				game.StepUntil(() => (ball = drop.GetComponentInChildren<RandomDropItem>()) != null);
				ball.SendMessage("OnClick", SendMessageOptions.RequireReceiver);
				game.StepUntil(() => GameLayer.RoleSystem.coin == 100020);
				Assert.Empty(GameLayer.CampSystem.ballList);
				Assert.False(ball.gameObject.activeSelf);
				game.StepUntil(() => !GameLayer.RoleSystem.notifyDelay && PlayerInfo.Inst.coinLabel.text == "100020");
				Assert.Empty(game.Exceptions);
			}
		}

		[Fact]
		public void J25AnIdleMercenaryWalksToTheMineFromItsBubbleAndStartsWork()
		{
			using (var game = new GameSession())
			{
				game.Boot();
				var bubble = TapIdleMercenary(game);
				// The bubble's first entry is the mine, building 8.
				Assert.Equal(8, bubble.buildingId);
				bubble.SendMessage("OnClick", SendMessageOptions.RequireReceiver);
				var worker = WorkingMerManage.Ins.workers[0];
				game.StepUntil(() => worker.gameObject.activeSelf && worker.timeUI != null);
				Assert.False(WorkingMerManage.Ins.merWorks[0].gameObject.activeSelf);
				// The mine's work data now names mercenary 1, and buildingIds is empty.
				Assert.Equal(1, GameLayer.CampSystem.GetMercenaryWorkData(8).m_nMerID);
				Assert.Empty(GameLayer.CampSystem.buildingIds);
				Assert.Empty(game.Exceptions);
			}
			// A mercenary the server reports as already working: the refusal is shown.
			using (var game = new GameSession(role => Reply(role, "CMD_RESOURCE_MER_WORK", "{ \"ErrCode\": 2122 }")))
			{
				game.Boot();
				TapIdleMercenary(game).SendMessage("OnClick", SendMessageOptions.RequireReceiver);
				UIConfirmBox box = null;
				game.StepUntil(() => (box = UIManager.Inst.warningUIRoot.GetComponentInChildren<UIConfirmBox>()) != null);
				Assert.Equal(Localization.Get("error_resource_mer_working"), box.msgLabel.text);
			}
		}

		[Fact]
		public void J26TheInvasionWarningOpensTheRecordsThenTheRewardATeamAndTheRepairReachTheServer()
		{
			using (var game = new GameSession())
			{
				game.Boot();
				Assert.True(GameLayer.CampSystem.invasionWarning);
				MainUI.Instance._invasionWarningBtn.SendMessage("OnClick", SendMessageOptions.RequireReceiver);
				var defence = Popup<UIInvasionDefence>(game);
				// Opening the records clears the warning flag.
				Assert.False(GameLayer.CampSystem.invasionWarning);
				JobsMercenaryTests.Shows("Damage: [ff1800]30[-]%", defence._dmgLabel);

				var record = defence._recordTable.GetComponentInChildren<UIInvasionRecordBehaviour>();
				JobsMercenaryTests.Shows("Raider attacked your camp", record._atkedLabel);
				Assert.True(record._getBtn.activeSelf);
				record._getBtn.SendMessage("OnClick");
				// Taking a record's reward hides its button and marks that record as collected.
				game.StepUntil(() => !record._getBtn.activeSelf);
				Assert.Equal(1, GameLayer.CampSystem.invasionFightRecords[0].m_nRewardGetted);

				defence.OnSwitchContent();
				var second = defence._teamTable.GetCell(1).GetComponent<UIInvasionDefTeamBehaviour>();
				JobsMercenaryTests.Shows("2", second._indexLabel);
				JobsMercenaryTests.Shows("0%", second._percentageLabel);
				defence.OnEditClick(second);
				var hero = defence._heroTable.GetComponentsInChildren<HeroCell>().First(c => c.Data.BaseId == 4);
				hero.SendMessage("OnClick", SendMessageOptions.RequireReceiver);
				defence.OnSaveClick();
				game.StepUntil(() => GameLayer.CampSystem.invasionDefenceMercenaries.Contains(4));
				// Mercenary 4 follows 1, 2 and 3 in the saved list, and the rest of the first six
				// stay 0.
				Assert.Equal(new[] { 1, 2, 3, 4, 0, 0 }, GameLayer.CampSystem.invasionDefenceMercenaries.Take(6));

				defence._repairBtn.gameObject.SendMessage("OnClick");
				JobsMercenaryTests.Confirm();
				// The repair is confirmed and damage drops to 0, after which the repair button is
				// disabled.
				game.StepUntil(() => GameLayer.CampSystem.invasionDmgRate == 0);
				Assert.False(defence._repairBtn.isEnabled);
				Assert.Empty(game.Exceptions);
			}
		}

		[Fact]
		public void J43UpgradingTheAlchemyBuildingRaisesTheAlchemyLevel()
		{
			using (var game = new GameSession())
			{
				game.Boot();
				Click(12);
				UIBuildingFunction.Inst.ShowUpgrade();
				var mention = Front<AlchemyUpgradeMention>(game);
				// Closed, the box shows again on the next tap.
				JobsMercenaryTests.Tap(mention, "Close");
				game.StepUntil(() => !mention.gameObject.activeSelf);
				Click(12);
				UIBuildingFunction.Inst.ShowUpgrade();
				// Closing keeps the box; the next tap shows the same instance again.
				Assert.Same(mention, Front<AlchemyUpgradeMention>(game));
				JobsMercenaryTests.Shows("100", mention._res1Label);
				JobsMercenaryTests.Tap(mention._btn);
				game.StepUntil(() => CampController.Instance.upgrading);
				// The confirmed upgrade raises the alchemy level to 2.
				Assert.Equal(2, GameLayer.AlchemySystem.alchemyLv);
				Assert.Empty(game.Exceptions);
			}
		}

		[Fact]
		public void J44ResearchingFormulasAddsTheNewFormulaAndFliesItIntoItsSlot()
		{
			// The second formula researched finds the two slots full and waits in the temporary slot.
			using (var game = new GameSession(role => Reply(role, "CMD_ALCHEMY_FORMULA_DEVELOP",
				"{ \"m_bResult\": 1, \"m_stDevelopResult\": [ { \"m_nFormulaID\": 2, \"m_nDevelopType\": 0 }, { \"m_nFormulaID\": 1, \"m_nDevelopType\": 2 } ], \"m_nFormula\": [ 1, 2 ], \"m_nFormulaAdded\": 1 }")))
			{
				game.Boot();
				var alchemy = OpenAlchemy(game);
				JobsMercenaryTests.Shows("5000", alchemy._alchemyRes1Label);
				JobsMercenaryTests.Tap(alchemy, "Research");
				var investigate = Front<UIFomulaInvestigate>(game);
				// Closed, the box shows again on the next tap.
				JobsMercenaryTests.Tap(investigate, "Close");
				game.StepUntil(() => !investigate.gameObject.activeSelf);
				JobsMercenaryTests.Tap(alchemy, "Research");
				Assert.Same(investigate, Front<UIFomulaInvestigate>(game));
				// 5000 building material at 10 a formula: at most 99; − takes one off the count and its cost.
				JobsMercenaryTests.Tap(investigate, "Slider/Sub");
				// 98 formulas at 10 each cost 980.
				JobsMercenaryTests.Shows("98/99", investigate.numLabel);
				JobsMercenaryTests.Shows("980", investigate.harvestLabel);
				JobsMercenaryTests.Tap(investigate.button);
				game.StepUntil(() => GameLayer.AlchemySystem.formula.Length == 2);
				Assert.Equal(2, GameLayer.AlchemySystem.curFormulaDevelopList[0].m_nFormulaID);
				// Once the reply is in, the research button is disabled until the animation ends.
				game.StepUntil(() => !alchemy._button.isEnabled);
				// The research particle plays, then the new formula flies into its slot.
				game.StepUntil(() => alchemy._particleRoot.GetComponentInChildren<TweenPosition>() != null);
				game.StepUntil(() => alchemy._particleRoot.GetComponentInChildren<TweenPosition>() == null);
				// The input block must be lifted by the time the flight ends, and still be off
				// once the exceed box shows.
				Assert.False(UIManager.Inst.interactionBlock.activeSelf);
				var exceed = Front<AlchemyFormulaDetail>(game);
				// With both slots full, the new formula opens the exceed variant of the detail
				// box.
				Assert.Equal("AlchemyFormulaExceed", exceed.name);
				Assert.False(UIManager.Inst.interactionBlock.activeSelf);
				// Decomposing another formula instead: a tap on a stored one opens its decompose box.
				JobsMercenaryTests.Tap(exceed, "DecomposeOther");
				game.StepUntil(() => !exceed.gameObject.activeSelf);
				Cell(alchemy, 0).SendMessage("OnClick", SendMessageOptions.RequireReceiver);
				var decompose = Front<AlchemyFormulaDetail>(game);
				Assert.Equal("AlchemyFormulaDecompose", decompose.name);
				// A stored formula's decompose box shows a success rate of 80%.
				JobsMercenaryTests.Shows("Success rate: 80%", decompose._spellSucRateLabel);
				Assert.Empty(game.Exceptions);
			}
		}

		[Fact]
		public void J45DecomposingAFormulaFromItsDetailEmptiesItsSlot()
		{
			// Formula 2 waits in the temporary slot (the third) until it is decomposed.
			using (var game = new GameSession(role =>
			{
				// m_nFormulaAdded 2 puts formula 2 in the temporary slot at boot.
				role["role"]["m_stAlchemyInfo"]["m_nFormulaAdded"] = 2;
				// The first rule's fields apply to every decompose. The second also clears
				// m_nFormulaAdded when the request names formula 2.
				Reply(role, "CMD_ALCHEMY_FORMULA_DECOMPOSE", "[ { \"fields\": { \"m_bResult\": 1, \"m_bRewardItem\": 1060001, \"m_bRewardNum\": 10, \"m_nFormula\": [] } }, "
					+ "{ \"when\": { \"m_nFormulaID\": 2 }, \"fields\": { \"m_nFormulaAdded\": 0 } } ]");
			}))
			{
				game.Boot();
				var alchemy = OpenAlchemy(game);
				Assert.True(Cell(alchemy, 0)._formulaContainer.activeSelf);
				Cell(alchemy, 0).SendMessage("OnClick", SendMessageOptions.RequireReceiver);
				JobsMercenaryTests.Tap(Front<AlchemyFormulaDetail>(game), "DecomposeButton");
				JobsMercenaryTests.Confirm();
				game.StepUntil(() => !Cell(alchemy, 0)._formulaContainer.activeSelf);
				// The empty m_nFormula in the reply leaves no stored formulas.
				Assert.Empty(GameLayer.AlchemySystem.formula);

				Cell(alchemy, 2).SendMessage("OnClick", SendMessageOptions.RequireReceiver);
				var tmp = Front<AlchemyFormulaDetail>(game);
				Assert.Equal("AlchemyTmpFormulaDecompose", tmp.name);
				JobsMercenaryTests.Tap(tmp, "DecomposeButton");
				JobsMercenaryTests.Confirm();
				game.StepUntil(() => !Cell(alchemy, 2)._formulaContainer.activeSelf);
				// Decomposing the temporary formula clears tmpFormula to 0 and empties slot 2.
				Assert.Equal(0, GameLayer.AlchemySystem.tmpFormula);
				Assert.Empty(game.Exceptions);
			}
		}

		[Fact]
		public void J46TheFirstLockedSlotOpensForItsCost()
		{
			using (var game = new GameSession())
			{
				game.Boot();
				var alchemy = OpenAlchemy(game);
				Cell(alchemy, 3).SendMessage("OnClick", SendMessageOptions.RequireReceiver);
				JobsMercenaryTests.Confirm();
				// Two confirmations are needed: one to pay, then another box that appears once
				// gridNum reaches 3.
				game.StepUntil(() => GameLayer.AlchemySystem.gridNum == 3 && UIManager.Inst.warningUIRoot.GetComponentInChildren<UIConfirmBox>() != null);
				JobsMercenaryTests.Confirm();
				// The slot opens and its tweener hides.
				game.StepUntil(() => Cell(alchemy, 3).isAvailable && !Cell(alchemy, 3)._tweener.gameObject.activeSelf);
				Assert.Empty(game.Exceptions);
			}
		}

		[Fact]
		public void J47CraftingScrollsFromAFormulaShowsTheResultAndAddsTheScrolls()
		{
			using (var game = new GameSession())
			{
				game.Boot();
				var alchemy = OpenAlchemy(game);
				Cell(alchemy, 0).SendMessage("OnClick", SendMessageOptions.RequireReceiver);
				JobsMercenaryTests.Tap(Front<AlchemyFormulaDetail>(game)._mergeButton.transform);
				var craft = Front<AlchemySpellInvestigate>(game);
				// Room for 9 more scrolls below the formula's 10, at 20 material each; − takes one off.
				JobsMercenaryTests.Tap(craft, "Slider/Sub");
				JobsMercenaryTests.Shows("8/9", craft._spellInvestigateCntLabel);
				// 8 scrolls at 20 material each cost 160.
				JobsMercenaryTests.Shows("160", craft._resConsume1Label);
				JobsMercenaryTests.Tap(craft._button);
				var result = Front<UIAlchemySpellInvestigateResult>(game);
				JobsMercenaryTests.Shows("x2", result._sucNumLabel);
				JobsMercenaryTests.Shows("x1", result._reactiveNumLabel);
				// The result shows x2 and x1, and item 3 reaches 4.
				game.StepUntil(() => GameLayer.ItemSystem.GetItemObjNum(3) == 4);
				// Confirmed, the craft box and its result show again for the next craft: room for 6 now.
				JobsMercenaryTests.Tap(result._confirmBtn.transform);
				game.StepUntil(() => !result.gameObject.activeSelf);
				Cell(alchemy, 0).SendMessage("OnClick", SendMessageOptions.RequireReceiver);
				JobsMercenaryTests.Tap(Front<AlchemyFormulaDetail>(game)._mergeButton.transform);
				// After those 3 scrolls the room drops from 9 to 6, and the box opens at 5/6.
				JobsMercenaryTests.Shows("5/6", Front<AlchemySpellInvestigate>(game)._spellInvestigateCntLabel);
				JobsMercenaryTests.Tap(craft._button);
				JobsMercenaryTests.Shows("x2", Front<UIAlchemySpellInvestigateResult>(game)._sucNumLabel);
				Assert.Empty(game.Exceptions);
			}
		}

		[Fact]
		public void J48TheDailyChallengesCooldownIsResetThenATierIsFoughtAndVerified()
		{
			using (var game = new GameSession())
			{
				game.Boot();
				Click(6);
				UIBuildingFunction.Inst.ShowInfo();
				var period = Popup<PVEPeriodUI>(game);
				// The bounty quest is cooling down, so the carousel springs to the honor challenge.
				game.StepUntil(() => period._scrollView.transform.localPosition.x == -period.cellWidth);
				JobsMercenaryTests.Shows("Honor challenge", period._grid.GetChild(1).GetComponent<PveActivityData>()._activityTitleLabel);
				period.ShowActivityInfo();
				Assert.Equal(1010001, period.rewardTable.GetCell(0).GetComponent<ItemCell>().itemData.ID);
				JobsMercenaryTests.Tap(period, "ShopButton");
				Popup<CommonShopUI>(game).OnClose();
				// Closing the shop does not bring the screen back; ShowInfo reopens it, and the
				// prophesy step below needs the same.
				UIBuildingFunction.Inst.ShowInfo();   // the shop replaced the screen: open it again
				game.StepUntil(() => period.showing);
				period.ShowProphesy();
				var prophesy = Popup<ProphesyBox>(game);
				Assert.Equal(Localization.Get("pve_play_name_1"), prophesy.titleLabel.text);
				prophesy.OnClose();
				UIBuildingFunction.Inst.ShowInfo();   // the prophesy replaced the screen: open it again
				game.StepUntil(() => period.showing && period._scrollView.transform.localPosition.x == -period.cellWidth);
				period.OnActivityClick(period._grid.GetChild(0).gameObject);
				var box = Popup<PVEPeriodLevelChoosingBox>(game);
				var battle = box.buttonTable.GetCell(0).GetComponent<PveButton>().battleBtn;
				// The tier starts cooling down: refresh is enabled and battle is not.
				game.StepUntil(() => box.refreshCd.isEnabled && !battle.isEnabled);
				JobsMercenaryTests.Shows("Bounty Quest", box.titleLabel);

				box.refreshCd.gameObject.SendMessage("OnClick", SendMessageOptions.RequireReceiver);
				JobsMercenaryTests.Confirm();
				game.StepUntil(() => battle.isEnabled);
				// Refreshing the cooldown clears BQNextTime and enables the battle button.
				Assert.Equal(0u, GameLayer.PVEPeriodSystem.BQNextTime);

				battle.SendMessage("OnClick", SendMessageOptions.RequireReceiver);
				var info = JobsBattleTests.Popup<LevelInfoUI>(game);
				Assert.Equal(new[] { 2702, 1010001 }, info.itemTable.GetComponentsInChildren<ItemCell>().Select(c => c.itemData.ID));
				info.OnBattleBtnClick();
				JobsBattleTests.Lineup(game, 3);
				Assert.Equal(2, GameLayer.PVEPeriodSystem.bountyQuestRemainTimes);
				// Starting the tier uses one of the remaining runs and stores the next time from
				// the reply.
				Assert.Equal(4000000000u, GameLayer.PVEPeriodSystem.BQNextTime);
				JobsBattleTests.Fight(game, () => UIManager.currentPopupUI is BattleResultUI);
				Assert.Equal(1, GameLayer.PVEPeriodSystem.bountyQuestRecord[0]);
				// After the fight the camp is focused on PVE.
				Assert.Equal(CampFocusType.PVE, GameLayer.CampSystem.focus);
				Assert.Empty(game.Exceptions);
			}
		}

		[Fact]
		public void AnUpgradeReplyForAnotherBuildingLeavesTheLevelAsItWas()
		{
			// The canned reply names building 2, not building 1, which was asked for.
			using (var game = new GameSession(role => Reply(role, "CMD_CAMP_BUILD", "{ \"m_nBuildingID\": 2, \"m_nBuildingLevel\": 2 }")))
			{
				game.Boot();
				int upgraded = 0;
				GameLayer.CampSystem.onBuildingUpgradeEvent += id => upgraded = id;
				GameLayer.CampSystem.BuildingUpgrade(1).Start();
				// Settle makes sure the mismatched reply has arrived before the levels are
				// checked.
				Settle(game);
				Assert.Equal(1, GameLayer.CampSystem.GetBuildingLevel(1));
				Assert.Equal(1, GameLayer.CampSystem.GetBuildingLevel(2));
				// Neither building's level changes and no upgrade event fires.
				Assert.Equal(0, upgraded);
			}
		}

		[Fact]
		public void WithoutTheCoinTheBuildButtonIsDisabled()
		{
			using (var game = new GameSession(role => role["attributes"]["PLAYERATT_COIN"] = 1999))
			{
				game.Boot();
				Click(1);
				UIBuildingFunction.Inst.ShowUpgrade();
				var build = Popup<UIBuildingBuild>(game);
				Assert.True(build.buildBtn.gameObject.activeSelf);
				// With 1999 coin the build button still shows but is disabled, and
				// BuildingUpgradable agrees.
				Assert.False(build.buildBtn.isEnabled);
				Assert.False(GameLayer.CampSystem.BuildingUpgradable(1));
			}
		}

		[Fact]
		public void OutputAccruesByTheHourCarriesItsFractionAndStopsAtTheLimit()
		{
			ulong now = (ulong)System.DateTimeOffset.UtcNow.ToUnixTimeSeconds();
			// Each case boots its own session, disposed before the next, since only one can run at
			// a time. The stocks fit 100 an hour on top of 50: 1 h gives 150, 1.5 h gives 200 so
			// the half hour counts, and 20 h is held at 1000.
			foreach (var (hours, stock) in new[] { (1.0, 150), (1.5, 200), (20.0, 1000) })
				using (var game = new GameSession(role => role["resources"]["m_ulLastUpdateTime"] = now - (ulong)(hours * 3600)))
				{
					game.Boot();
					// Called directly so the stock is recalculated before it is read.
					GameLayer.MapSystem.UpdateResLevels();
					Assert.Equal(stock, GameLayer.ResourceSystem.GetNumberOfRes(8));
				}
		}

		[Fact]
		public void DamageBandsSetTheRepairCostTheLossAndTheTeamShares()
		{
			// Repair cost rises by 100 every 20 points of damage: 0–20 costs 100, 21–40 costs 200,
			// 41 costs 300.
			Assert.Equal(new[] { 100, 100, 200, 200, 300 }, new[] { 0, 20, 21, 40, 41 }.Select(d => d.ResRequiredToRepair()));
			Assert.Equal(6000, 30.ResPercentageLostForDmg());
			// The shares of each team count sum to 10000: 5000/3000/2000 for three teams, 5000
			// each for two, 10000 for one. An index past the last team gets 0.
			Assert.Equal(new[] { 5000, 3000, 2000, 0 }, new[] { 0, 1, 2, 3 }.Select(i => i.ResPercentageForTeamIndex(3)));
			Assert.Equal(new[] { 5000, 5000 }, new[] { 0, 1 }.Select(i => i.ResPercentageForTeamIndex(2)));
			Assert.Equal(10000, 0.ResPercentageForTeamIndex(1));
		}

		[Fact]
		public void WithoutBuildingMaterialTheAlchemyLevelStaysAndNoRequestGoesOut()
		{
			// With 99 building material, the upgrade raises a warning box instead.
			using (var game = new GameSession(role => role["attributes"]["PLAYERATT_BUILDING_MATERIAL"] = 99))
			{
				game.Boot();
				var alchemy = OpenAlchemy(game);
				JobsMercenaryTests.Tap(alchemy, "LvUp");
				JobsMercenaryTests.Tap(Front<AlchemyUpgradeMention>(game)._btn);
				Assert.NotNull(UIManager.Inst.warningUIRoot.GetComponentInChildren<UIConfirmBox>());
				// Settle gives any reply time to arrive, and the level must still be 1 afterwards.
				Settle(game);
				Assert.Equal(1, GameLayer.AlchemySystem.alchemyLv);
			}
		}

		[Fact]
		public void WithoutActionPointsATierOffersActionPointsInsteadOfItsBattle()
		{
			// With 5 action points, the tier's enabled battle button raises a warning box. The
			// level box stays the current popup, and playingBountyQuest stays false.
			using (var game = new GameSession(role => role["attributes"]["PLAYERATT_ACTIONPOINT"] = 5))
			{
				game.Boot();
				Click(6);
				UIBuildingFunction.Inst.ShowInfo();
				var period = Popup<PVEPeriodUI>(game);
				game.StepUntil(() => period._scrollView.transform.localPosition.x == -period.cellWidth);
				period.OnActivityClick(period._grid.GetChild(1).gameObject);
				var box = Popup<PVEPeriodLevelChoosingBox>(game);
				var battle = box.buttonTable.GetCell(0).GetComponent<PveButton>().battleBtn;
				game.StepUntil(() => battle.isEnabled);
				Assert.False(GameLayer.PVEPeriodSystem.playingBountyQuest);
				battle.SendMessage("OnClick", SendMessageOptions.RequireReceiver);
				Assert.NotNull(UIManager.Inst.warningUIRoot.GetComponentInChildren<UIConfirmBox>());
				Assert.Same(box, UIManager.currentPopupUI);
			}
		}
	}
}
