/*
 * The normal list omits skill 2, whose slot stays 0. GetTarget casts skill 2 on the actor itself
 * when the single-attack count passes MOD 4 or is EQUAL to 1, returning 10. Otherwise, with rage
 * BIGGER than 1, skill 1 goes to the opposing Tank-job actor, or else the one lowest in attribute
 * 4, returning 9. When neither applies, it returns 0 with null outputs.
 */
using System.Collections.Generic;

namespace _AI
{
	public class AIInst_1008 : AIInst
	{
		public override int GetID()
		{
			return 1008;
		}
		
		public override void OnBirth(ActorController actor)
		{
			int[] heroSkillList = new int[actor.SkillList.Count];
			for(int i = 0; i < heroSkillList.Length; i++)
			{
				if(i == 2)continue;
				heroSkillList[i] = actor.SkillList[i].id;
			}
			actor.AIData.InitSkillNormalList(heroSkillList);
		}
		
		public override int GetTarget(ActorController actor, out ActorController target, out int[] skillList)
		{
			List<ActorController> targetList = new List<ActorController>();
			// || short-circuits, so the EQUAL 1 check runs only when the MOD 4 check fails.
			if(GameLayer.AISystem.CheckCondition(EAIConditionType.SINGLE_ATK_COUNT, actor, EAIConditionTarget.SELF, ECompareType.MOD, 4, 0, targetList) ||
				GameLayer.AISystem.CheckCondition(EAIConditionType.SINGLE_ATK_COUNT, actor, EAIConditionTarget.SELF, ECompareType.EQUAL, 1, 0, targetList))
			{
				target = actor;
				if(target != null)
				{
					skillList = new int[]{actor.SkillList[2].id};
					return 10;
				}
			}
			
			// Drops anything the single-attack checks left in the list before the rage check
			// reuses it.
			targetList.Clear();
			if(GameLayer.AISystem.CheckCondition(EAIConditionType.RAGE, actor, EAIConditionTarget.SELF, ECompareType.BIGGER, 1, 0, targetList))
			{
				targetList.Clear();
				targetList.AddRange(actor.GetTargetTeam());
				target = GameLayer.AISystem.SelectTarget(targetList, ESelectTarget.JOB, (int)Consts.E_JOB.Tank,
					                                     ESelectTarget.NONE, 0, ESelectTarget.NONE, 0);
				if (target == null) {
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
