public enum BuffNumType
{
    PDmg,
    MDmg,
    Hot,
    RealDmg,
}

/// <summary>
/// Each status is one bit, so several can share one int, e.g. Stunned|Frozen = 129.
/// </summary>
public enum BuffStatusType
{
    Stunned = 1, // 晕眩
    Silent = 2,  // 沉寂
    Burned = 4,  // 灼烧
    Chaos = 8,  // 混乱
    Taunt = 16, // 嘲讽
    Bleeding = 32, // 流血
    Poison = 64, // 中毒
    Frozen = 128,// 冻结
    Shield = 256,// 护盾
    Flag = 512,// 战旗
}
