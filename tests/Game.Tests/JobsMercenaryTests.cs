using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The mercenary jobs (J27-J35): the hall (MercenaryScene) and its screens, against the sample role.
	public class JobsMercenaryTests
	{
		internal static T Ui<T>() where T : Component
		{
			return UIManager.Inst.GetComponentInChildren<T>();
		}

		// Opens the hall from the camp's function bar; returns its cells once the owned and the recruitable are in.
		static MercenaryPortalCell[] OpenHall(GameSession game)
		{
			Tap(Ui<PlayerFunctionBehaviour>(), "MercenaryHall");
			MercenaryPortalCell[] cells = null;
			game.StepUntil(() => Ui<UIMercenaryPortal>() && (cells = Ui<UIMercenaryPortal>().GetComponentsInChildren<MercenaryPortalCell>()).Length == 7);
			return cells;
		}

		// The mercenary's info screen, opened from its cell in the hall, once its first tab shows.
		static UIMercenaryInfo OpenInfo(GameSession game, int merId, MercenaryPortalCell[] cells = null)
		{
			(cells ?? OpenHall(game)).Single(c => c.merData.BaseId == merId).gameObject.SendMessage("OnClick");
			UIMercenaryInfo info = null;
			game.StepUntil(() => (info = Ui<UIMercenaryInfo>()) != null && info._tabRoot._funcToggleList.Any(t => t.GetComponent<UIToggle>().value));
			return info;
		}

		// A tab button: its click and toggle show the panel, the toggle's change event refreshes it.
		static T ShowTab<T>(UIMercenaryInfo info, string tab) where T : MercenaryFuncBase
		{
			var toggle = info.transform.Find("Tabs/" + tab + "Tab");
			toggle.gameObject.SendMessage("OnClick");
			info._tabRoot.OnToggleChange(toggle.GetComponent<UIToggledObjects>());
			return Ui<T>();
		}

		/// <summary>Taps a button: the object itself, or the child at that path of a screen.</summary>
		internal static void Tap(Component button, string path = null)
		{
			(path == null ? button.transform : button.transform.Find(path)).gameObject.SendMessage("OnClick", SendMessageOptions.RequireReceiver);
		}

		// A label the screen shows: active in the scene and enabled, with the text.
		internal static void Shows(string text, UILabel label)
		{
			Assert.True(label.gameObject.activeInHierarchy && label.enabled, label.name + " is not shown");
			Assert.Equal(text, label.text);
		}

		internal static void Confirm()
		{
			UIManager.Inst.warningUIRoot.GetComponentInChildren<UIConfirmBox>().yesBtn.SendMessage("OnClick", SendMessageOptions.RequireReceiver);
		}

		[Fact]
		public void J27BrowseTheMercenariesAndTheirStats()
		{
			using (var game = new GameSession())
			{
				game.Boot();
				var cells = OpenHall(game);
				Assert.Equal("10/10", cells.Single(c => c.merData.BaseId == 27)._medalLabel.text);
				Assert.True(cells.Single(c => c.merData.BaseId == 27)._recruitPrompt.activeInHierarchy);
				var portal = Ui<UIMercenaryPortal>();
				Shows(GameLayer.RoleSystem.coin.ToString(), portal._goldLabel);
				// The job filter's second button: the warriors (1, 4 and 27 to recruit), then all again.
				portal._jobTable.GetCell(1).gameObject.SendMessage("OnClick", SendMessageOptions.RequireReceiver);
				game.StepUntil(() => portal.GetComponentsInChildren<MercenaryPortalCell>().Select(c => c.merData.BaseId).OrderBy(i => i).SequenceEqual(new[] { 1, 4, 27 }));
				portal._jobTable.GetCell(0).gameObject.SendMessage("OnClick", SendMessageOptions.RequireReceiver);
				game.StepUntil(() => (cells = portal.GetComponentsInChildren<MercenaryPortalCell>()).Length == 7);
				var hero = cells.Single(c => c.merData.BaseId == 1).GetComponentInChildren<HeroCell>();
				Shows("5", hero.CountLabel);
				Assert.True(hero.QualitySprite.gameObject.activeInHierarchy && hero.QualitySprite.enabled);
				var info = OpenInfo(game, 1, cells);

				var stats = ShowTab<MercenaryFuncInfo>(info, "Info");
				Shows("1000", stats.hpLabel);
				Assert.Equal("100", stats.phALabel.text);
				Assert.Equal(new[] { "0%", "0%" }, new[] { stats.criHitLabel.text, stats.missLabel.text });
				Shows("5", info.lvLabel);

				int shown = info.data.BaseId;
				info._tabBtnRight.SendMessage("OnClick");
				Assert.NotEqual(shown, info.data.BaseId);

				info._funcBtnRoot.transform.Find("Sketch").gameObject.SendMessage("OnClick");
				MercenaryImproveSketchUI sketch = null;
				game.StepUntil(() => (sketch = Ui<MercenaryImproveSketchUI>()) && sketch._honorSprites[14].spriteName == "honor_15");
				Assert.Equal("mer_quality_7", sketch._qualitySprites[6].spriteName);
				Assert.Equal(info.data.headIcon, sketch._headSprites[0].spriteName);
				// The quality view shows first, so its tab is off; the honor tab turns to the honor view.
				sketch.btn1.SendMessage("OnClick");
				Assert.Equal(1f, sketch.btn1.transform.localScale.x);
				sketch.btn2.SendMessage("OnClick");
				Assert.Equal(1.3f, sketch.btn2.transform.localScale.x);
				Assert.False(sketch._honorBtn.button.isEnabled);
				Assert.Empty(game.Exceptions);
			}
		}

		[Fact]
		public void J28RecruitAMercenaryWithMedalsAndCoin()
		{
			using (var game = new GameSession())
			{
				game.Boot();
				var info = OpenInfo(game, 27);
				Assert.True(info._recruitRoot.activeSelf);
				Shows("10/10", info._recruitMedalLabel);
				game.StepUntil(() => MercenaryHall.Instance.mercernaryRoot.transform.childCount > 0);

				info._recruitBtn.button.gameObject.SendMessage("OnClick");
				Confirm();
				// The stage's colour animation ends with the event that shows the recruited mercenary's info.
				game.StepUntil(() => GameLayer.MercenarySystem.GetMercenary(27) != null && !info._recruitRoot.activeSelf);
				game.StepUntil(() => GameLayer.ItemSystem.GetItemObjNum(2701) == 0 && GameLayer.RoleSystem.coin == 99500);
				Assert.Empty(game.Exceptions);
			}
		}

		[Fact]
		public void J29LevelAMercenaryUpWithExpItems()
		{
			using (var game = new GameSession())
			{
				game.Boot();
				var info = OpenInfo(game, 1);
				var items = ShowTab<MercenaryFuncItem>(info, "Item");
				MerExpItem cell = null;
				game.StepUntil(() => (cell = items.GetComponentInChildren<MerExpItem>()) != null);
				Assert.Equal(2702, cell.itemObj.itemID);
				Assert.True(cell._expItem.gameObject.activeInHierarchy);

				cell._useBtn.gameObject.SendMessage("OnClick");
				game.StepUntil(() => GameLayer.MercenarySystem.GetMercenary(1).Level == 6);
				Assert.Equal(4, GameLayer.ItemSystem.GetItemObjNum(2702));
				// The level-up effect plays under its root on the tab.
				Assert.True(items._expAnimationRoot.transform.GetChild(0).gameObject.activeInHierarchy);
				game.StepUntil(() => info.lvLabel.text == "6");

				// A long press on Use opens the box of counts; its button uses them and closes it.
				cell._useBtn.gameObject.SendMessage("OnPress", true, SendMessageOptions.RequireReceiver);
				UIExpItemUse use = null;
				game.StepUntil(() => (use = Ui<UIExpItemUse>()) != null && use.showing);
				cell._useBtn.gameObject.SendMessage("OnPress", false, SendMessageOptions.RequireReceiver);
				Assert.Equal(Localization.Get("item_name_2702"), use._itemNameLabel.text);
				use._grid.GetChild(0).gameObject.SendMessage("OnClick");
				game.StepUntil(() => !use.showing);
				Assert.Empty(game.Exceptions);
			}
		}

		[Fact]
		public void J30UpgradeAMercenarySkill()
		{
			using (var game = new GameSession())
			{
				game.Boot();
				var info = OpenInfo(game, 1);
				var skills = ShowTab<MercenaryFuncSkill>(info, "Skill");
				var cell = skills.GetComponentInChildren<SkillUpgradeCell>();
				Shows(Localization.Get(GameLayer.SkillSystem.GetSkillDataByID(cell.simpleSkillData.id).name), cell.SkillName);
				// A tap on the row opens its description; the label shows once the opening tween has ended.
				game.StepUntil(() => !cell._descRoot.activeSelf);
				cell.gameObject.SendMessage("OnClick", SendMessageOptions.RequireReceiver);
				game.StepUntil(() => cell._descLabel.enabled);
				Assert.True(cell._descLabel.gameObject.activeInHierarchy);

				cell.UpgradeBtn.SendMessage("OnClick");
				game.StepUntil(() => GameLayer.MercenarySystem.GetMercenary(1).SkillList[0].level == 2);
				game.StepUntil(() => skills._skillPointLabel.text.StartsWith("9/"));
				Shows("9/20", skills._skillPointLabel);
				Shows("Lv:2", cell.Level);
				Assert.Empty(game.Exceptions);
			}
		}

		[Fact]
		public void J31EquipARune()
		{
			using (var game = new GameSession())
			{
				game.Boot();
				var runes = OpenInfo(game, 6).GetComponentInChildren<MercenaryFuncRune>();
				Assert.False(GameLayer.MercenarySystem.GetMercenary(6).RunesFilled);
				// The owned, unequipped rune shows its icon with the add sign.
				var rune = runes._runeCells[0].GetComponent<RuneItem>();
				Assert.True(rune._runeSprite.gameObject.activeInHierarchy && rune._runeSprite.enabled);
				Assert.True(rune._addSign.gameObject.activeInHierarchy && rune._addSign.enabled);

				runes._runeCells[0].gameObject.SendMessage("OnClick");
				UIRuneMsgBox box = null;
				game.StepUntil(() => (box = Ui<UIRuneMsgBox>()) != null);
				Shows("[ffffff]Rune of vitality", box.titleLabel);
				Assert.True(box.equipUI.itemCell.gameObject.activeInHierarchy);
				box.equipUI._equipBtn.button.gameObject.SendMessage("OnClick");
				game.StepUntil(() => GameLayer.MercenarySystem.GetMercenary(6).RuneList[0].equiped);
				game.StepUntil(() => GameLayer.ItemSystem.GetItemObjNum(2703) == 0 && !box.showing);

				runes._runeCells[1].gameObject.SendMessage("OnClick");
				game.StepUntil(() => box.showing);
				Assert.Empty(game.Exceptions);
			}
		}

		[Fact]
		public void J32ForgeARune()
		{
			using (var game = new GameSession())
			{
				game.Boot();
				var runes = OpenInfo(game, 6).GetComponentInChildren<MercenaryFuncRune>();
				runes._runeCells[1].gameObject.SendMessage("OnClick");
				UIRuneMsgBox box = null;
				game.StepUntil(() => (box = Ui<UIRuneMsgBox>()) != null);
				Shows("[ffffff]Rune of valor", box.titleLabel);

				box.equipUI._mergeBtn.SendMessage("OnClick");
				Assert.Equal("[c6ff00]2/2", box.mergeUI.runeNumLabels[0].text);
				box.mergeUI.craftButton.button.gameObject.SendMessage("OnClick", SendMessageOptions.RequireReceiver);
				Confirm();
				game.StepUntil(() => GameLayer.ItemSystem.GetItemObjNum(2705) == 1);
				Assert.Equal(0, GameLayer.ItemSystem.GetItemObjNum(2704));
				// Back on the rune it was forged for, which can now be equipped.
				Assert.True(box.equipUI.gameObject.activeSelf);
				Assert.Empty(game.Exceptions);
			}
		}

		[Fact]
		public void J33UpgradeHonorOnceTheRunesAreIn()
		{
			using (var game = new GameSession())
			{
				game.Boot();
				var info = OpenInfo(game, 1);
				var runes = info.GetComponentInChildren<MercenaryFuncRune>();
				Assert.True(runes._honorUpBtn.isEnabled);
				// A level-up first (J29), whose popup waits for the end of the honor animation.
				MerExpItem cell = null;
				game.StepUntil(() => (cell = ShowTab<MercenaryFuncItem>(info, "Item").GetComponentInChildren<MerExpItem>()) != null);
				cell._useBtn.gameObject.SendMessage("OnClick");
				game.StepUntil(() => GameLayer.MercenarySystem.GetMercenary(1).Level == 6);
				ShowTab<MercenaryFuncRune>(info, "Rune");

				runes._honorUpBtn.button.gameObject.SendMessage("OnClick");
				Confirm();
				game.StepUntil(() => GameLayer.MercenarySystem.GetMercenary(1).Honor == 1 && GameLayer.RoleSystem.coin == 99000);
				Assert.True(runes._runeEnchantAnim.upgrading);

				// The enchant clip's end event ends the upgrade; the honor title's clip end shows the stored level-up
				// popup and lifts the interaction block.
				MercenaryUpgradePerformance popup = null;
				game.StepUntil(() => !runes._runeEnchantAnim.upgrading && (popup = Ui<MercenaryUpgradePerformance>()) != null && popup.showing
					&& !UIManager.Inst.interactionBlock.activeSelf);
				Assert.Equal("Lv.6", popup._upLevelLabel.text);
				Shows("6", popup._curHerocell.CountLabel);
				// The title clip's mid event put up the new honor's badge.
				Assert.Equal(GameLayer.MercenarySystem.GetMercenary(1).honorIcon, info.honorSprite.spriteName);
				popup._nextBtn.SendMessage("OnClick");
				Assert.False(popup.showing);
				Assert.Empty(game.Exceptions);
			}
		}

		[Fact]
		public void J34UpgradeQualityWithMedals()
		{
			using (var game = new GameSession())
			{
				game.Boot();
				var runes = OpenInfo(game, 1).GetComponentInChildren<MercenaryFuncRune>();
				Shows("10/10", runes._medalLabel);

				runes._medalUpBtn.button.gameObject.SendMessage("OnClick");
				Confirm();
				game.StepUntil(() => GameLayer.MercenarySystem.GetMercenary(1).Quality == 2);
				game.StepUntil(() => runes._medalLabel.text == "0/20");
				// The quality effect's end lifts the input block.
				game.StepUntil(() => !UIManager.Inst.interactionBlock.activeSelf);

				// Too few medals for the next star: the medal box says how many are needed.
				runes.OnUpgradeQuality();
				UIMedalMsgBox medals = null;
				game.StepUntil(() => (medals = Ui<UIMedalMsgBox>()) != null && medals.showing);
				Assert.Equal("0/20", medals.numLabel.text);
				Assert.Empty(game.Exceptions);
			}
		}

		[Fact]
		public void J35ReadPostAndLikeTactics()
		{
			using (var game = new GameSession())
			{
				game.Boot();
				OpenInfo(game, 1)._funcBtnRoot.transform.Find("Tactic").gameObject.SendMessage("OnClick");
				// The loading box shows while the tactics are fetched.
				UIDataLoading loading = null;
				game.StepUntil(() => (loading = UIManager.Inst.frontUIRoot.GetComponentsInChildren<UIDataLoading>(true).FirstOrDefault(b => b.showing)) != null);
				Assert.True(loading._loadingLabel.gameObject.activeInHierarchy && loading._loadingLabel.enabled);
				Assert.StartsWith("Loading", loading._loadingLabel.text);
				UIMercenaryTactic tactics = null;
				TacticBehaviour tactic = null;
				game.StepUntil(() => (tactics = Ui<UIMercenaryTactic>()) != null && (tactic = tactics.GetComponentInChildren<TacticBehaviour>()) != null);
				Shows("Ann", tactic._roleNameLabel);
				Shows("Tactics", tactics._titleLabel);

				tactic._likeWidget.gameObject.SendMessage("OnClick", SendMessageOptions.RequireReceiver);
				game.StepUntil(() => tactic._likeNumLabel.text == "4");

				tactics._tacticInput.value = "Shield first.";
				Tap(tactics, "Send");
				game.StepUntil(() => tactics._tacticInput.value == "");
				tactics.OnClose();
				game.StepUntil(() => !tactics.showing);
				Assert.Empty(game.Exceptions);
			}
		}

		[Fact]
		public void SkillUpgradesStopWithoutSkillPointsAndAtTheMercenaryLevel()
		{
			using (var game = new GameSession(role =>
			{
				role["attributes"]["PLAYERATT_SKILLPOINTS"] = 0;
				role["mercenaries"].AsArray().First(m => (int)m["m_nBaseID"] == 2)["m_listSkills"][0]["m_nLevel"] = 5;
			}))
			{
				game.Boot();
				var info = OpenInfo(game, 1);
				var skills = ShowTab<MercenaryFuncSkill>(info, "Skill");
				skills.GetComponentInChildren<SkillUpgradeCell>().UpgradeBtn.SendMessage("OnClick");
				var box = UIManager.Inst.warningUIRoot.GetComponentInChildren<UIConfirmBox>();
				Assert.Equal(Localization.Get("mercenary_lacksp_desc"), box.msgLabel.text);
				Confirm();
				// With no points left, the buy-points button offers more.
				skills._timeAddBtn.SendMessage("OnClick");
				Assert.True(UIManager.Inst.warningUIRoot.GetComponentInChildren<BoughtMentionUI>().showing);

				info._tabBtnRight.SendMessage("OnClick");
				Assert.Equal(2, info.data.BaseId);
				skills.GetComponentInChildren<SkillUpgradeCell>().UpgradeBtn.SendMessage("OnClick");
				Assert.Equal(Localization.Get("mercenary_skilllevellimit_desc"), box.msgLabel.text);
				int frames = 0;
				game.StepUntil(() => ++frames == 30);
				Assert.Equal(1, GameLayer.MercenarySystem.GetMercenary(1).SkillList[0].level);
				Assert.Equal(5, GameLayer.MercenarySystem.GetMercenary(2).SkillList[0].level);
			}
		}

		[Fact]
		public void ARuneForgesOnlyFromEnoughMaterials()
		{
			using (var game = new GameSession(role => role["items"].AsArray().First(i => (int)i["m_nItemId"] == 2704)["m_nNum"] = 1))
			{
				game.Boot();
				var items = GameLayer.ItemSystem;
				var rune = items.GetRuneData(2705);
				Assert.False(items.CanBeForgedTo(rune));
				Assert.Equal(0, items.NumCanBeForgedTo(rune));
				Assert.False(items.CanBeForgedTo(items.GetRuneData(2704)));

				var runes = OpenInfo(game, 6).GetComponentInChildren<MercenaryFuncRune>();
				runes._runeCells[1].gameObject.SendMessage("OnClick");
				UIRuneMsgBox box = null;
				game.StepUntil(() => (box = Ui<UIRuneMsgBox>()) != null);
				box.OnMerge();
				Assert.False(box.mergeUI.craftButton.isEnabled);
			}
		}
	}
}
