/*
 * Wraps one server fight point for the client. SetData keeps the raw record, converts its enemy
 * mercenaries, and merges reward entries that share an item id; the layout point is stored
 * separately and SetData leaves it untouched.
 */
using BattleFieldMapper;
using CProto;
using System.Linq;

public class BattleFieldPointData
{
    public ItemObj[] m_nRewardItem;
    public MercenaryData[] m_listMersCast;

    public BattleFieldPointData()
    {
    }

    public BattleFieldPointData(BattleFieldFightPointData data)
    {
        this.SetData(data);
    }

    public void SetData(BattleFieldFightPointData data)
    {
        this.data = data;
        this.m_listMersCast = (from d in data.m_listMersCast select new MercenaryData(d)).ToArray<MercenaryData>();
        // Entries (item 5, 2), (item 5, 3) and (item 9, 1) become item 5 with count 5 and item 9
        // with count 1.
        this.m_nRewardItem = (from it in data.m_nRewardItem group it by it.m_nItemId into items select new ItemObj(items.Key) { itemNum = items.Sum<RewardItem>(it => it.m_nNum) }).ToArray<ItemObj>();
    }

    public BattleFieldFightPointData data { get; private set; }

    public Point point { get; set; }
}
