/// <summary>
/// Kinds of battle, as held in the byte battleType of BattleSystem and BattleContext; the values
/// are the protocol's CProto.CONSTANT.BATTLE_TYPE_* (1, a resource level, and 2, a patrol, have
/// no name in the code).
/// </summary>
public static class BattleType
{
    public const byte PVE_BATTLE = 0;
    public const byte ArenaAttack = 3;
    public const byte PVEPERIOD = 4;
    public const byte LadderBattle = 5;
    public const byte TestLevel = 6;
    public const byte BattleField = 7;
    public const byte FirstBattleShow = 8;
    public const byte CorpsBattle = 9;
    public const byte Invade = 10;
    public const byte RealtimePVP = 11;
}
