/*
 * Plain data holder for arena status, win and loss counts, and mercenary arrays.
 */
using CProto;


public class RoleArena
{
    public int arenaStat;
    public int winNum;
    public int loseNum;
    public short chooseMersLen;
    public MercenaryData[] chooseMers;
    public short poolMersLen;
    public MercenaryData[] poolMers;

    public RoleArena()
    {
    }
}
