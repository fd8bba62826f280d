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
			Ui<PlayerFunctionBehaviour>().OnMercenaryHallClick();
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

		internal static void Confirm()
		{
			UIManager.Inst.warningUIRoot.GetComponentInChildren<UIConfirmBox>().OnYes();
		}

		[Fact]
		public void J27BrowseTheMercenariesAndTheirStats()
		{
			using (var game = new GameSession())
			{
				game.Boot();
				var cells = OpenHall(game);
				Assert.Equal("10/10", cells.Single(c => c.merData.BaseId == 27)._medalLabel.text);
				var info = OpenInfo(game, 1, cells);

				var stats = ShowTab<MercenaryFuncInfo>(info, "Info");
				Assert.Equal("1000", stats.hpLabel.text);
				Assert.Equal("100", stats.phALabel.text);
				Assert.Equal("5", info.lvLabel.text);

				int shown = info.data.BaseId;
				info.TurnRight();
				Assert.NotEqual(shown, info.data.BaseId);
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
				game.StepUntil(() => MercenaryHall.Instance.mercernaryRoot.transform.childCount > 0);

				info.OnRecruit();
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

				cell.OnUseItem();
				game.StepUntil(() => GameLayer.MercenarySystem.GetMercenary(1).Level == 6);
				Assert.Equal(4, GameLayer.ItemSystem.GetItemObjNum(2702));
				game.StepUntil(() => info.lvLabel.text == "6");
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

				cell.UpgradeSkill();
				game.StepUntil(() => GameLayer.MercenarySystem.GetMercenary(1).SkillList[0].level == 2);
				game.StepUntil(() => skills._skillPointLabel.text.StartsWith("9/"));
				Assert.Equal("Lv:2", cell.Level.text);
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

				runes._runeCells[0].gameObject.SendMessage("OnClick");
				UIRuneMsgBox box = null;
				game.StepUntil(() => (box = Ui<UIRuneMsgBox>()) != null);
				box.OnEquipBtn();
				game.StepUntil(() => GameLayer.MercenarySystem.GetMercenary(6).RuneList[0].equiped);
				game.StepUntil(() => GameLayer.ItemSystem.GetItemObjNum(2703) == 0 && !box.showing);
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

				box.OnMerge();
				Assert.Equal("[c6ff00]2/2", box.mergeUI.runeNumLabels[0].text);
				box.mergeUI.OnRuneCraftingBtn();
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
				var runes = OpenInfo(game, 1).GetComponentInChildren<MercenaryFuncRune>();
				Assert.True(runes._honorUpBtn.isEnabled);

				runes.OnUpgradeHonor();
				Confirm();
				game.StepUntil(() => GameLayer.MercenarySystem.GetMercenary(1).Honor == 1);
				Assert.True(runes._runeEnchantAnim.upgrading);
				Assert.Equal(99000, GameLayer.RoleSystem.coin);
				// The enchant clip's end event ends the upgrade; the honor title's clip end lifts the input block.
				game.StepUntil(() => !runes._runeEnchantAnim.upgrading && !UIManager.Inst.interactionBlock.activeSelf);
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
				Assert.Equal("10/10", runes._medalLabel.text);

				runes.OnUpgradeQuality();
				Confirm();
				game.StepUntil(() => GameLayer.MercenarySystem.GetMercenary(1).Quality == 2);
				game.StepUntil(() => runes._medalLabel.text == "0/20");
				// The quality effect's end lifts the input block.
				game.StepUntil(() => !UIManager.Inst.interactionBlock.activeSelf);
				Assert.Empty(game.Exceptions);
			}
		}

		[Fact]
		public void J35ReadPostAndLikeTactics()
		{
			using (var game = new GameSession())
			{
				game.Boot();
				OpenInfo(game, 1).OnTacticViewClick();
				UIMercenaryTactic tactics = null;
				TacticBehaviour tactic = null;
				game.StepUntil(() => (tactics = Ui<UIMercenaryTactic>()) != null && (tactic = tactics.GetComponentInChildren<TacticBehaviour>()) != null);
				Assert.Equal("Ann", tactic._roleNameLabel.text);

				tactic.OnLikeClick();
				game.StepUntil(() => tactic._likeNumLabel.text == "4");

				tactics._tacticInput.value = "Shield first.";
				tactics.OnSendComment();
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
				skills.GetComponentInChildren<SkillUpgradeCell>().UpgradeSkill();
				var box = UIManager.Inst.warningUIRoot.GetComponentInChildren<UIConfirmBox>();
				Assert.Equal(Localization.Get("mercenary_lacksp_desc"), box.msgLabel.text);
				Confirm();

				info.TurnRight();
				Assert.Equal(2, info.data.BaseId);
				skills.GetComponentInChildren<SkillUpgradeCell>().UpgradeSkill();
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
