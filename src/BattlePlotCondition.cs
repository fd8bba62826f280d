// 战斗剧情触发条件
public enum BattlePlotCondition
{
    SceneID = 0,
    /// <summary>
    /// WaveCount, BattleRound and MonsterId follow implicitly as 1, 2 and 3.
    /// </summary>
    WaveCount,
    BattleRound,
    MonsterId,
}
