/// <summary>
/// Builds a resource map level from one server point. The level id and availability come from the
/// point, and static level data is looked up by that id. Enemy, score and time fields are copied,
/// with the name converted to a string.
/// </summary>
public class DynamicResMapLevelData : DynamicMapLevelData
{

    public DynamicResMapLevelData(CProto.MapLevelPoint levelPoint)
    {
        m_nLevelID = levelPoint.m_nLevelID;
        m_bAvail = levelPoint.m_bAvail;
        data = GameLayer.MapSystem.GetLevelDataByID(levelPoint.m_nLevelID);

        m_bResStatus = levelPoint.m_bResStatus;
        m_enemyGuid = levelPoint.m_enemyGuid;
        m_enemyBaseid = levelPoint.m_enemyBaseid;
        m_enemyName = Assets.Core.Helper.DRAVEVANHelper.ConvertToString(levelPoint.m_enemyName);
        m_nLadderScore = levelPoint.m_nLadderScore;
        m_nLeadership = levelPoint.m_nLeadership;
        // Unlike the invasion level, these times stay raw values and are not turned into a
        // DateTime.
        m_MineTime = levelPoint.m_MineTime;
        m_enemyTime = levelPoint.m_enemyTime;
    }


    public byte m_bResStatus { get; private set; }
    public uint m_enemyGuid { get; private set; }
    public uint m_enemyBaseid { get; private set; }
    public string m_enemyName { get; private set; }
    public int m_nLadderScore { get; private set; }
    public int m_nLeadership { get; private set; }
    public uint m_MineTime { get; private set; }
    public uint m_enemyTime { get; private set; }
}
