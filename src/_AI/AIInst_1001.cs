/*
 * At birth all of the actor's skills form the normal list. GetTarget first tries skill 2 when rage
 * is BIGGER than 4 (returning 10), then skill 1 when rage is BIGGER than 2 and the single-attack
 * count is BIGGER than 2 (returning 9). Each branch targets the opposing team, preferring a
 * Tank-job actor and falling back to the one lowest in attribute 4. When no target is found, it
 * returns 0 with null outputs.
 */
using System.Collections.Generic;

namespace _AI
{
	public class AIInst_1001 : AIInst
	{
		public override int GetID()
		{
			return 1001;
		}
		
		public override void OnBirth(ActorController actor)
		{
			int[] heroSkillList = new int[actor.SkillList.Count];
			for(int i = 0; i < heroSkillList.Length; i++)
			{
				heroSkillList[i] = actor.SkillList[i].id;
			}
			actor.AIData.InitSkillNormalList(heroSkillList);
		}

		public override int GetTarget(ActorController actor, out ActorController target, out int[] skillList)
		{
			//怒气够用释放怒气大招
			List<ActorController> targetList = new List<ActorController>();
			if(GameLayer.AISystem.CheckCondition(EAIConditionType.RAGE, actor, EAIConditionTarget.SELF, ECompareType.BIGGER, 4, 0, targetList))
			{
				targetList.AddRange(actor.GetTargetTeam());
				target = GameLayer.AISystem.SelectTarget(targetList, ESelectTarget.JOB, (int)Consts.E_JOB.Tank,
					                                     ESelectTarget.NONE, 0, ESelectTarget.NONE, 0);
				if (target == null)
				{
					// Fallback for when the opposing team has no Tank-job actor.
					target = GameLayer.AISystem.SelectTarget(targetList, ESelectTarget.ATTR_LOWEST,
					                                         4,
					                                         ESelectTarget.NONE, 0, 
					                                         ESelectTarget.NONE, 0);
				}
				if(target != null)
				{
					// Index 2 is read here, so the actor needs at least three skills.
					skillList = new int[]{actor.SkillList[2].id};
					return 10;
				}
			}
			// Empties the list, which the first branch may have filled with the opposing team when
			// it found no target, so the next checks start from nothing.
			targetList.Clear();
			if(GameLayer.AISystem.CheckCondition(EAIConditionType.RAGE, actor, EAIConditionTarget.SELF, ECompareType.BIGGER, 2, 0, targetList) &&
				GameLayer.AISystem.CheckCondition(EAIConditionType.SINGLE_ATK_COUNT, actor, EAIConditionTarget.SELF, ECompareType.BIGGER, 2, 0, targetList))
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
