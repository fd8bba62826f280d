/// <summary>
/// One step of a battle: who acts, on whom, each side's damage and when.
/// </summary>
public class BattleAction
{
    /// <summary>
    /// 动作
    /// </summary>
    public static readonly string attack = "attack";
    /// <summary>
    /// 暴击
    /// </summary>
    public static readonly string critical = "critical";
    /// <summary>
    /// 死亡
    /// </summary>
    public static readonly string die = "die";
    /// <summary>
    /// 准备
    /// </summary>
    public static readonly string prepare = "prepare";

    /// <summary>
    /// 动作类型，从中完整的判断出处理的流程
    /// </summary>
    public string Type; 

    /// <summary>
    /// 攻击者
    /// </summary> 
    public byte Instigator; 

    /// <summary>
    /// 目标
    /// </summary>
    public byte Target;

    /// <summary>
    /// 我方伤害
    /// </summary>
    public int InstigatorDmg; 

    /// <summary>
    /// 目标伤害
    /// </summary>
    public int TargetDmg;

    /// <summary>
    /// 动作执行时间
    /// </summary>
    public float Second;

    /// <param name="name">动作</param>
    /// <param name="instigator">发起者</param>
    /// <param name="target">目标</param>
    /// <param name="instigatorDmg">自己伤害</param>
    /// <param name="targetDmg">目标伤害</param>
    public BattleAction(string name, byte instigator, byte target, int instigatorDmg, int targetDmg, int second)
    {
        // name is not checked against the static action names.
        Type = name;
        // Byte ids limit participants to 0 to 255.
        Instigator = instigator;
        Target = target;
        InstigatorDmg = instigatorDmg;
        TargetDmg = targetDmg;
        // The int second widens to float, so only whole seconds can be set here.
        Second = second;
    }
}
