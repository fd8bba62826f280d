/*
 * Holds mutable trigger state for one skill use: three flags and a list of triggered integers.
 */
namespace _Skill
{
    using System.Collections.Generic;

    public class SkillTriggerInfo
    {
        private List<int> _listTriggered;

        /// <summary>
        /// excuteEffectEx starts true and the others false. The list is created here, and
        /// ListTriggered returns that same list, so callers add to it in place.
        /// </summary>
        public SkillTriggerInfo()
        {
            this.afterTriggered = false;
            this.excuteEffectEx = true;
            this.hitted = false;
            this._listTriggered = new List<int>();
        }

        public bool afterTriggered { get; set; }

        public bool excuteEffectEx { get; set; }

        public bool hitted { get; set; }

        public List<int> ListTriggered
        {
            get { return  this._listTriggered; }
        }
    }
}
