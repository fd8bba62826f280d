/*
 * Exercises AISystem's condition checks, target selectors and skill rotation on one battle of
 * three player fighters and three enemy fighters. xUnit builds a new instance for each test, so
 * every test joins these fighters into a battle of its own. Check clears the shared _listed list
 * and hands it to CheckCondition, so after each call the list holds only the fighters that call
 * reported as passing. Select always searches the enemy team, whoever asks. Each test sets HP,
 * rage, buffs, deaths or skill use, then reads the result, so the expectations follow from the
 * fighter data in the class summary.
 */
using System.Collections.Generic;
using _AI;
using Xunit;
using static ActorController.Team;

namespace Game.Tests
{
	/// <summary>
	/// The AI conditions, target selectors and skill rotation through AISystem, on MonsterData fighters: player team
	/// 101 (job 1, race 5), 102 (job 2, race 5), 103 (job 6, race 4); enemy team 104 (job 3, race 6,
	/// HP 1500), 105 (job 5, race 7, HP 1100), 106 (job 8, race 3, HP 2500).
	/// </summary>
	public class AITests
	{
		readonly BattleController _battle = TestBattle.Start();
		/// <summary>
		/// p0 to p2 are 101 to 103 on the player team, and e0 to e2 are 104 to 106 on the enemy
		/// team, in join order.
		/// </summary>
		readonly ActorController p0, p1, p2, e0, e1, e2;
		readonly List<ActorController> _listed = new List<ActorController>();

		public AITests()
		{
			p0 = _battle.Join(101, Player);
			p1 = _battle.Join(102, Player);
			p2 = _battle.Join(103, Player);
			e0 = _battle.Join(104, Enemy);
			e1 = _battle.Join(105, Enemy);
			e2 = _battle.Join(106, Enemy);
		}

		/// <summary>
		/// param2 carries a second value that some conditions need: a buff status, a skill type, a
		/// skill id or a fighter id, as the tests below use it.
		/// </summary>
		bool Check(EAIConditionType type, ActorController actor, EAIConditionTarget tar, ECompareType comp, int param1, int param2 = 0)
		{
			_listed.Clear();
			return GameLayer.AISystem.CheckCondition(type, actor, tar, comp, param1, param2, _listed);
		}

		/// <summary>
		/// A second selector that is not NONE narrows the fighters the first one kept, as the JOB
		/// pairs below show.
		/// </summary>
		ActorController Select(ESelectTarget s1, int param1, ESelectTarget s2 = ESelectTarget.NONE, int param2 = 0)
		{
			return GameLayer.AISystem.SelectTarget(_battle.EnemyTeam, s1, param1, s2, param2);
		}

		[Fact]
		public void FighterConditionsListTheLivingFightersOfTheSideThatPass()
		{
			// Among the enemies only 105 has job 5.
			Assert.True(Check(EAIConditionType.JOB, p0, EAIConditionTarget.ENEMY, ECompareType.EQUAL, 5));
			Assert.Equal(new[] { e1 }, _listed);
			// FRIEND spans p2's whole team, p2 included: 101 and 102 have race 5, above 4, while
			// p2's own race 4 is not, which is also why SELF fails next.
			Assert.True(Check(EAIConditionType.RACE, p2, EAIConditionTarget.FRIEND, ECompareType.BIGGER, 4));
			Assert.Equal(new[] { p0, p1 }, _listed);
			Assert.False(Check(EAIConditionType.RACE, p2, EAIConditionTarget.SELF, ECompareType.BIGGER, 4));

			p0.rageManager.Rage = 4;
			p1.rageManager.Rage = 6;
			// 101's rage of 4 and 103's untouched rage are both below 5, and 102's 6 is not.
			Assert.True(Check(EAIConditionType.RAGE, p0, EAIConditionTarget.FRIEND, ECompareType.SMALLER, 5));
			Assert.Equal(new[] { p0, p2 }, _listed);

			e2.battleAtt.HP = 625;
			// HP rate is in ten-thousandths: 625 of 2500 gives 2500, below 3000, while the enemies
			// at full health sit at 10000, so only 106 is listed.
			Assert.True(Check(EAIConditionType.HPRATE, p0, EAIConditionTarget.ENEMY, ECompareType.SMALLER, 3000));
			Assert.Equal(new[] { e2 }, _listed);

			e0.BuffManager.AddBuff(2, p0); // stun
			// param1 of 1 asks for fighters that have the status given in param2, and 0 asks for
			// those without it; only 104 is stunned.
			Assert.True(Check(EAIConditionType.BUFF_STATUS, p0, EAIConditionTarget.ENEMY, ECompareType.EQUAL, 1, (int)BuffStatusType.Stunned));
			Assert.Equal(new[] { e0 }, _listed);
			Assert.True(Check(EAIConditionType.BUFF_STATUS, p0, EAIConditionTarget.ENEMY, ECompareType.EQUAL, 0, (int)BuffStatusType.Stunned));
			Assert.Equal(new[] { e1, e2 }, _listed);

			e1.Kill();
			// Once 105 dies, no living enemy has job 5, so the dead fighter no longer counts.
			Assert.False(Check(EAIConditionType.JOB, p0, EAIConditionTarget.ENEMY, ECompareType.EQUAL, 5));
		}

		[Fact]
		public void DeathConditionsCountTheDeadAndTheDeaths()
		{
			e0.Kill();
			e2.Kill();
			// TOTAL_DIE_NUM counts the side's dead fighters: 104 and 106.
			Assert.True(Check(EAIConditionType.TOTAL_DIE_NUM, p0, EAIConditionTarget.ENEMY, ECompareType.EQUAL, 2));
			Assert.Equal(new[] { e0, e2 }, _listed);
			Assert.False(Check(EAIConditionType.TOTAL_DIE_NUM, p0, EAIConditionTarget.FRIEND, ECompareType.BIGGER, 0));
			// SINGLE_DIE takes a fighter id in param1: 106 is dead and is listed, while 105, the
			// asking fighter itself, is alive.
			Assert.True(Check(EAIConditionType.SINGLE_DIE, e1, EAIConditionTarget.FRIEND, ECompareType.EQUAL, 106));
			Assert.Equal(new[] { e2 }, _listed);
			Assert.False(Check(EAIConditionType.SINGLE_DIE, e1, EAIConditionTarget.FRIEND, ECompareType.EQUAL, 105));

			// A revived fighter is no longer dead, but its death still counts (revived within a skill,
			// whose channel shows it later).
			var context = new SkillContext { PlayChannel = new SkillPlayer.Channel() };
			e0.Relive(context, 0.5f);
			e0.Kill();
			e0.Relive(context, 0.5f);
			// Trace: 104 died, was revived, died again and was revived again, and 106 died once.
			// So one fighter is dead now (106), but the side has three deaths, two of them 104's,
			// which SINGLE_DIE_COUNT compares with param1 for the id given in param2.
			Assert.True(Check(EAIConditionType.TOTAL_DIE_NUM, p0, EAIConditionTarget.ENEMY, ECompareType.EQUAL, 1));
			Assert.True(Check(EAIConditionType.TOTAL_DIE_COUNT, p0, EAIConditionTarget.ENEMY, ECompareType.EQUAL, 3));
			Assert.True(Check(EAIConditionType.SINGLE_DIE_COUNT, p0, EAIConditionTarget.ENEMY, ECompareType.EQUAL, 2, 104));
			Assert.Equal(new[] { e0 }, _listed);
			Assert.False(Check(EAIConditionType.SINGLE_DIE_COUNT, p0, EAIConditionTarget.ENEMY, ECompareType.EQUAL, 1, 104));
		}

		[Fact]
		public void AttackConditionsReadWhatTheSkillsUsedRecorded()
		{
			p0.Use(0, e0);
			p0.Use(0, e0);
			p1.Use(1, e1);
			// The player side made three attacks: two by 101 and one by 102. MOD holds when the
			// count divides evenly by the parameter: 3 by 3 passes, 3 by 2 fails.
			Assert.True(Check(EAIConditionType.TOTAL_ATK_COUNT, p2, EAIConditionTarget.FRIEND, ECompareType.EQUAL, 3));
			Assert.True(Check(EAIConditionType.TOTAL_ATK_COUNT, p2, EAIConditionTarget.FRIEND, ECompareType.MOD, 3));
			Assert.False(Check(EAIConditionType.TOTAL_ATK_COUNT, p2, EAIConditionTarget.FRIEND, ECompareType.MOD, 2));
			// The enemy side attacked nothing, so its count is 0.
			Assert.True(Check(EAIConditionType.TOTAL_ATK_COUNT, p2, EAIConditionTarget.ENEMY, ECompareType.EQUAL, 0));
			// Only 101 made more than one attack.
			Assert.True(Check(EAIConditionType.SINGLE_ATK_COUNT, p2, EAIConditionTarget.FRIEND, ECompareType.BIGGER, 1));
			Assert.Equal(new[] { p0 }, _listed);
			// Here param2 is a skill type: 102's one attack was magic.
			Assert.True(Check(EAIConditionType.SKILL_COUNT, p2, EAIConditionTarget.FRIEND, ECompareType.EQUAL, 1, (int)_Skill.SkillType.MagicAtk));
			Assert.Equal(new[] { p1 }, _listed);
			// Here param2 is a skill id: 102 used skill 7 once.
			Assert.True(Check(EAIConditionType.SKILL_ID_COUNT, p1, EAIConditionTarget.SELF, ECompareType.EQUAL, 1, 7));

			// Slash (skill 1): ceil(100² / (10·70 + 1)) twice on 104; Hush (skill 7, magic):
			// ceil(120² / (10·30 + 1)) on 105.
			Assert.True(Check(EAIConditionType.DMG, p0, EAIConditionTarget.ENEMY, ECompareType.EQUAL, 30));
			// Worked: 10000 / 701 is about 14.27, rounded up to 15, and two hits make 30 on 104;
			// 14400 / 301 is about 47.84, rounded up to 48 on 105. So DMG reads the damage each
			// fighter has taken.
			Assert.Equal(new[] { e0 }, _listed);
			Assert.True(Check(EAIConditionType.DMG, p0, EAIConditionTarget.ENEMY, ECompareType.EQUAL, 48));
			Assert.Equal(new[] { e1 }, _listed);
			// After AfterAttack for 102, no enemy shows damage above 0, not even 104, which 101
			// hit, so the whole damage record is gone.
			GameLayer.AISystem.AfterAttack(p1);
			Assert.False(Check(EAIConditionType.DMG, p0, EAIConditionTarget.ENEMY, ECompareType.BIGGER, 0));
		}

		[Fact]
		public void SkillRotationMovesOnAfterEachAttackAndASpecialSkillGoesFirstOnce()
		{
			// 104 holds Shield Bash (skill 5) at index 0 and Slash (skill 1) at index 1.
			e0.AIData.InitSkillNormalList(new[] { 1, 0, 5 });
			// The rotation list holds skill indices. The asserts see 1 first, then 0 after one
			// AfterAttack, then 1 again rather than 5; 104 holds only indices 0 and 1.
			Assert.Equal(1, e0.AIData.GetCurSkill());
			GameLayer.AISystem.AfterAttack(e0);
			Assert.Equal(0, e0.CurrentSkillIdx);
			GameLayer.AISystem.AfterAttack(e0);
			Assert.Equal(1, e0.CurrentSkillIdx);

			// The special list holds skill ids: skill 5 maps to index 0 and comes before the
			// rotation, and after MoveNextSkill the rotation's 1 is back.
			e0.AIData.InitSkillSpecialList(new[] { 5 });
			Assert.Equal(0, e0.AIData.GetCurSkill());
			e0.AIData.MoveNextSkill();
			Assert.Equal(1, e0.AIData.GetCurSkill());

			// A fighter that cannot use the skill now falls back to its basic one.
			e0.BuffManager.AddBuff(2, p0); // stun
			Assert.Equal(0, e0.AIData.GetCurSkill());
		}

		[Fact]
		public void FilterSelectorsKeepTheLivingFightersThatMatch()
		{
			// Each id, job and race here matches one enemy: id 105, job 3 for 104, race 3 for 106.
			Assert.Same(e1, Select(ESelectTarget.ID, 105));
			Assert.Same(e0, Select(ESelectTarget.JOB, 3));
			Assert.Same(e2, Select(ESelectTarget.RACE, 3));

			e0.battleAtt.HP = 750;
			// 750 of 1500 is 5000 ten-thousandths, which is under 5001. It is not above 5000, so
			// the JOB 3 pair finds no one, while 106 at 10000 passes with JOB 8; both bounds are
			// strict.
			Assert.Same(e0, Select(ESelectTarget.HPRATE_LO_THAN, 5001));
			Assert.Same(e2, Select(ESelectTarget.HPRATE_HI_THAN, 5000, ESelectTarget.JOB, 8));
			Assert.Null(Select(ESelectTarget.HPRATE_HI_THAN, 5000, ESelectTarget.JOB, 3));

			e0.rageManager.Rage = 3;
			e1.rageManager.Rage = 6;
			// Rage comparisons are strict: 104, at exactly 3, passes neither of them, while 105 at
			// 6 is above and the untouched 106 is below.
			Assert.Same(e1, Select(ESelectTarget.RAGE_HI_THAN, 3));
			Assert.Null(Select(ESelectTarget.RAGE_HI_THAN, 3, ESelectTarget.JOB, 3));
			Assert.Same(e2, Select(ESelectTarget.RAGE_LO_THAN, 3));
			Assert.Null(Select(ESelectTarget.RAGE_LO_THAN, 3, ESelectTarget.JOB, 3));

			e2.BuffManager.AddBuff(3, p0); // silence
			// 106 is the only enemy with any status here, and the mask of Silent and Stunned finds
			// it.
			Assert.Same(e2, Select(ESelectTarget.BUFF_STATUS, (int)BuffStatusType.Silent | (int)BuffStatusType.Stunned));

			// Index 0 of 104 is Shield Bash, skill 5, and SKILL_USED matches that skill id.
			e0.Use(0, p0);
			Assert.Same(e0, Select(ESelectTarget.SKILL_USED, 5));

			e1.Kill();
			// The dead 105 is no longer found by its id, and NONE selects nobody.
			Assert.Null(Select(ESelectTarget.ID, 105));
			Assert.Null(Select(ESelectTarget.NONE, 0));
		}

		[Fact]
		public void ExtremeSelectorsKeepEveryLivingFighterAtTheExtreme()
		{
			// The highest HP is 106's 2500, and the lowest physical defense is 105's.
			Assert.Same(e2, Select(ESelectTarget.ATTR_HIGHEST, (int)AttrType.HP));
			Assert.Same(e1, Select(ESelectTarget.ATTR_LOWEST, (int)AttrType.PhyDef));

			e0.rageManager.Rage = 3;
			e1.rageManager.Rage = 3;
			// 104 and 105 tie at rage 3, above 106, and both stay at the extreme; JOB 5 then keeps
			// 105, while JOB 8 keeps nobody.
			Assert.Same(e1, Select(ESelectTarget.RAGE_HIGHEST, 0, ESelectTarget.JOB, 5));
			Assert.Null(Select(ESelectTarget.RAGE_HIGHEST, 0, ESelectTarget.JOB, 8));
			Assert.Same(e2, Select(ESelectTarget.RAGE_LOWEST, 0));

			e2.Kill();
			// With 106 dead, 104 at 1500 has the most HP, and the lowest rage is the tie between
			// 104 and 105, where JOB 5 picks 105.
			Assert.Same(e0, Select(ESelectTarget.ATTR_HIGHEST, (int)AttrType.HP));
			Assert.Same(e1, Select(ESelectTarget.RAGE_LOWEST, 0, ESelectTarget.JOB, 5));
		}
	}
}
