/*
 * The normal list holds skill 0 alone, and GetTarget tries four tiers keyed mostly on the actor's
 * single-attack count, each aimed at the opposing team. Skill 2 is cast when that count is SMALLER
 * than 1 (return 10) or passes MOD 5 (return 9), at a Tank-job actor or else the one lowest in
 * attribute 4. Skill 1 follows when the count passes MOD 2 and rage is BIGGER than 1, at the actor
 * lowest in attribute 0 (return 2). Otherwise skill 0 goes to that same lowest-in-attribute-0 pick
 * (return 1).
 */
using System.Collections.Generic;

namespace _AI
{
	public class AIInst_1014 : AIInst
	{
		public override int GetID()
		{
			return 1014;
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
			if(GameLayer.AISystem.CheckCondition(EAIConditionType.SINGLE_ATK_COUNT, actor, EAIConditionTarget.SELF, ECompareType.SMALLER, 1, 0, targetList))
			{
				targetList.Clear();
				targetList.AddRange(actor.GetTargetTeam());
				target = GameLayer.AISystem.SelectTarget(targetList, ESelectTarget.JOB, (int)Consts.E_JOB.Tank,
					                                     ESelectTarget.NONE, 0, ESelectTarget.NONE, 0);
				if (target == null) {
					// Fallback for when the opposing team has no Tank-job actor.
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
			
			// Casts the same skill 2 as the tier above, but returns 9 rather than 10.
			if(GameLayer.AISystem.CheckCondition(EAIConditionType.SINGLE_ATK_COUNT, actor, EAIConditionTarget.SELF, ECompareType.MOD, 5, 0, targetList))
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
					skillList = new int[]{actor.SkillList[2].id};
					return 9;
				}
			}
			
			if(GameLayer.AISystem.CheckCondition(EAIConditionType.SINGLE_ATK_COUNT, actor, EAIConditionTarget.SELF, ECompareType.MOD, 2, 0, targetList) &&
				GameLayer.AISystem.CheckCondition(EAIConditionType.RAGE, actor, EAIConditionTarget.SELF, ECompareType.BIGGER, 1, 0, targetList))
			{
				targetList.Clear();
				targetList.AddRange(actor.GetTargetTeam());
				// Unlike the skill 2 tiers, this one skips the Tank-job preference and takes the
				// actor lowest in attribute 0 directly.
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
			
			// The fallback searches the opposing team, so 0 is returned only when that team yields
			// no pick for attribute 0.
			targetList.Clear();
			targetList.AddRange(actor.GetTargetTeam());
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
