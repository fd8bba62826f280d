/*
 * Gives an actor a normal skill list made of up to its first three skills at birth, and chooses
 * one special cast in GetTarget. GetTarget gathers enemies of four job values into a single list,
 * then asks the AI system to pick one of them under the HP-rate threshold. If a pick is found it
 * returns 10 with skill 0; otherwise it returns 0 with a null target and a null skill list.
 */
using System.Collections.Generic;

namespace _AI
{
	public class AIInst_0002 : AIInst
	{
		public override int GetID()
		{
			return 2;
		}
		
		public override void OnBirth(ActorController actor)
		{
			int count = actor.SkillList.Count;
			// Caps the list at three, so an actor with 5 skills yields the ids of skills 0, 1 and
			// 2.
			if(count > 3)count = 3;
			int[] array = new int[count];
			for(int i = 0; i < count; i++)
			{
				array[i] = actor.SkillList[i].id;
			}
			actor.AIData.InitSkillNormalList(array);
		}

		public override int GetTarget(ActorController actor, out ActorController target, out int[] skillList)
		{
			List<ActorController> enemys = new List<ActorController>();
			enemys.Clear();
			// Each check appends matching enemies to enemys. Using |= rather than || keeps all
			// four checks running, so the matches for every job value are gathered.
			bool tarInList = GameLayer.AISystem.CheckCondition(EAIConditionType.JOB, actor, EAIConditionTarget.ENEMY, ECompareType.EQUAL, (int)Consts.E_JOB.GeLongHui, 0, enemys);
			            tarInList |= GameLayer.AISystem.CheckCondition(EAIConditionType.JOB, actor, EAIConditionTarget.ENEMY, ECompareType.EQUAL, (int)Consts.E_JOB.LaiGuan, 0, enemys);
						            tarInList |= GameLayer.AISystem.CheckCondition(EAIConditionType.JOB, actor, EAIConditionTarget.ENEMY, ECompareType.EQUAL, 5, 0, enemys);
										            tarInList |= GameLayer.AISystem.CheckCondition(EAIConditionType.JOB, actor, EAIConditionTarget.ENEMY, ECompareType.EQUAL, (int)Consts.E_JOB.Yaozu, 0, enemys);
			if(tarInList)
			{
				
				// The threshold is passed as 20 * 100 = 2000.
				target = GameLayer.AISystem.SelectTarget(enemys, ESelectTarget.HPRATE_LO_THAN, 20 * 100, ESelectTarget.NONE, 0, ESelectTarget.NONE, 0);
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
