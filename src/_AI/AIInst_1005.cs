/*
 * GetTarget opens with skill 2, aimed at the opposing actor with the highest PHY_ATTACK, when the
 * enemy side has job value 3, Caster or Yaozu and the actor's single-attack count is EQUAL to 0
 * (return 10). Next, skill 1 goes to the opposing actor lowest in attribute 0 when the
 * single-attack count passes MOD 2 and rage is BIGGER than 1 (return 2). Otherwise skill 0 goes to
 * the actor lowest in attribute 0 on the actor's own team (return 1). Only skill 0 is put in the
 * normal list at birth.
 */
using System.Collections.Generic;

namespace _AI
{
	public class AIInst_1005 : AIInst
	{
		public override int GetID()
		{
			return 1005;
		}
		
		public override void OnBirth(ActorController actor)
		{
			int[] heroSkillList = new int[1];
			heroSkillList[0] = actor.SkillList[0].id;
			actor.AIData.InitSkillNormalList(heroSkillList);
		}
		
		public override int GetTarget(ActorController actor, out ActorController target, out int[] skillList)
		{
			List<ActorController> targetList = new List<ActorController>();
			// || short-circuits, so once one job check succeeds the later checks don't run and add
			// nothing to targetList.
			if(GameLayer.AISystem.CheckCondition(EAIConditionType.JOB, actor, EAIConditionTarget.ENEMY, ECompareType.EQUAL, 3, 0, targetList) ||
				GameLayer.AISystem.CheckCondition(EAIConditionType.JOB, actor, EAIConditionTarget.ENEMY, ECompareType.EQUAL, (int)Consts.E_JOB.Caster, 0, targetList) ||
				GameLayer.AISystem.CheckCondition(EAIConditionType.JOB, actor, EAIConditionTarget.ENEMY, ECompareType.EQUAL, (int)Consts.E_JOB.Yaozu, 0, targetList))
			{
				if(GameLayer.AISystem.CheckCondition(EAIConditionType.SINGLE_ATK_COUNT, actor, EAIConditionTarget.SELF, ECompareType.EQUAL, 0, 0, targetList))
				{
					// Drops any enemies the job checks appended, so the pick is made over the
					// whole opposing team.
					targetList.Clear();
					targetList.AddRange(actor.GetTargetTeam());
					target = GameLayer.AISystem.SelectTarget(targetList, ESelectTarget.ATTR_HIGHEST, 
						                                     (int)CombatAttrController.EFightAttr.PHY_ATTACK,
						                                     ESelectTarget.NONE, 0, 
						                                     ESelectTarget.NONE, 0);
					if(target != null)
					{
						skillList = new int[]{actor.SkillList[2].id};
						return 10;
					}
				}
			}
			
			if(GameLayer.AISystem.CheckCondition(EAIConditionType.SINGLE_ATK_COUNT, actor, EAIConditionTarget.SELF, ECompareType.MOD, 2, 0, targetList) &&
				GameLayer.AISystem.CheckCondition(EAIConditionType.RAGE, actor, EAIConditionTarget.SELF, ECompareType.BIGGER, 1, 0, targetList))
			{
				targetList.Clear();
				targetList.AddRange(actor.GetTargetTeam());
				target = GameLayer.AISystem.SelectTarget(targetList, ESelectTarget.ATTR_LOWEST,
				                                         0,
				                                         ESelectTarget.NONE, 0, 
				                                         ESelectTarget.NONE, 0);
				if(target != null)
				{
					skillList = new int[]{actor.SkillList[1].id};
					return 2;
				}
			}
			
			// The fallback searches the actor's own team, so 0 is returned only when that
			// selection yields null.
			targetList.Clear();
			targetList.AddRange(actor.GetOwnTeam());
			target = GameLayer.AISystem.SelectTarget(targetList, ESelectTarget.ATTR_LOWEST,
			                                         0,
			                                         ESelectTarget.NONE, 0, 
			                                         ESelectTarget.NONE, 0);
			if(target != null)
			{
				skillList = new int[]{actor.SkillList[0].id};
				return 1;
			}
			
			target = null;
			skillList = null;
			return 0;
		}
	}
}
