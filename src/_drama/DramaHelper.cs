namespace _drama
{
    /// <summary>
    /// PlotData.limit_type: what a plot condition tests.
    /// </summary>
    public enum PlotCondType
    {
        CONST = 0,
        PLAYER_ACCOUNT_LV,
        BUILDING_LV,
        ITEM_NUM,
        QUEST_STATUS,
        SIGNIN,
        TRAVELLER_FREE_CHANCE,
        WAVE_ROUND_MONSTER_HP,
        SCENE_TRIGGER_OR_BATTLE_BEGIN,
    }

    /// <summary>
    /// PlotData.type; 1 and 2 are CProto.CONSTANT.PLOT_TYPE_DISPOSABLE and PLOT_TYPE_REPEAT.
    /// </summary>
    public enum PlotType
    {
        PLOT_SELECT = 3,
    }

    /// <summary>
    /// PlotData.limit_compare_type.
    /// </summary>
    public enum CompareType
    {
        EQUALS = 0,
        GREATER,
        LESS,
    }

    public enum EnumLevelType
    {
        HARD = 1,
    }

    public class DramaHelper
    {
        /// <summary>
        /// PlotData.limit_target of a WAVE_ROUND_MONSTER_HP condition.
        /// </summary>
        public enum WaveRoundMonsterType
        {
            WaveID = 0,
            Wave,
            Round,
            MonsterHP,
        }

        /// <summary>
        /// PlotData.limit_target of a SCENE_TRIGGER_OR_BATTLE_BEGIN condition.
        /// </summary>
        public enum SceneTriggerOrBattleBeginType
        {
            LevelID = 0,
        }
    }
}
