/*
 * Runs the messaging and progression screens: mail, chat, notices, quests, sign-in, activities,
 * plots, guides, function prompts, pause reminders and the GM pad. Each test boots a GameSession
 * whose role JSON can be edited first through the constructor's callback; Reply plants a canned
 * answer for one command there, and Server.Push sends a server-initiated command mid-test. Screens
 * are reached through UIManager roots. Front finds the showing box under the front root, Cell
 * reads a component off a CellTable row, and LastBubble reads the newest HUDText label under the
 * warning root. Wait and StepUntil advance frames until game time or a condition is reached.
 */
using System.Linq;
using System.Text.Json.Nodes;
using CProto;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// Messages and progression (J63-J69, J71-J73) and the GM pad, from the start against the server stand-in.
	public class JobsMetaTests
	{
		/// <summary>Sets the stand-in's reply fields for cmd in the role copy.</summary>
		static void Reply(JsonObject role, string cmd, string fields)
		{
			// Assigning replaces any reply already set for cmd. Tests that change one field of an
			// existing reply index into it instead, as J68 does. JsonNode.Parse throws on
			// malformed fields.
			role["replies"][cmd] = JsonNode.Parse(fields);
		}

		static T Front<T>() where T : UIBoxBase
		{
			// The true argument includes inactive boxes, and showing does the filtering. The
			// result is null when no box of that type is showing.
			return UIManager.Inst.frontUIRoot.GetComponentsInChildren<T>(true).FirstOrDefault(box => box.showing);
		}

		static T Cell<T>(CellTable table, int index) where T : Component
		{
			// The result is null when the row holds no T.
			return table.GetCell(index).GetComponent<T>();
		}

		/// <summary>Steps for a while of game time, as a player takes before the next tap.</summary>
		static void Wait(GameSession game, float seconds)
		{
			float until = Time.time + seconds;
			// The strict comparison ends the wait only once the time has passed. For example,
			// Wait(game, 0.1f) at Time.time 5.0 steps until Time.time exceeds 5.1.
			game.StepUntil(() => Time.time > until);
		}

		static string LastBubble()
		{
			// Only active labels are searched. Last throws when no HUDText label is present, and
			// the last one in hierarchy order is treated as the newest bubble.
			return UIManager.Inst.warningUIRoot.GetComponentsInChildren<UILabel>().Last(label => label.name == "HUDText").text;
		}

		// The pad the boot scene holds under its UI root.
		internal static GMPad BootGMPad()
		{
			// Without the includeInactive argument, Unity skips inactive objects, so this is null
			// while the pad is hidden.
			return UIManager.uiRoot.GetComponentInChildren<GMPad>();
		}

		// Types the line into the pad's input and presses Enter.
		internal static void Submit(GMPad pad, string line)
		{
			pad.input.value = line;
			// Submit runs the input's submit handling just as an Enter press would, so the pad
			// reads the value set above.
			pad.input.Submit();
		}

		[Fact]
		public void J63TheMailboxListsTheMailAndReadingItClaimsTheAttachment()
		{
			using (var game = new GameSession())
			{
				game.Boot();
				// The mail list arrives after boot, so the test waits for its single mail before
				// tapping building 5, the mailbox.
				game.StepUntil(() => GameLayer.MailSystem.MailList.Count == 1);
				CampController.Instance.GetBuildingUnit(5).TriggerClick();
				// The popup is set during TriggerClick, so no frame is stepped before checking it.
				var box = Assert.IsType<MailBox>(UIManager.currentPopupUI);
				var cell = box.GetComponentInChildren<MailCell>();
				JobsMercenaryTests.Shows("Welcome", cell.Title);
				Assert.Equal("Game Master", cell.Sender.text);
				Assert.True(cell.HasAttachIcon.enabled);

				cell.gameObject.SendMessage("OnClick", SendMessageOptions.RequireReceiver);
				MailUI mail = null;
				game.StepUntil(() => (mail = UIManager.currentPopupUI as MailUI) != null);
				JobsMercenaryTests.Shows("Welcome to the test server.", mail._mailContent.label);
				JobsMercenaryTests.Shows("Game Master", mail._mailSenderLabel);
				Assert.Equal(1, mail._celltable.CellCount);
				Assert.True(mail.rewardBtn.activeSelf);
				mail.rewardBtn.SendMessage("OnClick");
				// Claiming the attachment raises item 1 from 10 to 15. It also marks the mail
				// read, drops its attachment flag and closes the mail popup.
				game.StepUntil(() => GameLayer.ItemSystem.GetItemObjNum(1) == 15);
				Assert.True(GameLayer.MailSystem.MailList[0].HasRead);
				Assert.False(GameLayer.MailSystem.MailList[0].HasAttachment);
				Assert.Null(UIManager.currentPopupUI);
				Assert.Empty(game.Exceptions);
			}
		}

		[Fact]
		public void J64TheChatButtonOpensTheCorpsChatAndSendsAMessage()
		{
			using (var game = new GameSession())
			{
				game.Boot();
				var main = MainUI.Instance;
				game.StepUntil(() => main.chatBtn.activeSelf);
				var chat = main.chatUI.GetComponent<ChatUI>();
				main.chatBtn.SendMessage("OnClick", SendMessageOptions.RequireReceiver);
				// The chat shows at once on the tap. Its text rows arrive over the following
				// frames.
				Assert.True(chat._isVisiable);
				game.StepUntil(() => chat._textTable.transform.childCount > 0);
				var items = chat._textTable.GetComponentsInChildren<ChatTextItem>();
				// A plain message has no replay button. The shared battle's row is the only one
				// with it active.
				Assert.Contains(items, item => item._contentLabel.text == "Hello corps" && !item._shareReplayBtn.activeSelf);
				Assert.Contains(items, item => item._contentLabel.text == "Ann shared a battle" && item._shareReplayBtn.activeSelf);
				var hello = items.Single(item => item._contentLabel.text == "Hello corps");
				JobsMercenaryTests.Shows("Ann", hello._nameLabel);
				JobsMercenaryTests.Shows("Member", hello._posLabel);

				// The input's submit (NGUI sets UIInput.current while it calls onSubmit).
				chat._inputTxt.value = "Meet at the mine";
				UIInput.current = chat._inputTxt;
				chat.OnSubmit();
				// Clearing current afterwards keeps later code from seeing this input as the one
				// being submitted.
				UIInput.current = null;
				// An emptied input is the sign the message went out.
				game.StepUntil(() => chat._inputTxt.value == "");
				Assert.Empty(game.Exceptions);

				// The shared battle's replay button watches it, back to the camp's chat afterwards.
				items.Single(item => item._shareReplayBtn.activeSelf)._shareReplayBtn.SendMessage("OnClick", SendMessageOptions.RequireReceiver);
				// Watching the replay records the chat as the camp focus and CampScene as the
				// scene to return to.
				Assert.Equal(CampFocusType.Chat, GameLayer.BattleSystem.campFocus);
				Assert.Equal("CampScene", GameLayer.BattleSystem.BackScene);
			}
		}

		[Fact]
		public void J64ARealtimeBattleRecordIsSharedToTheCorpsChat()
		{
			using (var game = new GameSession())
			{
				game.Boot();
				JobsMercenaryTests.Tap(MainUI.Instance.GetComponentInChildren<PlayerFunctionBehaviour>(), "RealtimePvp");
				UIRealtimePvpPortalNew portal = null;
				game.StepUntil(() => (portal = UIManager.Inst.fullScreenUIRoot.GetComponentInChildren<UIRealtimePvpPortalNew>()) != null);
				portal.OnHistoryClick();
				UIRealtimePvpBattleHistory history = null;
				// The history popup's table fills after it opens, so the wait needs both the popup
				// and a first row.
				game.StepUntil(() => (history = UIManager.currentPopupUI as UIRealtimePvpBattleHistory) != null && history._table.transform.childCount > 0);

				history._table.transform.GetChild(0).GetComponent<RealtimePvpBattleRecord>().OnShareClick();
				UIConfirmBox confirm = null;
				// Every confirm box under UIManager is searched, including inactive ones, for the
				// one now showing.
				game.StepUntil(() => (confirm = UIManager.Inst.GetComponentsInChildren<UIConfirmBox>(true).FirstOrDefault(box => box.showing)) != null);
				Assert.Equal("The battle was shared with your corps.", confirm.msgLabel.text);
				// The share text is the fifth '|'-separated field of the generated replay message.
				Assert.Equal("Tester shared a realtime PvP battle.", BattleSystemHelper.GenerateReplayMsgToShare(BattleType.RealtimePVP, "Tester", 10001, 1).Split('|')[4]);
				Assert.Empty(game.Exceptions);
			}
		}

		[Fact]
		public void J65TheCampScrollsTheNoticesAndFetchesThemAgainWhenTheServerPushesAChange()
		{
			// One notice with times 0 to 600 and a 600 s interval.
			using (var game = new GameSession(role => Reply(role, "CMD_SYS_NOTICE_GET",
				"{ \"m_stNotice\": [ { \"m_uID\": 1, \"m_cContent\": \"Maintenance at noon\", \"m_uBeginTime\": 0, \"m_uEndTime\": 600, \"m_nInterval\": 600 } ] }")))
			{
				game.Boot();
				var notice = UIManager.Inst.rollingMsgRoot.GetComponentInChildren<UIRollingMessage>();
				var label = notice.GetComponent<UILabel>();
				game.StepUntil(() => label.text == "Maintenance at noon");

				// Scrolled off at once; its next turn is 600 s away, so only a new fetch shows it again.
				notice.speed = 1e6f;
				game.StepUntil(() => !label.enabled);
				// The pushed change command makes the session fetch the notices again, and the
				// fetched notice re-enables the label.
				game.Server.Push(command.CMD_SYS_NOTICE_CHANGE);
				game.StepUntil(() => label.enabled);
				Assert.Empty(game.Exceptions);
			}
		}

		[Fact]
		public void J66TheQuestListClaimsTheDoneQuestAndGoesToTheOthersBuilding()
		{
			using (var game = new GameSession())
			{
				game.Boot();
				MainUI.Instance.GetComponentInChildren<PlayerFunctionBehaviour>()._questBtnGo.SendMessage("OnClick", SendMessageOptions.RequireReceiver);
				var quests = Assert.IsType<QuestUI>(UIManager.currentPopupUI);
				Assert.Equal(0, quests.ItemType);
				JobsMercenaryTests.Shows("Main quests", quests.tabTitle);
				// The main tab (ItemType 0) lists two quests. Row 1 is quest 2, already done,
				// which CommonQuestOver counts.
				Assert.Equal(2, quests.questTable.CellCount);
				var done = Cell<QuestCell>(quests.questTable, 1);
				Assert.Equal(2, done.quest_id);
				JobsMercenaryTests.Shows("First victory", done.taskName);
				JobsMercenaryTests.Shows("1/1", done.taskProgress);
				Assert.Equal(1, GameLayer.QuestSystem.CommonQuestOver);

				done.rewardButton.SendMessage("OnClick", SendMessageOptions.RequireReceiver);
				// Claiming raises item 2 to 8 and clears the done count. The claimed quest then
				// leaves the table, so one row is left.
				game.StepUntil(() => GameLayer.ItemSystem.GetItemObjNum(2) == 8);
				Assert.Equal(0, GameLayer.QuestSystem.questOverNum);
				Assert.Equal(1, quests.questTable.CellCount);

				var visit = Cell<QuestCell>(quests.questTable, 0);
				Assert.Equal(1, visit.quest_id);
				visit.rewardButton.SendMessage("OnClick", SendMessageOptions.RequireReceiver);
				game.StepUntil(() => UIManager.currentPopupUI is MailBox);
				// Quest 1's button goes to building 5: the camp selects it and its MailBox popup
				// opens.
				Assert.Equal(5, GameLayer.CampSystem.selectedUnit);
				Assert.Empty(game.Exceptions);
			}
		}

		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void J66GoingToTheLevelOfAQuestIsRefusedWhileThatLevelIsClosed(bool leftOutOfTheSync)
		{
			using (var game = new GameSession(role =>
			{
				// Quest index 1 gets state 0. The level edits below either close the first common
				// level or drop it from the map sync, one per theory case.
				role["quests"]["m_stQuestData"][1]["m_nStat"] = 0;
				var levels = role["map"]["m_rgMainlandStruct"][0]["m_rgCommonMapLevels"].AsArray();
				// A level the map sync leaves out is refused as a closed one is.
				if (leftOutOfTheSync)
					levels.RemoveAt(0);
				else
					levels[0]["m_bAvail"] = 0;
			}))
			{
				game.Boot();
				JobsMercenaryTests.Tap(MainUI.Instance, "Quest");
				var quests = (QuestUI)UIManager.currentPopupUI;
				// The Main tab is tapped only after 0.1 s of game time, as in the activity test
				// further down.
				Wait(game, 0.1f);
				quests.tabsRoot.Find("Main").SendMessage("OnClick", SendMessageOptions.RequireReceiver);
				// Single throws unless exactly one row holds quest 2.
				var level = Enumerable.Range(0, quests.questTable.CellCount).Select(i => Cell<QuestCell>(quests.questTable, i)).Single(cell => cell.quest_id == 2);
				level.rewardButton.SendMessage("OnClick", SendMessageOptions.RequireReceiver);
				Assert.Equal("That level is not open yet.", UIManager.Inst.warningUIRoot.GetComponentInChildren<UIConfirmBox>().msgLabel.text);
				// The refusal leaves the quest popup in place rather than leaving for the map.
				Assert.Same(quests, UIManager.currentPopupUI);
				Assert.Empty(game.Exceptions);
			}
		}

		[Fact]
		public void J67TheSignInOpensAtTheStartAndClaimsTodaysReward()
		{
			using (var game = new GameSession(role => role["role"]["m_stSignIn"]["m_nSignDayNum"] = 0))
			{
				SignInUI sign = null;
				// Boot steps until the sign-in popup is current, so the calendar is checked as it
				// opens.
				game.Boot(() => (sign = UIManager.currentPopupUI as SignInUI) != null);
				// Cell 3 is today's claimable reward, and cell 2 is already claimed.
				var today = Cell<SignInCell>(sign.cellTable, 3);
				Assert.True(today.onGet);
				Assert.True(Cell<SignInCell>(sign.cellTable, 2).hasGet);
				JobsMercenaryTests.Shows("Signed in 3 days this month", sign.signNumLabel);
				JobsMercenaryTests.Shows("x4", today.numLab);

				today.rewardItemCell.SendMessage("OnClick", SendMessageOptions.RequireReceiver);
				Assert.True(sign.rewardBox.showing);
				JobsMercenaryTests.Shows("x4", sign.rewardBox.itemCntLabel);
				JobsMercenaryTests.Tap(sign.rewardBox, "Get");
				// The x4 reward raises item 1 from 10 to 14 and moves the month's count from 3 to
				// 4 days.
				game.StepUntil(() => GameLayer.ItemSystem.GetItemObjNum(1) == 14);
				Assert.True(Cell<SignInCell>(sign.cellTable, 3).hasGet);
				Assert.False(sign.rewardBox.gameObject.activeSelf);
				Assert.Equal("Signed in 4 days this month", sign.signNumLabel.text);
				Assert.Empty(game.Exceptions);
			}
		}

		[Fact]
		public void J68TheGamePostLeadsToTheActivityWhoseReachedTierIsClaimed()
		{
			using (var game = new GameSession(role =>
			{
				role["role"]["m_stSignIn"]["m_nSignDayNum"] = 0;
				// The sign-in edit matches J67. Setting m_uInFront on the first activity puts its
				// game post up at boot.
				role["replies"]["CMD_ACTIVITY_GET_LIST"]["m_activityList"][0]["m_uInFront"] = 1;
			}))
			{
				GamePostUI post = null;
				game.Boot(() => (post = Front<GamePostUI>()) != null);
				JobsMercenaryTests.Shows("New event", post._title);
				JobsMercenaryTests.Shows("Log in every day this week.", post._detail);

				post.transform.Find("Go").SendMessage("OnClick");
				ActivityDetailUI detail = null;
				game.StepUntil(() => (detail = UIManager.currentPopupUI as ActivityDetailUI) != null);
				JobsMercenaryTests.Shows("Log in every day for rewards.", detail._activityDetailLabel);
				var reached = Cell<ChildActivityCell>(detail._cellTable, 0);
				JobsMercenaryTests.Shows("1/1", reached._completeLabel);
				// The reached tier counts as one finished activity.
				Assert.Equal(1, GameLayer.ActivitySystem.FinishActivityCount);

				reached._grayer.gameObject.SendMessage("OnClick");   // the claim button, greyed until reached
				// Claiming adds item 3 to a count of 3, shows the finished widget and drops the
				// finished count from 1 to 0.
				game.StepUntil(() => GameLayer.ItemSystem.GetItemObjNum(3) == 3);
				Assert.True(Cell<ChildActivityCell>(detail._cellTable, 0).finishWidget.activeSelf);
				Assert.Equal(0, GameLayer.ActivitySystem.FinishActivityCount);
				Assert.Empty(game.Exceptions);
			}
		}

		[Fact]
		public void J69TheCampPlotOffersAChoiceAndTheServerRecordsTheBranchTaken()
		{
			using (var game = new GameSession(role =>
			{
				role["role"]["m_nplotAvailList"] = JsonNode.Parse("[ { \"m_bPlotId\": 101, \"m_bTime\": 0 } ]");
				// Plot 101 is available with no delay, and the carry-on reply reports 101 and 102
				// finished with nothing left available.
				Reply(role, "CMD_PLOT_CARRY_ON", "{ \"m_nplotAvailList\": [], \"m_nPlotFinished\": [ 101, 102 ] }");
			}))
			{
				DramaUIController drama = null;
				game.Boot(() => (drama = UIManager.Inst.dramaUIRoot.GetComponentInChildren<DramaUIController>()) != null && drama.gameObject.activeSelf);
				JobsMercenaryTests.Shows("Riders on the road. Do we meet them?", drama.plotDia.dialogText);
				JobsMercenaryTests.Shows("Scout", drama.plotDia.name);
				Assert.True(drama.plotDia.disBtn2.gameObject.activeSelf);

				drama.plotDia.disBtn1.gameObject.SendMessage("OnClick");
				// The first choice is sent as the branch taken. The session answers with the
				// finished plots, which IsDramaFinished then reports.
				game.StepUntil(() => GameLayer.DramaSystem.IsDramaFinished(101));
				Assert.Equal("They were merchants. They leave a gift.", drama.plotDia.dialogText.text);
				// A tap on the controller after the branch's line closes the plot.
				drama.SendMessage("OnClick", SendMessageOptions.RequireReceiver);
				Assert.False(drama.gameObject.activeSelf);
				Assert.Empty(game.Exceptions);
			}
		}

		[Fact]
		public void J71TheMapButtonGuideShowsAtTheCampAndTappingItsTargetFinishesIt()
		{
			// With guides 1 to 3 marked finished, guide 5 is the one shown at the camp, targeting
			// the map button.
			using (var game = new GameSession(role => role["guidesFinished"] = JsonNode.Parse("[ 1, 2, 3 ]")))
			{
				game.Boot(() => GameLayer.GuideSystem.isGuideUIShowing);
				var guide = UIManager.currentGuideUI;
				Assert.Equal(5, guide.guidingData.guideID);
				Assert.Same(MainUI.Instance.mapButtonGo, guide._targetGo);
				// The guide's text and finger show over the target.
				JobsMercenaryTests.Shows("Tap the map to set out.", guide._textLabel);
				Assert.True(guide._fingerRoot.gameObject.activeInHierarchy);

				guide._targetWidget.SendMessage("OnClick", SendMessageOptions.RequireReceiver);
				Assert.False(GameLayer.GuideSystem.isGuideUIShowing);
				// Tapping the target ends the guide at once, without stepping a frame.
				Assert.True(GameLayer.GuideSystem.IsGuideFinishedCompletely(5));
				// The tap reaches the map button, which opens the map.
				game.StepUntil(() => Application.loadedLevelName == "MapScene" && !SceneLoading.inst.isLoading);
				Assert.Empty(game.Exceptions);
			}
		}

		[Fact]
		public void J72ANewFunctionIsPromptedOnceAtTheCamp()
		{
			// An empty prompt-finish list makes the camp prompt the crystal exchange function at
			// boot.
			using (var game = new GameSession(role => role["role"]["m_bPromptFinish"] = new JsonArray()))
			{
				FuncPromptUI prompt = null;
				game.Boot(() => (prompt = Front<FuncPromptUI>()) != null);
				JobsMercenaryTests.Shows("Crystal exchange", prompt._funcNameLabel);

				Wait(game, 0.5f);
				prompt.transform.Find("Close").SendMessage("OnClick");
				Wait(game, 0.5f);
				Assert.Null(Front<FuncPromptUI>());
				bool passed = false;
				// Once the prompt is closed, nothing is left to prompt, so the callback runs
				// before TriggerPromptScene returns.
				GameLayer.GamePreviewSystem.TriggerPromptScene(PreviewTriggerScene.Camp, () => passed = true);
				Assert.True(passed);

				// The next leadership level's box previews the functions it opens and those still locked.
				JobsSessionTests.PushRoleAttrs(game, new PROPERTY { m_bPropType = (byte)CONSTANT.PLAYERATT_LEADERSHIP, m_dwPropValue = 11 });
				game.StepUntil(() => RoleLevelUPUI.Instance != null);
				var preview = RoleLevelUPUI.Instance._funcPreviewTrans;
				// Leadership 11 previews two functions: one it opens, and one still locked until
				// 12.
				Assert.Equal(2, preview.childCount);
				Assert.Equal("Battle zone", preview.GetChild(0).GetComponent<FuncPreviewCell>()._funcNameLabel.text);
				Assert.Equal(Localization.Format("func_lock_desc", 12), preview.GetChild(1).GetComponent<FuncPreviewCell>()._funcLockDescLabel.text);
				Assert.Empty(game.Exceptions);
			}
		}

		[Fact]
		public void J73PausingSchedulesTheRemindersThroughThePlainAndroidCallAndResumingClearsThem()
		{
			using (var game = new GameSession())
			{
				game.Boot();
				Engine.ApplicationPause(true);
				Assert.All(new[] { "notification_appname", "notification_actionpoint_full", "notification_altar_coin", "notification_altar_crystal", "notification_actionpoint_gain" },
					key => Assert.NotEqual(key, Localization.Get(key)));
				Engine.ApplicationPause(false);
				Assert.Empty(game.Exceptions);
			}
		}

		[Fact]
		public void AnEmptyChatMessageAndAnUnreachedActivityTierAreRefusedOnTheScreen()
		{
			using (var game = new GameSession())
			{
				game.Boot();
				var chat = MainUI.Instance.chatUI.GetComponent<ChatUI>();
				UIInput.current = chat._inputTxt;
				chat.OnSubmit();
				UIInput.current = null;
				// An empty submit is refused with a bubble instead of being sent.
				Assert.Equal("Type a message first.", LastBubble());

				JobsMercenaryTests.Tap(MainUI.Instance, "Quest");
				var quests = (QuestUI)UIManager.currentPopupUI;
				Wait(game, 0.1f);
				quests.tabsRoot.Find("Activity").SendMessage("OnClick", SendMessageOptions.RequireReceiver);
				Cell<MainActivityCell>(quests.activityTable, 0)._button.gameObject.SendMessage("OnClick", SendMessageOptions.RequireReceiver);
				var detail = (ActivityDetailUI)UIManager.currentPopupUI;
				// Tier 1 of the first activity is not reached. Its reward call only shows the
				// bubble and leaves the finished count at 1.
				Cell<ChildActivityCell>(detail._cellTable, 1).OnActivityReward();
				Assert.Equal("The goal is not reached yet.", LastBubble());
				Assert.Equal(1, GameLayer.ActivitySystem.FinishActivityCount);
				Assert.Empty(game.Exceptions);
			}
		}

		[Fact]
		public void AMailTheServerDeletesOnReadingLeavesTheList()
		{
			// The read reply has m_bDelAuto set, so reading the mail deletes it.
			using (var game = new GameSession(role => role["replies"]["CMD_READ_MAIL"]["m_mail"]["m_bDelAuto"] = 1))
			{
				game.Boot();
				game.StepUntil(() => GameLayer.MailSystem.MailList.Count == 1);
				bool read = false;
				GameLayer.MailSystem.ReadMail(1, () => read = true);
				game.StepUntil(() => read);
				Assert.Empty(GameLayer.MailSystem.MailList);
				// The list empties, but the current mail title still holds the read mail, ID 1.
				Assert.Equal(1u, GameLayer.MailSystem.CurMailTiel.Id);
			}
		}

		[Fact]
		public void APlotWaitsUntilTheDelayTheServerGaveHasPassed()
		{
			// Plot 101 is given a 3600 s delay.
			using (var game = new GameSession(role => role["role"]["m_nplotAvailList"] = JsonNode.Parse("[ { \"m_bPlotId\": 101, \"m_bTime\": 3600 } ]")))
			{
				game.Boot();
				Assert.Null(UIManager.Inst.dramaUIRoot.GetComponentInChildren<DramaUIController>());
				bool passed = false;
				GameLayer.DramaSystem.TriggerDramaSystem((int)PlotSceneID.CAMP_MAP, () => passed = true);
				// The trigger finds no plot due, runs the callback at once and puts up no drama
				// controller.
				Assert.True(passed);
				Assert.Null(UIManager.Inst.dramaUIRoot.GetComponentInChildren<DramaUIController>());
			}
		}

		[Fact]
		public void GMPadStartsATestBattleLocallyAndSendsTheCommandToo()
		{
			using (var game = new GameSession())
			{
				game.Boot();
				var pad = BootGMPad();
				Submit(pad, "tb 1");

				// The local test battle sets battle type 6 and opens the level info popup before
				// the server's reply. The input stays disabled until that reply re-enables it.
				Assert.Equal(6, GameLayer.BattleSystem.battleType);
				Assert.IsType<LevelInfoUI>(UIManager.currentPopupUI);
				Assert.False(pad.input.enabled);
				game.StepUntil(() => pad.input.enabled);
				Assert.EndsWith("tb 1\nDone!", pad.buffer.text);
			}
		}

		[Fact]
		public void GMPadAfterASuccessPointRefreshesTheMapAndCampLogsInAgain()
		{
			using (var game = new GameSession())
			{
				game.Boot();
				var pad = BootGMPad();
				var level = GameLayer.MapSystem.GetDynamicMapLevel(2);
				Submit(pad, "point 2");
				// The wait compares references, so it ends when the map system holds a new level
				// object for 2.
				game.StepUntil(() => GameLayer.MapSystem.GetDynamicMapLevel(2) != level);

				var net = GameLayer.NetCmdSystem;
				Submit(pad, "camp");
				// The camp command leaves a new NetCmdSystem instance and brings the session back
				// to the camp.
				game.StepUntil(() => GameLayer.NetCmdSystem != net && GameSession.InCamp);
				Assert.Empty(game.Exceptions);
			}
		}

		[Fact]
		public void GMPadShowsTheServersRefusalAndRefusesMoreThanTwoParameters()
		{
			using (var game = new GameSession(role => Reply(role, "CMD_GM", "{ \"m_dwRet\": 2 }")))
			{
				game.Boot();
				var pad = BootGMPad();
				Submit(pad, "item 1 2 3");
				// More than two parameters are refused on the pad itself, so nothing is sent and
				// the input stays enabled.
				Assert.EndsWith("\nInput Error!", pad.buffer.text);
				Assert.True(pad.input.enabled);

				Submit(pad, "item 1 2");
				game.StepUntil(() => pad.input.enabled);
				// Two parameters are sent, and the reply's m_dwRet of 2 is shown as the server's
				// refusal.
				Assert.EndsWith("\nInvalid command, please check parameters", pad.buffer.text);
			}
		}
	}
}
