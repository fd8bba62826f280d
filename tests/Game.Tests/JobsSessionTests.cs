/*
 * Drives the game from its boot or camp scene inside a GameSession and checks login, reconnection,
 * role pushes and the settings and account screens. Each test taps UI controls or has the server
 * push commands, then steps frames with StepUntil until the expected UI or role state appears.
 * Helpers find the visible confirm box or text tip, wait for a popup of a given type, read private
 * fields by reflection and walk the settings popups to the account screen. Most tests first edit
 * the role JSON the session serves, then call Boot. A completed relogin shows up as
 * GameLayer.NetCmdSystem being replaced by a new instance while the camp is shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text.Json.Nodes;
using Assets.Core.Helper;
using CProto;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// Session, login and account jobs (J1-J12), from the boot scene against the server stand-in.
	public class JobsSessionTests
	{
		/// <summary>
		/// Finds the confirm box by its child name under the warning root and returns it only while
		/// it is showing, so callers can poll it in StepUntil; a missing UIManager, missing child
		/// or hidden box all give null.
		/// </summary>
		static UIConfirmBox ShownBox()
		{
			Transform t = UIManager.Inst ? UIManager.Inst.warningUIRoot.transform.Find("UIConfirmBox") : null;
			UIConfirmBox box = t ? t.GetComponent<UIConfirmBox>() : null;
			return box && box.showing ? box : null;
		}

		static void Yes()
		{
			// Expects a box to be showing: with none, ShownBox() returns null and this line throws
			// a NullReferenceException.
			JobsMercenaryTests.Tap(ShownBox().yesBtn.transform);
		}

		static object Field(object target, string name)
		{
			// Reads a non-public instance field by name on the object's runtime type; a wrong name
			// makes GetField return null, so GetValue throws.
			return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
		}

		static UITextTip ShownTip()
		{
			// Takes the first UITextTip under the tip root and gives null when there is none or it
			// is not visible.
			UITextTip tip = UIManager.Inst.tipRoot.GetComponentInChildren<UITextTip>();
			return tip && tip.isVisible ? tip : null;
		}

		static T Popup<T>(GameSession game) where T : UIBoxBase
		{
			T ui = null;
			// The assignment inside the condition keeps the popup that matched, so the popup that
			// ends the wait is the one returned; the wait lasts until the current popup is a T
			// that is showing.
			game.StepUntil(() => (ui = UIManager.currentPopupUI as T) && ui.showing);
			return ui;
		}

		// PlayerSetting -> RoleAccountUI -> BindSwitchAccount, to bind or unbind (bind) or to switch accounts.
		static BindSwitchAccount OpenAccounts(GameSession game, bool bind)
		{
			JobsMercenaryTests.Tap(PlayerInfo.Inst, "Setting");
			JobsMercenaryTests.Tap(Popup<PlayerSetting>(game), "Account");
			JobsMercenaryTests.Tap(Popup<RoleAccountUI>(game), bind ? "BindOrRelease" : "Switch");
			return Popup<BindSwitchAccount>(game);
		}

		static void Click(Transform cells, int index)
		{
			// Clicks the child at the given index through SendMessage; an index past the last
			// child throws from GetChild.
			cells.GetChild(index).gameObject.SendMessage("OnClick");
		}

		static void Relogin(GameSession game, Action confirm)
		{
			// The old network system is captured before confirming, because a relogin builds a new
			// one; waiting for both a new instance and the camp ensures the login finished and did
			// not merely start.
			var before = GameLayer.NetCmdSystem;
			confirm();
			game.StepUntil(() => GameLayer.NetCmdSystem != before && GameSession.InCamp);
		}

		[Theory]
		[InlineData("2.0.0.0", 1, "warning_game_version_old")]
		[InlineData("1.0.0.0", 0, "Closed for maintenance")]
		public void J1_TheDoorgodCheckStopsAnOldVersionOrAClosedGame(string listed, int gameOpen, string shown)
		{
			// The listed version and the open flag are spliced into the doorgod JSON the session
			// serves during boot.
			using (var game = new GameSession(role => role["doorgod"] = JsonNode.Parse(
				"{ \"pkgverlist\": [ [ \"1.0.0.0\", 0 ], [ \"" + listed + "\", 1 ] ], \"updateurl\": \"http://127.0.0.1/update\", \"gameopen\": " + gameOpen
				+ ", \"message\": \"Closed for maintenance\", \"cdnurl\": \"http://127.0.0.1/cdn/\" }")))
			{
				// Kept to assert at the end that no new network system was built, showing the
				// check halted boot before any login.
				var stale = GameLayer.NetCmdSystem;
				var opened = new List<string>();
				// Records every URL the game logs as opened; Substring(8) drops the eight
				// characters of "OpenURL ".
				Application.RegisterLogCallback((text, stack, type) => { if (text.StartsWith("OpenURL ")) opened.Add(text.Substring(8)); });
				Application.LoadLevel("BootScene");
				game.StepUntil(() => ShownBox() != null);

				UIConfirmBox box = ShownBox();
				Assert.Equal(Localization.Get(shown), box.msgLabel.text);
				// The hidden No button leaves the box with one choice.
				Assert.False(box.noBtn.activeSelf);
				JobsMercenaryTests.Tap(box.yesBtn.transform);
				// A closed game shows the box again once PreloadScene is loaded; an open game
				// instead waits for the update URL to be opened.
				game.StepUntil(() => gameOpen == 0 ? ShownBox() != null && Application.loadedLevelName == "PreloadScene" : opened.Count > 0);
				// Unregistered here so later logs are not added to this list.
				Application.RegisterLogCallback(null);
				if (gameOpen == 1)
				{
					Assert.Equal("http://127.0.0.1/update", opened[0]);
					// Opening the update link does not close the warning.
					Assert.True(box.showing);
				}
				Assert.Same(stale, GameLayer.NetCmdSystem);
			}
		}

		[Fact]
		public void J2_J3_TheManualLoginPanelLogsInWithANumericAccountIdOnlyAndTheRoleSyncFollows()
		{
			using (var game = new GameSession())
			{
				Application.LoadLevel("BootScene");
				game.StepUntil(() => ResourceMgr.Instance != null);
				// Switched on by reflection once ResourceMgr exists but before LoginUI appears, so
				// the manual login panel is shown.
				typeof(LocalGameCfg).GetProperty("loginManually").SetValue(ResourceMgr.Instance.localGameCfg, true);
				LoginUI login = null;
				game.StepUntil(() => (login = UIManager.Inst.fullScreenUIRoot.GetComponentInChildren<LoginUI>()) && login._loginPanel.activeSelf);
				JobsMercenaryTests.Tap(login._loginPanel.transform, "Facebook");
				// Third-party sign-in fails in this session; the test waits for that failure
				// prompt before using the account field.
				game.StepUntil(() => ShownBox()?.msgLabel.text == "Signing in with Facebook failed. Try again?");

				// Cleared so the next assert shows that a non-numeric account id sets nothing.
				LoginManager.LoginID = null;
				login._accountInput.value = "tester";
				JobsMercenaryTests.Tap(login._loginPanel.transform, "Submit");
				Assert.Null(LoginManager.LoginID);
				login._accountInput.value = "4711";
				JobsMercenaryTests.Tap(login._loginPanel.transform, "Submit");
				// Waits for the camp and for ladder data with five remaining, so the role sync has
				// arrived before its values are read.
				game.StepUntil(() => GameSession.InCamp && GameLayer.LadderBattleSystem.ladderBattle?.leftNum == 5);
				Assert.Equal("4711", LoginManager.LoginID);
				// The numeric id is also saved as an int in PlayerPrefs under accountId.
				Assert.Equal(4711, PlayerPrefs.GetInt("accountId"));
				Assert.Equal("Tester", GameLayer.RoleSystem.roleName);
			}
		}

		[Fact]
		public void J5_ARequestWithNoAnswerReconnectsTwiceThenAsksToRetry()
		{
			using (var game = new GameSession())
			{
				game.Boot();
				// A listener on the gate port accepts connections but never answers, so requests
				// go unanswered.
				game.Server.Stop();
				var silentGate = new TcpListener(IPAddress.Loopback, game.Server.GatePort);
				silentGate.Start();
				var connects = new List<TcpClient>();
				// Waits until the client sees the disconnect, so the request below starts from a
				// closed connection.
				game.StepUntil(() => !GameLayer.NetCmdSystem.IsConnected());

				GameLayer.RoleSystem.RequestRoleInfo();
				// Accepts every pending connection each frame to count the client's attempts,
				// stopping when the retry box shows or after 1000 frames.
				JobsBattleTests.Frames(game, () =>
				{
					while (silentGate.Pending())
						connects.Add(silentGate.AcceptTcpClient());
					return ShownBox() != null;
				}, 1000);
				// Three connections reach the silent gate before the retry prompt shows.
				Assert.Equal(3, connects.Count);
				Assert.Equal(Localization.Get("retry_connect_confirm"), ShownBox().msgLabel.text);

				// The listener and accepted clients are closed to free the gate port before the
				// real server restarts.
				silentGate.Stop();
				connects.ForEach(c => c.Close());
				game.RestartServer();
				// Confirming the retry box reconnects, now to the restarted server.
				Yes();
				game.StepUntil(() => GameLayer.NetCmdSystem.IsConnected());
			}
		}

		[Fact]
		public void J5_AnIdleConnectionLogsInAgainAtOnceWhenBackFromTheBackgroundElseAfterTheOfflineBox()
		{
			using (var game = new GameSession())
			{
				game.Boot();
				// Runs twice on one session: first as if the app just regained focus, then as if
				// focus was lost ten seconds ago.
				foreach (bool justBack in new[] { true, false })
				{
					var idle = GameLayer.NetCmdSystem;
					// The game connection sits two private fields deep, inside the connection
					// manager of the network system.
					object connection = Field(Field(idle, "_connectMgr"), "_gameConnect");
					// Moving the last traffic 600 seconds back makes the connection count as idle.
					connection.GetType().GetField("_lastTraffic", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(connection, DateTime.UtcNow.AddSeconds(-600));
					// Regaining focus relogs at once; otherwise loseFocusTime is set ten seconds
					// before now and the offline box comes first.
					if (justBack)
						Engine.ApplicationFocus(true);
					else
						typeof(BootScript).GetField("loseFocusTime", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(BootScript.Instance, Time.realtimeSinceStartup - 10);
					// Waits for either outcome: a box, or a new network system from an immediate
					// relogin.
					game.StepUntil(() => ShownBox() != null || GameLayer.NetCmdSystem != idle);
					Assert.Equal(justBack, ShownBox() == null);
					if (!justBack)
					{
						Assert.Equal(Localization.Get("notify_offline"), ShownBox().msgLabel.text);
						Yes();
					}
					// Each pass ends on a fresh network system, which the next pass takes as its
					// idle one.
					game.StepUntil(() => GameLayer.NetCmdSystem != idle && GameSession.InCamp);
				}
			}
		}

		[Fact]
		public void J5_KickedOffByAnotherLoginTheGameShowsWhyAndQuits()
		{
			using (var game = new GameSession())
			{
				game.Boot();
				// The kick push needs no body; confirming the box that follows makes the game
				// quit.
				game.Server.Push(command.CMD_KICK_OFF_BY_ANOTHER);
				game.StepUntil(() => ShownBox() != null);
				Assert.Equal(Localization.Get("warning_relogin_kickout"), ShownBox().msgLabel.text);
				Yes();
				game.StepUntil(() => Engine.hasQuit);
			}
		}

		/// <summary>The server pushes a change of the sample role's attributes (object 10001).</summary>
		internal static void PushRoleAttrs(GameSession game, params PROPERTY[] attrs)
		{
			// The array length field is set beside the array, and the cast to short bounds it at
			// 32767 attributes.
			game.Server.Push(command.CMD_ATT_CHANGE, p =>
			{
				var change = (CMD_ATT_CHANGESC)p;
				change.m_dwObjectID = 10001;
				change.m_byObjectType = 1;
				change.m_stAttr = attrs;
				change.m_stAttr_arraylen = (short)attrs.Length;
			});
		}

		[Fact]
		public void J6_PushesRaiseTheLeadershipAndChangeTheBagTheDailyCountsAndTheQuests()
		{
			using (var game = new GameSession(role =>
			{
				// The served role starts with 3 in daily slot 0 and one quest entry removed, so
				// the pushes below have something to change.
				role["role"]["m_dailyLimitList"] = JsonNode.Parse("[ 3, 0, 0, 0, 0, 0, 0 ]");
				role["quests"]["m_stQuestData"].AsArray().RemoveAt(1);
			}))
			{
				game.Boot();
				// Leadership rising to 11 from the served 10 opens the level-up UI showing both
				// values.
				PushRoleAttrs(game, new PROPERTY { m_bPropType = (byte)CONSTANT.PLAYERATT_LEADERSHIP, m_dwPropValue = 11 },
					new PROPERTY { m_bPropType = (byte)CONSTANT.PLAYERATT_COIN, m_dwPropValue = 99000 });
				game.StepUntil(() => RoleLevelUPUI.Instance != null);
				Assert.Equal("10", RoleLevelUPUI.Instance._leadershipPreviousLabel.text);
				Assert.Equal("11", RoleLevelUPUI.Instance._leadershipAfterLabel.text);
				Assert.Equal("99000", PlayerInfo.Inst.coinLabel.text);

				// A count of 0 at position 0 empties that slot; position 1 gets item 2 with a
				// count of 7.
				game.Server.Push(command.CMD_ITEM_CHANGE, p => ((CMD_ITEM_CHANGESC)p).m_ItemChange = new ItemsPkg
				{
					m_stItemList = new[] { new Item { m_nItemId = 1, m_nNum = 0, m_nPos = 0 }, new Item { m_nItemId = 2, m_nNum = 7, m_nPos = 1 } },
					m_stItemList_arraylen = 2,
				});
				// The change flag is a bit mask with only the CHANGE_BUY_NUM bit set; the asserts
				// below expect daily slot 0 to drop from 3 to 0.
				game.Server.Push(command.CMD_DAILY_CHANGE_INFO, p => ((CMD_DAILY_CHANGE_INFOSC)p).m_bChangeFlag = 1 << (int)CHANGE_TYPE.CHANGE_BUY_NUM);
				game.Server.Push(command.CMD_QUEST_CHANGE, p =>
				{
					var quests = (CMD_QUEST_CHANGESC)p;
					quests.m_stQuestOverList = new[] { 7 };
					quests.m_stQuestOverList_arraylen = 1;
					quests.m_stQuestData = new[] { new QuestCliInfo { m_nId = 2, m_nStat = 2, m_nRecord = 1 } };
					quests.m_stQuestData_arraylen = 1;
				});
				// Waits on quest 7 becoming complete, then checks the effects of the other pushes.
				game.StepUntil(() => GameLayer.QuestSystem.GetQuestStat(7) == (int)EQuestStat.Complate);
				// The quest the change adds is current at once, and counted as done.
				Assert.True(GameLayer.QuestSystem.GetQuestByAttr(0).ContainsKey(2));
				Assert.Equal(1, GameLayer.QuestSystem.CommonQuestOver);
				Assert.Null(GameLayer.ItemSystem.GetItemObjByPos(0));
				Assert.Equal(7, GameLayer.ItemSystem.GetItemObjByPos(1).itemNum);
				Assert.Equal(0, GameLayer.RoleSystem.dailyLimitList[0]);
			}
		}

		/// <summary>
		/// Result 0 accepts the name; results 1 and 2 show their own refusal tips.
		/// </summary>
		[Theory]
		[InlineData(0, null)]
		[InlineData(1, "setname_fail01")]
		[InlineData(2, "setname_fail02")]
		public void J7_ARoleWithoutANameIsAskedForOneAndTheServerAcceptsOrRefusesIt(int result, string refusal)
		{
			using (var game = new GameSession(role =>
			{
				// An empty role name makes the set-name popup appear after boot, and the reply to
				// the set-name command carries the chosen result.
				role["name"] = "";
				role["replies"]["CMD_SET_ROLE_NAME"] = new JsonObject { ["m_result"] = result };
			}))
			{
				game.Boot();
				SetNameUIController ui = Popup<SetNameUIController>(game);
				JobsMercenaryTests.Tap(ui, "Submit");
				// An empty name is refused at once with a tip, with no frames stepped and no
				// server round trip.
				Assert.Equal(Localization.Get("setname_fail"), ShownTip().textLabel.text);

				JobsMercenaryTests.Tap(ui, "Random");
				// The random name comes from the session's data as Wanderer.
				game.StepUntil(() => ui.nameInput.value == "Wanderer");
				JobsMercenaryTests.Tap(ui, "Submit");
				if (refusal == null)
				{
					game.StepUntil(() => GameLayer.RoleSystem.roleName == "Wanderer" && !ui.showing);
				}
				else
				{
					game.StepUntil(() => ShownTip()?.textLabel.text == Localization.Get(refusal));
					// A refused name leaves the role name empty.
					Assert.Equal("", GameLayer.RoleSystem.roleName);
				}
			}
		}

		[Fact]
		public void J8_ThePlayerPicksAnotherIconAndTheServerPushesTheNewOne()
		{
			// After the reply to CMD_SET_BASE_ID, the session pushes an attribute change of type 1
			// with value 3, which the test later reads as baseID 3.
			using (var game = new GameSession(role => role["after"]["CMD_SET_BASE_ID"] = JsonNode.Parse("[ { \"cmd\": \"CMD_ATT_CHANGE\", \"fields\": "
				+ "{ \"m_dwObjectID\": 10001, \"m_byObjectType\": 1, \"m_stAttr\": [ { \"m_bPropType\": 1, \"m_dwPropValue\": 3 } ] } } ]")))
			{
				game.Boot();
				JobsMercenaryTests.Tap(PlayerInfo.Inst, "Setting");
				JobsMercenaryTests.Tap(Popup<PlayerSetting>(game), "ChangeIcon");
				IconSettingUI icons = Popup<IconSettingUI>(game);
				// Three icons to a row: the fourth starts the second.
				Assert.Equal(new Vector3(0, -100, 0), icons.grid.GetChildList()[3].localPosition);
				// Picks the fourth icon, the first of the second row.
				icons.grid.GetChildList()[3].gameObject.SendMessage("OnClick");
				JobsMercenaryTests.Tap(icons, "OK");
				game.StepUntil(() => ShownBox() != null && GameLayer.RoleSystem.baseID == 3);
				Assert.Equal(Localization.Get("set_iconID_success"), ShownBox().msgLabel.text);
				// The head sprite name is built from baseID 3.
				Assert.Equal("role_head_3", PlayerInfo.Inst.roleIconSprite.spriteName);
				Yes();
				game.StepUntil(() => !icons.showing);
			}
		}

		[Fact]
		public void J12_SettingsSwitchTheSoundShowVipPrivilegesAndSupportAndChangeTheLanguageByLoggingInAgain()
		{
			using (var game = new GameSession())
			{
				game.Boot();
				// Feedback asks first; the No button below dismisses it without leaving the game.
				MainUI.Instance.OnFeedback();
				Assert.Equal("Leave the game and open our Facebook page to send feedback?", ShownBox().msgLabel.text);
				JobsMercenaryTests.Tap(ShownBox().noBtn.transform);
				JobsMercenaryTests.Tap(PlayerInfo.Inst, "Setting");
				PlayerSetting setting = Popup<PlayerSetting>(game);
				// Music and effects are muted in turn, then a second tap on Music unmutes music
				// while effects stay muted.
				JobsMercenaryTests.Tap(setting, "Music");
				JobsMercenaryTests.Tap(setting, "Effect");
				Assert.True(setting.musicForbiddenSprite.enabled && AudioGame.musicMute);
				Assert.True(setting.effectForbiddenSprite.enabled && AudioGame.effectMute);
				JobsMercenaryTests.Tap(setting, "Music");
				Assert.False(setting.musicForbiddenSprite.enabled || AudioGame.musicMute);

				JobsMercenaryTests.Tap(setting, "Vip");
				VipPrivilegeDisplay vip = null;
				game.StepUntil(() => (vip = UIManager.Inst.frontUIRoot.GetComponentInChildren<VipPrivilegeDisplay>()) && vip.showing);
				PrivilegeItem[] levels = vip._mPanel.GetComponentsInChildren<PrivilegeItem>();
				// Two VIP levels are listed, and the first line of level 2's label is the
				// buy-limit text formatted with 7.
				Assert.Equal(new[] { 1, 2 }, Array.ConvertAll(levels, l => l.vipLvData.vipLV));
				Assert.Equal(Localization.Format("vip_privilege_ap_buymax", 7), levels[1]._vipPrivilegeLabel.text.Split('\n')[0]);
				// The arrows follow the page: the left one turns to the first page, where it is off; the right one turns the page back.
				game.StepUntil(() => vip._mPanel.GetComponent<UICenterOnChild>().centeredObject && !vip._mPanel.GetComponent<SpringPanel>().enabled);
				Assert.True(vip._leftButton.GetComponent<UIButton>().isEnabled);
				// RequireReceiver makes Unity report an error if the button has no OnClick
				// handler.
				vip._leftButton.SendMessage("OnClick", SendMessageOptions.RequireReceiver);
				game.StepUntil(() => !vip._leftButton.GetComponent<UIButton>().isEnabled && vip._rightButton.GetComponent<UIButton>().isEnabled);
				vip._rightButton.SendMessage("OnClick", SendMessageOptions.RequireReceiver);
				game.StepUntil(() => vip._leftButton.GetComponent<UIButton>().isEnabled);
				vip.OnClose();

				var opened = new List<string>();
				// Captures opened URLs again to check the support link.
				Application.RegisterLogCallback((text, stack, type) => { if (text.StartsWith("OpenURL ")) opened.Add(text.Substring(8)); });
				JobsMercenaryTests.Tap(setting, "Support");
				SupportDialog support = Popup<SupportDialog>(game);
				support.OnSupport(support.GetComponentInChildren<UILabel>());
				Application.RegisterLogCallback(null);
				Assert.Equal(new[] { "mailto:support@example.com" }, opened);
				support.OnClose();

				JobsMercenaryTests.Tap(PlayerInfo.Inst, "Setting");
				setting = Popup<PlayerSetting>(game);
				JobsMercenaryTests.Tap(setting, "Language");
				// Picks the second language cell before confirming; the Yes below accepts the
				// relogin that applies it.
				setting.languageSetting._cellTable.GetCell(1).gameObject.SendMessage("OnClick");
				JobsMercenaryTests.Tap(setting, "LanguageSetting/Confirm");
				var before = GameLayer.NetCmdSystem;
				Yes();
				game.StepUntil(() => GameLayer.NetCmdSystem != before && GameSession.InCamp);
				// After the relogin the localization uses zh-cn and its own strings.
				Assert.Equal("zh-cn", Localization.language);
				Assert.Equal("简体中文", Localization.Get("language_zh-cn"));
			}
		}

		[Fact]
		public void J9_FacebookAndGoogleNeverSignInHereSoNothingIsBound()
		{
			using (var game = new GameSession())
			{
				game.Boot();
				// Taps the second account entry, then the first; third-party sign-in fails, so one
				// failure warning shows.
				BindSwitchAccount accounts = OpenAccounts(game, true);
				Click(accounts._accountRoot, 1);
				Click(accounts._accountRoot, 0);
				game.StepUntil(() => ShownBox() != null);
				Assert.Equal(Localization.Get("role_thirdaccountloginfailed_warning"), ShownBox().msgLabel.text);
				Yes();
				// Thirty steps of 1/30 s give one second of game time for any late reply before
				// checking that slots 2 and 3 stay unbound.
				for (int i = 0; i < 30; i++)
					Engine.Step(1 / 30f);
				Assert.Equal(0, GameLayer.RoleSystem.roleAccount[2].m_szUID_arraylen);
				Assert.Equal(0, GameLayer.RoleSystem.roleAccount[3].m_szUID_arraylen);
			}
		}

		[Fact]
		public void J10_UnbindingTheAccountLoggedInWithLogsInAgainAsTheDeviceGuest()
		{
			// Slot 2 of the served third-party accounts is bound, and the prefs below make the
			// session log in through that binding.
			using (var game = new GameSession(role => role["thirdAccounts"][2] = new JsonObject { ["m_szUID"] = "fb-7", ["m_szAccountID"] = "Ann" }))
			{
				PlayerPrefs.SetInt("AccountType", 2);
				PlayerPrefs.SetString("LoginID", "fb-7");
				game.Boot();
				BindSwitchAccount accounts = OpenAccounts(game, true);
				Click(accounts._accountRoot, 0);
				// The warning names the service and the bound account.
				Assert.Equal(Localization.Format("role_unbind_warning", "Facebook", "Ann"), ShownBox().msgLabel.text);
				Yes();
				game.StepUntil(() => ShownBox()?.msgLabel.text == Localization.Format("role_unbind_success", "Facebook", "Ann"));
				Assert.Equal(0, GameLayer.RoleSystem.roleAccount[2].m_szUID_arraylen);

				// Unbinding the account in use forces a relogin, which falls back to the device
				// guest with account type 0.
				Relogin(game, Yes);
				Assert.Equal(0, LoginManager.AccountType);
				Assert.Equal(DRAVEVANHelper.deviceUniqueIdentifier, LoginManager.LoginID);
			}
		}

		[Fact]
		public void J11_SwitchingToAThirdPartyAccountFailsHereAndTheDeviceGuestLogsInAgain()
		{
			using (var game = new GameSession(role => role["thirdAccounts"][2] = new JsonObject { ["m_szUID"] = "fb-7", ["m_szAccountID"] = "Ann" }))
			{
				PlayerPrefs.SetInt("AccountType", 2);
				PlayerPrefs.SetString("LoginID", "fb-7");
				game.Boot();
				BindSwitchAccount accounts = OpenAccounts(game, false);
				// The switch list shows three entries here.
				Assert.Equal(3, accounts._accountRoot.childCount);
				Click(accounts._accountRoot, 0);
				game.StepUntil(() => ShownBox() != null);
				Assert.Equal(Localization.Get("role_thirdaccountloginfailed_warning"), ShownBox().msgLabel.text);
				Yes();
				// The failed switch leaves the login type at 2.
				Assert.Equal(2, LoginManager.AccountType);

				Click(accounts._accountRoot, 2);
				// The third entry switches to the device login and warns first.
				Assert.Equal(Localization.Get("role_switchlogindevice_warning"), ShownBox().msgLabel.text);
				Relogin(game, Yes);
				Assert.Equal(0, LoginManager.AccountType);
				Assert.Equal(DRAVEVANHelper.deviceUniqueIdentifier, LoginManager.LoginID);
			}
		}

		[Fact]
		public void J4_ANewRoleFightsTheScriptedFirstBattleThenSeesTheDramaAndTheCamp()
		{
			// The role has not seen the first battle and lists guide 1 as finished, so boot leads
			// into the scripted battle.
			using (var game = new GameSession(role => { role["firstBattleShowed"] = 0; role["guidesFinished"] = new JsonArray(1); }))
			{
				// Boot stops once the battle has started instead of waiting for the camp.
				game.Boot(() => BattleController.Instance && BattleController.Instance.battleStarted);
				BattleController battle = BattleController.Instance;
				Assert.Equal(BattleType.FirstBattleShow, battle.context.battleType);
				Assert.Equal(new[] { 1, 2, 3 }, battle.PlayerTeam.Select(a => a.actorID));
				// Waits up to 300 frames for a player actor to be ready before clicking the enemy
				// as its target.
				JobsBattleTests.Frames(game, () => battle.currentPreparingActor != null, 300);
				ActorController enemy = battle.EnemyTeam[0];
				enemy.character.gameObject.SendMessage("OnClick");
				JobsBattleTests.Frames(game, () => battle.roundIndex == 2, 300);
				// The enemy took damage in round one.
				Assert.True(enemy.battleAtt.HP < enemy.battleAtt.MaxHP);

				// Up to 600 frames for the battle to end and the drama scene to load.
				JobsBattleTests.Frames(game, () => Application.loadedLevelName == "DramaScene", 600);
				game.StepUntil(() => GameSession.InCamp);
				// The camp's drama, then the camera tour whose end lifts the input block and finishes the guide.
				game.StepUntil(() => GameLayer.GuideSystem.IsGuideFinishedCompletely(2) && !UIManager.Inst.interactionBlock.activeSelf);
				// No exception was recorded during the whole run.
				Assert.Empty(game.Exceptions);
			}
		}
	}
}
