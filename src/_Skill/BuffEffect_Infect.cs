/*
 * Spreads a buff across the target's team. It sets the status flag from param[0] for its lifetime,
 * and on each tick copies itself onto one random living teammate of the target. Its value and
 * description come from the buff named by param[1], looked up through SkillSystem and computed by
 * that buff's own effect. A buff that has a hostBuff does not spread again.
 */
using System.Collections.Generic;
using Assets.GameLogic.Data;

namespace _Skill
{
    /// <summary>
    /// 传染buff
    /// </summary>
    public class BuffEffect_Infect : IBuffEffect
    {
        public float CalcBuffValue(ActorController caster, ActorController target, BuffData data, int level)
        {
            // A zero id, missing buff data or a missing effect all give a value of 0.
            if (data.param[1] == 0)
            {
                return 0;
            }
            BuffData sd = GameLayer.SkillSystem.GetBuffData(data.param[1]);
            if (sd == null)
            {
                return 0;
            }
            IBuffEffect skillEffect = GameLayer.SkillSystem.GetBuffEffect(sd.effectType);
            if (skillEffect == null)
            {
                return 0;
            }
            // The referenced buff's data is evaluated at this buff's level.
            return skillEffect.CalcBuffValue(caster, target, sd, level);
        }

        public void OnStart(ActorController caster, ActorController target, Buff buff)
        {
            if (target.IsDead)
            {
                return;
            }
            buff.value = CalcBuffValue(caster, target, buff.data, buff.Level);
            // Sets the status from param[0], which OnEnd clears.
            target.battleAtt.SetBuffStatus(buff.data.param[0], true);
        }

        public void OnTick(ActorController caster, ActorController target, Buff buff)
        {
            if (target.IsDead)
            {
                return;
            }

            //传染的传染，不会传染给母buff
            if (buff.hostBuff != null)
            {
                // Only a buff without a hostBuff spreads. Copies added below pass this buff as the
                // last argument to AddBuff.
                return;
            }

            //选取出所有的队员
            List<ActorController> teammateLit = target.GetOwnTeam();
            // Dead teammates and the target itself are skipped. Example: a team of four with one
            // dead member, plus the target, leaves two candidates.
            List<ActorController> characterList = new List<ActorController>();
            for (int i = 0; i < teammateLit.Count; i++)
            {
                if (teammateLit[i].IsDead)
                {
                    continue;
                }
                if (teammateLit[i] == target)
                {
                    continue;
                }
                characterList.Add(teammateLit[i]);
            }
            //之后，随机选取出一个受益目标ID
            if (characterList.Count > 0)
            {
                int retIndex = BattleRandom.Range(0, characterList.Count);
                // The copy keeps this buff's ID, caster and level.
                characterList[retIndex].BuffManager.AddBuff(buff.data.ID, caster, buff.Level, 1, buff);
            }
        }

        public void OnEnd(ActorController caster, ActorController target, Buff buff)
        {
            target.battleAtt.SetBuffStatus(buff.data.param[0], false);
        }

        public bool GetDesc(BuffData buffData, int level, out List<string> desc)
        {
            desc = new List<string>();
            int infectBuffID = buffData.param[1];
            // Returns false with an empty list when param[1] is zero or either lookup fails.
            // Otherwise the list and the result come from the referenced effect's GetDesc.
            if (infectBuffID != 0)
            {
                BuffData sd = GameLayer.SkillSystem.GetBuffData(infectBuffID);
                if (sd == null)
                {
                    return false;
                }
                IBuffEffect skillEffect = GameLayer.SkillSystem.GetBuffEffect(sd.effectType);
                if (skillEffect == null)
                {
                    return false;
                }
                return skillEffect.GetDesc(sd, level, out desc);
            }
            return false;
        }
    }
}
