/*
 * Keeps skill 2 out of the actor's normal list. It casts skill 2 on the actor itself, returning
 * 10, once the enemy's total attack count is BIGGER than 4 and the actor's count for skill 2's id
 * is 0. Otherwise, with rage BIGGER than 1, it casts skill 1 at the opposing team's Tank-job
 * actor, or else at the one lowest in attribute 4, returning 9. If both fail, it returns 0 with
 * null outputs.
 */
using System.Collections.Generic;
using UnityEngine;

namespace _AI
{
	public class AIInst_1002 : AIInst
	{
		public override int GetID()
		{
			return 1002;
		}
		
		public override void OnBirth(ActorController actor)
		{
			int[] heroSkillList = new int[actor.SkillList.Count];
			for(int i = 0; i < heroSkillList.Length; i++)
			{
				// Skipping index 2 leaves that slot at 0, because a new int array starts zeroed:
				// ids [a, b, c, d] give [a, b, 0, d].
				if(i == 2)continue;
				heroSkillList[i] = actor.SkillList[i].id;
			}
			actor.AIData.InitSkillNormalList(heroSkillList);
		}

		public override int GetTarget(ActorController actor, out ActorController target, out int[] skillList)
		{
			List<ActorController> targetList = new List<ActorController>();
			if(GameLayer.AISystem.CheckCondition(EAIConditionType.TOTAL_ATK_COUNT, actor, EAIConditionTarget.ENEMY, ECompareType.BIGGER, 4, 0, targetList) &&
				GameLayer.AISystem.CheckCondition(EAIConditionType.SKILL_ID_COUNT, actor, EAIConditionTarget.SELF, ECompareType.EQUAL, 0, actor.SkillList[2].id, targetList))
			{
				target = actor;
				if(target != null)
				{
					skillList = new int[]{actor.SkillList[2].id};
					return 10;
				}
			}
			//怒气够用释放怒气
			targetList.Clear();
			// This branch is reached both when the first check failed and when it passed without
			// returning.
			if(GameLayer.AISystem.CheckCondition(EAIConditionType.RAGE, actor, EAIConditionTarget.SELF, ECompareType.BIGGER, 1, 0, targetList))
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
					skillList = new int[]{actor.SkillList[1].id};
					return 9;
				}
			}
			
			target = null;
			skillList = null;
			return 0;
		}
	}
}
