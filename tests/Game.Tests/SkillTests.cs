using UnityEngine;
using Xunit;
using static ActorController.Team;

namespace Game.Tests
{
	/// <summary>
	/// Skills through SkillSystem and buffs through BuffManager, on MonsterData fighters: player team
	/// 101 (PhyAtk 100, MagicDef 30; Slash), 102 (MagicDef 60; Fireball, Hush), 103 (Cure 80,
	/// MagicDef 50; Heal, War Cry); enemy team 104 (PhyDef 70; Shield Bash), 106 (MagicAtk 150;
	/// Fireball, Meteor).
	/// </summary>
	public class SkillTests
	{
		readonly BattleController _battle = TestBattle.Start();
		readonly ActorController p0, p1, p2, e0, e1;

		public SkillTests()
		{
			p0 = _battle.Join(101, Player);
			p1 = _battle.Join(102, Player);
			p2 = _battle.Join(103, Player);
			e0 = _battle.Join(104, Enemy);
			e1 = _battle.Join(106, Enemy);
		}

		[Fact]
		public void PhysicalSkillTakesTheFormulaDamageFromItsTarget()
		{
			Assert.True(p0.Use(0, e0));
			// ceil(100² / (10·70 + 1))
			Assert.Equal(1500 - 15, e0.battleAtt.HP);
		}

		[Fact]
		public void RageSkillCostsItsRageAndHitsTheWholeEnemyTeam()
		{
			e1.rageManager.Rage = 5;
			Assert.True(GameLayer.SkillSystem.CanUseSkill(e1, 1));
			Assert.True(e1.Use(1, p0));
			// ceil(1.5 · 150² / (10·MagicDef + 1)) on each player
			Assert.Equal(new float[] { 1000 - 113, 800 - 57, 900 - 68 }, new[] { p0.battleAtt.HP, p1.battleAtt.HP, p2.battleAtt.HP });
			Assert.Equal(2, e1.rageManager.Rage);
			Assert.False(GameLayer.SkillSystem.CanUseSkill(e1, 1));
			// Without the rage the cast falls back to the first skill, which hits its target alone.
			Assert.True(e1.Use(1, p0));
			Assert.Equal(new float[] { 800 - 57, 900 - 68 }, new[] { p1.battleAtt.HP, p2.battleAtt.HP });
			Assert.Equal(2, e1.rageManager.Rage);
			// A rage gain adds its per-level bonus above the first level, as its tooltip shows: 1 + 2·1.
			var gain = new Assets.GameLogic.Data.SkillEffectData { levelAddVal = 1 };
			gain.param[0] = 1;
			GameLayer.SkillSystem.dicSkillEffects[11].Process(new SkillContext { SkillLvl = 3 }, gain, e1);
			Assert.Equal(5, e1.rageManager.Rage);
		}

		[Fact]
		public void HealAddsTheHealersCureUpToMaxHP()
		{
			p0.battleAtt.HP = 900;
			p2.Use(0, p0);
			Assert.Equal(980, p0.battleAtt.HP);
			p2.Use(0, p0);
			Assert.Equal(1000, p0.battleAtt.HP);

			// Played as in a fight (the boot scene's AudioGame gives the cast its sound; the presentation's hit
			// points run the queued actions), the heal shows its effect on the healed fighter.
			new GameObject("AudioGame").AddComponent<AudioGame>();
			var channel = new SkillPlayer.Channel();
			Assert.True(GameLayer.SkillSystem.UseSkill(p2, p0, 0, channel));
			channel.Play();
			channel.HandleOneHit();
			channel.HandleOneHit();
			Assert.NotNull(GameObject.Find("healing(Clone)"));
		}

		[Fact]
		public void AttributeBuffRaisesTheAttributeForItsTurnsThenIsUndone()
		{
			// War Cry: +20% of base PhyAtk on the caster's team for 2 turns.
			p2.Use(1, p0);
			Assert.Equal(new float[] { 120, 36, 24 }, new[] { p0.battleAtt.PhyAtk, p1.battleAtt.PhyAtk, p2.battleAtt.PhyAtk });
			p0.TriggerBuffManager(2);
			Assert.Equal(120, p0.battleAtt.PhyAtk);
			p0.TriggerBuffManager(2);
			Assert.Equal(100, p0.battleAtt.PhyAtk);
			Assert.Null(p0.BuffManager.GetBuff(1));
			Assert.Equal(36, p1.battleAtt.PhyAtk);
		}

		[Fact]
		public void StunBlocksEverySkillAndSilenceOnlyTheRageSkillsUntilTheyEnd()
		{
			e0.Use(0, p1);
			Assert.False(GameLayer.SkillSystem.CanUseSkill(p1, 0));
			p1.TriggerBuffManager(2);
			Assert.True(GameLayer.SkillSystem.CanUseSkill(p1, 0));

			e1.rageManager.Rage = 5;
			p1.Use(1, e1);
			Assert.False(GameLayer.SkillSystem.CanUseSkill(e1, 1));
			Assert.True(GameLayer.SkillSystem.CanUseSkill(e1, 0));
			e1.TriggerBuffManager(2);
			e1.TriggerBuffManager(2);
			Assert.True(GameLayer.SkillSystem.CanUseSkill(e1, 1));
		}
	}
}
