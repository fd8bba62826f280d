/*
 * Keeps the client-side battlefield state: the reset count, the buff list and its length,
 * per-mercenary state changes and the tree of fight points.
 */
using CProto;
using SimpleTree;
using System.Collections.Generic;

public class BattleFieldData
{
    public int resetNum;
    public short buffLen;
    public List<BattleFieldBuffData> buffInfoList;
    /// <summary>
    /// This is a readonly reference, so callers clear and refill this one list instead of replacing
    /// it.
    /// </summary>
    public readonly List<AttrChangeMerData> stateChanggeMerData;
    private BattleFieldPointTree _pointTree;

    public BattleFieldData()
    {
        this.stateChanggeMerData = new List<AttrChangeMerData>();
        this._pointTree = new BattleFieldPointTree();
        this.buffInfoList = new List<BattleFieldBuffData>();
    }

    public bool battleZoneStart
    {
        get
        {
            return (this.pointTree.root != null);
        }
    }

    public BattleFieldPointTree pointTree
    {
        get
        {
            return this._pointTree;
        }
    }
}
