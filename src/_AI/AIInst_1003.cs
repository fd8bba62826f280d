/*
 * The normal list is skill 0 alone, and GetTarget walks three tiers, stopping at the first one
 * that finds a target. Skill 2 goes to the opposing team's Tank-job actor, or else the one lowest
 * in attribute 4, when rage is BIGGER than 0 and the actor's count for skill 2's id is SMALLER
 * than 1 (return 10). Skill 1 goes to the opposing team's actor lowest in attribute 0 when the
 * single-attack count passes MOD 2 and rage is BIGGER than 1 (return 2). Otherwise skill 0 goes to
 * the actor lowest in attribute 0 on the actor's own team (return 1).
 */
using System.Collections.Generic;

namespace _AI
{
	public class AIInst_1003 : AIInst
	{
		public override int GetID()
		{
			return 1003;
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
			//怒气够用释放怒气
			if(GameLayer.AISystem.CheckCondition(EAIConditionType.RAGE, actor, EAIConditionTarget.SELF, ECompareType.BIGGER, 0, 0, targetList) &&
				GameLayer.AISystem.CheckCondition(EAIConditionType.SKILL_ID_COUNT, actor, EAIConditionTarget.SELF, ECompareType.SMALLER, 1, actor.SkillList[2].id, targetList))
			{
				targetList.Clear();
				targetList.AddRange(actor.GetTargetTeam());
				target = GameLayer.AISystem.SelectTarget(targetList, ESelectTarget.JOB, (int)Consts.E_JOB.Tank,
					                                     ESelectTarget.NONE, 0, ESelectTarget.NONE, 0);
				if (target == null)
				{
					target = GameLayer.AISystem.SelectTarget(targetList, ESelectTarget.ATTR_LOWEST,
					                                         4,
					                                         ESelectTarget.NONE, 0, 
					                                         ESelectTarget.NONE, 0);
				}
				if(target != null)
				{
					skillList = new int[]{actor.SkillList[2].id};
					return 10;
				}
			}
			if(GameLayer.AISystem.CheckCondition(EAIConditionType.SINGLE_ATK_COUNT, actor, EAIConditionTarget.SELF, ECompareType.MOD, 2, 0, targetList) &&
				GameLayer.AISystem.CheckCondition(EAIConditionType.RAGE, actor, EAIConditionTarget.SELF, ECompareType.BIGGER, 1, 0, targetList))
			{
				// Clears whatever the earlier tier or the checks left in the list before loading
				// the opposing team.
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
			
			// The last resort picks from the actor's own team, not the enemies, so 0 is returned
			// only when that selection yields null.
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
