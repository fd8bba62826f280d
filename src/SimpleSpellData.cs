/*
 * Plain data holder for a spell id and its triggerTimes value.
 */
using CProto;

public class SimpleSpellData
{
    public int id;
    public int triggerTimes;

    public SimpleSpellData()
    {
    }
}
