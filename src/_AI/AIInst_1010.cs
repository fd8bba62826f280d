/*
 * At birth every skill goes into the normal list in order and buff 3275 is put on the actor.
 * GetTarget always returns 0 with a null target and a null skill list, choosing no cast.
 */
namespace _AI
{
	public class AIInst_1010 : AIInst
	{
		public override int GetID()
		{
			return 1010;
		}
		
		public override void OnBirth(ActorController actor)
		{
			int[] heroSkillList = new int[actor.SkillList.Count];
			for(int i = 0; i < heroSkillList.Length; i++)
			{
				heroSkillList[i] = actor.SkillList[i].id;
			}
			//add buff
			actor.BuffManager.AddBuff(3275, actor, 1, 0, null);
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
