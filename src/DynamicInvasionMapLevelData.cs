/*
 * Tracks one invasion map level. The constructor and Update copy the level id and enemy fields
 * from a server record, always mark the level available and fetch its static level data.
 * UpdateEnemyInfo swaps only the enemy fields, and Reset zeroes them.
 */
using System;
using CProto;

public class DynamicInvasionMapLevelData : DynamicMapLevelData
{
    public DynamicInvasionMapLevelData(InvLevelSimpleInfo invasionLevel)
    {
        Update(invasionLevel);
    }

    public void Update(InvLevelSimpleInfo invasionLevel)
    {
        m_nLevelID = (int)invasionLevel.m_nLevelID;
        m_bAvail = 1;
        data = GameLayer.MapSystem.GetLevelDataByID((int)invasionLevel.m_nLevelID);

        m_uEnemyGUID = invasionLevel.m_uEnemyGUID;
        m_uEnemyBaseId = invasionLevel.m_uEnemyBaseId;
        m_nLeadership = invasionLevel.m_nLeadership;
        // The refresh value is seconds remaining, stored as a local deadline: 300 becomes five
        // minutes after this call.
        m_uRefreshTime = DateTime.Now.AddSeconds(invasionLevel.m_uRefreshTime);
    }

    public void UpdateEnemyInfo(InvasionEnemyInfo enemyInfo)
    {
        m_uEnemyGUID = enemyInfo.m_uEnemyGUID;
        m_uEnemyBaseId = enemyInfo.m_nBaseid;
        m_nLeadership = enemyInfo.m_nLeadership;
    }

    public void Reset(uint refreshLeftTime)
    {
        m_uEnemyGUID = 0;
        m_uEnemyBaseId = 0;
        m_nLeadership = 0;
        m_uRefreshTime = DateTime.Now.AddSeconds(refreshLeftTime);
    }

    public uint m_uEnemyGUID { get; private set; }
    public uint m_uEnemyBaseId { get; private set; }
    public int m_nLeadership { get; private set; }
    public DateTime m_uRefreshTime { get; private set; }


}
