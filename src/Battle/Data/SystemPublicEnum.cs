/*
 * Shared enumerations outside any namespace for network connection state and result, plot scene
 * IDs and publish platform, plus Battle.Data enums for battle instruction kinds and battle
 * outcome.
 */
#region network

public enum NetworkConnectState {
    None = 0,
    Connected,
    Unconnected
};

public enum NetworkConnectResult {
    Failed = 0,
    Succeed,
    AlreadyConnect,
    Unkown,
};

#endregion

#region Lua动态调用主模块MVC向导类型定义
/// <summary>
/// Values are explicit, 1 through 14, with NONE set to -1 outside that range.
/// </summary>
public enum PlotSceneID {
    CAMP_MAP = 1,       //本营
    MAINLAND_MAP = 2,   //大陆地图
    WORLD_MAP = 3,      //世界地图
    BATTLE_SCENE = 4,
    RESOURCE_UI = 5,
    MAIL_UI = 6,
    TRABAR_UI = 7,
    RANDSHOP_UI = 8,   //黑市商人
    STORAGE_UI = 9,
    PVPHALL_UI = 10,
    PVEQUEST_UI = 11,
    MERHALL_UI = 12,
    SIGNIN_UI = 13,
    QUEST_UI = 14,
    NONE = -1
}


#endregion

//服务器对接定义
public enum Platform
{
    Platform_StandaLone = 0,  //单机
    Platform_Itunes,    //ios平台发布
    Platform_GooglePlay,  //android平台发布
    Platform_GooglePlay_Alvenix,//Google Play(港台版)
    Platform_ITunes_Alvenix,    //(港台版)
};

namespace Battle.Data
{
    /// <summary>
    /// 对象战斗指令种类
    /// </summary>
    public enum BattleInstructionType
    {
        /// <summary>
        /// 技能
        /// </summary>
        Skill = 0,
        /// <summary>
        /// 拉婚
        /// </summary>
        Spell,
        /// <summary>
        /// 替换
        /// </summary>
        Substitution,
    }

    /// <summary>
    /// No values are given, so Draw is 0, Win is 1 and Lose is 2; a default-initialised
    /// BattleResult reads as Draw.
    /// </summary>
    public enum BattleResult
    {
        Draw,
        Win,
        Lose,
    }

}
