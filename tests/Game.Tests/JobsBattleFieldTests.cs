/*
 * End-to-end tests of the battlefield zone. Each one boots a GameSession, opens the zone from the
 * PVP building and then waits on popups, the map or BattleFieldSystem state. Before boot the role
 * can be reshaped, with Started to resume a zone already under way or with inline edits to
 * attributes and replies. Tapping and label checks come from JobsMercenaryTests, and lineup and
 * fight steps from JobsBattleTests. The last test checks BattleFieldPointTree and
 * BattleFieldMapper with no session at all.
 */
using System.Linq;
using System.Text.Json.Nodes;
using BattleFieldMapper;
using CProto;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The battlefield campaign (J56), from the camp's PVP building, against the server stand-in.
	public class JobsBattleFieldTests
	{
		/// <summary>
		/// Inactive children are searched too, then filtered to the first one active in the
		/// hierarchy, so hidden instances never count. It returns null when none is showing, which
		/// is why callers poll it inside StepUntil.
		/// </summary>
		internal static T Popup<T>() where T : Component
		{
			return UIManager.Inst.popupUIRoot.GetComponentsInChildren<T>(true).FirstOrDefault(c => c.gameObject.activeInHierarchy);
		}

		// The PVP building, its activity screen (once it has settled), then the battle zone cell.
		static void OpenBattleZone(GameSession game)
		{
			// Each wait is limited to 5 s. The activity cell is tapped only once the scroll view
			// has its drag handler, which is the "settled" sign. Grid child 1 is the battle zone
			// cell.
			CampController.Instance.GetBuildingUnit(7).TriggerClick();
			game.StepUntil(() => UIBuildingFunction.Inst && UIBuildingFunction.Inst.gameObject.activeSelf, 5);
			UIBuildingFunction.Inst.ShowInfo();
			game.StepUntil(() => PVPPlayUI.Instance != null && PVPPlayUI.Instance.showing, 5);
			game.StepUntil(() => PVPPlayUI.Instance._scrollView.onDragStarted != null, 5);
			PVPPlayUI.Instance.OnActivityClick(PVPPlayUI.Instance.grid.GetChild(1).gameObject);
		}

		// A zone started before this login: the points of the sample's reset, laid out as saved.
		static void Started(JsonObject role)
		{
			// The reset reply's points are DeepCloned because a System.Text.Json node can have
			// only one parent. Pos is read as triples of index, x, y: 1→(1,0), 2→(0,1), 3→(2,1),
			// 4→(0,2), which AStartedZoneOpensTheMapWithItsSavedLayout checks.
			role["role"]["m_stBattleFieldData"] = new JsonObject
			{
				["m_nResetNum"] = 1,
				["m_szFightPointInfo"] = role["replies"]["CMD_BATTLE_FIELD_RESET"]["m_szFightPointInfo"].DeepClone(),
				["m_szFightPointPos"] = new JsonArray(1, 1, 0, 2, 0, 1, 3, 2, 1, 4, 0, 2),
			};
		}

		static BattleZoneLevel Point(int id)
		{
			// Matches the map object by name. Single throws if there is no match or more than one.
			return BattleFieldMapController.Instance.GetComponentsInChildren<BattleZoneLevel>().Single(l => l.name == "Point_" + id);
		}

		[Fact]
		public void ResetTheZoneAndTakeItsRewards()
		{
			using (var game = new GameSession())
			{
				game.Boot();
				OpenBattleZone(game);
				BattlefieldBattleUI start = null;
				// The assignment inside the condition keeps the popup found on the passing check.
				game.StepUntil(() => (start = Popup<BattlefieldBattleUI>()) != null, 5);
				JobsMercenaryTests.Shows("10", start._actionPointLabel);
				JobsMercenaryTests.Tap(start, "Start");
				game.StepUntil(() => BattleFieldMapUI.Inst != null && !SceneLoading.inst.isLoading, 10);
				// Starting the zone counts as one reset, and the first point opens as available.
				Assert.Equal(1, GameLayer.BattleFieldSystem.battleFieldData.resetNum);
				Assert.True(Point(1001)._available);
				JobsMercenaryTests.Shows("Outpost", Point(1001)._levelNameLabel);

				// After Point_1002 is tapped and its buff taken, the cell table holds one child,
				// and point data 2 reads flag 2.
				Point(1002).gameObject.SendMessage("OnClick");
				GainBuffUI buff = null;
				game.StepUntil(() => (buff = Popup<GainBuffUI>()) != null, 5);
				JobsMercenaryTests.Shows("Attack Up", buff._buff._buffNameLabel);
				JobsMercenaryTests.Shows("Attack is raised.", buff._buffDescLabel);
				buff._gainBtn.SendMessage("OnClick");
				game.StepUntil(() => BattleFieldMapUI.Inst.cellTable.transform.childCount == 1, 5);
				Assert.Equal(2, GameLayer.BattleFieldSystem.GetBattleFieldPointData(2).data.m_nFlag);

				Point(1003).gameObject.SendMessage("OnClick");
				GainRewardUI reward = null;
				game.StepUntil(() => (reward = Popup<GainRewardUI>()) != null, 5);
				JobsMercenaryTests.Tap(reward, "Gain");
				// The reward gets through once item 1 reaches 15.
				game.StepUntil(() => GameLayer.ItemSystem.GetItemObjNum(1) == 15, 5);
				// Tapping the box again only shows the reward tip, which lists one ItemCell.
				Point(1003).gameObject.SendMessage("OnClick");   // the box taken: a tip lists what it held
				Assert.True(UIManager.rewardTip.isVisible);
				Assert.Single(UIManager.rewardTip._grid.GetComponentsInChildren<ItemCell>());
				Assert.Empty(game.Exceptions);
			}
		}

		[Fact]
		public void FightAPoint()
		{
			// With the saved layout, the zone opens straight to the map and no start screen
			// appears.
			using (var game = new GameSession(Started))
			{
				game.Boot();
				OpenBattleZone(game);
				game.StepUntil(() => BattleFieldMapUI.Inst != null && !SceneLoading.inst.isLoading, 10);
				Point(1001).gameObject.SendMessage("OnClick");
				BattleFieldLevelInfoUI info = null;
				game.StepUntil(() => (info = Popup<BattleFieldLevelInfoUI>()) != null, 5);
				JobsMercenaryTests.Shows("1", info.levelLabel);
				Assert.True(info.monsterIconSprite.gameObject.activeInHierarchy && info.monsterIconSprite.enabled);
				info.OnBattle();
				JobsBattleTests.Lineup(game, 5);
				// Tapping Point_1001 leads to a fight against actors 201 and 202. Winning sets
				// point data 1 to flag 2, and after Back the point is no longer available.
				Assert.Equal(new[] { 201, 202 }, BattleController.Instance.EnemyTeam.Select(a => a.actorID));
				JobsBattleTests.Fight(game, () => Popup<BattleFieldResultUI>() != null);
				Assert.True(BattleController.Instance.EnemyTeam.All(a => a.IsDead));
				Assert.Equal(2, GameLayer.BattleFieldSystem.GetBattleFieldPointData(1).data.m_nFlag);
				var result = Popup<BattleFieldResultUI>();
				JobsBattleTests.Frames(game, () => result.widget.activeInHierarchy, 100);
				JobsMercenaryTests.Shows("x1", result._ticketLabel);
				JobsMercenaryTests.Tap(result.widget.transform, "Back");
				game.StepUntil(() => BattleFieldMapUI.Inst != null && !SceneLoading.inst.isLoading, 10);
				Assert.False(Point(1001)._available);
				Assert.Empty(game.Exceptions);
			}
		}

		[Fact]
		public void StartingNeedsTheActionPointCost()
		{
			using (var game = new GameSession(role =>
			{
				// 5 action points with one reset already used: the start is refused with the
				// action-point warning, and battleZoneStart stays false.
				role["attributes"]["PLAYERATT_ACTIONPOINT"] = 5;
				role["role"]["m_stBattleFieldData"] = new JsonObject { ["m_nResetNum"] = 1 };
			}))
			{
				game.Boot();
				OpenBattleZone(game);
				game.StepUntil(() => Popup<BattlefieldBattleUI>() != null, 5);
				// One of the day's resets is used: the screen shows the resets left of the day's maximum.
				JobsMercenaryTests.Shows("Resets a day: 1/2", Popup<BattlefieldBattleUI>()._activityTimesLabel);
				Popup<BattlefieldBattleUI>().OnBattleStart();
				UIConfirmBox box = UIManager.Inst.warningUIRoot.GetComponentInChildren<UIConfirmBox>();
				Assert.True(box.showing);
				Assert.Equal(Localization.Get("warning_actionpoint_notenough"), box.msgLabel.text);
				Assert.False(GameLayer.BattleFieldSystem.battleFieldData.battleZoneStart);
				Assert.Empty(game.Exceptions);
			}
		}

		[Fact]
		public void AStartedZoneOpensTheMapWithItsSavedLayout()
		{
			using (var game = new GameSession(Started))
			{
				game.Boot();
				OpenBattleZone(game);
				game.StepUntil(() => BattleFieldMapUI.Inst != null && !SceneLoading.inst.isLoading, 10);
				// A started zone skips the start screen completely.
				Assert.Null(Popup<BattlefieldBattleUI>());
				Assert.Equal(new Point(0, 1), GameLayer.BattleFieldSystem.GetBattleFieldPointData(2).point);
				Assert.Equal(new Point(2, 1), GameLayer.BattleFieldSystem.GetBattleFieldPointData(3).point);
				Assert.Equal(new Point(0, 2), GameLayer.BattleFieldSystem.GetBattleFieldPointData(4).point);
				// Point_1002 sits at x 0, so its grandparent in the map hierarchy is Column0.
				Assert.Equal("Column0", Point(1002).transform.parent.parent.name);
				Assert.Empty(game.Exceptions);
			}
		}

		[Fact]
		public void ResettingWithRewardsLeftWarnsThenBuysTheReset()
		{
			using (var game = new GameSession(Started))
			{
				game.Boot();
				OpenBattleZone(game);
				game.StepUntil(() => BattleFieldMapUI.Inst != null && !SceneLoading.inst.isLoading, 10);
				// Holds the old data object. The wait below compares references, so it ends only
				// when the buy replaces the whole object.
				var before = GameLayer.BattleFieldSystem.battleFieldData;
				JobsMercenaryTests.Tap(BattleFieldMapUI.Inst, "Refresh");
				ResetMentionUI mention = null;
				game.StepUntil(() => (mention = Popup<ResetMentionUI>()) != null, 5);
				JobsMercenaryTests.Tap(mention, "Sure");
				BoughtMentionUI buy = null;
				game.StepUntil(() => (buy = UIManager.Inst.frontUIRoot.GetComponentInChildren<BoughtMentionUI>()) != null && buy.showing, 5);
				buy.OnBuy();
				game.StepUntil(() => GameLayer.BattleFieldSystem.battleFieldData != before, 5);
				Assert.True(GameLayer.BattleFieldSystem.battleFieldData.battleZoneStart);
				Assert.Empty(game.Exceptions);
			}
		}

		[Fact]
		public void ADailyChangeFetchesTheChangedPoints()
		{
			using (var game = new GameSession(role =>
			{
				Started(role);
				// Only point 4 (array index 3) is changed, to flag 1, and that point alone goes
				// into the reply to the point-change request.
				var points = role["role"]["m_stBattleFieldData"]["m_szFightPointInfo"].DeepClone();
				points[3]["m_nFlag"] = 1;
				role["replies"]["CMD_BATTLE_FIELD_GET_POINT_CHG"] = new JsonObject { ["m_szFightPointInfo"] = new JsonArray(points[3].DeepClone()) };
			}))
			{
				game.Boot();
				Assert.Equal(0, GameLayer.BattleFieldSystem.GetBattleFieldPointData(4).data.m_nFlag);
				// The daily change push carries this flag. The client then asks for the changed
				// points, and the reply sets point 4's flag to 1.
				game.Server.Push(command.CMD_DAILY_CHANGE_INFO, p => ((CMD_DAILY_CHANGE_INFOSC)p).m_bChangeFlag = 1 << 16);
				game.StepUntil(() => GameLayer.BattleFieldSystem.GetBattleFieldPointData(4).data.m_nFlag == 1, 5);
				Assert.Empty(game.Exceptions);
			}
		}

		/// <summary>
		/// Only the index and parent index matter to the tree. Rewards and mercenaries are left as
		/// empty arrays.
		/// </summary>
		static BattleFieldPointData Node(int idx, int preIdx)
		{
			return new BattleFieldPointData(new BattleFieldFightPointData
			{
				m_nIdx = idx, m_nPreIdx = preIdx, m_nRewardItem = new RewardItem[0], m_listMersCast = new MercenarySyncData[0],
			});
		}

		[Fact]
		public void TheMapperPutsEachPointOnItsOwnCellBesideOrBelowItsParent()
		{
			var tree = new BattleFieldPointTree();
			// A parent index (9) that no node has makes Build return false and leaves the root
			// null.
			Assert.False(tree.Build(new[] { Node(1, 0), Node(2, 9) }));
			Assert.Null(tree.root);

			Assert.True(tree.Build(new[] { Node(1, 0), Node(2, 1), Node(3, 1), Node(4, 2), Node(5, 2), Node(6, 3), Node(7, 4) }));
			var mapper = new BattleFieldMapper.BattleFieldMapper();
			// The same tree is mapped 20 times, and every run must keep the same rules.
			for (int run = 0; run < 20; run++)
			{
				Assert.True(mapper.Map(tree));
				var nodes = tree.ToList();
				Assert.Equal(new Point(1, 0), tree.root.data.point);
				// No two points share a cell.
				Assert.Equal(nodes.Count, nodes.Select(n => n.data.point).Distinct().Count());
				foreach (var n in nodes.Where(n => n.parent != null))
				{
					Point p = n.data.point, q = n.parent.data.point;
					Assert.InRange(p.x, 0, 2);
					// Each child sits in column 0–2, either beside its parent on the same row (x ±
					// 1) or one row lower with x within 1.
					Assert.True(p.y == q.y && System.Math.Abs(p.x - q.x) == 1 || p.y == q.y + 1 && System.Math.Abs(p.x - q.x) <= 1);
				}
			}
		}
	}
}
