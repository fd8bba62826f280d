/// <summary>
/// 地图关卡类型，与 MapLevelData.subtype 比较（与部队类型 LevelType 无关）
/// </summary>
public enum LevelSubType
{
    HardMap = 1,        // 当作难度传给 LevelInfoUI.Show：困难
    RepeatedLevel = 5,  // 可重复挑战、有星级和困难模式（LevelPointRepeatHUD）
    OnceMap = 6,        // 只打一次（level_point_once）
    Daily = 7,
}
