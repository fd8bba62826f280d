//------------------------------------------------------------------------------
//  系统名    ：物品系统
//  功能      ：提供物品系统基本服务
//  时间      ：2013-9-28
//------------------------------------------------------------------------------
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using _ErrorDispatcher;

using Assets.Core.DataManager;
using Assets.GameLogic.Data;


using UnityEngine;


namespace _Item
{
    /// <summary>
    /// Keeps the player's bag as an array indexed by slot position, where a null entry is an empty
    /// slot. Server pushes and replies update it, and each batch of changes ends in one
    /// FireItemChangedEvent, which notifies listeners and then refreshes the cached experience-book
    /// counts.
    /// </summary>
    public class ItemSystem : IDisposable, IErrorDispatcher, IItemSystem
    {
        // 物品数据
        private DataManager<ItemData> _itemData = new DataManager<ItemData>();

        // 物品经验书数据
        private DataManager<ItemExpData> _itemExpData = new DataManager<ItemExpData>();

        // 符文数据
        private DataManager<ItemRuneData> _runeData = new DataManager<ItemRuneData>();

        // 物品组数据表
        private DataManager<ItemGroupData> _itemGroupData = new DataManager<ItemGroupData>();

        // 玩家已有物品表
        private ItemObj[] _itemObjs;

        /// <summary>
        /// Built on first access with counts summed across the bag. Later changes rewrite only the
        /// counts on the same objects, so references held elsewhere stay current.
        /// </summary>
        private List<ItemObj> expItemList;

        // Callbacks
        private List<OnCmdComplete> _reconnectHandlerList = new List<OnCmdComplete>();

        /// <summary>
        /// A single delegate property rather than an event, so assigning with = replaces every
        /// earlier subscriber unless callers combine with +=.
        /// </summary>
        public System.Action ItemChangedEvent
        {
            get;
            set;
        }

        // 构造
        public ItemSystem()
        {
            // Registers ErrorDispatcher below as an error listener, so that method receives error
            // codes and can release pending crafting handlers.
            GameLayer.ErrorDisplaySystem.RegisterErrorLister(this);

            // The four tables are loaded once here and only read afterwards; every lookup below
            // goes through them by ID.
            _itemData.Load("Data/ItemData");
            _itemExpData.Load("Data/ItemExpData");
            _runeData.Load("Data/ItemRuneData");
            _itemGroupData.Load("Data/ItemGroupData");

            // Unsolicited CMD_ITEM_CHANGE messages go to OnItemsChange, which applies each one as
            // a single batch.
            GameLayer.NetCmdSystem.RegisterOneSideMsg(CProto.command.CMD_ITEM_CHANGE, new NetMsgHandler(this.OnItemsChange));
        }

        public void Dispose()
        {
        }

        // 初始化角色背包
        public void InitSystem(CProto.RoleSyncData data)
        {
            // clear=true empties any previous contents, so a repeated sync keeps no stale slots; a
            // larger bag size also reallocates the array.
            Reset(data.m_nBagSize, true);
            // Items are applied without events, so listeners are notified once, after the whole
            // list is in place.
            Array.ForEach(data.m_stItemList, item => UpdateItem(item, false));
            FireItemChangedEvent();
        }

        // 获取物品数据

        public ItemData GetItemData(int itemID)
        {
            ItemData itemData = _itemData.GetData(itemID) as ItemData;
            // Debug.Assert only reports a missing ID. The method still returns null, and
            // GetItemObjNum checks for that and answers 0.
            Debug.Assert(itemData != null, string.Format("itemID:{0} 不存在", itemID));
            return itemData;
        }

        public ItemExpData GetItemExpData(int itemID)
        {
            return _itemExpData.GetData(itemID) as ItemExpData;
        }

        public ItemRuneData GetRuneData(int itemID)
        {
            return _runeData.GetData(itemID) as ItemRuneData;
        }

        // 查询物品
        public ItemObj GetItemObjByPos(int itemPos)
        {
            // Out-of-range positions, including negative ones, and a bag not yet initialised all
            // yield null instead of throwing.
            return (itemPos >= 0 && _itemObjs != null && itemPos < _itemObjs.Length) ? _itemObjs[itemPos] : null;
        }

        public ItemObj GetFirstItemObjByID(int itemID)
        {
            // Needs InitSystem to have allocated _itemObjs. Slots are scanned in position order,
            // so the lowest-position stack of the ID wins.
            foreach (ItemObj itemObj in _itemObjs)
            {
                if (itemObj != null && itemObj.itemID == itemID)
                {
                    return itemObj;
                }
            }

            return null;
        }

        // 按物品类型获取拥有的物品
        public List<ItemObj> GetItemListOfType(int type, int subType = 0)
        {
            // A type of 0 returns every occupied slot; otherwise a subType of 0 matches any
            // subtype of that type. For example, type 1 with subType 10 keeps only items whose
            // data has type 1 and subtype 10. Each stack stays a separate entry, and the returned
            // objects are the bag's own.
            return _itemObjs.Where(item => item != null).Where(item => type == 0 || (item.itemData.type == type && (subType == 0 || item.itemData.subtype == subType))).ToList();
        }

        // 按物品类型获取拥有的物品（按itemID对同类物品进行合并）
        public List<ItemObj> GetItemSingleListOfType(int type, int subType = 0)
        {
            IEnumerable<ItemObj> itemListHave = _itemObjs.Where(item => item != null).Where(item => type == 0 || (item.itemData.type == type && (subType == 0 || item.itemData.subtype == subType)));
            Dictionary<int, ItemObj> dict = new Dictionary<int, ItemObj>();
            foreach(var item in itemListHave)
            {
                // Example: stacks of item 5 holding 20 and 7 in slots 2 and 9 give one entry with
                // itemNum 27 and pos 2, taken from the first stack met in slot order.
                if(dict.ContainsKey(item.itemID))
                {
                    dict[item.itemID].itemNum += item.itemNum;
                }
                else
                {
                    // 复制一份，避免合并数量时修改背包中的物品
                    var mergedItem = new ItemObj();
                    mergedItem.pos = item.pos;
                    mergedItem.itemID = item.itemID;
                    mergedItem.itemNum = item.itemNum;
                    mergedItem.Reset();
                    dict.Add(item.itemID, mergedItem);
                }
            }           

            return dict.Values.ToList();
        }

        public int GetItemObjNum(int itemID)
        {
            ItemData itemData = GetItemData(itemID);
            if (itemData == null)
            {
                return 0;
            }

            // Coin, token coin and building resource are held as role values, not bag items, so
            // their counts come from RoleSystem.
            if (itemData.type == (int)CProto.ItemType.ItemType_Coin)
            {
                return GameLayer.RoleSystem.coin;
            }
            else if (itemData.type == (int)CProto.ItemType.ItemType_TokenCoin)
            {
                return GameLayer.RoleSystem.tokenCoin;
            }
            else if (itemData.type == (int)CProto.ItemType.ItemType_BuildingRes)
            {
                return GameLayer.RoleSystem.buildingResCnt;
            }

            int num = 0;
            if (_itemObjs == null)
            {
                return num;
            }
            // All other items are summed across every stack; stacks of 20 and 7 of the same ID
            // give 27.
            foreach (ItemObj itemObj in _itemObjs)
            {
                if (itemObj != null && itemObj.itemID == itemID)
                {
                    num += itemObj.itemNum;
                }
            }

            return num;
        }

        // 获取物品组数据
        public ItemGroupData GetItemGroupById(int groupId)
        {
            return _itemGroupData.GetData(groupId) as ItemGroupData;
        }

        // 最大可锻出的符文数量
        public int NumCanBeForgedTo(ItemRuneData runeData)
        {
            // Counts how many of this rune can be made, also forging its ingredients recursively.
            // For each ingredient, the first stack plus what can be forged of it is divided by the
            // amount required, and the smallest quotient wins. Example: needing 3 of A, with 7 A
            // in hand and 2 more A forgeable, gives (7+2)/3 = 3.
            if (runeData.craftable == 0)
            {
                return 0;
            }

            // Starts at int.MaxValue, so a recipe with no positive ingredient IDs yields
            // int.MaxValue.
            int ret = int.MaxValue;
            for (int i = 0, cnt = runeData.item.Length; i < cnt; ++i)
            {
                if (runeData.item[i] > 0)
                {
                    int itemNum = 0;
                    var fitstItemObj = GetFirstItemObjByID(runeData.item[i]);
                    if (fitstItemObj != null)
                    {
                        // Only the first stack of the ingredient is counted, not the total that
                        // GetItemObjNum would give.
                        itemNum = fitstItemObj.itemNum;
                    }
                    var childData = GetRuneData(runeData.item[i]);
                    // Recursion depth follows the recipe chain in the rune table, which must not
                    // loop back on itself.
                    itemNum += NumCanBeForgedTo(childData);
                    ret = Mathf.Min(ret,itemNum/runeData.itemCnt[i]);
                }
            }
            return ret;
        }

        // 是否能锻造符文
        public bool CanBeForgedTo(ItemRuneData runeData)
        {
            // Unlike NumCanBeForgedTo, this recurses only for an ingredient whose first stack
            // falls short. The first shortfall that forging cannot cover returns false at once.
            if (runeData.craftable == 0)
            {
                return false;
            }
            for (int i = 0, cnt = runeData.item.Length; i < cnt; ++i)
            {
                if (runeData.item[i] > 0)
                {
                    int itemNum = 0;
                    var fitstItemObj = GetFirstItemObjByID(runeData.item[i]);
                    if (fitstItemObj != null)
                    {
                        itemNum = fitstItemObj.itemNum;
                    }
                    if (itemNum < runeData.itemCnt[i])
                    {
                        var childData = GetRuneData(runeData.item[i]);
                        itemNum += NumCanBeForgedTo(childData);
                        if (itemNum < runeData.itemCnt[i])
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        // 重置背包
        private void Reset(int capacity, bool clear)
        {
            // The first allocation raises no event; later calls raise one only when the array
            // grows or is cleared.
            if (_itemObjs == null)
            {
                _itemObjs = new ItemObj[capacity];
            }
            else
            {
                // A smaller or equal capacity never shrinks the array, and with clear false such a
                // call changes nothing.
                if (capacity > _itemObjs.Length)
                {
                    ItemObj[] tmpItemObjs = new ItemObj[capacity];
                    if (!clear)
                    {
                        // Growing with clear false keeps items at their positions; with clear true
                        // the new array starts empty.
                        _itemObjs.CopyTo(tmpItemObjs, 0);
                    }
                    _itemObjs = tmpItemObjs;
                    FireItemChangedEvent();
                }
                else
                {
                    if (clear)
                    {
                        for (int i = 0; i < _itemObjs.Length; ++i)
                        {
                            _itemObjs[i] = null;
                        }
                        FireItemChangedEvent();
                    }
                }
            }
        }

        // 物品更新

        private void UpdateItem(CProto.Item item, bool fireEvent = true)
        {
            // A count of 0 empties the slot. Any other count overwrites ID and count in place, so
            // a slot can switch to a different item.
            ItemObj itemObj = GetItemObjByPos(item.m_nPos);
            if (itemObj != null)
            {
                if (item.m_nNum == 0)
                {
                    // Zeroing first means code still holding this ItemObj, such as a list from
                    // GetItemListOfType, sees it as used up.
                    _itemObjs[item.m_nPos].itemNum = 0;
                    _itemObjs[item.m_nPos] = null;
                }
                else
                {
                    itemObj.itemID = item.m_nItemId;
                    itemObj.itemNum = item.m_nNum;
                    itemObj.Reset();
                }
            }
            else if (item.m_nPos < _itemObjs.Length && item.m_nNum > 0)
            {
                // An empty slot gets a new object only for a positive count within the bag size;
                // positions past the end are dropped.
                itemObj = new ItemObj();
                itemObj.pos = item.m_nPos;
                itemObj.itemID = item.m_nItemId;
                itemObj.itemNum = item.m_nNum;
                itemObj.Reset();
                _itemObjs[item.m_nPos] = itemObj;
            }

            // Batch callers pass false and raise a single event themselves.
            if (fireEvent)
            {
                FireItemChangedEvent();
            }
        }

        private void UpdateItemPkg(CProto.ItemsPkg itemPkg)
        {
            foreach (var item in itemPkg.m_stItemList)
            {
                UpdateItem(item, false);
            }

            // One event covers the whole package rather than one per item.
            FireItemChangedEvent();
        }

        // 卖金器
        public void SellGoldItem(OnCmdComplete handler = null)
        {
            CProto.CMD_SELL_ITEM_SPECIALCS cmd = new CProto.CMD_SELL_ITEM_SPECIALCS();
            cmd.Cmd = CProto.command.CMD_SELL_ITEM_SPECIAL;
            GameLayer.NetCmdSystem.ExcuteCmd(cmd, OnSellGoldItem, handler);
        }

        private void OnSellGoldItem(CProto.PackSC pack)
        {
            CProto.CMD_SELL_ITEM_SPECIALSC msg = pack.scCMD_SELL_ITEM_SPECIAL;
        }

        // 卖出物品
        public void SellItem(int itemPos, int itemNum, OnCmdComplete handler = null)
        {
            // A request is sent only for a positive count on an occupied slot whose item data
            // allows selling; otherwise the call returns silently and handler is not called.
            if (itemNum < 1 || GetItemObjByPos(itemPos) == null || GetItemObjByPos(itemPos).itemData.canSell == 0) { return; }

            CProto.CMD_USE_ITEMCS cmd = new CProto.CMD_USE_ITEMCS();
            cmd.Cmd = CProto.command.CMD_SELL_ITEM;
            cmd.m_nPos = itemPos;
            cmd.m_nNum = itemNum;

            GameLayer.NetCmdSystem.ExcuteCmd(cmd, OnSellItem, handler);
        }

        private void OnSellItem(CProto.PackSC pack)
        {
            CProto.CMD_SELL_ITEMSC msg = pack.scCMD_SELL_ITEM;
        }

        // 使用物品
        public void UseItem(int itemId, int merID, int itemNum = 1, OnCmdComplete handler = null)
        {
            // A count below 1 returns without sending, and handler is not called.
            if (itemNum < 1) { return; }

            CProto.CMD_USE_ITEMCS cmd = new CProto.CMD_USE_ITEMCS();
            cmd.Cmd = CProto.command.CMD_USE_ITEM;
            cmd.m_nPos = itemId;
            cmd.m_nNum = itemNum;
            cmd.m_nMercenary = merID;

            GameLayer.NetCmdSystem.ExcuteCmd(cmd, OnUseItem, handler);
        }

        private void OnUseItem(CProto.PackSC pack)
        {
            CProto.CMD_USE_ITEMSC msg = pack.scCMD_USE_ITEM;
            if (msg.m_bResult == 1)
            {
                //新手引导，金币袋已使用
                GameLayer.GuideSystem.FinishGuiding(24, true);
            }
        }

        // 符文锻造

        public IEnumerator<IAsync> RequestRuneCrafting(int itemID, OnCmdComplete handler)
        {
            CProto.CMD_ITEM_RUNECRAFTINGCS cmd = new CProto.CMD_ITEM_RUNECRAFTINGCS();
            cmd.Cmd = CProto.command.CMD_ITEM_RUNECRAFTING;
            cmd.m_nItemID = itemID;

            // The handler is registered before sending, so ErrorDispatcher can call it if an error
            // arrives while the reply is awaited. Contains keeps one entry per handler across
            // overlapping requests.
            if (!_reconnectHandlerList.Contains(handler))
            {
                _reconnectHandlerList.Add(handler);
            }

            var async = GameLayer.NetCmdSystem.ExecuteAsync(cmd);
            // The enumerator suspends here; the lines after it run only when the caller resumes it
            // after the command completes.
            yield return async;

            CProto.PackSC pack = async.Result;

            CProto.CMD_ITEM_RUNECRAFTINGSC msg = pack.scCMD_ITEM_RUNECRAFTING;
            // On failure only the sound plays; handler is called here only on success.
            if (msg.m_bResult == 1)
            {
                if (handler != null)
                {
                    handler();
                }

                AudioManager.Instance.PlayEffect(AudioGame.Instance.effectRuneCrafting);
            }
            else
            {
                AudioManager.Instance.PlayEffect(AudioGame.Instance.effectCommonFailed);
            }

            // Removed after the reply either way. If ErrorDispatcher already cleared the list,
            // Remove simply finds nothing.
            _reconnectHandlerList.Remove(handler);
        }

        // 物品变化
        private void OnItemsChange(CProto.PackSC pack)
        {
            CProto.CMD_ITEM_CHANGESC msg = pack.scCMD_ITEM_CHANGE;
            UpdateItemPkg(msg.m_ItemChange);
        }

        private void FireItemChangedEvent()
        {
            if (ItemChangedEvent != null)
            {
                ItemChangedEvent();
            }

            // Runs after the listeners, so a listener reading ExpItemList during this event sees
            // counts from before the change.
            RefreshExpItemObj();
        }
        public bool GetItemByGroupID(int groupID, out int ID, out int Num)    //p1 groupID     p2 itemID    p3 item Num
        {
            ItemGroupData groupData = _itemGroupData.GetData(groupID) as ItemGroupData;
            ID = 0;
            Num = 0;
            // Types 0 and 2 take one roll in 0..9999 and walk the entries, subtracting each weight
            // until the roll falls inside one. Example: with weights 3000, 5000 and 2000 and a
            // roll of 6500, the roll is not below 3000, so it becomes 3500, which is below 5000,
            // and the second entry is picked. If the weights sum below 10000, the roll can miss
            // every entry and the method returns false.
            if (groupData.type == 0 || groupData.type == 2)  //组内随机一个，类型0 数量必定，类型2 数量随机
            {
                int index = UnityEngine.Random.Range(0, 10000);
                for (int i = 0; i < groupData.item.Length; i++)
                {
                    int pID = groupData.item[i];
                    int pNum = groupData.num[i];
                    int pProb = groupData.prob[i];
                    // Entries with a non-positive ID, count or weight are skipped without using up
                    // any of the roll.
                    if (pID <= 0 || pNum <= 0 || pProb <= 0)
                        continue;
                    if (index < pProb)
                    {
                        ID = pID;
                        if (groupData.type == 0)
                            Num = pNum;
                        else
                        {   
                            // Integer Random.Range excludes its upper bound, so for a pNum of 5
                            // the count is 1 to 4.
                            Num = UnityEngine.Random.Range(1, pNum);
                        }
                        return true;
                    }
                    else
                        index -= pProb;
                }
            }
            else if (groupData.type == 1 || groupData.type == 3)  //组内随机多个，类型1 数量必定，类型3 数量随机
            {
                for (int i = 0; i < groupData.item.Length; i++)
                {
                    int pID = groupData.item[i];
                    int pNum = groupData.num[i];
                    int pProb = groupData.prob[i];
                    if (pID <= 0 || pNum <= 0 || pProb <= 0)
                        continue;
                    // Types 1 and 3 roll each entry separately against its own weight out of 10000
                    // and return the first that passes, so earlier entries are tried first. If
                    // none pass, the method returns false with ID and Num left at 0.
                    int index = UnityEngine.Random.Range(0, 10000);
                    if (index < pProb)
                    {
                        ID = pID;
                        if (groupData.type == 1)
                            Num = pNum;
                        else
                        {
                            Num = UnityEngine.Random.Range(1, pNum);
                        }
                        return true;
                    }
                }
            }
            // Group types other than 0 to 3 also end here with false.
            return false;
        }


        // 错误处理
        public void ErrorDispatcher(CProto.command cmd, ErrorCodeDef.CONSTANT errorCode)
        {
            // Calls every pending crafting handler and empties the list.
            System.Action reconnectCallback = () =>
            {
                foreach (var handler in _reconnectHandlerList)
                {
                    if (handler != null)
                    {
                        handler();
                    }
                }
                _reconnectHandlerList.Clear();
            };

            // Connection errors are ignored. Reconnect and ERROR_MERCENARY_LEVEL_MAX release
            // pending handlers, and the three item errors release them and also show the error.
            if (errorCode == ErrorCodeDef.CONSTANT.GAME_NETCONNECT)
            {
                // do nothing
            }
            else if (errorCode == ErrorCodeDef.CONSTANT.GAME_RECONNECT || errorCode == ErrorCodeDef.CONSTANT.ERROR_MERCENARY_LEVEL_MAX )
            {
                // 重连时重新发送一次请求
                reconnectCallback();
            }
            else
            if (errorCode == ErrorCodeDef.CONSTANT.ERROR_RUNE_NOTCRAFTABLE
                || errorCode == ErrorCodeDef.CONSTANT.ERROR_ITEM_NOTEXIST
                || errorCode == ErrorCodeDef.CONSTANT.ERROR_ITEM_NOTENOUGH)
            {
                reconnectCallback();
                UIManager.ShowCmdError(cmd, errorCode);
            }

            // Runs for every error code, including ignored ones, so listeners and the
            // experience-book counts refresh after any error.
            FireItemChangedEvent();
        }

        ///////////////////////Item经验书实现///////////////////////////

        //首次进界面或道具变化时，获取所有经验书以便刷新界面
        public List<ItemObj> ExpItemList
        {
            get
            {
                // The first access builds the list; afterwards RefreshExpItemObj keeps its counts
                // current.
                if (expItemList == null) {
                   CreateExpItemList();
                    }
                return expItemList;
            }
            private set
            {
                expItemList = value;
            }
        }
        //第一次经验书列表刷新
        private void CreateExpItemList()
        {
                ExpItemList = new List<ItemObj>();
                // Experience books are items with type 1, subtype 10 and a non-zero expItemShow.
                // Each gets a standalone ItemObj whose count is the bag total, so books the player
                // does not own appear with a count of 0.
                var items = _itemData.Data.Values.ToList().FindAll(data => data.expItemShow != 0 && data.type == 1 && data.subtype == 10).Select(data => data.ID);
               
                foreach (var item in items)
                {
                    var itemObj = new ItemObj();
                    itemObj.itemID = item;
                    itemObj.itemNum = GetItemObjNum(item);
                    itemObj.Reset();
                    ExpItemList.Add(itemObj);
                }

        }

        //道具更改时的刷新
        private void RefreshExpItemObj()
        {
            if (expItemList == null)
            {
                CreateExpItemList();
                return;
            }
            // Only counts are rewritten; the set of books is fixed when the list is created.
            foreach (var item in ExpItemList)
            {
                item.itemNum = GetItemObjNum(item.itemID);
            }
        }

    }
}
