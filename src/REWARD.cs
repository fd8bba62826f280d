/// <summary>
/// Explicit values 0 to 2 for the reward kind.
/// </summary>
public enum REWARD
{
    /// <summary>
    /// 道具
    /// </summary>
    ITEM = 0,

    /// <summary>
    /// 符文
    /// </summary>
    RUNE = 1,

    /// <summary>
    /// 佣兵
    /// </summary>
    MERCENARY = 2
};
