/*
 * Leaves skill 3 out of the normal list, so its slot stays 0, and adds buff 3725 at birth.
 * GetTarget casts skill 3 on the actor itself, returning 10, whenever the friendly total death
 * count is BIGGER than 0; otherwise it returns 0 with null outputs. The actor needs at least four
 * skills.
 */
using System.Collections.Generic;

namespace _AI
{
	public class AIInst_1012 : AIInst
	{
		public override int GetID()
		{
			return 1012;
		}
		
		public override void OnBirth(ActorController actor)
		{
			int[] heroSkillList = new int[actor.SkillList.Count];
			for(int i = 0; i < heroSkillList.Length; i++)
			{
				if(i == 3)continue;
				heroSkillList[i] = actor.SkillList[i].id;
			}
			//add buff 
			actor.BuffManager.AddBuff(3725, actor, 1, 0, null);
			actor.AIData.InitSkillNormalList(heroSkillList);
		}
		
		public override int GetTarget(ActorController actor, out ActorController target, out int[] skillList)
		{
			List<ActorController> targetList = new List<ActorController>();
			if(GameLayer.AISystem.CheckCondition(EAIConditionType.TOTAL_DIE_NUM, actor, EAIConditionTarget.FRIEND, ECompareType.BIGGER, 0, 0, targetList))
			{
				target = actor;
				skillList = new int[]{actor.SkillList[3].id};
				return 10;
			}
			
			target = null;
			skillList = null;
			return 0;
		}
	}
}
