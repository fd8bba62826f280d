/*
 * Defines the disposable item contract: item, exp and rune data lookups, bag items by position,
 * id, type or group, use and sale requests, and rune crafting. ItemChangedEvent is a settable
 * Action notification.
 */
using Assets.GameLogic.Data;
using CProto;
using System;
using System.Collections.Generic;

public interface IItemSystem : IDisposable
{
	Action ItemChangedEvent
	{
		get;
		set;
	}

	ItemData GetItemData(int itemID);

	ItemExpData GetItemExpData(int itemID);

	ItemRuneData GetRuneData(int itemID);

	ItemObj GetItemObjByPos(int itemPos);

	ItemObj GetFirstItemObjByID(int itemID);

	/// <summary>
	/// subType defaults to 0 when omitted.
	/// </summary>
	List<ItemObj> GetItemListOfType(int type, int subType = 0);

	List<ItemObj> GetItemSingleListOfType(int type, int subType = 0);

	int GetItemObjNum(int itemID);

	ItemGroupData GetItemGroupById(int groupId);

	/// <summary>
	/// Returns a bool and passes the item id and count through out parameters.
	/// </summary>
	bool GetItemByGroupID(int groupID, out int itemID, out int num);

	int NumCanBeForgedTo(ItemRuneData runeData);

	bool CanBeForgedTo(ItemRuneData runeData);

	void InitSystem(RoleSyncData data);

	void UseItem(int itemId, int merID, int itemNum = 1, OnCmdComplete handler = null);

	void SellItem(int itemPos, int itemNum, OnCmdComplete handler = null);

	void SellGoldItem(OnCmdComplete handler = null);

	/// <summary>
	/// Returns IAsync steps as well as taking a handler.
	/// </summary>
	IEnumerator<IAsync> RequestRuneCrafting(int itemID, OnCmdComplete handler);

	List<ItemObj> ExpItemList
	{
		get;
	}
}
