/*
 * Target selectors narrow a list of fighters in place: the list the caller passes is changed.
 * TargetFilter removes the dead and every fighter its subclass's Match rejects. TargetExtreme
 * removes the dead and then keeps only the fighters whose Value equals the highest or lowest among
 * those left. Each subclass supplies only Match or Value, and what param means depends on the
 * subclass; the rage selectors ignore it.
 */
using System.Collections.Generic;
using System.Linq;

namespace _AI
{
    /// <summary>
    /// A selector that drops the dead and every fighter not matching param.
    /// </summary>
    public abstract class TargetFilter : ITargetSelect
    {
        public void SelectTarget(int param, List<ActorController> listSelect)
        {
            // The || short-circuits, so Match never runs for a dead fighter.
            listSelect.RemoveAll(a => a.IsDead || !Match(a, param));
        }

        protected abstract bool Match(ActorController actor, int param);
    }

    /// <summary>
    /// A selector that keeps the living fighters with the highest (or lowest) value, ties included.
    /// </summary>
    public abstract class TargetExtreme : ITargetSelect
    {
        private readonly bool _highest;

        protected TargetExtreme(bool highest)
        {
            _highest = highest;
        }

        public void SelectTarget(int param, List<ActorController> listSelect)
        {
            listSelect.RemoveAll(a => a.IsDead);
            // Max and Min throw on an empty sequence, so a list with no living fighter returns
            // here left empty.
            if (listSelect.Count == 0)
            {
                return;
            }
            // Value is computed twice for each fighter, once here and once in the RemoveAll below,
            // and the two results are compared for exact equality. With rages 30, 50 and 50 and
            // highest set, both fighters with 50 stay.
            float best = _highest ? listSelect.Max(a => Value(a, param)) : listSelect.Min(a => Value(a, param));
            listSelect.RemoveAll(a => Value(a, param) != best);
        }

        protected abstract float Value(ActorController actor, int param);
    }

    public class Select_ID : TargetFilter
    {
        protected override bool Match(ActorController actor, int param)
        {
            return actor.actorID == param;
        }
    }

    public class Select_Job : TargetFilter
    {
        protected override bool Match(ActorController actor, int param)
        {
            return actor.Job == param;
        }
    }

    public class Select_Race : TargetFilter
    {
        protected override bool Match(ActorController actor, int param)
        {
            return actor.Race == param;
        }
    }

    /// <summary>
    /// param is an AttrType index.
    /// </summary>
    public class Select_AttrHighest : TargetExtreme
    {
        public Select_AttrHighest() : base(true)
        {
        }

        protected override float Value(ActorController actor, int param)
        {
            // param is cast straight to AttrType, for example the values of
            // CombatAttrController.EFightAttr.
            return actor.battleAtt.GetAttr((AttrType)param);
        }
    }

    public class Select_AttrLowest : TargetExtreme
    {
        public Select_AttrLowest() : base(false)
        {
        }

        protected override float Value(ActorController actor, int param)
        {
            return actor.battleAtt.GetAttr((AttrType)param);
        }
    }

    /// <summary>
    /// param is an HP share in ten-thousandths.
    /// </summary>
    public class Select_HPRateHiThan : TargetFilter
    {
        protected override bool Match(ActorController actor, int param)
        {
            // The comparison is strict: a fighter at exactly param, such as 5000 against 5000, is
            // removed.
            return AICondition.HPRate(actor) > param;
        }
    }

    public class Select_HPRateLoThan : TargetFilter
    {
        protected override bool Match(ActorController actor, int param)
        {
            // Also strict: a dead fighter is already dropped, but one at 0 HP while alive would
            // pass any positive param.
            return AICondition.HPRate(actor) < param;
        }
    }

    public class Select_RageHighest : TargetExtreme
    {
        public Select_RageHighest() : base(true)
        {
        }

        protected override float Value(ActorController actor, int param)
        {
            // param is not used; rage alone ranks the fighters.
            return actor.rageManager.Rage;
        }
    }

    public class Select_RageLowest : TargetExtreme
    {
        public Select_RageLowest() : base(false)
        {
        }

        protected override float Value(ActorController actor, int param)
        {
            return actor.rageManager.Rage;
        }
    }

    public class Select_RageHiThan : TargetFilter
    {
        protected override bool Match(ActorController actor, int param)
        {
            return actor.rageManager.Rage > param;
        }
    }

    public class Select_RageLoThan : TargetFilter
    {
        protected override bool Match(ActorController actor, int param)
        {
            return actor.rageManager.Rage < param;
        }
    }

    /// <summary>
    /// param holds BuffStatusType bits; any of them matches.
    /// </summary>
    public class Select_BuffStatus : TargetFilter
    {
        protected override bool Match(ActorController actor, int param)
        {
            return actor.battleAtt.CheckBuffStatus(param);
        }
    }

    /// <summary>
    /// Fighters that used skill id param in the attack just resolved.
    /// </summary>
    public class Select_SkillUsed : TargetFilter
    {
        protected override bool Match(ActorController actor, int param)
        {
            // A fighter passes when skill id param appears in its AIData.ListSkillUsed.
            return actor.AIData.ListSkillUsed.Contains(param);
        }
    }
}
