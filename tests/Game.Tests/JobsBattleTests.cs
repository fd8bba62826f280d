/*
 * Drives the game through a GameSession to check the world map and PvE battles end to end. Each
 * fact boots a session, sometimes patching the role JSON it starts from, reaches a level through
 * the same UI calls a player's taps make, and asserts on the popups, the BattleController and the
 * game systems. The helpers form one path: OpenMap and ClickLevel reach a level, Popup waits for a
 * dialog of a given type, Lineup picks heroes and starts the battle, and Fight turns on auto
 * battle and steps until a condition holds. Every session block ends by asserting that the session
 * recorded no exceptions.
 */
using System;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading;
using Battle.Data;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// World map and PvE battles (J13-J20, J70, J74). How to run a battle in a test:
	/// <code>
	/// game.Boot();                                   // GameSession: the camp
	/// ... start the fight the way the job does ...   // e.g. JobsBattleTests.OpenMap(game); ClickLevel(2); LevelInfoUI.OnBattleBtnClick()
	/// JobsBattleTests.Lineup(game, 3);               // waits for the battle scene's BattleUI, picks 3 heroes, BattleUI.StartGame()
	/// JobsBattleTests.Fight(game, () => ...);        // auto battle on, frames of 0.1 s engine time until the condition
	/// </code>
	/// The battle scene is the host's (host/Host.cs Battle: BattleController, its camera and anchors); BattleUI and
	/// what it opens, the characters (Character/Monster, Character/Mercenary) and the skill presentation
	/// (SkillPresentation/SkillTest) are prefabs in src/Resources. A fight of the sample role takes a few seconds.
	/// </summary>
	public class JobsBattleTests
	{
		/// <summary>Steps frames of 0.1 s (engine time runs ahead of real time) until the condition holds.</summary>
		internal static void Frames(GameSession game, Func<bool> until, int max = 3000)
		{
			// The condition is checked before each step, so nothing is stepped if it already
			// holds. max caps the engine time: the default 3000 frames is 300 s, and the 100 that
			// most callers pass is 10 s.
			for (int i = 0; i < max && !until(); i++)
			{
				Engine.Step(0.1f);
				// Lets a millisecond of real time pass with each frame, so engine time runs ahead
				// of the wall clock.
				Thread.Sleep(1);
			}
			// Re-evaluates the condition after the loop, so a condition first met on the last
			// frame still passes. On failure, the message joins the session's recorded exceptions
			// with newlines.
			Assert.True(until(), "not reached; the game threw: " + string.Join("\n", game.Exceptions));
		}

		/// <summary>Steps frames for so long in real time, so replies that would come have come.</summary>
		static void StepFor(GameSession game, int milliseconds)
		{
			// Unlike Frames, this waits on wall-clock time and not on game state. It is used where
			// a fact asserts that something did not happen, such as a verify or a scene change.
			var clock = System.Diagnostics.Stopwatch.StartNew();
			game.StepUntil(() => clock.ElapsedMilliseconds > milliseconds);
		}

		internal static void OpenMap(GameSession game)
		{
			MainUI.Instance.OnBattle();
			// Waits for both the MapUI instance and the end of scene loading before any level
			// point is used.
			game.StepUntil(() => MapUI.Instance && !SceneLoading.inst.isLoading);
		}

		/// <summary>A tap on the level point's HUD.</summary>
		internal static void ClickLevel(int levelId)
		{
			// Level ids are the map's level point ids. The HUD's game object gets the same OnClick
			// message a tap would deliver.
			MainlandController.Ins.GetLevelPointById(levelId).HUD.gameObject.SendMessage("OnClick");
		}

		internal static T Popup<T>(GameSession game) where T : UIBoxBase
		{
			// Steps until the current popup is a T, so the cast on the next line cannot fail.
			game.StepUntil(() => UIManager.currentPopupUI is T);
			return (T)UIManager.currentPopupUI;
		}

		/// <summary>Waits for the battle screen, taps heroes of its table (the last lineup is kept) up to the count and the start button.</summary>
		internal static void Lineup(GameSession game, int heroes)
		{
			// The battle scene loads first, and then its hero table fills within 100 frames.
			game.StepUntil(() => BattleUI.Instance && !SceneLoading.inst.isLoading);
			Frames(game, () => BattleUI.Instance._heroTable.GetComponentsInChildren<HeroCell>().Length > 0, 100);
			var cells = BattleUI.Instance._heroTable.GetComponentsInChildren<HeroCell>();
			// Heroes kept selected from the last lineup count toward the total. For example, with
			// 3 wanted and 1 already selected, two unselected cells are tapped. If more than
			// heroes are already selected, Take gets a negative count and taps none.
			foreach (var cell in cells.Where(c => !c.selected).Take(heroes - cells.Count(c => c.selected)))
				cell.gameObject.SendMessage("OnClick");
			BattleUI.Instance.StartGame();
			// Fight's auto button is only pressed once battleStarted is set.
			Frames(game, () => BattleController.Instance.battleStarted, 100);
		}

		internal static void Fight(GameSession game, Func<bool> until)
		{
			// Taps the control widget's auto button, then waits with the default budget of 3000
			// frames.
			BattleUI.Instance.controlWidget.OnAutoBtn();
			Frames(game, until);
		}

		static T Hud<T>(int levelId) where T : LevelPointHUD
		{
			// Assert.IsType demands the exact type. Hud<LevelPointHUD>(2) therefore fails if level
			// 2's HUD is any derived HUD kind.
			return Assert.IsType<T>(MainlandController.Ins.GetLevelPointById(levelId).HUD);
		}

		/// <summary>The map moved to the level (as a drag would), so its HUD shows.</summary>
		static T Shown<T>(GameSession game, int levelId) where T : LevelPointHUD
		{
			// Moves the map camera to the level point, then waits up to 100 frames for the HUD
			// root to become active.
			MainlandController.Ins.cameraController.TravelTo(MainlandController.Ins.GetLevelPointById(levelId).transform.position);
			Frames(game, () => Hud<T>(levelId)._root.gameObject.activeInHierarchy, 100);
			return Hud<T>(levelId);
		}

		static BattleMenu Menu()
		{
			return UIManager.HUDRoot.GetComponentInChildren<BattleMenu>();
		}

		[Fact]
		public void WorldMapShowsTheSyncedLevelsAndTheLostResourceLevels()
		{
			using (var game = new GameSession())
			{
				// Boot leaves the session in the camp.
				game.Boot();
				// The camp's function bar leads to the map.
				JobsMercenaryTests.Shows(Localization.Get("btn_label_battle"), MainUI.Instance.GetComponentInChildren<PlayerFunctionBehaviour>()._funcLabel);
				OpenMap(game);
				var map = GameLayer.MapSystem;
				// The starting role is on mainland 1, with main level 2 as the next open one. The
				// level sign points at level 2's plain HUD.
				Assert.Equal(1, MainlandController.Ins.mainlandID);
				Assert.Equal(2, map.availableMainLevel);
				Assert.Same(Hud<LevelPointHUD>(2), LevelPointSign.target);
				// Each call asserts the exact HUD kind of a level: repeat for 1, resource for 4,
				// invasion for 6 and boss tower for 7.
				Hud<LevelPointRepeatHUD>(1);
				Hud<LevelPointResHUD>(4);
				Hud<LevelPointInvasionHUD>(6);
				Hud<LevelPointBossTowerHUD>(7);
				// The tactic branch of level 1 is built by the client, open as level 1 is cleared.
				Assert.Equal(1, Hud<LevelPointTacticHUD>(3).target.dynData.m_bAvail);
				Assert.Equal("1/2", MapUI.Instance.lostLevelsLabel.text);

				// RequireReceiver turns a parent with no OnClick handler into an error instead of
				// a silent no-op.
				MapUI.Instance.lostLevelsLabel.transform.parent.gameObject.SendMessage("OnClick", SendMessageOptions.RequireReceiver);
				var lost = Popup<UIResLevelsOccupied>(game);
				JobsMercenaryTests.Shows("Greenvale", lost.titleLabel);
				// The lost-resource popup's first row is level 4.
				Assert.Equal(4, lost.resLevelRoot.GetComponentInChildren<UIResLevelOccupiedItem>().levelID);
				// A tap on the row travels to its level and opens the level's menu.
				lost.resLevelRoot.GetComponentInChildren<UIResLevelOccupiedItem>().gameObject.SendMessage("OnClick", SendMessageOptions.RequireReceiver);
				// The row's tap is done once the level's menu exists and the lost-levels popup is
				// no longer showing.
				Frames(game, () => Menu() != null && !lost.showing, 100);

				ClickLevel(5);
				// Level 5's menu offers resource info, which shows the level's localized name.
				Menu().ResInfo.SendMessage("OnClick", SendMessageOptions.RequireReceiver);
				JobsMercenaryTests.Shows(Localization.Get("level_name_5"), Popup<ResInfoUI>(game).resName);
				JobsMercenaryTests.Tap(MapUI.Instance, "Quest");
				Popup<QuestUI>(game);
				Assert.Empty(game.Exceptions);
			}
		}

		[Fact]
		public void PveLevelIsFoughtToAWinThatTheServerVerifiesAndTheMapShows()
		{
			using (var game = new GameSession())
			{
				game.Boot();
				OpenMap(game);
				ClickLevel(2);
				var info = Popup<LevelInfoUI>(game);
				JobsMercenaryTests.Shows(Localization.Get("level_name_2"), info.nameLabel);
				// The level info's battle button starts the scene that Lineup waits for.
				info._battleButtonGo.SendMessage("OnClick");
				Lineup(game, 3);
				var battle = BattleController.Instance;
				// Level 2's normal difficulty fights actors 201 and 202.
				Assert.Equal(new[] { 201, 202 }, battle.EnemyTeam.Select(a => a.actorID));
				// The battle system holds a single drop for the first entry of itemMonsterDroped,
				// matching the one drop box counted after the win.
				Assert.Single(GameLayer.BattleSystem.itemMonsterDroped[0]);

				Fight(game, () => UIManager.currentPopupUI is BattleResultUI);
				var banner = UIManager.currentPopupUI.GetComponentInChildren<BattleResultPresentationImp>();
				Assert.True(banner._winPanel.activeInHierarchy && !banner._lostPanel.activeSelf);
				// The win widgets show after the banner, so the coin label is read only once they
				// are active.
				Frames(game, () => banner._winWidgetsRoot.gameObject.activeInHierarchy, 100);
				JobsMercenaryTests.Shows("100", ((BattleResultUI)UIManager.currentPopupUI).coinLabel);
				Assert.True(battle.EnemyTeam.All(a => a.IsDead));
				Assert.Equal(1, BattleUI.Instance.dropBoxNum);
				// A win moves level 2's m_bAvail from 1 to 2 and creates level 9 with 1. The lost
				// battle below leaves level 2 at 1 with no level 9.
				Assert.Equal(2, GameLayer.MapSystem.GetDynamicMapLevel(2).m_bAvail);
				Assert.Equal(1, GameLayer.MapSystem.GetDynamicMapLevel(9).m_bAvail);

				((BattleResultUI)UIManager.currentPopupUI)._continueButton.SendMessage("OnClick", SendMessageOptions.RequireReceiver);
				game.StepUntil(() => MapUI.Instance && !SceneLoading.inst.isLoading);
				// Waits for level 9's HUD to exist, then for the interaction block to lift, before
				// checking that the sign has moved to level 9.
				Frames(game, () => MainlandController.Ins.GetLevelPointById(9).HUD, 100);
				Frames(game, () => !UIManager.Inst.interactionBlock.activeSelf, 100);
				Assert.Same(MainlandController.Ins.GetLevelPointById(9).HUD, LevelPointSign.target);
				// The opened level's doodad came out with its tip.
				Assert.Same(MainlandController.Ins.GetLevelPointById(9).transform, MapDoodad.Inst.GetComponent<UIFollowTarget>().target);
				Assert.Equal(Localization.Get("doodad_text_1"), MapDoodadUI.Inst._textLabel.text);
				Assert.Empty(game.Exceptions);
			}
			// Level 1 has two waves (its 30 rounds are for both, so the heroes hit harder): the start button's clip
			// brings wave 2 in once wave 1 is down, and the won level is verified and shown.
			using (var game = new GameSession(role =>
			{
				foreach (var mer in role["mercenaries"].AsArray())
				{
					// Raises every mercenary's physical and magic attack to 300 so both of level
					// 1's waves fall within their shared rounds.
					mer["m_awRoleAttr"]["LIFEATT_PHYATT"] = 300;
					mer["m_awRoleAttr"]["LIFEATT_MAGICATT"] = 300;
				}
			}))
			{
				game.Boot();
				OpenMap(game);
				ClickLevel(1);
				// Level 1 is reached through its menu's normal battle entry, then the info popup's
				// battle button.
				Menu().NormalBattle.SendMessage("OnClick", SendMessageOptions.RequireReceiver);
				Popup<LevelInfoUI>(game).OnBattleBtnClick();
				Lineup(game, 3);
				var battle = BattleController.Instance;
				Assert.Equal(new[] { 201, 202 }, battle.EnemyTeam.Select(a => a.actorID));
				Fight(game, () => UIManager.currentPopupUI is BattleResultUI);
				// currentBattleIndex has moved to 1 and the enemy list has grown to three actors,
				// so the second wave came in and was also defeated.
				Assert.Equal(1, battle.context.currentBattleIndex);
				Assert.Equal(new[] { 201, 201, 202 }, battle.EnemyTeam.Select(a => a.actorID));
				Assert.True(battle.EnemyTeam.All(a => a.IsDead));
				Assert.True(UIManager.currentPopupUI.GetComponentInChildren<BattleResultPresentationImp>()._winPanel.activeInHierarchy);
				Assert.Empty(game.Exceptions);
			}
			// Heroes at the experience table's last level, which the win's leadership lifts past their cap,
			// and one already past it: they show the level above the table with a full bar.
			using (var game = new GameSession(role =>
			{
				// Leadership 20 with 1995 experience and heroes at level 20 with 995 experience
				// put each of them at the edge that the win's experience crosses.
				role["attributes"]["PLAYERATT_LEADERSHIP"] = 20;
				role["attributes"]["PLAYERATT_LEADERSHIPEXP"] = 1995;
				foreach (var mer in role["mercenaries"].AsArray())
				{
					mer["m_awRoleAttr"]["LIFEATT_LEVEL"] = 20;
					mer["m_awRoleAttr"]["LIFEATT_EXP"] = 995;
				}
				// The second mercenary starts at 21. Expecting 21 on its cell checks that a hero
				// already past the table is not raised further.
				role["mercenaries"][1]["m_awRoleAttr"]["LIFEATT_LEVEL"] = 21;
			}))
			{
				game.Boot();
				OpenMap(game);
				ClickLevel(2);
				Popup<LevelInfoUI>(game)._battleButtonGo.SendMessage("OnClick");
				Lineup(game, 3);
				Fight(game, () => UIManager.currentPopupUI is BattleResultUI);
				var result = (BattleResultUI)UIManager.currentPopupUI;
				Frames(game, () => result.GetComponentInChildren<BattleResultPresentationImp>()._winWidgetsRoot.gameObject.activeInHierarchy, 100);
				// Only the first three hero cells are checked, the three that Lineup picked.
				Assert.All(result.heroCells.Take(3), cell => JobsMercenaryTests.Shows("21", cell.CountLabel));
				Assert.Empty(game.Exceptions);
			}
		}

		[Fact]
		public void HardLevelFightsTheMonstersOfItsHardLevel()
		{
			using (var game = new GameSession())
			{
				game.Boot();
				OpenMap(game);
				ClickLevel(1);
				// The hard entry of level 1's menu leads to the same LevelInfoUI, with difficulty
				// 1.
				Menu().HardBattle.SendMessage("OnClick", SendMessageOptions.RequireReceiver);
				Popup<LevelInfoUI>(game).OnBattleBtnClick();
				game.StepUntil(() => BattleUI.Instance && !SceneLoading.inst.isLoading);
				// A spell scroll is taken into the battle before the lineup. Lineup's own first
				// wait is already met here.
				Frames(game, () => BattleUI.Instance._spellTable.GetComponentInChildren<SpellItem>(), 100);
				BattleUI.Instance._spellTable.GetComponentInChildren<SpellItem>().gameObject.SendMessage("OnClick");
				Lineup(game, 3);
				Assert.Equal(1, BattleController.Instance.context.difficulty);
				// The hard level fields actors 203 and 201, unlike the normal 201 and 202.
				Assert.Equal(new[] { 203, 201 }, BattleController.Instance.EnemyTeam.Select(a => a.actorID));
				// Waits for a player actor to be targeting. Then the first spell is cast on the
				// first living enemy, and usedSpellList shows one entry.
				Frames(game, PlayerTurn);
				BattleUI.Instance.controlWidget.spellList[0].OnClick();
				BattleController.Instance.EnemyTeam.First(e => !e.IsDead).character.gameObject.SendMessage("OnClick");
				Frames(game, () => GameLayer.AlchemySystem.usedSpellList.Count == 1);
				// With a scroll used, the scroll's report goes first, then the verify and the result.
				Fight(game, () => UIManager.currentPopupUI is BattleResultUI);
				Assert.True(BattleController.Instance.EnemyTeam.All(a => a.IsDead));
				// The win also finishes guide 34 and opens function 0.
				Assert.True(GameLayer.GuideSystem.IsGuideFinishedCompletely(34));
				Assert.True(GameLayer.RoleSystem.IsFunctionOpen(0));
				Assert.Empty(game.Exceptions);
			}
		}

		[Fact]
		public void LostPveBattleSendsNoVerifyAndLeavesTheMapAsItWas()
		{
			using (var game = new GameSession(role =>
			{
				foreach (var mer in role["mercenaries"].AsArray())
					mer["m_awRoleAttr"]["LIFEATT_HP"] = 20;
			}))
			{
				game.Boot();
				OpenMap(game);
				ClickLevel(2);
				Popup<LevelInfoUI>(game).OnBattleBtnClick();
				Lineup(game, 3);
				Fight(game, () => UIManager.currentPopupUI is BattleResultUI);
				Assert.True(BattleController.Instance.PlayerTeam.All(a => a.IsDead));
				// A lost battle leaves loseRefightButton disabled.
				Assert.False(((BattleResultUI)UIManager.currentPopupUI).loseRefightButton.isEnabled);
				// Half a second of real time passes, so a verify reply would have arrived before
				// the map's levels are checked.
				StepFor(game, 500);
				Assert.Equal(1, GameLayer.MapSystem.GetDynamicMapLevel(2).m_bAvail);
				Assert.Null(GameLayer.MapSystem.GetDynamicMapLevel(9));
				Assert.Empty(game.Exceptions);
			}
		}

		[Fact]
		public void LevelWithoutEnoughActionPointsOffersToBuyThemAndStaysOnTheMap()
		{
			// The role starts with only 5 action points.
			using (var game = new GameSession(role => role["attributes"]["PLAYERATT_ACTIONPOINT"] = 5))
			{
				game.Boot();
				OpenMap(game);
				ClickLevel(2);
				var info = Popup<LevelInfoUI>(game);
				info.OnBattleBtnClick();
				// The battle button opens a confirm box under the warning root instead of loading
				// a battle.
				Assert.NotNull(UIManager.Inst.warningUIRoot.GetComponentInChildren<UIConfirmBox>());
				StepFor(game, 500);
				// After half a second the same info popup is still current and the map is still
				// loaded, so no scene change began.
				Assert.Same(info, UIManager.currentPopupUI);
				Assert.True(MapUI.Instance && !SceneLoading.inst.isLoading);
				Assert.Empty(game.Exceptions);
			}
		}

		[Fact]
		public void OccupiedResourceLevelIsTakenBackFromTheEnemyLineup()
		{
			// The verify reply is given an m_updateLevelPoint entry for level 4 with m_bResStatus
			// 1. The end of the fact reads that status back.
			using (var game = new GameSession(role => role["replies"]["CMD_LEVEL_BATTLE_VERIFY"]["m_updateLevelPoint"] = JsonNode.Parse(
				"[ { \"m_nLevelID\": 4, \"m_bAvail\": 2, \"m_szStar\": [ 0, 0, 0 ], \"m_bResStatus\": 1, \"m_enemyTime\": 4000000000 } ]")))
			{
				game.Boot();
				OpenMap(game);
				// The enemy's flag over the level takes the tap.
				JobsMercenaryTests.Tap(Hud<LevelPointResHUD>(4), "Root/Flag");
				var enemy = Popup<BattleInfoUI>(game);
				JobsMercenaryTests.Shows("Raider", enemy.nameLabel);
				enemy.OnBattleBtnClick();
				Lineup(game, 3);
				// Retaking a resource level is battle type 1 against the enemy lineup's actors 4
				// and 5.
				Assert.Equal(1, BattleController.Instance.context.battleType);
				Assert.Equal(new[] { 4, 5 }, BattleController.Instance.EnemyTeam.Select(a => a.actorID));
				Fight(game, () => UIManager.currentPopupUI is BattleResultUI);
				// After the win, level 4's resource status is 1 and the level is in the captured
				// list.
				Assert.Equal(1, ((DynamicResMapLevelData)GameLayer.MapSystem.GetDynamicMapLevel(4)).m_bResStatus);
				Assert.Contains(4, GameLayer.MapSystem.resourceLevelListCaptured);
				Assert.Empty(game.Exceptions);
			}
		}

		[Fact]
		public void PatrolOnceListsTheServersDropAndTenTimesIsForVipOne()
		{
			using (var game = new GameSession())
			{
				game.Boot();
				OpenMap(game);
				ClickLevel(1);
				Menu().PatrolBattle.SendMessage("OnClick", SendMessageOptions.RequireReceiver);
				var patrol = Popup<PatrolUI>(game);
				// Without a VIP level, the ten-times patrol control is hidden, and one patrol
				// costs 6 action points.
				Assert.False(patrol.tentimeslDis.gameObject.activeSelf);
				JobsMercenaryTests.Shows("Patrol: The Old Road", patrol.titleLabel);
				JobsMercenaryTests.Shows("6", patrol.onceAp);
				patrol.onceDis.SendMessage("OnClick", SendMessageOptions.RequireReceiver);
				// The patrol is done once the back control is enabled again and one result row is
				// listed.
				Frames(game, () => patrol.backDis.isEnabled && patrol.table.GetComponentsInChildren<PatrolContentItem>().Length == 1, 100);
				JobsMercenaryTests.Shows("50", patrol.table.GetComponentInChildren<PatrolContentItem>()._coinLabel);
				Assert.Empty(game.Exceptions);
			}
			// m_stConsumeInfo with m_nVipLV 1 makes the ten-times control show, at 60 action
			// points, producing ten rows within 200 frames.
			using (var game = new GameSession(role => role["role"]["m_stConsumeInfo"] = new JsonObject { ["m_nVipLV"] = 1 }))
			{
				game.Boot();
				OpenMap(game);
				ClickLevel(1);
				Menu().PatrolBattle.SendMessage("OnClick", SendMessageOptions.RequireReceiver);
				var patrol = Popup<PatrolUI>(game);
				Assert.True(patrol.tentimeslDis.gameObject.activeSelf);
				JobsMercenaryTests.Shows("60", patrol.tenAp);
				patrol.tentimeslDis.SendMessage("OnClick", SendMessageOptions.RequireReceiver);
				Frames(game, () => patrol.backDis.isEnabled && patrol.table.GetComponentsInChildren<PatrolContentItem>().Length == 10, 200);
				Assert.Empty(game.Exceptions);
			}
		}

		[Fact]
		public void BossTowerStageFightsItsHardLevelAndTheTacticLevelOpensItsInfo()
		{
			using (var game = new GameSession())
			{
				game.Boot();
				OpenMap(game);
				// Tapping the tactic HUD's Root/Tactic child of level 3 opens that level's info,
				// which is then closed.
				JobsMercenaryTests.Tap(Hud<LevelPointTacticHUD>(3), "Root/Tactic");
				Assert.Equal(Localization.Get("level_name_3"), Popup<LevelInfoUI>(game).nameLabel.text);
				UIManager.currentPopupUI.OnClose();

				// Level 7 is travelled to first, because its HUD must be active to take the tap.
				JobsMercenaryTests.Tap(Shown<LevelPointBossTowerHUD>(game, 7), "Root/Tower");
				// The tower's stage shows a cost of 10 action points. OnBattle opens level 171's
				// info and fights actor 204.
				var stage = Popup<BossTowerUI>(game).GetComponentInChildren<BossTowerLevel>();
				JobsMercenaryTests.Shows("10", stage._levelApCostLabel);
				stage.OnBattle();
				var info = Popup<LevelInfoUI>(game);
				Assert.Equal(Localization.Get("level_name_171"), info.nameLabel.text);
				info.OnBattleBtnClick();
				Lineup(game, 3);
				Assert.Equal(new[] { 204 }, BattleController.Instance.EnemyTeam.Select(a => a.actorID));
				Fight(game, () => UIManager.currentPopupUI is BattleResultUI);
				Assert.True(BattleController.Instance.EnemyTeam.All(a => a.IsDead));
				// The boss tower win opens function 1.
				Assert.True(GameLayer.RoleSystem.IsFunctionOpen(1));
				Assert.Empty(game.Exceptions);
			}
		}

		[Fact]
		public void InvasionFightsTheEnemyBaseAndItsResultScoresAndResetsTheLevel()
		{
			using (var game = new GameSession())
			{
				game.Boot();
				OpenMap(game);
				// The ladder score is read before the fight so the gain can be checked: +15 after
				// the win.
				int score = GameLayer.LadderBattleSystem.ladderBattle.score;
				JobsMercenaryTests.Shows("Lv.9", Shown<LevelPointInvasionHUD>(game, 6)._leadershipLabel);
				ClickLevel(6);
				Menu()._invasionAtkBtn.SendMessage("OnClick", SendMessageOptions.RequireReceiver);
				var info = Popup<UIInvasionEnemyInfo>(game);
				JobsMercenaryTests.Shows("Marauder", info._nameLabel);
				JobsMercenaryTests.Shows("500", info._trophyGoldLabel);
				// The enemy info lists the invader's team with index label 1.
				JobsMercenaryTests.Shows("1", info.GetComponentInChildren<UIInvasionEnemyTeamBehaviour>()._indexLabel);
				info._atkButton.SendMessage("OnClick");
				Lineup(game, 3);
				// Guide 35 is already finished once the lineup has started.
				Assert.True(GameLayer.GuideSystem.IsGuideFinishedCompletely(35));
				// An invasion fight is battle type 10 against actors 4 and 5.
				Assert.Equal(10, BattleController.Instance.context.battleType);
				Assert.Equal(new[] { 4, 5 }, BattleController.Instance.EnemyTeam.Select(a => a.actorID));
				Fight(game, () => UIManager.currentPopupUI is UIInvasionBattleResult);
				// The fight's top bar counts the gold taken.
				JobsMercenaryTests.Shows(Mathf.FloorToInt(BattleController.Instance.receivedInvasionGold).ToString(), BattleUI.Instance._goldLabel._label);
				JobsMercenaryTests.Shows("500", ((UIInvasionBattleResult)UIManager.currentPopupUI)._goldLabel);
				// The level's enemy GUID returns to 0 after the fight, and the session's invasion
				// records gain one with replay context 77, which the replay fact below reuses.
				Assert.Equal(0u, ((DynamicInvasionMapLevelData)GameLayer.MapSystem.GetDynamicMapLevel(6)).m_uEnemyGUID);
				Assert.Equal(score + 15, GameLayer.LadderBattleSystem.ladderBattle.score);
				Assert.Contains(GameLayer.CampSystem.invasionFightRecords, r => r.m_uReplayContextId == 77);
				Assert.Empty(game.Exceptions);
			}
		}

		[Fact]
		public void ChangingTheInvasionEnemyBeforeItsRefreshTimeCostsCrystalsForTheTimeLeft()
		{
			using (var game = new GameSession(role =>
			{
				// Sets the first mainland's first invasion level to 1800 s until refresh. It also
				// sets 50 coins and marks guide 35 done.
				role["map"]["m_rgMainlandStruct"][0]["m_stInvLevels"][0]["m_uRefreshTime"] = 1800;
				role["attributes"]["PLAYERATT_COIN"] = 50;
				role["guidesFinished"].AsArray().Add(35);
			}))
			{
				game.Boot();
				OpenMap(game);
				ClickLevel(6);
				Frames(game, () => Menu()._invasionTimeRoot.activeInHierarchy, 100);
				// The refresh countdown of the 1800 s left.
				var refreshTime = Menu()._invasionRefreshTimeLabel;
				JobsMercenaryTests.Shows(refreshTime.text, refreshTime);
				// 1800 s is 00:30:00, so once any time has passed the countdown reads 00:29:. Only
				// that prefix is checked.
				Assert.StartsWith("00:29:", refreshTime.text);
				Menu()._invasionRefreshBtn.SendMessage("OnClick", SendMessageOptions.RequireReceiver);
				var box = UIManager.Inst.warningUIRoot.GetComponentInChildren<UIConfirmBox>();
				// Half of the 3600 s cooldown left costs half of its 100 crystals.
				Assert.Contains("50", box.GetComponentInChildren<UILabel>().text);

				// With the invasion guide done, its 100 coins are checked: 50 are refused.
				box.noBtn.SendMessage("OnClick", SendMessageOptions.RequireReceiver);
				// After the confirm box is refused, the menu is opened again and the attack is
				// tried with only 50 coins.
				ClickLevel(6);
				Menu()._invasionAtkBtn.SendMessage("OnClick", SendMessageOptions.RequireReceiver);
				Popup<UIInvasionEnemyInfo>(game).OnBattleBtnClick();
				// The box found earlier is read again, and it is expected to carry the coin
				// warning.
				Assert.Equal(Localization.Get("warning_coin_notenough"), box.msgLabel.text);
				Assert.Empty(game.Exceptions);
			}
		}

		static bool PlayerTurn()
		{
			var battle = BattleController.Instance;
			// Checks that the battle is targeting and that the actor being prepared belongs to the
			// player team.
			return battle.IsTargeting && battle.currentPreparingActor != null && battle.currentPreparingActor.IsPlayerTeam;
		}

		[Fact]
		public void BattleControlsTakeASpellAndASkillToTheTappedEnemySpeedUpAndQuitToTheMap()
		{
			// Speeding up is open to the role, so its button takes the tap.
			using (var game = new GameSession(role => role["role"]["m_rgFunctionState"] = JsonNode.Parse("[ 1, 0 ]")))
			{
				game.Boot();
				OpenMap(game);
				ClickLevel(1);
				Menu().NormalBattle.SendMessage("OnClick", SendMessageOptions.RequireReceiver);
				Popup<LevelInfoUI>(game).OnBattleBtnClick();
				game.StepUntil(() => BattleUI.Instance && !SceneLoading.inst.isLoading);
				Frames(game, () => BattleUI.Instance._spellTable.GetComponentInChildren<SpellItem>(), 100);
				var spellItem = BattleUI.Instance._spellTable.GetComponentInChildren<SpellItem>();
				JobsMercenaryTests.Shows(Localization.Format("alchemy_spell_spot_unit", spellItem.SpellData.spot), spellItem._spotLabel);
				spellItem.gameObject.SendMessage("OnClick");
				// Picking the spell item puts spell 19 into the battle's spell list as its only
				// entry.
				Assert.Equal(19, Assert.Single(BattleController.Instance.SpellDataList).ID);
				Lineup(game, 3);
				var battle = BattleController.Instance;
				var controls = BattleUI.Instance.controlWidget;
				JobsMercenaryTests.Shows("Wave 1/2", BattleUI.Instance.battleCntLabel);
				var speed = battle.battleTime.currentScale;
				BattleUI.Instance._accelerateBtn.gameObject.SendMessage("OnClick");
				// The accelerate button toggles: Scale1 becomes Scale2, and anything else becomes
				// Scale1. The battle system's setting and the battle's time scale must both
				// follow.
				Assert.Equal(speed == BattleTime.Scale.Scale1 ? BattleTime.Scale.Scale2 : BattleTime.Scale.Scale1, GameLayer.BattleSystem.accelerateSpeed);
				Assert.Equal(GameLayer.BattleSystem.accelerateSpeed, battle.battleTime.currentScale);
				Assert.Equal("btn_icon_volume_on", BattleUI.Instance.volumeSprite.spriteName);
				JobsMercenaryTests.Tap(BattleUI.Instance, "Volume");
				// The Volume tap flips the sprite from on to off.
				Assert.Equal("btn_icon_volume_off", BattleUI.Instance.volumeSprite.spriteName);

				Frames(game, PlayerTurn);
				var enemy = battle.EnemyTeam.First(e => !e.IsDead);
				JobsMercenaryTests.Shows(Localization.Format("attack_round_desc", battle.ActorAtkRoundLeft), BattleUI.Instance._atkRoundLeftLabel);
				float hp = enemy.battleAtt.HP;
				controls.spellList[0].OnClick();
				enemy.character.gameObject.SendMessage("OnClick");
				// The spell counts once the enemy's HP has dropped and a player actor is targeting
				// again.
				Frames(game, () => enemy.battleAtt.HP < hp && PlayerTurn());
				Assert.Single(GameLayer.AlchemySystem.usedSpellList);

				var actor = battle.currentPreparingActor;
				hp = enemy.battleAtt.HP;
				controls.playerIcon.GetSkillButton(0).OnClick();
				enemy.character.gameObject.SendMessage("OnClick");
				// The skill of the current actor counts once the enemy's HP has dropped and the
				// preparing actor has changed, which shows that the turn passed on.
				Frames(game, () => enemy.battleAtt.HP < hp && battle.currentPreparingActor != actor);

				// Pause shows the setting box over a paused fight; its Quit resumes and leaves.
				BattleUI.Instance._pauseBgSprite.gameObject.SendMessage("OnClick");
				var setting = BattleUI.Instance._settingUI;
				Assert.True(setting.showing && setting.gameObject.activeInHierarchy);
				Assert.True(battle.battleTime.paused);
				setting.transform.Find("Quit").gameObject.SendMessage("OnClick");
				// Quit clears the pause at once, before the scene leaves. The map then opens
				// focused on linking to the next level.
				Assert.False(battle.battleTime.paused);
				game.StepUntil(() => MapUI.Instance && !SceneLoading.inst.isLoading);
				Assert.Equal(MapFocusType.LinkNextLevel, GameLayer.MapSystem.focus);
				Assert.Empty(game.Exceptions);
			}
		}

		[Fact]
		public void TestBattleFromTheGMPadIsFoughtLocallyAndRefightsFromItsResult()
		{
			using (var game = new GameSession())
			{
				game.Boot();
				// The GM pad command opens level 71's info, and its battle is of type 6.
				JobsMetaTests.Submit(JobsMetaTests.BootGMPad(), "tb 71");
				Popup<LevelInfoUI>(game).OnBattleBtnClick();
				Lineup(game, 3);
				Assert.Equal(6, BattleController.Instance.context.battleType);
				Fight(game, () => UIManager.currentPopupUI is BattleResultUI);
				var result = (BattleResultUI)UIManager.currentPopupUI;
				// A won test battle shows its win, with the refight its repeatable level offers.
				Assert.True(result.GetComponentInChildren<BattleResultPresentationImp>()._winPanel.activeInHierarchy);
				// A won battle of this kind keeps its refight button enabled, and the button is
				// tapped once it is active.
				Assert.True(result.refightButton.isEnabled);

				Frames(game, () => result.refightButton.gameObject.activeInHierarchy, 100);
				result.refightButton.gameObject.SendMessage("OnClick", SendMessageOptions.RequireReceiver);
				var levelInfo = Popup<LevelInfoUI>(game);
				Assert.Equal(Localization.Get("level_name_71"), levelInfo.nameLabel.text);
				// The refight keeps battle type 6.
				Assert.Equal(6, GameLayer.BattleSystem.battleType);
				// The refight is fought in a new battle scene.
				var first = BattleController.Instance;
				JobsMercenaryTests.Tap(levelInfo, "Battle");
				// Waiting for a new BattleController keeps Lineup's first wait from being met by
				// the old scene's BattleUI.
				game.StepUntil(() => BattleController.Instance != first);
				Lineup(game, 3);
				// Requires a result popup other than the first, so the old one cannot end the
				// wait.
				Fight(game, () => UIManager.currentPopupUI is BattleResultUI && UIManager.currentPopupUI != result);
				Assert.Empty(game.Exceptions);
			}
		}

		/// <summary>Every fighter's team, id and hit points.</summary>
		static string Outcome()
		{
			var battle = BattleController.Instance;
			// Players come first, then enemies, each as team:id:HP joined by commas. Equal strings
			// mean that each fighter ended with the same HP in the same order.
			return string.Join(",", battle.PlayerTeam.Concat(battle.EnemyTeam).Select(a => a.actorTeam + ":" + a.actorID + ":" + a.battleAtt.HP));
		}

		/// <summary>A CProto value as the role file writes it: public fields but the array lengths.</summary>
		static JsonNode RoleJson(object value)
		{
			// Arrays become JSON arrays, converted element by element.
			if (value is Array array)
			{
				var items = new JsonArray();
				foreach (var item in array)
					items.Add(RoleJson(item));
				return items;
			}
			// Every primitive becomes a decimal JSON number, so ints, uints and floats all write
			// as plain numbers.
			if (value.GetType().IsPrimitive)
				return JsonValue.Create(Convert.ToDecimal(value));
			var fields = new JsonObject();
			// Fields whose names end in _arraylen are left out, and so are null fields, so those
			// keys are simply absent.
			foreach (var field in value.GetType().GetFields())
				if (!field.Name.EndsWith("_arraylen") && field.GetValue(value) != null)
					fields[field.Name] = RoleJson(field.GetValue(value));
			return fields;
		}

		[Fact]
		public void RecordedInvasionReplaysToTheSameOutcomeFromTheCacheAndFromTheServer()
		{
			string outcome;
			JsonNode pack;
			using (var game = new GameSession())
			{
				game.Boot();
				OpenMap(game);
				// The invader's head over the level takes the tap.
				Shown<LevelPointInvasionHUD>(game, 6)._headGo.SendMessage("OnClick", SendMessageOptions.RequireReceiver);
				Popup<UIInvasionEnemyInfo>(game).OnBattleBtnClick();
				Lineup(game, 3);
				Fight(game, () => UIManager.currentPopupUI is UIInvasionBattleResult);
				// The outcome of the live fight is kept and later compared with both replays.
				outcome = Outcome();
				// Packed as the invasion's end packed it, under the id the server gave the record.
				pack = RoleJson(BattleContextHelper.PackIntoData(BattleController.Instance.context));
				pack["m_uId"] = 77;
				((UIInvasionBattleResult)UIManager.currentPopupUI).OnBack();
				game.StepUntil(() => MapUI.Instance && !SceneLoading.inst.isLoading);

				// The first replay comes from the record kept in this session, with replay context
				// 77.
				GameLayer.CampSystem.InvasionBattleReplay(GameLayer.CampSystem.invasionFightRecords.Single(r => r.m_uReplayContextId == 77));
				Frames(game, () => UIManager.currentPopupUI is BattleReplayResultUI);
				// The replay's context is flagged as a replay, and its outcome must equal the live
				// fight's.
				Assert.True(BattleController.Instance.context.replay);
				Assert.Equal(outcome, Outcome());
				Assert.Empty(game.Exceptions);
			}
			// A fresh session has no such record. Its CMD_BATTLE_CONTEXT_GET reply is matched on
			// battle type 10 and replay id 77, and returns the pack built above.
			using (var game = new GameSession(role => role["replies"]["CMD_BATTLE_CONTEXT_GET"].AsArray().Add(new JsonObject
			{
				["when"] = new JsonObject { ["m_nBattleType"] = 10, ["m_uReplayContextId"] = 77 },
				["fields"] = new JsonObject { ["m_stBattleContext"] = new JsonArray(pack) },
			})))
			{
				game.Boot();
				// A record carrying only the id makes the replay fetch the context.
				GameLayer.CampSystem.InvasionBattleReplay(new CProto.InvFightRec { m_uReplayContextId = 77 });
				// The replay's own speed button doubles its speed.
				game.StepUntil(() => BattleUI.Instance && !SceneLoading.inst.isLoading && BattleController.Instance.battleStarted);
				JobsMercenaryTests.Tap(BattleUI.Instance._replayPanel.transform, "Accelerate");
				// The replay panel's Accelerate tap sets Scale2.
				Assert.Equal(BattleTime.Scale.Scale2, BattleController.Instance.battleTime.currentScale);
				Frames(game, () => UIManager.currentPopupUI is BattleReplayResultUI);
				Assert.Equal(outcome, Outcome());
				Assert.Empty(game.Exceptions);
			}
		}

		[Fact]
		public void MineSettlementEverySixtySecondsCreditsTheHallAndReportsTheExpiredMineAsLost()
		{
			// The resources' last update is an hour before now, so the first settlement credits a
			// full hour.
			using (var game = new GameSession(role => role["resources"]["m_ulLastUpdateTime"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 3600))
			{
				game.Boot();
				var map = GameLayer.MapSystem;
				// The stock of resource 8 is read before the settlement.
				int stock = GameLayer.ResourceSystem.GetNumberOfRes(8);
				// 61 s of real time passes the sixty-second settlement interval.
				Engine.AdvanceRealtime(61);
				// The settlement also adds a second lost resource level.
				game.StepUntil(() => map.allLostResourceLevelList.Count == 2);
				// An hour of the level 1 hall's 100 an hour.
				Assert.InRange(GameLayer.ResourceSystem.GetNumberOfRes(8) - stock, 99, 101);
				// Level 5 is set to resource status 2, taken out of the captured list, and its
				// enemy is named through QueryEnemyName.
				Assert.Equal(2, ((DynamicResMapLevelData)map.GetDynamicMapLevel(5)).m_bResStatus);
				Assert.DoesNotContain(5, map.resourceLevelListCaptured);
				Assert.Equal("Thief", map.QueryEnemyName(20004));
				Assert.Empty(game.Exceptions);
			}
		}

		[Fact]
		public void SettlementDueDuringABattleWaitsForTheBattleSceneToClose()
		{
			using (var game = new GameSession())
			{
				game.Boot();
				OpenMap(game);
				ClickLevel(2);
				Popup<LevelInfoUI>(game).OnBattleBtnClick();
				Lineup(game, 3);
				// The settlement interval passes while the battle scene is open. Half a second
				// later the lost list still holds a single level.
				Engine.AdvanceRealtime(61);
				StepFor(game, 500);
				Assert.Single(GameLayer.MapSystem.allLostResourceLevelList);

				// Leaving the battle lets the held settlement run, adding the second lost level.
				BattleUI.Instance.OnQuickClick();
				game.StepUntil(() => GameLayer.MapSystem.allLostResourceLevelList.Count == 2);
				Assert.Empty(game.Exceptions);
			}
		}
	}
}
