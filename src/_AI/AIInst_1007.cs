/*
 * At birth every skill except index 2 goes into the normal list, leaving a 0 in slot 2. GetTarget
 * casts skill 2 when the single-attack count and the actor's count for skill 2's id are both EQUAL
 * to 0. It aims at the opposing actor with the highest value of attribute 2 and returns 10. In
 * every other case it returns 0 with a null target and a null skill list.
 */
using System.Collections.Generic;

namespace _AI
{
	public class AIInst_1007 : AIInst
	{
		public override int GetID()
		{
			return 1007;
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
			// Both checks must hold, and && skips the skill-id check when the first one fails.
			if(GameLayer.AISystem.CheckCondition(EAIConditionType.SINGLE_ATK_COUNT, actor, EAIConditionTarget.SELF, ECompareType.EQUAL, 0, 0, targetList) &&
				GameLayer.AISystem.CheckCondition(EAIConditionType.SKILL_ID_COUNT, actor, EAIConditionTarget.SELF, ECompareType.EQUAL, 0, actor.SkillList[2].id, targetList))
			{
				targetList.Clear();
				targetList.AddRange(actor.GetTargetTeam());
				target = GameLayer.AISystem.SelectTarget(targetList, ESelectTarget.ATTR_HIGHEST,
				                                         2,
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
