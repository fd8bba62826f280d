/// <summary>
/// 抽卡类型
/// </summary>
public enum LotteryType {
    /// <summary>
    /// 抽1次、金
    /// </summary>
    CoinOne = 1,
    /// <summary>
    /// 抽10次、金
    /// </summary>
    CoinTen,
    /// <summary>
    /// 抽1次、钻
    /// </summary>
    CrystalOne,
    /// <summary>
    /// 抽10次、钻
    /// </summary>
    CrystalTen,
}
