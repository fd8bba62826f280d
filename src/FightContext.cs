/*
 * Holds four per-fight outcome flags (kill, dead, dodge, critical), each cleared on construction.
 */
using CProto;
using Assets.GameLogic.Data;

public class FightContext
{
    public bool Kill;
    public bool Dead;
    public bool Dodge;
    public bool Critical;

    public FightContext()
    {
        Kill = false;
        Dodge = false;
        Dead = false;
        Critical = false;
    }
}
