/*
 * At birth the normal list gets every skill except index 2, whose slot stays 0. GetTarget casts
 * skill 2 only while both the single-attack count and the actor's count for skill 2's id are EQUAL
 * to 0. It aims at the opposing actor with the highest MAG_ATTACK and returns 10; otherwise it
 * returns 0 with null outputs.
 */
using System.Collections.Generic;

namespace _AI
{
	public class AIInst_1006 : AIInst
	{
		public override int GetID()
		{
			return 1006;
		}
		
		public override void OnBirth(ActorController actor)
		{
			int[] heroSkillList = new int[actor.SkillList.Count];
			for(int i = 0; i < heroSkillList.Length; i++)
			{
				// For example, ids [a, b, c] give [a, b, 0].
				if(i == 2)continue;
				heroSkillList[i] = actor.SkillList[i].id;
			}
			actor.AIData.InitSkillNormalList(heroSkillList);
		}
		
		public override int GetTarget(ActorController actor, out ActorController target, out int[] skillList)
		{
			List<ActorController> targetList = new List<ActorController>();
			if(GameLayer.AISystem.CheckCondition(EAIConditionType.SINGLE_ATK_COUNT, actor, EAIConditionTarget.SELF, ECompareType.EQUAL, 0, 0, targetList) &&
				GameLayer.AISystem.CheckCondition(EAIConditionType.SKILL_ID_COUNT, actor, EAIConditionTarget.SELF, ECompareType.EQUAL, 0, actor.SkillList[2].id, targetList))
			{
				targetList.Clear();
				targetList.AddRange(actor.GetTargetTeam());
				target = GameLayer.AISystem.SelectTarget(targetList, ESelectTarget.ATTR_HIGHEST,
				                                         (int)CombatAttrController.EFightAttr.MAG_ATTACK,
				                                         ESelectTarget.NONE, 0, 
				                                         ESelectTarget.NONE, 0);
				if(target != null)
				{
					skillList = new int[]{actor.SkillList[2].id};
					return 10;
				}
			}
			
			target = null;
			skillList = null;
			return 0;
		}
	}
}
