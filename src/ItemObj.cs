/*
 * Inventory cell pairing an item ID, count and slot position with its ItemData row. Reset()
 * fetches the row by itemID; Reset(ItemData, ...) takes the row and copies its ID.
 */
using Assets.GameLogic.Data;

public class ItemObj
{
    public int pos;
    public int itemID;
    public int itemNum;
    public ItemData itemData { get; private set; }

    public ItemObj()
    {
    }

    public ItemObj(int itemId)
    {
        itemID = itemId;
        Reset();
    }

    public virtual void Reset()
    {
        itemData = GameLayer.ItemSystem.GetItemData(itemID);
    }

    public virtual void Reset(ItemData iData, int iNum = 0, int cellPos = 0)
    {
        itemData = iData;
        itemID = iData.ID;
        itemNum = iNum;
        pos = cellPos;
    }
}
