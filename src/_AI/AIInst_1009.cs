/*
 * Leaves skill 0 out of the normal list and gives the actor buff 3050 and halo 3049 at birth. When
 * the friendly total death count is BIGGER than 0, it casts skill 0 at a friend and returns 10.
 */
using System.Collections.Generic;

namespace _AI
{
	public class AIInst_1009 : AIInst
	{
		public override int GetID()
		{
			return 1009;
		}
		
		public override void OnBirth(ActorController actor)
		{
			int[] heroSkillList = new int[actor.SkillList.Count];
			for(int i = 0; i < heroSkillList.Length; i++)
			{
				if(i == 0)continue;
				heroSkillList[i] = actor.SkillList[i].id;
			}
			actor.BuffManager.AddBuff(3050, actor, 1, 0, null);
			actor.HaloManager.AddHalo(3049, 1);
			actor.AIData.InitSkillNormalList(heroSkillList);
		}
		
		public override int GetTarget(ActorController actor, out ActorController target, out int[] skillList)
		{
			List<ActorController> targetList = new List<ActorController>();
			if(GameLayer.AISystem.CheckCondition(EAIConditionType.TOTAL_DIE_NUM, actor, EAIConditionTarget.FRIEND, 
				                                 ECompareType.BIGGER, 0, 0, targetList))
			{
				// Takes the first actor the death-count check put into targetList. This needs that
				// check to add at least one actor whenever it returns true, or the index throws.
				target = targetList[0];
				if(target != null)
				{
					skillList = new int[]{actor.SkillList[0].id};
					return 10;
				}
			}
			
			target = null;
			skillList = null;
			return 0;
		}
	}
}
