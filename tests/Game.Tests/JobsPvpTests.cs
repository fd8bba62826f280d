/*
 * Drives the game's arena, ladder and realtime PvP screens end to end inside a booted GameSession.
 * Each test may first edit the role's JSON (role data, canned server replies under "replies",
 * entries under "after"), then boots. It taps UI objects with SendMessage("OnClick") and steps
 * frames until a condition holds, asserting on game-layer systems and on shown labels. The helpers
 * build on each other: OpenArena and OpenLadder both go through OpenPvpBuilding, which returns
 * only once the ladder's enemies have arrived and the scroll view has stopped springing. Every
 * test ends by asserting that game.Exceptions is empty, so any exception the session collects
 * during the flow fails it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using CProto;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Arena (J49-J51), ladder (J52, J53) and realtime PvP (J54, J55) from the camp of the sample role. The arena
	/// and the ladder open from the camp's PVP building (PVPPlayUI; the ladder's panels are part of that prefab);
	/// realtime PvP from the camp's function bar. Fights use the battle of JobsBattleTests.
	/// </summary>
	public class JobsPvpTests
	{
		static T Popup<T>() where T : Component
		{
			// Unity's GetComponentsInChildren skips inactive objects by default, so this returns
			// null until a popup of type T is active under the popup root; tests poll it to learn
			// that a popup has opened.
			return UIManager.Inst.popupUIRoot.GetComponentsInChildren<T>().FirstOrDefault();
		}

		static T FullScreen<T>(GameSession game) where T : Component
		{
			T ui = null;
			// The assignment inside the lambda keeps the found component for the return. The loop
			// also waits out scene loading, because a screen found while a scene is still loading
			// may be replaced or not yet started.
			game.StepUntil(() => (ui = UIManager.Inst.fullScreenUIRoot.GetComponentInChildren<T>()) != null && !SceneLoading.inst.isLoading);
			return ui;
		}

		/// <summary>Lets the screen just opened start, as a player's next tap comes frames later.</summary>
		static void NextFrames(GameSession game)
		{
			int frame = Time.frameCount;
			// Waits until the frame count is more than two past the recorded one. For example,
			// recorded at frame 100, stepping stops at frame 103, giving the new screen's Start
			// and first Updates time to run.
			game.StepUntil(() => Time.frameCount > frame + 2);
		}

		static UIConfirmBox ConfirmBox()
		{
			// Only an active box is found, so callers that need the box to exist first step until
			// this is non-null and showing.
			return UIManager.Inst.warningUIRoot.GetComponentInChildren<UIConfirmBox>();
		}

		/// <summary>A role in the middle of an arena run: its six (at level 7) as the team, and the score so far.</summary>
		static void InArena(JsonObject role, int wins, int losses)
		{
			// The clone is required because a System.Text.Json node that already has a parent
			// cannot be added under a second one. It also keeps the level 7 change off the role's
			// own mercenary list.
			var team = role["mercenaries"].DeepClone().AsArray();
			foreach (var mer in team)
				mer["m_awRoleAttr"]["LIFEATT_LEVEL"] = 7;
			// Replaces any arena data the role had with a run in progress, holding the given win
			// and loss counts and the cloned team as the chosen heroes.
			role["role"]["m_stArenaData"] = new JsonObject { ["m_nStat"] = 2, ["m_nWinNum"] = wins, ["m_nLoseNum"] = losses, ["m_listChooseMers"] = team };
		}

		/// <summary>A tap on the camp's PVP building and on the info button of its menu, which opens PVPPlayUI after the ladder sync
		/// and springs its view to the arena's or the battlefield's cell.</summary>
		static PVPPlayUI OpenPvpBuilding(GameSession game)
		{
			// The arena building's unit is looked up by the EAI_ARENA index and clicked as a
			// player's tap would be.
			CampController.Instance.GetBuildingUnit((int)EArtificeIndex.EAI_ARENA).TriggerClick();
			game.StepUntil(() => UIBuildingFunction.Inst && UIBuildingFunction.Inst.gameObject.activeSelf);
			UIBuildingFunction.Inst.ShowInfo();
			// The non-null enemy list means the ladder sync reply has been applied. LadderBattleUI
			// reads that list as soon as it opens, so OpenLadder relies on this wait.
			game.StepUntil(() => PVPPlayUI.Instance && PVPPlayUI.Instance.showing && GameLayer.LadderBattleSystem.ladderBattle.enemys != null);
			NextFrames(game);
			var spring = PVPPlayUI.Instance._scrollView.GetComponent<SpringPanel>();
			// Waiting until the SpringPanel is gone or disabled lets the scroll position settle.
			// The arena test that checks the view's x position needs this, and so does tapping a
			// grid cell reliably.
			game.StepUntil(() => !spring || !spring.enabled);
			return PVPPlayUI.Instance;
		}

		static void OpenArena(GameSession game)
		{
			// The grid's first child is the arena's cell; its click opens either the join screen
			// or the run in progress, depending on the role's arena state.
			OpenPvpBuilding(game).grid.GetChild(0).gameObject.SendMessage("OnClick");
		}

		/// <summary>The PVP building, then a tap on its ladder entry.</summary>
		static LadderBattleUI OpenLadder(GameSession game)
		{
			OpenPvpBuilding(game).transform.Find("Ladder").gameObject.SendMessage("OnClick");
			// Asserted without stepping, so the ladder panel has to show in the same frame as the
			// click.
			Assert.True(LadderBattleUI.Instance.showing);
			return LadderBattleUI.Instance;
		}

		static UIRealtimePvpPortalNew OpenRealtimePvp(GameSession game)
		{
			// Taps the child named "RealtimePvp" on the camp's function bar; the portal opens as a
			// full-screen UI.
			JobsMercenaryTests.Tap(MainUI.Instance.GetComponentInChildren<PlayerFunctionBehaviour>(), "RealtimePvp");
			var portal = FullScreen<UIRealtimePvpPortalNew>(game);
			NextFrames(game);
			return portal;
		}

		[Fact]
		public void ArenaJoinWithCoinLoadsTheChosenTeam()
		{
			// A default session: no arena run yet, so the arena cell leads to the join screen.
			using (var game = new GameSession())
			{
				game.Boot();
				OpenArena(game);
				game.StepUntil(() => ArenaJoinUI.Instance && ArenaJoinUI.Instance.showing);
				JobsMercenaryTests.Shows("1000", ArenaJoinUI.Instance.coinLabel);
				// The coin label's parent is the button that pays by coin; its click asks for
				// confirmation before joining.
				ArenaJoinUI.Instance.coinLabel.transform.parent.gameObject.SendMessage("OnClick");
				Assert.Equal("Join the arena for 1000 coins?", ConfirmBox().msgLabel.text);
				JobsMercenaryTests.Confirm();

				var normal = FullScreen<ArenaNormalUI>(game);
				// The sixth hero slot gets its data last, so waiting for it means the whole chosen
				// team has been loaded.
				game.StepUntil(() => normal.heros[5].Data != null);
				Assert.Equal("ArenaChooseScene", Application.loadedLevelName);
				Assert.Equal((int)ErrorCodeDef.AreneStat.STAT_NORMAL, GameLayer.ArenaSystem.arenaStat);
				Assert.Equal(6, GameLayer.ArenaSystem.roleArena.chooseMers.Length);
				// The slots show the server's chosen heroes in the same order.
				Assert.Equal(GameLayer.ArenaSystem.roleArena.chooseMers, normal.heros.Select(h => h.Data));
				// The 1000-coin fee is taken: 100000 before joining, 99000 after.
				Assert.Equal(99000, GameLayer.RoleSystem.coin);

				// A tap on a hero of the team, once its reveal shows it, opens its info box.
				game.StepUntil(() => normal.heros[0].gameObject.activeInHierarchy);
				normal.heros[0].gameObject.SendMessage("OnClick");
				MerInfoBox info = null;
				// The info box opens under the front root and takes frames to show, so the test
				// polls for both conditions.
				game.StepUntil(() => (info = UIManager.Inst.frontUIRoot.GetComponentInChildren<MerInfoBox>()) != null && info.showing);
				Assert.Equal(normal.heros[0].Data.HP.ToString(), info.hpLabel.text);
				Assert.Equal(normal.heros[0].Data.SkillList.Count, info.skillTable.CellCount);
				Assert.Empty(game.Exceptions);
			}
		}

		[Fact]
		public void ArenaTeamFromTheRunFightsAWinTheServerCounts()
		{
			// The run starts at 0 wins and 0 losses, so the server-counted win brings winNum to 1.
			using (var game = new GameSession(role => InArena(role, 0, 0)))
			{
				game.Boot();
				// The arena run is joined and the battlefield is open: the view springs to the battlefield's cell.
				var pvp = OpenPvpBuilding(game);
				// Assert.Equal with precision 2 compares rounded to two decimals. An x of minus
				// one cell width means the view has sprung one cell over, to the battlefield's
				// cell.
				Assert.Equal(-pvp.cellWidth, pvp._scrollView.transform.localPosition.x, 2);
				pvp.grid.GetChild(0).gameObject.SendMessage("OnClick");
				FullScreen<ArenaNormalUI>(game).transform.Find("Battle").gameObject.SendMessage("OnClick");
				JobsBattleTests.Lineup(game, 3);
				// The level 7 that InArena wrote into the run's team reaches the fighting actors.
				Assert.All(BattleController.Instance.PlayerTeam, a => Assert.Equal(7, a.merData.Level));
				// The enemy actor IDs and the name "Gladiator" come from the session's canned
				// arena battle data.
				Assert.Equal(new[] { 4, 5, 6 }, BattleController.Instance.EnemyTeam.Select(a => a.actorID));
				Assert.Equal("Gladiator", GameLayer.ArenaSystem.enemyName);

				// Fight runs the battle until the arena's result popup is current.
				JobsBattleTests.Fight(game, () => UIManager.currentPopupUI is ArenaBattleResultUI);
				Assert.True(GameLayer.ArenaSystem.arenaResult);
				Assert.Equal(1, GameLayer.ArenaSystem.roleArena.winNum);
				((ArenaBattleResultUI)UIManager.currentPopupUI).OnBack();
				var normal = FullScreen<ArenaNormalUI>(game);
				// The won fight's score clip blocks input until its events have played it out.
				NextFrames(game);
				// NextFrames first lets the score clip start and raise the block; without it this
				// wait could pass before the block appears.
				game.StepUntil(() => !UIManager.Inst.interactionBlock.activeSelf);
				JobsMercenaryTests.Shows("1", normal.winLable);
				JobsMercenaryTests.Shows("7", normal.heros[0].CountLabel);
				Assert.Empty(game.Exceptions);
			}
		}

		[Fact]
		public void ArenaWinThatEndsTheRunClaimsItsRewardAfterTheScore()
		{
			using (var game = new GameSession(role =>
			{
				// Eight wins already, and the verify reply reports a ninth, so this fight is the
				// run's last win and the score clip goes on to the settlement.
				InArena(role, 8, 0);
				role["replies"]["CMD_ARENA_BATTLE_VERIFY"]["m_ArenaResult"]["m_nWin"] = 9;
			}))
			{
				game.Boot();
				OpenArena(game);
				FullScreen<ArenaNormalUI>(game).OnBattle();
				JobsBattleTests.Lineup(game, 3);
				JobsBattleTests.Fight(game, () => UIManager.currentPopupUI is ArenaBattleResultUI);
				((ArenaBattleResultUI)UIManager.currentPopupUI).OnBack();
				var normal = FullScreen<ArenaNormalUI>(game);
				// The score clip of the run's last win shows the settlement, whose tap plays the result clip that asks for the reward.
				game.StepUntil(() => normal.showArena.activeInHierarchy && !UIManager.Inst.interactionBlock.activeSelf);
				JobsMercenaryTests.Shows("9", normal.winLable);
				normal.showArena.transform.Find("Settlement").gameObject.SendMessage("OnClick");
				game.StepUntil(() => ArenaDropResultUI.Instance && ArenaDropResultUI.Instance.showing);
				// Two award boxes come from the canned reward reply.
				Assert.Equal(2, ArenaDropResultUI.Instance.GetComponentsInChildren<ArenaAwardAnimation>().Length);
				Assert.Empty(game.Exceptions);
			}
		}

		[Theory]
		[InlineData(2)]
		[InlineData(4)]
		public void ArenaGiveUpEndsTheRunAndItsRewardBoxesCreditTheItems(int drops)
		{
			using (var game = new GameSession(role =>
			{
				InArena(role, 3, 0);
				// The reward reply's drop list is padded to the wanted count with clones of its
				// first drop; each clone is needed because a JSON node cannot have two parents.
				var list = role["replies"]["CMD_ARENA_REWARD"]["m_listDrops"].AsArray();
				while (list.Count < drops)
					list.Add(list[0].DeepClone());
			}))
			{
				game.Boot();
				OpenArena(game);
				// OnReject gives up the run; the confirm box that follows must be accepted before
				// the server call is made.
				FullScreen<ArenaNormalUI>(game).OnReject();
				JobsMercenaryTests.Confirm();
				game.StepUntil(() => ArenaDropResultUI.Instance && ArenaDropResultUI.Instance.showing);
				Assert.Equal((int)ErrorCodeDef.AreneStat.STAT_OVER, GameLayer.ArenaSystem.arenaStat);

				// Rewards past the screen's three box groups are warned about; the boxes it has end the reward.
				var boxes = ArenaDropResultUI.Instance.GetComponentsInChildren<ArenaAwardAnimation>();
				// With 2 drops, 2 boxes; with 4 drops, only 3, the rest being warned about instead
				// of shown.
				Assert.Equal(System.Math.Min(drops, 3), boxes.Length);
				foreach (var box in boxes)
					box.gameObject.SendMessage("OnClick");
				// Each box's opening clip ends with the event that lays out its reward.
				game.StepUntil(() => GameLayer.ArenaSystem.arenaStat == (int)ErrorCodeDef.AreneStat.STAT_NULL);
				// The same count of item 1 is asserted for both drop counts, since it depends on
				// the boxes that are shown and not on the extra drops.
				Assert.Equal(13, GameLayer.ItemSystem.GetItemObjNum(1));
				ArenaDropResultUI.Instance.back.gameObject.SendMessage("OnClick");
				// The back button leaves the reward screen and returns to the camp.
				game.StepUntil(() => GameSession.InCamp);
				Assert.Empty(game.Exceptions);
			}
		}

		[Fact]
		public void ArenaRunWithALossGoesStraightToItsReward()
		{
			using (var game = new GameSession(role =>
			{
				// One loss with two wins, so the run is already over after boot; the second drop
				// becomes a hero (mercenary id 1, no item).
				InArena(role, 2, 1);
				role["replies"]["CMD_ARENA_REWARD"]["m_listDrops"][1] = new JsonObject { ["m_nMerId"] = 1, ["m_nItemId"] = 0, ["m_nNum"] = 1 };
			}))
			{
				game.Boot();
				// Checked straight after boot, before any screen opens, so the over state comes
				// from the role's arena data alone.
				Assert.True(GameLayer.ArenaSystem.isOver);
				OpenArena(game);
				// With the run over, the arena cell opens the reward screen directly and skips the
				// run's screen.
				game.StepUntil(() => ArenaDropResultUI.Instance && ArenaDropResultUI.Instance.showing);
				Assert.Equal(2, GameLayer.ArenaSystem.rewardItems.Count);

				// The hero reward's box shows the hero until a tap closes it and leaves its cell.
				ArenaDropResultUI.Instance.GetComponentsInChildren<ArenaAwardAnimation>()[1].gameObject.SendMessage("OnClick");
				ShowMercenary3D show = null;
				// The hero show is a prefab instance found by its "(Clone)" name; its UI root is
				// active only while the hero is shown.
				game.StepUntil(() => (show = GameObject.Find("ShowMercenary3D(Clone)")?.GetComponent<ShowMercenary3D>()) != null && show.uiRoot.activeSelf);
				JobsMercenaryTests.Shows("Knight", show.mercenaryNameLabel);
				show.bg.SendMessage("OnClick");
				Assert.False(show.gameObject.activeSelf);
				// Closing the show leaves one hero cell in the reward screen for the hero reward.
				Assert.Single(ArenaDropResultUI.Instance.GetComponentsInChildren<HeroCell>());
				Assert.Empty(game.Exceptions);
			}
		}

		[Fact]
		public void LadderRefreshesEnemiesAndResetsTheCooldown()
		{
			using (var game = new GameSession(role =>
			{
				// A 600 fight cooldown keeps the battle button disabled and the cooldown shown.
				// VIP level 2 lets the reset pass its privilege check, where the costs test's VIP
				// 0 role gets a privilege box naming level 2.
				role["replies"]["CMD_LADDER_BATTLE_INFO_SYNC"]["m_nFightCD"] = 600;
				role["role"]["m_stConsumeInfo"] = new JsonObject { ["m_nVipLV"] = 2 };
			}))
			{
				game.Boot();
				var ladder = OpenLadder(game);
				// A local function, so each call reads the cells anew and sees the enemies after a
				// refresh.
				uint[] Enemies() => ladder.cellTable.GetComponentsInChildren<LadderEnemyCell>().Select(c => c.Guid).ToArray();
				Assert.Equal(new uint[] { 20011, 20012, 20013 }, Enemies());
				JobsMercenaryTests.Shows("5/5", ladder.fightNum);
				Assert.False(ladder.battleButton.isEnabled);
				Assert.True(ladder.cd.gameObject.activeInHierarchy);

				var enemy = ladder.cellTable.GetComponentsInChildren<LadderEnemyCell>()[1];
				// The enemy's tip lists the squad by hero BaseId: 1, 2 and 3.
				enemy.gameObject.SendMessage("OnClick");   // the tip shows the enemy's squad
				Assert.Equal(new[] { 1, 2, 3 }, ladder.enemyTipInfo.playTable.GetComponentsInChildren<HeroCell>().Select(c => c.Data.BaseId));
				NextFrames(game);
				// A second tap on the same enemy must reuse the cells the tip has already made
				// without throwing, which the exception check just after confirms.
				enemy.gameObject.SendMessage("OnClick");   // a second tap reuses the tip's cells
				Assert.Empty(game.Exceptions);
				Assert.True(ladder.enemyTipInfo.isVisible);

				JobsMercenaryTests.Tap(ladder, "Refresh");
				// The refresh is answered by the server, so the test waits for the first guid to
				// change before checking all three.
				game.StepUntil(() => Enemies()[0] == 20021);
				Assert.Equal(new uint[] { 20021, 20022, 20023 }, Enemies());
				// The refresh spends item 1, leaving 8.
				Assert.Equal(8, GameLayer.ItemSystem.GetItemObjNum(1));

				ladder.resetButton.gameObject.SendMessage("OnClick");
				// The reset asks to pay in a confirm box; accepting it sends the request, and the
				// cooldown becomes 0 once the reply is applied.
				JobsMercenaryTests.Confirm();
				game.StepUntil(() => GameLayer.LadderBattleSystem.ladderBattle.fightCD == 0);
				// The reset costs 20 coins, leaving 99980.
				Assert.Equal(99980, GameLayer.RoleSystem.coin);
				// The button is re-enabled by the UI a frame or more after the cooldown clears, so
				// it gets its own wait.
				game.StepUntil(() => ladder.battleButton.isEnabled);
				Assert.Empty(game.Exceptions);
			}
		}

		[Fact]
		public void LadderEnemyTipOpensTheInfoOfATappedHero()
		{
			using (var game = new GameSession())
			{
				game.Boot();
				var ladder = OpenLadder(game);
				// The second enemy's tip is shown so its hero cells exist for the tap.
				ladder.cellTable.GetComponentsInChildren<LadderEnemyCell>()[1].gameObject.SendMessage("OnClick");
				// The tip's first show makes its hero cells.
				var hero = ladder.enemyTipInfo.playTable.GetComponentsInChildren<HeroCell>()[0];
				hero.gameObject.SendMessage("OnClick");
				MerInfoBox info = null;
				game.StepUntil(() => (info = UIManager.Inst.frontUIRoot.GetComponentInChildren<MerInfoBox>()) != null && info.showing);
				Assert.Equal(hero.Data.HP.ToString(), info.hpLabel.text);
				Assert.Empty(game.Exceptions);
			}
		}

		[Fact]
		public void LadderFightIsVerifiedThenReplayedFromTheRecords()
		{
			using (var game = new GameSession())
			{
				game.Boot();
				var ladder = OpenLadder(game);
				int syncs = 0;
				// The counter records ladder syncs, so the fight's end can wait until the
				// post-fight ladder update has arrived, not just the battle's end.
				GameLayer.LadderBattleSystem.LadderChangedEvent += () => syncs++;
				// The battle button fights the first enemy, 20011.
				ladder.battleButton.gameObject.SendMessage("OnClick");
				JobsBattleTests.Lineup(game, 3);
				Assert.Equal(20011u, GameLayer.LadderBattleSystem.enemyGuID);
				Assert.Equal(new[] { 4, 5, 6 }, BattleController.Instance.EnemyTeam.Select(a => a.actorID));
				// One of the five fights shown as "5/5" in the default ladder data is used,
				// leaving 4.
				Assert.Equal(4, GameLayer.LadderBattleSystem.ladderBattle.leftNum);

				JobsBattleTests.Fight(game, () => BattleController.Instance.battleEnd && syncs > 0);
				// The quick button leaves the ended battle and returns to the camp, where the
				// ladder reopens.
				BattleUI.Instance.OnQuickClick();
				game.StepUntil(() => GameSession.InCamp && LadderBattleUI.Instance && LadderBattleUI.Instance.showing);

				// The ladder's records button, then a record's replay button.
				LadderBattleUI.Instance.transform.Find("Record").gameObject.SendMessage("OnClick");
				Assert.True(LadderBattleRecordUI.Instance.showing);
				var record = LadderBattleRecordUI.Instance.GetComponentsInChildren<FightRecordCell>().Single();
				// The record's replay context id is 7, taken from the canned records reply.
				Assert.Equal(7u, record.recordData.m_uReplayContextId);
				record.showButton.gameObject.SendMessage("OnClick");
				game.StepUntil(() => BattleUI.Instance && !SceneLoading.inst.isLoading);
				Assert.True(BattleController.Instance.context.replay);
				// Frames runs the replay until its result popup is current.
				JobsBattleTests.Frames(game, () => UIManager.currentPopupUI is BattleReplayResultUI);
				var replayResult = (BattleReplayResultUI)UIManager.currentPopupUI;
				// The role is in a corps, so the replay can be shared; the shared box's yes quits the replay.
				JobsBattleTests.Frames(game, () => replayResult._shareButton.gameObject.activeInHierarchy, 100);
				replayResult._shareButton.gameObject.SendMessage("OnClick");
				game.StepUntil(() => ConfirmBox() && ConfirmBox().showing);
				// The success message comes from the share reply; accepting it quits the replay
				// and returns to the camp with the records still open.
				Assert.Equal(Localization.Get("share_warning_success"), ConfirmBox().msgLabel.text);
				JobsMercenaryTests.Confirm();
				game.StepUntil(() => GameSession.InCamp && LadderBattleRecordUI.Instance && LadderBattleRecordUI.Instance.showing);
				Assert.Empty(game.Exceptions);
			}
		}

		[Fact]
		public void RealtimePvpFormationIsSavedAndAMatchIsCancelled()
		{
			// Removing the "after" entry for the match request leaves the match waiting with no
			// opponent, so it can be cancelled; the match-fight test keeps it and reaches a
			// battle.
			using (var game = new GameSession(role => role["after"].AsObject().Remove("CMD_PVP_MATCH_REQ")))
			{
				game.Boot();
				var portal = OpenRealtimePvp(game);
				portal.OnEditClick();
				var heroes = portal._choicePanel.GetComponentsInChildren<HeroCell>();
				// All six of the role's heroes can be picked for the two stages.
				Assert.Equal(6, heroes.Length);
				var spell = portal._choicePanel._spellGrid.GetComponentInChildren<SpellItem>();
				// The spell's spot label uses the localized "alchemy_spell_spot_unit" format with
				// the spell's spot value.
				JobsMercenaryTests.Shows(Localization.Format("alchemy_spell_spot_unit", spell.SpellData.spot), spell._spotLabel);
				// The result below fits a start of 1,2,3 and 4,5,6: removing 1 and 4 frees each
				// stage's first slot, then 4 fills the first stage's and 1 the second's, giving
				// 4,2,3 and 1,5,6.
				foreach (int id in new[] { 1, 4, 4, 1 })   // out of both stages, then 4 first and 1 second
					heroes.First(c => c.Data.BaseId == id).gameObject.SendMessage("OnClick");
				JobsMercenaryTests.Tap(portal._choicePanel, "Confirm");
				var first = new List<int>();
				var second = new List<int>();
				// The formation is saved by a server round trip, so the test reads it every frame
				// until the first stage starts with hero 4.
				game.StepUntil(() => { GameLayer.RealtimePVPSystem.GetFirstStageFormation(0, first); return first[0] == 4; });
				GameLayer.RealtimePVPSystem.GetSecondStageFormation(0, second);
				Assert.Equal(new[] { 4, 2, 3 }, first);
				Assert.Equal(new[] { 1, 5, 6 }, second);

				JobsMercenaryTests.Tap(portal, "Match");
				UIRealtimePvpMatching matching = null;
				game.StepUntil(() => (matching = Popup<UIRealtimePvpMatching>()) != null && !string.IsNullOrEmpty(matching._waitingLabel.text));
				// The waiting label shows a normal wait message, not the endless-waiting one.
				Assert.NotEqual(Localization.Get("label_realtime_pvp_match_endless_waiting"), matching._waitingLabel.text);
				Assert.True(matching._waitingLabel.gameObject.activeInHierarchy);
				JobsMercenaryTests.Tap(matching, "Cancel");
				game.StepUntil(() => !matching.gameObject.activeSelf);
				// After the cancel no enemy is set, so no match was made.
				Assert.Null(GameLayer.RealtimePVPSystem.enemyData);
				Assert.Empty(game.Exceptions);
			}
		}

		[Fact]
		public void RealtimePvpMatchFightsInLockStepUntilGivenUpAndVerified()
		{
			using (var game = new GameSession())
			{
				game.Boot();
				var pvp = GameLayer.RealtimePVPSystem;
				// The default session answers the match request, so the tap leads straight into a
				// battle.
				JobsMercenaryTests.Tap(OpenRealtimePvp(game), "Match");
				game.StepUntil(() => BattleController.Instance && BattleController.Instance.battleStarted);
				Assert.True(pvp.isAiBattle);
				// The seed 12345 and the AI flag come from the canned match data; the lockstep
				// battle uses the seed.
				Assert.Equal(12345, pvp.randomSeed);
				Assert.Equal(new[] { 4, 5, 6 }, BattleController.Instance.EnemyTeam.Select(a => a.actorID));

				var battle = BattleController.Instance;
				// The side panels are checked only once it is the player's turn to pick a target.
				JobsBattleTests.Frames(game, () => battle.IsTargeting && battle.currentPreparingActor.IsPlayerTeam);
				// The realtime turn bar and the enemy's top bar show; the substitute button is tapped.
				Assert.True(BattleUI.Instance.actionBar.gameObject.activeInHierarchy);
				JobsMercenaryTests.Shows(battle.context.enemyName, BattleUI.Instance._realtimePvpEnemyNameLabel);
				JobsMercenaryTests.Shows("1", BattleUI.Instance._realtimePvpPlayerAltTable.GetComponentInChildren<BattleHeroCell>()._indexLabel);
				BattleUI.Instance._realtimePvpSubstituteBtn.SendMessage("OnClick");
				var substitution = UIManager.Inst.frontUIRoot.GetComponentInChildren<UIRealtimePvpChooseSubstitution>();
				var alternate = substitution._table.GetComponentsInChildren<HeroCell>()[0];
				// The entering hero's BaseId is read before the tap, as the cell may leave the
				// table once it is chosen.
				int entering = alternate.Data.BaseId;
				alternate.gameObject.SendMessage("OnClick");
				game.StepUntil(() => !substitution.showing);
				Assert.Contains(battle.PlayerTeam, a => a.actorID == entering);
				// The chat button opens the phrase panel; a tap on the block behind it closes it.
				JobsMercenaryTests.Tap(BattleUI.Instance._realtimePvpPanel.transform, "Chat");
				var chat = BattleUI.Instance.GetComponentInChildren<UIRealtimePvpChat>();
				Assert.True(chat._block.activeSelf);
				// RequireReceiver makes Unity log an error if nothing handles OnClick, so a
				// missing handler on the block shows up.
				chat._block.SendMessage("OnClick", SendMessageOptions.RequireReceiver);
				Assert.False(chat._block.activeSelf);

				// The fight goes on past the first death, with a substitute in the dead one's place.
				var fighters = battle.PlayerTeam.Concat(battle.EnemyTeam).ToList();
				JobsBattleTests.Fight(game, () => battle.PlayerTeam.Concat(battle.EnemyTeam).Any(a => !fighters.Contains(a)));
				// The server's quick-fight phase announces the sudden death over the fight.
				game.Server.Push(command.CMD_PVP_FIGHT_SYNC, p => ((CMD_PVP_FIGHT_SYNCSC)p).m_uStatus = (uint)CONSTANT.PVP_STATUS_QUICK_FIGHT);
				game.StepUntil(() => UIManager.Inst.tipRoot.GetComponentInChildren<HUDText>() != null);
				Assert.Equal(Localization.Get("warning_battle_sudden_death"), UIManager.Inst.tipRoot.GetComponentInChildren<HUDText>().GetComponentInChildren<UILabel>().text);
				// The quick button with its confirm gives up the match; the result follows the
				// server's verification.
				BattleUI.Instance.OnQuickClick();
				JobsMercenaryTests.Confirm();
				game.StepUntil(() => UIManager.currentPopupUI is UIRealtimePvpBattleResult);
				// The season score drops by 15, from 1500 to 1485, matching the "-15" label below.
				Assert.Equal(1485, pvp.seasonScore);
				// The history now has two entries: the existing record and this match.
				Assert.Equal(2, pvp.battleHistory.Count);
				var result = (UIRealtimePvpBattleResult)UIManager.currentPopupUI;
				// The score label becomes active only after the result popup's animation reaches
				// it.
				game.StepUntil(() => result._seasonScoreLabel.gameObject.activeInHierarchy);
				JobsMercenaryTests.Shows("-15", result._seasonScoreLabel);

				UIManager.currentPopupUI.OnClose();
				// Closing the result returns to the portal.
				FullScreen<UIRealtimePvpPortalNew>(game);
				Assert.Empty(game.Exceptions);
			}
		}

		[Fact]
		public void RealtimePvpDailyRewardRankSeasonRewardAndHistory()
		{
			using (var game = new GameSession())
			{
				game.Boot();
				var pvp = GameLayer.RealtimePVPSystem;
				var portal = OpenRealtimePvp(game);
				// The season score of 1500 is the starting score the match test's 15-point loss is
				// taken from.
				JobsMercenaryTests.Shows("1500", portal._seasonScoreLabel);
				portal.OnDailyRewardBoxClick(portal.transform);
				UIRealtimePvpKillReward kill = null;
				game.StepUntil(() => (kill = Popup<UIRealtimePvpKillReward>()) != null);
				Assert.Equal(0, pvp.killScore);
				// The daily reward is taken: times taken goes to 1 and item 1 rises to 12.
				Assert.Equal(1, pvp.timesOfDailyRewardGot);
				Assert.Equal(12, GameLayer.ItemSystem.GetItemObjNum(1));
				// The reward's item cell is added only after the box's shake clip, so the test
				// waits for exactly one.
				game.StepUntil(() => kill.itemContain.GetComponentsInChildren<ItemCell>().Length == 1);   // shown once the box has shaken
				kill._buttonWidget.SendMessage("OnClick", SendMessageOptions.RequireReceiver);
				Assert.False(kill.showing);
				// A second tap on the same day gives a text tip in place of a new reward.
				portal.OnDailyRewardBoxClick(portal.transform);
				Assert.Equal(Localization.Get("warning_dailyreward_label"), UIManager.Inst.tipRoot.GetComponentInChildren<UITextTip>().textLabel.text);

				JobsMercenaryTests.Tap(portal, "Rank");
				UIRealtimePvpRank rank = null;
				game.StepUntil(() => (rank = Popup<UIRealtimePvpRank>()) != null);
				// The rank grid has two rows, with "Champion" at the top.
				Assert.Equal(2, rank._uigrid.transform.childCount);
				Assert.Equal("Champion", rank._top3RoleNameList[0].text);
				JobsMercenaryTests.Shows("1500", rank._roleRankScoreLabel);
				JobsMercenaryTests.Shows("Champion", rank._uigrid.GetComponentInChildren<RealtimePvpRankCellBehaviour>()._roleNameLabel);
				// The season's reward box tells its reward.
				rank._pvpRewardBoxTexture.gameObject.SendMessage("OnClick", SendMessageOptions.RequireReceiver);
				// Last() takes the newest tip, because the daily warning tip may still be under
				// the tip root.
				Assert.Equal(Localization.Get(pvp.GetRealtimePvpSeasonRewardByLevel(pvp.seasonRewardLevel).rewardTip), UIManager.Inst.tipRoot.GetComponentsInChildren<UITextTip>().Last().textLabel.text);
				rank.RequestLastSeasonRank();
				game.StepUntil(() => Popup<UIRealtimePvpLastSeasonRank>() != null);
				// The last season's rank popup also lists two rows.
				Assert.Equal(2, Popup<UIRealtimePvpLastSeasonRank>()._uigrid.transform.childCount);
				Popup<UIRealtimePvpLastSeasonRank>().OnClose();

				JobsMercenaryTests.Tap(portal, "History");
				UIRealtimePvpBattleHistory history = null;
				game.StepUntil(() => (history = Popup<UIRealtimePvpBattleHistory>()) != null);
				// Assert.Single returns the only record, whose score change is "+20" and whose
				// player is "Tester".
				var record = Assert.Single(history._table.GetComponentsInChildren<RealtimePvpBattleRecord>());
				JobsMercenaryTests.Shows("+20", record._scoreChangeLabel);
				JobsMercenaryTests.Shows("Tester", record._playerInfo._nameLabel);

				// A new-season push with reward level 3 opens the season reward popup.
				game.Server.Push(command.CMD_PVP_NEW_SEASON, p => ((CMD_PVP_NEW_SEASONSC)p).m_rewardLv = 3);
				UIRealtimePvpSeasonReward season = null;
				game.StepUntil(() => (season = Popup<UIRealtimePvpSeasonReward>()) != null);
				season._realtimePvpRewardBoxTexture.gameObject.SendMessage("OnClick", SendMessageOptions.RequireReceiver);
				// Opening the season box lays out two item cells after its clip.
				game.StepUntil(() => season.itemContain.GetComponentsInChildren<ItemCell>().Length == 2);
				season._buttonWidget.SendMessage("OnClick", SendMessageOptions.RequireReceiver);
				// Taking the season reward clears the remaining flag.
				Assert.False(pvp.seasonRewardRemained);
				Assert.Empty(game.Exceptions);
			}
		}

		[Fact]
		public void PvpCostsAndPrivilegesTheRoleLacksAreRefused()
		{
			using (var game = new GameSession(role =>
			{
				// 500 coins is below the arena's 1000-coin fee.
				role["attributes"]["PLAYERATT_COIN"] = 500;
				// Two of item 1070001 are placed in bag slot 5 to pay for the arena by voucher
				// later.
				role["items"].AsArray().Add(JsonNode.Parse("{ \"m_nItemId\": 1070001, \"m_nNum\": 2, \"m_nPos\": 5 }"));
			}))
			{
				game.Boot();
				var ladder = OpenLadder(game);
				// With VIP 0 the reset shows the privilege box, not a cost box, and its confirm
				// only closes it.
				ladder.OnResetCD();   // VIP 0: the privilege box instead of the cost box
				Assert.Equal(Localization.Format("vip_privilegelimit_desc", 2), ConfirmBox().msgLabel.text);
				JobsMercenaryTests.Confirm();

				// The PVP screen opened by OpenLadder is still there, so its arena cell is tapped
				// directly.
				PVPPlayUI.Instance.grid.GetChild(0).gameObject.SendMessage("OnClick");
				game.StepUntil(() => ArenaJoinUI.Instance && ArenaJoinUI.Instance.showing);
				ArenaJoinUI.Instance.OnTicketCoin();
				JobsMercenaryTests.Confirm();
				// After the coin confirm, a second box says there are not enough coins.
				Assert.Equal(Localization.Get("warning_coin_notenough"), ConfirmBox().msgLabel.text);
				// Stepping to frame 30 gives any wrongly sent request time to be answered before
				// the state checks: both must stay at 0.
				game.StepUntil(() => Time.frameCount > 30);
				Assert.Equal(0, GameLayer.ArenaSystem.arenaStat);
				Assert.Equal(0, GameLayer.LadderBattleSystem.ladderBattle.fightCD);

				// The arena tickets in the bag pay instead.
				ArenaJoinUI.Instance.OnTicketVoucher();
				JobsMercenaryTests.Confirm();
				// Paying with the vouchers does join, so the run reaches STAT_NORMAL.
				game.StepUntil(() => GameLayer.ArenaSystem.arenaStat == (int)ErrorCodeDef.AreneStat.STAT_NORMAL);
				Assert.Empty(game.Exceptions);
			}
		}

		[Fact]
		public void RealtimePvpRefusesAMatchBelowItsLeadership()
		{
			// A leadership of 1 is below the 5 that realtime PvP needs, which the warning's format
			// shows.
			using (var game = new GameSession(role => role["attributes"]["PLAYERATT_LEADERSHIP"] = 1))
			{
				game.Boot();
				JobsMercenaryTests.Tap(OpenRealtimePvp(game), "Match");
				Assert.Equal(Localization.Format("warning_realtimePvp_not_open", 5), ConfirmBox().msgLabel.text);
				// Frames are stepped so that a match popup or an enemy would have appeared by now
				// if a match had been sent.
				game.StepUntil(() => Time.frameCount > 30);
				Assert.Null(Popup<UIRealtimePvpMatching>());
				Assert.Null(GameLayer.RealtimePVPSystem.enemyData);
				Assert.Empty(game.Exceptions);
			}
		}

		[Fact]
		public void ReplayOfARecordTheServerNoLongerHasIsReported()
		{
			using (var game = new GameSession())
			{
				game.Boot();
				OpenPvpBuilding(game);
				// Passing true finds the records panel while it is still inactive inside
				// PVPPlayUI, so it can be shown without the ladder's record button.
				var records = PVPPlayUI.Instance.GetComponentsInChildren<LadderBattleRecordUI>(true)[0];
				records.Show();
				// OnReplayClick is called on the only record; the reply says the replay data no
				// longer exists.
				records.GetComponentsInChildren<FightRecordCell>().Single().OnReplayClick();
				game.StepUntil(() => ConfirmBox() && ConfirmBox().showing);
				Assert.Equal(Localization.Get("warning_battle_replay_data_not_exist"), ConfirmBox().msgLabel.text);
				// The refused replay loads no battle scene, so the camp scene stays loaded.
				Assert.Equal("CampScene", Application.loadedLevelName);
				Assert.Empty(game.Exceptions);
			}
		}
	}
}
