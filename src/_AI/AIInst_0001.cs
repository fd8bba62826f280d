using System.Collections.Generic;

namespace _AI
{
	/// <summary>
	/// Rule 1 attacks with the first skill and, once rage is above 1, spends it on the second skill
	/// against the enemy lowest in attribute 0.
	/// </summary>
	public class AIInst_0001 : AIInst
	{
		public override int GetID()
		{
			return 1;
		}

		public override void OnBirth(ActorController actor)
		{
			actor.AIData.InitSkillNormalList(new int[] { actor.SkillList[0].id });
		}

		public override int GetTarget(ActorController actor, out ActorController target, out int[] skillList)
		{
			List<ActorController> targetList = new List<ActorController>();
			if (actor.SkillList.Count > 1 &&
				GameLayer.AISystem.CheckCondition(EAIConditionType.RAGE, actor, EAIConditionTarget.SELF, ECompareType.BIGGER, 1, 0, targetList))
			{
				target = GameLayer.AISystem.SelectTarget(actor.GetTargetTeam(), ESelectTarget.ATTR_LOWEST, 0);
				if (target != null)
				{
					skillList = new int[] { actor.SkillList[1].id };
					return 10;
				}
			}

			target = null;
			skillList = null;
			return 0;
		}
	}
}
