/*
 * The normal list is skill 0 alone, and GetTarget tries its tiers in order. With rage BIGGER than
 * 1, skill 2 goes to an opposing actor of job value 1, or else to the opposing actor lowest in
 * attribute 5 (return 10). When the single-attack count passes MOD 2 and rage is BIGGER than 1,
 * skill 1 goes to the actor lowest in attribute 0 on the actor's own team (return 2). Otherwise
 * skill 0 goes to that same own-team pick (return 1), and 0 comes back only when no pick is found.
 */
using System.Collections.Generic;

namespace _AI
{
	public class AIInst_1004 : AIInst
	{
		public override int GetID()
		{
			return 1004;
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
			//怒气够用释放怒气大招
			if(GameLayer.AISystem.CheckCondition(EAIConditionType.RAGE, actor, EAIConditionTarget.SELF, ECompareType.BIGGER, 1, 0, targetList))
			{
				targetList.Clear();
				targetList.AddRange(actor.GetTargetTeam());
				target = GameLayer.AISystem.SelectTarget(targetList, ESelectTarget.JOB, 1,
					                                     ESelectTarget.NONE, 0, ESelectTarget.NONE, 0);
				if (target == null) {
					target = GameLayer.AISystem.SelectTarget(targetList, ESelectTarget.ATTR_LOWEST,
					                                         5,
					                                         ESelectTarget.NONE, 0, 
					                                         ESelectTarget.NONE, 0);
				}
					
				if(target != null)
				{
					skillList = new int[]{actor.SkillList[2].id};
					return 10;
				}
			}
			// Rage BIGGER than 1 is already enough to enter the first tier. So this tier only sees
			// that rage level when the first tier entered but found no target.
			if(GameLayer.AISystem.CheckCondition(EAIConditionType.SINGLE_ATK_COUNT, actor, EAIConditionTarget.SELF, ECompareType.MOD, 2, 0, targetList) &&
				GameLayer.AISystem.CheckCondition(EAIConditionType.RAGE, actor, EAIConditionTarget.SELF, ECompareType.BIGGER, 1, 0, targetList))
			{
				targetList.Clear();
				// Skill 1 here picks from the actor's own team rather than the opposing one.
				targetList.AddRange(actor.GetOwnTeam());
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
