/*
 * Groups a skill, its level, the user and target actors and a trigger-check flag as settable
 * properties, so they travel together.
 */
namespace _Skill
{
    using Assets.GameLogic.Data;

    internal class SkillCache
    {
        public bool CheckTrigger { get; set; }

        public ActorController Target { get; set; }

        public SkillData Skill { get; set; }

        public int SkillLevel { get; set; }

        public ActorController User { get; set; }
    }
}
