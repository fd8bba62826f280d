public enum SignState   //status精简容错问题
{
    /// <summary>
    /// Values start at 1; 3 and 5 are the lit states and 4 and 6 the dark ones.
    /// </summary>
    UnSign = 1,// 1未签（当天未签）
    Sign = 2,// 2已签（当天签到状态）
    NormalUnSign = 3,// 3普通未签（当天签到未翻牌状态，其中3、5为亮状态，4、6为暗状态）
    NormalSign = 4,// 4普通已签
    VipUnSign = 5,// 5Vip未签
    VipSign = 6,// 6Vip已签
};
