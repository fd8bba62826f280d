/// <summary>
/// 部队类型
/// </summary>
public enum LevelType
{
    /// <summary>
    /// Values start at 1; 0 is not a member.
    /// </summary>
    Boss = 1,       // Boss
    General = 2,    // 将
    Soldier = 3,    // 卒
}
