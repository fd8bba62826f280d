/*
 * xUnit tests that drive the corps screens through a GameSession. Each test builds a session,
 * optionally with a callback that edits the role's JSON (corpsName, corps data, canned replies).
 * It then reaches a screen by tapping named children or sending OnClick, and steps the game until
 * a condition holds. Confirm boxes are answered by their localization key, and each test ends by
 * asserting on CorpsSystem or RoleSystem state and on an empty game.Exceptions. The helpers chain:
 * OpenCorpsMap needs OpenCorpsScreen, and OpenBattlePoint expects the map to be open already.
 */
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// Corps (J57-J62), from the camp's guild button, against the server stand-in; the sample role leads the corps Testers.
	public class JobsCorpsTests
	{
		// Steps until the shared confirm box shows the text of key, then answers it.
		static void Answer(GameSession game, string key)
		{
			// The box is assigned inside the predicate, so once StepUntil returns it holds the
			// matched box. Split('{')[0] keeps only the text before the first placeholder, so a
			// message with formatted arguments still matches by prefix; "Join {0}?" compares just
			// "Join ". The wait also needs showing to be true and isAniOpened to be false.
			UIConfirmBox box = null;
			game.StepUntil(() => (box = UIManager.Inst.warningUIRoot.GetComponentInChildren<UIConfirmBox>()) != null && box.showing
				&& !box.isAniOpened && box.msgLabel.text.StartsWith(Localization.Get(key).Split('{')[0]), 5);
			// RequireReceiver makes Unity log an error when nothing on yesBtn handles OnClick, so
			// a button with no handler does not pass silently.
			box.yesBtn.SendMessage("OnClick", SendMessageOptions.RequireReceiver);
		}

		static void NoCorps(JsonObject role)
		{
			// An empty corpsName is the state in which ShowCorps opens the navigation popup
			// instead of the corps screen.
			role["corpsName"] = "";
		}

		// The role has no corps yet (or only applied to one); the server's corps data is the Wanderers', with the role at pos.
		static void Wanderers(JsonObject role, string corpsName, int pos)
		{
			// The corpsName given here ("" or "Wanderers") decides whether the role boots with
			// nothing or with a pending application. Either way, the returned corps data names
			// Wanderers.
			role["corpsName"] = corpsName;
			role["corps"]["m_bsCorpsBaseInfo"]["m_szCorpsName"] = "Wanderers";
			// This replaces the member list with exactly two entries: Wanda, and Tester with GUID
			// 10001 at the caller's pos. JoinAndQuit passes 2 and the withdraw test passes 1.
			role["corps"]["m_meCorpsMem"] = new JsonArray(
				new JsonObject { ["m_dwGUID"] = 20001, ["m_nRoleBaseId"] = 2, ["m_nRolePos"] = 4, ["m_szRoleName"] = "Wanda" },
				new JsonObject { ["m_dwGUID"] = 10001, ["m_nRoleBaseId"] = 1, ["m_nRolePos"] = pos, ["m_szRoleName"] = "Tester" });
		}

		// The guild button without a corps: navigation -> search (by keyword, if given) -> the first corps found, shown in the corps screen.
		static CorpsManageUI ViewFoundCorps(GameSession game, string keyword = null)
		{
			JobsMercenaryTests.Tap(OpenNavigation(game), "Search");
			SearchCropsUI search = null;
			// The wait needs at least one row in the table, because GetCell(0) below reads the
			// first row.
			game.StepUntil(() => (search = JobsBattleFieldTests.Popup<SearchCropsUI>()) != null && search._cellTable.transform.childCount > 0, 5);
			if (keyword != null)
			{
				// The current list reference is kept so that the wait below ends only when
				// CorpsSystem holds a different list object, which shows the keyword search reply
				// has arrived.
				var found = GameLayer.CorpsSystem.corpsSearchList;
				search.GetComponentInChildren<UIInput>().value = keyword;   // the keyword box on the screen
				JobsMercenaryTests.Tap(search, "Search");
				game.StepUntil(() => GameLayer.CorpsSystem.corpsSearchList != found, 5);
				JobsMercenaryTests.Shows("Wanderers", search._cellTable.GetCell(0).GetComponent<CorpsCell>()._corpsNameLabel);
			}
			// Without a keyword, the first row of the initial list is opened.
			search._cellTable.GetCell(0).gameObject.SendMessage("OnClick");
			CorpsManageUI manage = null;
			game.StepUntil(() => (manage = JobsBattleFieldTests.Popup<CorpsManageUI>()) != null, 5);
			return manage;
		}

		// The camp's guild button with the sample role, in its corps: the corps screen.
		static CorpsManageUI OpenCorpsScreen(GameSession game)
		{
			// The boot condition requires obtainCorps, so this helper suits only sessions whose
			// role is in a corps. ShowCorps then opens CorpsManageUI directly.
			game.Boot(() => GameSession.InCamp && GameLayer.CorpsSystem.obtainCorps);
			MainUI.Instance.ShowCorps();
			game.StepUntil(() => JobsBattleFieldTests.Popup<CorpsManageUI>() != null, 5);
			return JobsBattleFieldTests.Popup<CorpsManageUI>();
		}

		// The corps screen's battle button: the corps map.
		static void OpenCorpsMap(GameSession game)
		{
			JobsMercenaryTests.Tap(OpenCorpsScreen(game), "Manage/Battle");
			// The wait also covers scene loading, so it gets a limit of 10 rather than the 5 used
			// for popups.
			game.StepUntil(() => CorpsMapUI.Instance != null && !SceneLoading.inst.isLoading, 10);
		}

		// A tap on a point of the battle list, then its info popup.
		static CorpsBattleLevelInfo OpenBattlePoint(GameSession game, int id)
		{
			BattleLevelItem point = null;
			// FirstOrDefault yields null until an item with the matching LevelData.ID exists under
			// the battle panel, which keeps the step loop running.
			game.StepUntil(() => (point = CorpsMapController.Instance.battlePanel.GetComponentsInChildren<BattleLevelItem>().FirstOrDefault(i => i.LevelData.ID == id)) != null, 5);
			point.gameObject.SendMessage("OnClick");
			game.StepUntil(() => JobsBattleFieldTests.Popup<CorpsBattleLevelInfo>() != null, 5);
			return JobsBattleFieldTests.Popup<CorpsBattleLevelInfo>();
		}

		static CorpsNavigationUI OpenNavigation(GameSession game)
		{
			// Boot is given no condition here, unlike OpenCorpsScreen; with a corps-less role,
			// ShowCorps shows the navigation popup.
			game.Boot();
			MainUI.Instance.ShowCorps();
			game.StepUntil(() => JobsBattleFieldTests.Popup<CorpsNavigationUI>() != null, 5);
			return JobsBattleFieldTests.Popup<CorpsNavigationUI>();
		}

		[Fact]
		public void SearchAndRankList()
		{
			// As a non-member, the role reaches Wanderers by the keyword "Wand". The found corps
			// shows "1/50" members and an active apply button.
			using (var game = new GameSession(NoCorps))
			{
				CorpsManageUI manage = ViewFoundCorps(game, "Wand");
				JobsMercenaryTests.Shows("Wanderers", manage.baseUI._corpsNameLabel);
				JobsMercenaryTests.Shows("1/50", manage.baseUI._corpsMemberLabel);
				Assert.True(manage.memberUI.applyBtn.gameObject.activeSelf);
				Assert.Empty(game.Exceptions);
			}
			// The search and rank buttons are a member's: on the screen of the role's own corps.
			using (var game = new GameSession())
			{
				var manage = OpenCorpsScreen(game);
				JobsMercenaryTests.Tap(manage, "Manage/Search");
				game.StepUntil(() => manage.searchCorpsUI._cellTable.transform.childCount > 0, 5);
				Assert.True(manage.searchCorpsUI.gameObject.activeInHierarchy);
				// The search panel is closed before Rank is tapped, and the same manage screen is
				// then reused.
				manage.OnClose();
				JobsMercenaryTests.Tap(manage, "Manage/Rank");
				// The wait is for exactly two rank children; child 1 must be Wanderers at rank 2.
				game.StepUntil(() => manage.rankTable.transform.childCount == 2, 5);
				var rank = manage.rankTable.transform.GetChild(1).GetComponent<CorpsRankCell>();
				JobsMercenaryTests.Shows("Wanderers", rank.corpsNameLabel);
				JobsMercenaryTests.Shows("2", rank.rankLabel);
				Assert.Empty(game.Exceptions);
			}
			// The role's own corps ranked past the fifty shown comes after a divider.
			using (var game = new GameSession(role =>
			{
				// The first sort entry is moved to the end after padding to 50 with clones. Taking
				// one entry from a two-entry reply leaves 1, 49 clones make 50, and the moved
				// entry becomes the 51st. DeepClone is needed because a JsonNode can belong to
				// only one parent.
				var corps = role["replies"]["CMD_CORPS_SORT_LIST"]["m_meCorps"].AsArray();
				var mine = corps[0];
				corps.RemoveAt(0);
				while (corps.Count < 50)
					corps.Add(corps[0].DeepClone());
				corps.Add(mine);
			}))
			{
				var manage = OpenCorpsScreen(game);
				JobsMercenaryTests.Tap(manage, "Manage/Rank");
				// 52 children means 50 rows, the divider and the role's own corps, so index 51 is
				// the last cell.
				game.StepUntil(() => manage.rankTable.transform.childCount == 52, 5);
				var rank = manage.rankTable.GetChildList()[51].GetComponent<CorpsRankCell>();
				JobsMercenaryTests.Shows("Testers", rank.corpsNameLabel);
				Assert.Empty(game.Exceptions);
			}
		}

		[Fact]
		public void CreateCorps()
		{
			using (var game = new GameSession(NoCorps))
			{
				JobsMercenaryTests.Tap(OpenNavigation(game), "Create");
				CreateCorpsUI create = null;
				game.StepUntil(() => (create = JobsBattleFieldTests.Popup<CreateCorpsUI>()) != null, 5);
				// The cost label shows 500, the figure CreatingNeedsANameAndEnoughCrystals
				// undercuts with 100 crystals.
				JobsMercenaryTests.Shows("500", create._createCostLabel);
				create._corpsNameLabel.value = "Testers";
				create._corpsDescLabel.value = "A corps of testers";
				JobsMercenaryTests.Tap(create, "OK");
				// Two boxes come in order: the confirmation, then the success message.
				Answer(game, "corps_createconfirm_desc");
				Answer(game, "corps_createsuccess_desc");
				// The wait needs both the corps screen and the updated corpsName, since either can
				// appear first.
				game.StepUntil(() => JobsBattleFieldTests.Popup<CorpsManageUI>() != null && GameLayer.RoleSystem.corpsName == "Testers", 5);
				Assert.True(GameLayer.CorpsSystem.obtainCorps);
				Assert.Equal(4, GameLayer.CorpsSystem.corpsPost);
				Assert.Empty(game.Exceptions);
			}
		}

		[Fact]
		public void EditCorps()
		{
			using (var game = new GameSession())
			{
				var manage = OpenCorpsScreen(game);
				JobsMercenaryTests.Tap(manage, "Manage/Member");
				// The edit button is reached through the member tab.
				manage.memberUI.editBtn.SendMessage("OnClick");
				CreateCorpsUI edit = null;
				game.StepUntil(() => (edit = JobsBattleFieldTests.Popup<CreateCorpsUI>()) != null, 5);
				Assert.Equal("A corps of testers", edit._corpsDescLabel.value);
				edit._corpsDescLabel.value = "Testers test";
				// The join rule's arrows: the score rule, then its second threshold.
				JobsMercenaryTests.Tap(edit, "Type/Right");
				JobsMercenaryTests.Tap(edit, "Condition/Right");
				// After one Right on the type and one Right on the condition, the condition label
				// reads 500.
				JobsMercenaryTests.Shows("500", edit._conLabel);
				// The icon button's picker: the third icon, kept by its OK.
				JobsMercenaryTests.Tap(edit, "Icon");
				Assert.True(edit.iconSettingUI.showing);
				// Child index 2 is the third icon; the checks that follow tie it to sprite name
				// "2" and to m_uCorpsIconID 2.
				edit.iconSettingUI.grid.transform.GetChild(2).gameObject.SendMessage("OnClick", SendMessageOptions.RequireReceiver);
				JobsMercenaryTests.Tap(edit, "IconSetting/OK");
				Assert.Equal("2", edit._iconSprite.spriteName);
				JobsMercenaryTests.Tap(edit, "OK");
				Answer(game, "corps_modifysuccess_desc");
				// After the success box, the edited values are read back from currentCorps; the
				// description field goes through the helper's ConvertToString before comparing.
				var baseData = GameLayer.CorpsSystem.currentCorps.corpsBaseData;
				Assert.Equal("Testers test", Assets.Core.Helper.DRAVEVANHelper.ConvertToString(baseData.m_szCorpsDes));
				Assert.Equal((int)CProto.CONSTANT.Version, baseData.m_nJoinCond);
				Assert.Equal(1, baseData.m_nJoinLimit);
				Assert.Equal(2u, baseData.m_uCorpsIconID);
				Assert.Empty(game.Exceptions);
			}
		}

		[Fact]
		public void JoinAndQuit()
		{
			using (var game = new GameSession(role => Wanderers(role, "", 2)))
			{
				game.Boot();
				CorpsManageUI manage = ViewFoundCorps(game);
				// A single success box follows the apply, after which obtainCorps and corpsName
				// reflect Wanderers.
				manage.memberUI.applyBtn.button.gameObject.SendMessage("OnClick");
				Answer(game, "corps_joinsuccess_desc");
				game.StepUntil(() => JobsBattleFieldTests.Popup<CorpsManageUI>() != null, 5);
				Assert.True(GameLayer.CorpsSystem.obtainCorps);
				Assert.Equal("Wanderers", GameLayer.RoleSystem.corpsName);

				// The popup is looked up again rather than reusing manage from before the join.
				JobsMercenaryTests.Tap(JobsBattleFieldTests.Popup<CorpsManageUI>(), "Manage/Member");
				JobsBattleFieldTests.Popup<CorpsManageUI>().memberUI.quitBtn.SendMessage("OnClick");
				// Quitting asks for confirmation, then reports success. The result is the
				// navigation popup, a null currentCorps and an empty corpsName.
				Answer(game, "corps_quitCorps_desc");
				Answer(game, "corps_quitsuccess_desc");
				game.StepUntil(() => JobsBattleFieldTests.Popup<CorpsNavigationUI>() != null, 5);
				Assert.Null(GameLayer.CorpsSystem.currentCorps);
				Assert.Equal("", GameLayer.RoleSystem.corpsName);
				Assert.Empty(game.Exceptions);
			}
		}

		[Fact]
		public void WithdrawnApplicationIsNotReportedAsRejected()
		{
			using (var game = new GameSession(role => Wanderers(role, "Wanderers", 1)))
			{
				// With corpsName already "Wanderers", boot waits for belongCorps, and the found
				// corps screen offers cancelJoinBtn instead of apply.
				game.Boot(() => GameSession.InCamp && GameLayer.CorpsSystem.belongCorps);
				CorpsManageUI manage = ViewFoundCorps(game);
				Assert.True(manage.memberUI.cancelJoinBtn.activeSelf);
				bool rejected = false;
				// The handler is attached before cancelling so that a reject event raised by the
				// withdrawal would set the flag.
				GameLayer.CorpsSystem.corpsJoinRejectEvent += () => rejected = true;
				manage.memberUI.cancelJoinBtn.SendMessage("OnClick");
				// The apply button reappearing marks the end of the withdrawal.
				game.StepUntil(() => manage.memberUI.applyBtn.gameObject.activeSelf, 5);
				Assert.False(GameLayer.CorpsSystem.belongCorps);
				Assert.False(rejected);
				Assert.Empty(game.Exceptions);
			}
		}

		[Fact]
		public void PromoteAMember()
		{
			using (var game = new GameSession(role =>
			{
				// The member list is cloned, because a node cannot gain a second parent. Its
				// second entry is set to post 3 and served as the CMD_CORPS_MEMBERS_GET reply that
				// follows the promotion.
				var members = role["corps"]["m_meCorpsMem"].DeepClone();
				members[1]["m_nRolePos"] = 3;
				role["replies"]["CMD_CORPS_MEMBERS_GET"] = new JsonObject { ["m_meCorpsMem"] = members };
			}))
			{
				CorpsManageUI manage = OpenCorpsScreen(game);
				JobsMercenaryTests.Tap(manage, "Manage/Member");
				// The cell is found again on each call, and Single throws unless exactly one cell
				// holds GUID 10002.
				CorpsMemberCell Ann() => manage.memberUI._cellTable.GetComponentsInChildren<CorpsMemberCell>().Single(c => c._data.m_dwGUID == 10002);
				JobsMercenaryTests.Shows("Ann", Ann()._roleNameLabel);
				Ann().gameObject.SendMessage("OnClick");
				Assert.True(manage.memberUI.memTip.gameObject.activeSelf);
				JobsMercenaryTests.Shows("Make deputy", manage.memberUI.memTip._recommandLabel);
				// After the label check, RecommandDeputy is called directly.
				manage.memberUI.memTip.RecommandDeputy();
				Answer(game, "warning_guild_promote_deputy");
				game.StepUntil(() => Ann()._data.m_nRolePos == 3, 5);
				Assert.Equal("post_deputy", Ann().postSprite.spriteName);
				// The tab turns the list to the corps history.
				JobsMercenaryTests.Tap(manage, "Member/Tab");
				JobsMercenaryTests.Shows("Members", manage.memberUI.infoLabel);
				JobsMercenaryTests.Shows("1", manage.memberUI.hisTotalPushLabel);
				Assert.Empty(game.Exceptions);
			}
		}

		[Fact]
		public void OpenABattleArea()
		{
			// Both area-opening tests set m_nEndTIme to 0.
			using (var game = new GameSession(role => role["corps"]["m_foFightInfo"]["m_nEndTIme"] = 0))
			{
				OpenCorpsMap(game);
				JobsMercenaryTests.Shows("50", CorpsMapUI.Instance.corpsResLabel);
				// Tapping the resource label shows the ticket tip, and the battle panel stays
				// hidden.
				CorpsMapUI.Instance.corpsResLabel.gameObject.SendMessage("OnClick");
				Assert.Equal(Localization.Get("corps_ticket_tip"), CorpsBattleTip.Instance._contentLabel.text);
				Assert.True(CorpsBattleTip.Instance.isVisible);
				Assert.False(CorpsMapController.Instance.battlePanel.showing);
				bool opened = false, refreshed = false;
				GameLayer.CorpsSystem.corpsBattleOpenEvent += () => opened = true;
				// refreshed becomes true only if corpsAllChangeEvent fires after
				// corpsBattleOpenEvent, so the wait below checks that order.
				GameLayer.CorpsSystem.corpsAllChangeEvent += () => refreshed = opened;
				// The first child of mapAreaRoot is the area tapped.
				CorpsMapController.Instance.mapAreaRoot.transform.GetChild(0).gameObject.SendMessage("OnClick");
				Answer(game, "corps_areaopen_desc");
				Answer(game, "corpsbattleopensuccess_desc");
				game.StepUntil(() => refreshed, 5);
				Assert.Empty(game.Exceptions);
			}
		}

		[Fact]
		public void FightABattlePoint()
		{
			using (var game = new GameSession())
			{
				OpenCorpsMap(game);
				// challengeAvailable is true before the fight and is checked to be false after the
				// return to the map.
				Assert.True(GameLayer.CorpsSystem.challengeAvailable);
				JobsMercenaryTests.Shows("10/140", CorpsMapUI.Instance.corpsScoreLabel);
				JobsMercenaryTests.Tap(CorpsMapUI.Instance, "BattleInfo/Time");
				Assert.Equal(Localization.Get("corps_time_tip"), CorpsBattleTip.Instance._contentLabel.text);
				var point = OpenBattlePoint(game, 101);
				JobsMercenaryTests.Shows("Bandit", point._nameLabel);
				var item = CorpsMapController.Instance.battlePanel.GetComponentsInChildren<BattleLevelItem>().Single(i => i.LevelData.ID == 101);
				JobsMercenaryTests.Shows("North Gate", item._levelNameLabel);
				point._battleBtn.button.gameObject.SendMessage("OnClick");
				// Lineup is given 3; the enemy team must be actors 201 and 202.
				JobsBattleTests.Lineup(game, 3);
				Assert.Equal(new[] { 201, 202 }, BattleController.Instance.EnemyTeam.Select(a => a.actorID));
				JobsBattleTests.Fight(game, () => JobsBattleFieldTests.Popup<CorpsBattleResultUI>() != null);
				// The final report carries the enemies' HP as the fight left it.
				Assert.All(GameLayer.CorpsSystem.curBattlePointData.m_szEnemyInfo, e => Assert.True(e.m_nEnemyHP <= 0));
				JobsBattleFieldTests.Popup<CorpsBattleResultUI>().OnClose();
				// Closing the result popup loads the corps map again, so the wait also covers
				// scene loading.
				game.StepUntil(() => CorpsMapUI.Instance != null && !SceneLoading.inst.isLoading, 10);
				Assert.False(GameLayer.CorpsSystem.challengeAvailable);
				Assert.Empty(game.Exceptions);
			}
		}

		[Fact]
		public void WatchABattleReplay()
		{
			using (var game = new GameSession())
			{
				OpenCorpsMap(game);
				CorpsBattleRecordCell record = null;
				// The first record cell under the battle info table is awaited.
				game.StepUntil(() => (record = CorpsMapUI.Instance.corpsBattleInfo.cellTable.GetComponentInChildren<CorpsBattleRecordCell>()) != null, 5);
				// A tap on the record shows the challenger's last attack.
				record.gameObject.SendMessage("OnClick");
				// The last-attack panel sits under frontUIRoot and shows Ann at level 8.
				var last = UIManager.Inst.frontUIRoot.GetComponentInChildren<CurBattleRecord>();
				JobsMercenaryTests.Shows("Ann", last.roleNameLabel);
				JobsMercenaryTests.Shows("8", last.levelLabel);
				JobsMercenaryTests.Shows("Ann attacked North Gate", record.corpsAttackLabel);
				JobsMercenaryTests.Tap(record, "Replay");
				// Replay loads the battle scene. The context marks it as a replay under Ann's
				// name, and the quit button returns to the map.
				game.StepUntil(() => BattleUI.Instance && !SceneLoading.inst.isLoading, 10);
				Assert.True(BattleController.Instance.context.replay);
				Assert.Equal("Ann", BattleController.Instance.context.roleName);
				JobsBattleTests.Frames(game, () => JobsBattleFieldTests.Popup<BattleReplayResultUI>() != null);
				JobsBattleFieldTests.Popup<BattleReplayResultUI>().OnQuitClick();
				game.StepUntil(() => CorpsMapUI.Instance != null && !SceneLoading.inst.isLoading, 10);
				Assert.Empty(game.Exceptions);
			}
		}

		[Fact]
		public void CreatingNeedsANameAndEnoughCrystals()
		{
			// The role has no corps and 100 crystals (PLAYERATT_TOKENCOIN), against the 500 cost
			// shown in CreateCorps.
			using (var game = new GameSession(role => { NoCorps(role); role["attributes"]["PLAYERATT_TOKENCOIN"] = 100; }))
			{
				JobsMercenaryTests.Tap(OpenNavigation(game), "Create");
				CreateCorpsUI create = null;
				game.StepUntil(() => (create = JobsBattleFieldTests.Popup<CreateCorpsUI>()) != null, 5);
				create._corpsDescLabel.value = "A corps of testers";
				JobsMercenaryTests.Tap(create, "OK");
				// The missing-name message is compared as literal text, then the same box is
				// answered through its key.
				Assert.Equal("Enter a name for the corps.", UIManager.Inst.warningUIRoot.GetComponentInChildren<UIConfirmBox>().msgLabel.text);
				Answer(game, "corps_namenull_desc");
				create._corpsNameLabel.value = "Testers";
				JobsMercenaryTests.Tap(create, "OK");
				Answer(game, "corps_createconfirm_desc");
				// With the name given, the confirmation is followed by the not-enough-crystals
				// box, and no corps is created.
				Answer(game, "warning_crystal_notenough");
				Assert.Null(GameLayer.CorpsSystem.currentCorps);
				Assert.Empty(game.Exceptions);
			}
		}

		[Fact]
		public void TheLeaderCannotQuit()
		{
			using (var game = new GameSession())
			{
				var manage = OpenCorpsScreen(game);
				JobsMercenaryTests.Tap(manage, "Manage/Member");
				manage.memberUI.quitBtn.SendMessage("OnClick");
				// The session role leads Testers, so quitting gives only the captain box, and
				// obtainCorps stays true.
				Answer(game, "corps_captainQuit_desc");
				Assert.True(GameLayer.CorpsSystem.obtainCorps);
				Assert.Empty(game.Exceptions);
			}
		}

		[Fact]
		public void AnAreaNeedsEnoughTicketsToOpen()
		{
			using (var game = new GameSession(role =>
			{
				role["corps"]["m_foFightInfo"]["m_nEndTIme"] = 0;
				// Tickets drop to 5, from the 50 the map shows in OpenABattleArea.
				role["corps"]["m_bsAssetsInfo"]["m_uCorpsTickers"] = 5;
			}))
			{
				OpenCorpsMap(game);
				bool opened = false;
				GameLayer.CorpsSystem.corpsBattleOpenEvent += () => opened = true;
				CorpsMapController.Instance.mapAreaRoot.transform.GetChild(0).gameObject.SendMessage("OnClick");
				Answer(game, "corps_areaopen_desc");
				Answer(game, "corps_ticketnotenough_desc");
				// After the not-enough-tickets box, corpsBattleOpenEvent has not fired.
				Assert.False(opened);
				Assert.Empty(game.Exceptions);
			}
		}

		[Fact]
		public void AMemberWhoFoughtThisRoundCannotChallengeAgain()
		{
			// The first fight-history entry's challenger gets GUID 10001, the GUID the tests give
			// Tester.
			using (var game = new GameSession(role => role["corps"]["m_szFightHis"][0]["m_szChallenger"]["m_nGUID"] = 10001))
			{
				OpenCorpsMap(game);
				Assert.False(GameLayer.CorpsSystem.challengeAvailable);
				// OnBattle is called directly; after the used-up box, curBattlePointId stays 0.
				OpenBattlePoint(game, 101).OnBattle();
				Answer(game, "corps_batteuseout_desc");
				Assert.Equal(0, GameLayer.CorpsSystem.curBattlePointId);
				Assert.Empty(game.Exceptions);
			}
		}
	}
}
