/*
 * Holds the client's view of one corps: base and asset data, the member list, battle point data
 * and battle history, all filled from arrays through the Add methods. The member views are rebuilt
 * on each access by filtering on m_nRolePos. The current player's own position, found through
 * RoleSystem.guid, decides which view corpsMemberList and requestMemList return. Each history
 * entry is stored twice, once per point ID in a dictionary and once in a flat list, and both are
 * re-sorted by fight time after every add.
 */
using System;
using System.Collections.Generic;
using CProto;
using static GameLayer;


public class CorpsData
{
    //军团基础数据
    public CorpsBaseData corpsBaseData = null;

    //军团成员数据
    private List<CorpsMembersData> _corpsMemberList = null;//军团成员数据

    //军团资产信息
    public CorpsAssetsData corpsAssetsData = null;

    //军团战数据
    public CorpsBattleFightData corpsBattleAreaData = null;

    //军团战数据
    public List<CorpsBattlePointData> corpsBattlePointList = null;

    //军团战战斗记录数据
    public Dictionary<int, List<CorpsBattleHisData>> corpsBattleHisDataDic = null;

    /// <summary>
    /// Holds the same entries as all of the dictionary's lists combined, in one list sorted by
    /// m_nFightTime.
    /// </summary>
    public List<CorpsBattleHisData> corpsBattleHisDataList = null;

    //军团战地图数据
    public CorpsBattleMapData mapAreaData = null;

    /// <summary>
    /// Only the collections are created here; corpsBaseData, corpsAssetsData, corpsBattleAreaData
    /// and mapAreaData stay null until assigned.
    /// </summary>
    public CorpsData()
    {
        _corpsMemberList = new List<CorpsMembersData>();
        corpsBattlePointList = new List<CorpsBattlePointData>();
        corpsBattleHisDataDic = new Dictionary<int, List<CorpsBattleHisData>>();
        corpsBattleHisDataList = new List<CorpsBattleHisData>();
    }

    /// <summary>
    /// Copies memDatas into a new list without sorting, so members keep the array's order until
    /// AddCorpsMember runs; a null memDatas makes the List constructor throw ArgumentNullException.
    /// </summary>
    public CorpsData(CorpsBaseData baseData, CorpsMembersData[] memDatas, CorpsAssetsData assets = null)
    {
        corpsBaseData = baseData;
        _corpsMemberList = new List<CorpsMembersData>(memDatas);
        corpsAssetsData = assets;
        corpsBattlePointList = new List<CorpsBattlePointData>();
        corpsBattleHisDataDic = new Dictionary<int, List<CorpsBattleHisData>>();
        corpsBattleHisDataList = new List<CorpsBattleHisData>();
    }

    public int corpsPost
    {
        get
        {
            // Searches the full list, including entries with m_nRolePos of 1 or lower. It returns
            // -1 when the player is not found, so every post threshold check below fails for a
            // non-member.
            CorpsMembersData member = _corpsMemberList.Find(data => data.m_dwGUID == RoleSystem.guid);
            if (member == null)
            {
                return -1;
            }
            return member.m_nRolePos;
        }
    }

    public int memberFightLeft
    {
        get
        {
            int meb = 0;
            if (!CorpsSystem.corpsBattleStart)
            {
                return meb;
            }

            // Counts history entries, not distinct players, so a member who is challenger in two
            // entries is subtracted twice. For example, 5 members above position 1 and 3 matching
            // entries give 2. The result is not clamped at zero.
            foreach (CorpsBattleHisData his in corpsBattleHisDataList)
            {
                if (_corpsRealMemberList.Find(mem => (mem.m_dwGUID == his.m_szChallenger.m_nGUID)) != null)
                {
                    meb++;
                }
            }

            return memCnt - meb;
        }
    }

    public List<CorpsMembersData> requestMemList
    {
        get
        {
            // Only a post above 3 sees the entries whose m_nRolePos is exactly 1; anyone else,
            // including a non-member at -1, gets a fresh empty list.
            if (corpsPost > 3)
            {
                return _corpsMemberList.FindAll(mem => mem.m_nRolePos == 1);
            }
            else
            {
                return new List<CorpsMembersData>();
            }
        }
    }

    public List<CorpsMembersData> allCorpsMemberList
    {
        get
        {
            // Returns the internal list itself, so changes made through it change this object's
            // member data.
            return _corpsMemberList;
        }
    }

    public List<CorpsMembersData> corpsMemberList
    {
        get
        {
            // A post above 2 gets the full internal list; a post of 2 or lower gets a newly
            // filtered copy that leaves out entries at position 1 or below.
            if (corpsPost > 2)
            {
                return _corpsMemberList;
            }
            return _corpsRealMemberList;
        }
    }

    public List<CorpsMembersData> corpsRealMemberList
    {
        get
        {
            return _corpsRealMemberList;
        }
    }

    private List<CorpsMembersData> _corpsRealMemberList
    {
        get
        {
            // FindAll builds a new list on every access, so changes to the returned list do not
            // reach _corpsMemberList.
            return _corpsMemberList.FindAll(mem => mem.m_nRolePos > 1);//军团成员包括副军团长
        }
    }

    public Int32 corpsScore
    {
        get
        {
            // A missing assets object and a negative value both read as 0.
            if ((corpsAssetsData == null) || (corpsAssetsData.m_uCorpsScore < 0))
            {
                return 0;
            }
            return corpsAssetsData.m_uCorpsScore;
        }
    }

    public Int32 corpsTickers
    {
        get
        {
            if ((corpsAssetsData == null) || (corpsAssetsData.m_uCorpsTickers < 0))
            {
                return 0;
            }
            return corpsAssetsData.m_uCorpsTickers;
        }
    }

    public Int32 memCnt
    {
        get
        {
            // Counts only entries with m_nRolePos above 1, filtering the list again on each read.
            return _corpsRealMemberList.Count;
        }
    }

    public CorpsMembersData GetMeminfoById(UInt32 id)
    {
        // Searches corpsMemberList, so the result depends on the player's own post. When that post
        // is 2 or lower, an ID whose entry has position 1 is not found and null comes back.
        return corpsMemberList.Find(corp => corp.m_dwGUID == id);
    }

    public void AddCorpsMember(CorpsMembersData[] memDatas, bool clear = true)
    {
        // With clear true the new array replaces the members; with false it is appended, and
        // duplicates are kept.
        if (clear)
        {
            _corpsMemberList.Clear();
        }
        foreach (CorpsMembersData data in memDatas)
        {
            _corpsMemberList.Add(data);
        }

        // Sorts by m_nRolePos from highest to lowest; List.Sort is not stable, so members with
        // equal positions can swap order between calls.
        _corpsMemberList.Sort((a, b) =>
        {
            if (a.m_nRolePos > b.m_nRolePos) return -1;
            if (a.m_nRolePos < b.m_nRolePos) return 1;
            return 0;
        }
        );
    }

    public void AddCorpsBattlePointData(CorpsBattlePointData[] datas, bool clear = true)
    {
        if (clear)
        {
            // Follows the same replace-or-append rule as the member list, but points are not
            // sorted and keep their arrival order.
            corpsBattlePointList.Clear();
        }
        foreach (CorpsBattlePointData data in datas)
        {
            corpsBattlePointList.Add(data);
        }
    }

    public void AddCorpsBattleHisData(CorpsBattleHisData[] hisDatas, bool clear = true)
    {
        if (clear)
        {
            // Both stores are cleared together so the dictionary and the flat list keep holding
            // the same entries.
            corpsBattleHisDataList.Clear();
            corpsBattleHisDataDic.Clear();
        }

        foreach (CorpsBattleHisData data in hisDatas)
        {
            // Entries are grouped under m_nPointId, and a new list is created the first time a
            // point ID appears.
            if (corpsBattleHisDataDic.ContainsKey(data.m_nPointId))
            {
                corpsBattleHisDataDic[data.m_nPointId].Add(data);
            }
            else
            {
                List<CorpsBattleHisData> tempList = new List<CorpsBattleHisData>();
                tempList.Add(data);
                corpsBattleHisDataDic.Add(data.m_nPointId, tempList);
            }

            //用于军团所有数据
            corpsBattleHisDataList.Add(data);
        }

        // Every group is sorted again on each call, including groups from earlier appends that
        // received nothing new.
        foreach (var item in corpsBattleHisDataDic)
        {
            item.Value.Sort(CompareHis);
        }

        corpsBattleHisDataList.Sort(CompareHis);
    }

    /// <summary>
    /// Orders by m_nFightTime ascending, so an entry with time 100 comes before one with time 200.
    /// Equal times compare as 0, and their relative order is not guaranteed.
    /// </summary>
    private int CompareHis(CorpsBattleHisData his1, CorpsBattleHisData his2)
    {
        if (his1.m_nFightTime > his2.m_nFightTime)
        {
            return 1;
        }
        if (his1.m_nFightTime < his2.m_nFightTime)
        {
            return -1;
        }
        return 0;
    }
}
