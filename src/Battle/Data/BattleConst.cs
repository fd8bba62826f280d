namespace Battle.Data
{
    /// <summary>
    /// Battle sizes, and the realtime PvP action codes (m_uActType, the protocol's OPF_*).
    /// </summary>
    public static class BattleConst
    {
        /// <summary>
        /// Fighters on stage per side, one for each camera position (left, mid, right).
        /// </summary>
        public const int TEAM_MER_COUNT = 3;

        /// <summary>
        /// Invasion enemies fielded per wave.
        /// </summary>
        public const int BATTLE_SCENE_TEAM_COUNT = TEAM_MER_COUNT;

        public static class RealtimePvpFightActionType
        {
            public const int Assist = (int)CProto.CONSTANT.OPF_SWITCH_MER;
            public const int Chat = (int)CProto.CONSTANT.OPF_CHAT;
            public const int Error = (int)CProto.CONSTANT.OPF_ENEMY_CHEAT;
        }
    }
}
