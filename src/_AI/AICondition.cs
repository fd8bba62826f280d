using System;
using System.Collections.Generic;
using System.Linq;

namespace _AI
{
    /// <summary>
    /// Shared parts of the AI conditions. tar picks the fighters looked at: the enemy team, the
    /// own team (self included) or the fighter alone. A per-fighter condition appends every
    /// fighter that passes to listTarget and holds when one does; param1 is the value compared
    /// with, param2 the skill, status or fighter it is about.
    /// </summary>
    public abstract class AICondition : IAICondition
    {
        public abstract bool CheckCondition(ActorController actor, EAIConditionTarget tar, ECompareType comp, int param1, int param2, List<ActorController> listTarget);

        protected static List<ActorController> GetTargets(ActorController actor, EAIConditionTarget tar)
        {
            if (tar == EAIConditionTarget.ENEMY)
            {
                return actor.GetTargetTeam();
            }
            if (tar == EAIConditionTarget.FRIEND)
            {
                return actor.GetOwnTeam();
            }
            return new List<ActorController> { actor };
        }

        /// <summary>
        /// MOD holds when value is a multiple of param (0 included); NONE always holds.
        /// </summary>
        protected static bool Compare(int value, ECompareType comp, int param)
        {
            switch (comp)
            {
                case ECompareType.EQUAL:
                    return value == param;
                case ECompareType.BIGGER:
                    return value > param;
                case ECompareType.SMALLER:
                    return value < param;
                case ECompareType.MOD:
                    return param != 0 && value % param == 0;
                default:
                    return true;
            }
        }

        protected static bool CheckEach(ActorController actor, EAIConditionTarget tar, List<ActorController> listTarget, Func<ActorController, bool> pass)
        {
            bool found = false;
            foreach (var a in GetTargets(actor, tar))
            {
                if (pass(a))
                {
                    found = true;
                    if (listTarget != null)
                    {
                        listTarget.Add(a);
                    }
                }
            }
            return found;
        }

        /// <summary>
        /// HP as a share of MaxHP in ten-thousandths.
        /// </summary>
        public static int HPRate(ActorController a)
        {
            return (int)(a.battleAtt.HP / a.battleAtt.MaxHP * _Skill.Define.c_10000_Float);
        }
    }

    public class AICon_Job : AICondition
    {
        public override bool CheckCondition(ActorController actor, EAIConditionTarget tar, ECompareType comp, int param1, int param2, List<ActorController> listTarget)
        {
            return CheckEach(actor, tar, listTarget, a => !a.IsDead && Compare(a.Job, comp, param1));
        }
    }

    public class AICon_Race : AICondition
    {
        public override bool CheckCondition(ActorController actor, EAIConditionTarget tar, ECompareType comp, int param1, int param2, List<ActorController> listTarget)
        {
            return CheckEach(actor, tar, listTarget, a => !a.IsDead && Compare(a.Race, comp, param1));
        }
    }

    /// <summary>
    /// Deaths over the battle, revived fighters counting each time.
    /// </summary>
    public class AICon_DieCount : AICondition
    {
        public override bool CheckCondition(ActorController actor, EAIConditionTarget tar, ECompareType comp, int param1, int param2, List<ActorController> listTarget)
        {
            return Compare(GetTargets(actor, tar).Sum(a => a.AIData.DieCount), comp, param1);
        }
    }

    /// <summary>
    /// Fighters dead now; when it holds, they are appended to listTarget.
    /// </summary>
    public class AICon_DieNum : AICondition
    {
        public override bool CheckCondition(ActorController actor, EAIConditionTarget tar, ECompareType comp, int param1, int param2, List<ActorController> listTarget)
        {
            List<ActorController> dead = GetTargets(actor, tar).FindAll(a => a.IsDead);
            if (!Compare(dead.Count, comp, param1))
            {
                return false;
            }
            if (listTarget != null)
            {
                listTarget.AddRange(dead);
            }
            return true;
        }
    }

    /// <summary>
    /// Deaths of the fighter with actor id param2.
    /// </summary>
    public class AICon_SingleDieCount : AICondition
    {
        public override bool CheckCondition(ActorController actor, EAIConditionTarget tar, ECompareType comp, int param1, int param2, List<ActorController> listTarget)
        {
            return CheckEach(actor, tar, listTarget, a => a.actorID == param2 && Compare(a.AIData.DieCount, comp, param1));
        }
    }

    /// <summary>
    /// A dead fighter whose actor id compares with param1.
    /// </summary>
    public class AICon_SingleDie : AICondition
    {
        public override bool CheckCondition(ActorController actor, EAIConditionTarget tar, ECompareType comp, int param1, int param2, List<ActorController> listTarget)
        {
            return CheckEach(actor, tar, listTarget, a => a.IsDead && Compare(a.actorID, comp, param1));
        }
    }

    public class AICon_Rage : AICondition
    {
        public override bool CheckCondition(ActorController actor, EAIConditionTarget tar, ECompareType comp, int param1, int param2, List<ActorController> listTarget)
        {
            return CheckEach(actor, tar, listTarget, a => !a.IsDead && Compare(a.rageManager.Rage, comp, param1));
        }
    }

    /// <summary>
    /// Whether a fighter has the BuffStatusType bits of param2 (1) or not (0), compared with param1.
    /// </summary>
    public class AICon_CtrlBuff : AICondition
    {
        public override bool CheckCondition(ActorController actor, EAIConditionTarget tar, ECompareType comp, int param1, int param2, List<ActorController> listTarget)
        {
            return CheckEach(actor, tar, listTarget, a => !a.IsDead && Compare(a.battleAtt.CheckBuffStatus(param2) ? 1 : 0, comp, param1));
        }
    }

    /// <summary>
    /// Skills used by the whole side.
    /// </summary>
    public class AICon_AtkCount : AICondition
    {
        public override bool CheckCondition(ActorController actor, EAIConditionTarget tar, ECompareType comp, int param1, int param2, List<ActorController> listTarget)
        {
            return Compare(GetTargets(actor, tar).Sum(a => a.AIData.AtkCount), comp, param1);
        }
    }

    public class AICon_SingleAtkCount : AICondition
    {
        public override bool CheckCondition(ActorController actor, EAIConditionTarget tar, ECompareType comp, int param1, int param2, List<ActorController> listTarget)
        {
            return CheckEach(actor, tar, listTarget, a => !a.IsDead && Compare(a.AIData.AtkCount, comp, param1));
        }
    }

    /// <summary>
    /// Damage taken in the attack just resolved.
    /// </summary>
    public class AICon_Dmg : AICondition
    {
        public override bool CheckCondition(ActorController actor, EAIConditionTarget tar, ECompareType comp, int param1, int param2, List<ActorController> listTarget)
        {
            return CheckEach(actor, tar, listTarget, a => !a.IsDead && Compare(a.AIData.Dmg, comp, param1));
        }
    }

    /// <summary>
    /// Uses of skills of skill type param2.
    /// </summary>
    public class AICon_SkillCount : AICondition
    {
        public override bool CheckCondition(ActorController actor, EAIConditionTarget tar, ECompareType comp, int param1, int param2, List<ActorController> listTarget)
        {
            return CheckEach(actor, tar, listTarget, a => !a.IsDead && Compare(a.AIData.GetSkillTypeTimes(param2), comp, param1));
        }
    }

    public class AICon_HPRate : AICondition
    {
        public override bool CheckCondition(ActorController actor, EAIConditionTarget tar, ECompareType comp, int param1, int param2, List<ActorController> listTarget)
        {
            return CheckEach(actor, tar, listTarget, a => !a.IsDead && Compare(HPRate(a), comp, param1));
        }
    }

    /// <summary>
    /// Uses of skill id param2.
    /// </summary>
    public class AICon_SkillIDCount : AICondition
    {
        public override bool CheckCondition(ActorController actor, EAIConditionTarget tar, ECompareType comp, int param1, int param2, List<ActorController> listTarget)
        {
            return CheckEach(actor, tar, listTarget, a => !a.IsDead && Compare(a.AIData.GetSkillTimes(param2), comp, param1));
        }
    }
}
