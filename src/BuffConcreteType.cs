//Buff的具体类型，根据配置设定
public enum BuffConcreteType
{
    /// <summary>
    /// Values count from 0 in declaration order, so inserting a member shifts every later value.
    /// </summary>
    Poisoning,    //中毒
    Bleeding,     //流血
    Burning,      //烧伤
    HOT,          //HOT
    AttrIncreased,//属性增加
    AttrDecreased,//属性减少
    Silent,       //沉默
    Frozen,       //冰冻
    Stunned,      //晕眩
    Chaos,        //混乱
    Taunt,        //嘲讽
    Shield,       //护盾
    Reflect,      //反弹
    Guard,        //达到某个程度破灭后启动某个功能再消散掉
    NonCost,      //免消耗
    AntiCtrl,     //免控
    AntiPDmg,     //免物伤
    AntiMDmg,     //免魔伤
    SetAttr,      //设置某个属性为某个值
}
