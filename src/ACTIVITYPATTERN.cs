// 活动类型
public enum ACTIVITYPATTERN
{
    /// <summary>
    /// The two values, 2 and 4, are distinct powers of two.
    /// </summary>
    ARENABATTL = 2,
    BATTLEFIELD = 4,
}
