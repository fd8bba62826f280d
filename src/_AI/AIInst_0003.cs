/*
 * Sets up an actor whose normal list holds only skill 0 and whose GetTarget chooses between skill
 * 2 and skill 1 from the actor's own rage and single-attack count. Both branches pick from the
 * opposing team: first an actor of the Tank job and, failing that, the one lowest in attribute 4.
 * The branch for rage BIGGER than 4 is tried first and returns 10. The branch for rage BIGGER than
 * 2 together with a single-attack count BIGGER than 2 returns 9. When neither finds a target, both
 * outputs are null and 0 is returned.
 */
using System.Collections.Generic;


namespace _AI
{
	public class AIInst_0003 : AIInst
	{
		public override int GetID()
		{
			return 3;
		}
		
		public override void OnBirth(ActorController actor)
		{
			// Only skill 0 goes into the normal list, and skills 1 and 2 are left to GetTarget.
			// GetTarget reads indices up to 2, so the actor needs at least three skills.
			int[] heroSkillList = new int[1];
			heroSkillList[0] = actor.SkillList[0].id;
			actor.AIData.InitSkillNormalList(heroSkillList);
		}

		public override int GetTarget(ActorController actor, out ActorController target, out int[] skillList)
		{
			//怒气够用释放怒气大招
			List<ActorController> targetList = new List<ActorController>();
			if(GameLayer.AISystem.CheckCondition(EAIConditionType.RAGE, actor, EAIConditionTarget.SELF, ECompareType.BIGGER, 4, 0, targetList))
			{
				// Drops anything the rage check put into the list, so that only the opposing team
				// is searched.
				targetList.Clear();

				targetList.AddRange(actor.GetTargetTeam());
				target = GameLayer.AISystem.SelectTarget(targetList, ESelectTarget.JOB, (int)Consts.E_JOB.Tank, 
					                                     ESelectTarget.NONE, 0, 
					                                     ESelectTarget.NONE, 0);
				if (target == null) {
					// Fallback for when the opposing team has no Tank-job actor.
					target = GameLayer.AISystem.SelectTarget(targetList, ESelectTarget.ATTR_LOWEST, 4,
					                                         ESelectTarget.NONE, 0, 
					                                         ESelectTarget.NONE, 0);
				}
				if(target != null)
				{
					skillList = new int[]{actor.SkillList[2].id};
					return 10;
				}
			}
			if(GameLayer.AISystem.CheckCondition(EAIConditionType.RAGE, actor, EAIConditionTarget.SELF, ECompareType.BIGGER, 2, 0, targetList) &&
				GameLayer.AISystem.CheckCondition(EAIConditionType.SINGLE_ATK_COUNT, actor, EAIConditionTarget.SELF, ECompareType.BIGGER, 2, 0, targetList))
			{
				targetList.Clear();
				targetList.AddRange(actor.GetTargetTeam());
				target = GameLayer.AISystem.SelectTarget(targetList, ESelectTarget.JOB, (int)Consts.E_JOB.Tank, 
					                                     ESelectTarget.NONE, 0, 
					                                     ESelectTarget.NONE, 0);
				if (target == null) {
					target = GameLayer.AISystem.SelectTarget(targetList, ESelectTarget.ATTR_LOWEST, 4,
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
