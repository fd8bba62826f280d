/*
 * Converts a battle selection to and from the Pack_BattleSelectionData wire record. Booleans
 * travel as bytes, with 1 for true and 0 for false. The optional MercenaryData travels as an array
 * with zero or one packed entry.
 */
using UnityEngine;
using CProto;
using Assets.Core.Helper;

public class BattleSelectionData : IPackable<BattleSelectionData, Pack_BattleSelectionData>
{
	public int actorID;
	public bool isMercenary;
	public bool isAssist;
	public MercenaryData data;

	void IPackable<BattleSelectionData, Pack_BattleSelectionData>.Pack(Pack_BattleSelectionData pack)
	{
		pack.m_nActorId = actorID;
		pack.m_bIsMercenary = (isMercenary ? (byte)1 : (byte)0);
		pack.m_bIsAssist = (isAssist ? (byte)1 : (byte)0);
		// A null data packs as an empty array, not a null one, so Unpack can read Length without a
		// null check.
		pack.m_rgData_arraylen = (short)(data != null ? 1 : 0); 
		pack.m_rgData = new Pack_MercenaryData[pack.m_rgData_arraylen];
		if (pack.m_rgData_arraylen > 0)
		{
			Pack_MercenaryData tmp = new Pack_MercenaryData();
			data.Pack(tmp);
			pack.m_rgData[0] = tmp;
		}
	}

	void IPackable<BattleSelectionData, Pack_BattleSelectionData>.Unpack(Pack_BattleSelectionData pack)
	{
		actorID = pack.m_nActorId;
		isMercenary = pack.m_bIsMercenary == 1;
		isAssist = pack.m_bIsAssist == 1;
		// Cleared first so an empty array leaves data null, even if this instance held a mercenary
		// from an earlier unpack.
		data = null;
		if (pack.m_rgData.Length > 0)
        {
			data = new MercenaryData();
            data.Unpack(pack.m_rgData[0]);
        }
	}
}
