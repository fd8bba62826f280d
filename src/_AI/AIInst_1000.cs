/*
 * Registers every skill of the actor, in order, as its normal skill list at birth. GetTarget never
 * chooses a cast and always returns 0 with a null target and a null skill list.
 */
using UnityEngine;

namespace _AI
{
	public class AIInst_1000 : AIInst
	{
		public override int GetID()
		{
			return 1000;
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
			target = null;
			skillList = null;
			return 0;
		}
	}
}
