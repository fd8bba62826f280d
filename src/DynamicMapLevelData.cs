/*
 * Client state of a map level point: its level id, its availability byte, and the static
 * MapLevelData looked up by that id. Main points also copy difficulty and stars from either of two
 * protocol messages. Branch tower and tactic points are built from the level data alone, with
 * difficulty 0 and a two-byte star array of zeros.
 */
using UnityEngine;
using Assets.Core.DataManager;
using Assets.GameLogic.Data;

/// <summary>
/// 每一个可被挑战的据点，对应一个战斗关卡
/// </summary>
public abstract class DynamicMapLevelData
{
    // m_bAvail 的取值；通关后开启困难模式
    public enum AvailStatus
    {
        CLOSED,
        OPEN,
        DIFFICULT,
    }

    public int m_nLevelID { get; protected set; }
    public byte m_bAvail { get; protected set; }
	public MapLevelData data { get; protected set; }

    protected DynamicMapLevelData()
    { }
}

/// <summary>
/// 日常的战斗据点
/// </summary>
public class DynamicMainMapLevelData : DynamicMapLevelData
{

    /// <summary>
    /// This constructor leaves every property at its default: id 0, m_bAvail 0, and data and
    /// m_szStar null.
    /// </summary>
    public DynamicMainMapLevelData()
    {
    }
    public DynamicMainMapLevelData(CProto.MapLevelPoint levelPoint)
    {
        this.m_nLevelID = levelPoint.m_nLevelID;
        this.m_bAvail = levelPoint.m_bAvail;
		// The static data comes from GameLayer.MapSystem, looked up by the message's level id.
		this.data = GameLayer.MapSystem.GetLevelDataByID(levelPoint.m_nLevelID);
        this.m_bDifficulty = levelPoint.m_bDifficulty;
        // The array reference is assigned rather than copied, so this point and the message share
        // one star array.
        this.m_szStar = levelPoint.m_szStar;
    }
    public DynamicMainMapLevelData(CProto.CommonMapLevelPoint levelPoint)
    {
        this.m_nLevelID = levelPoint.m_nLevelID;
        this.m_bAvail = levelPoint.m_bAvail;
		this.data = GameLayer.MapSystem.GetLevelDataByID(levelPoint.m_nLevelID);
        this.m_bDifficulty = levelPoint.m_bDifficulty;
        this.m_szStar = levelPoint.m_szStar;
    }
    public byte m_bDifficulty { get; private set; }
    public byte[] m_szStar { get; private set; }
}

/// <summary>
/// 支线塔楼和战术战役的战斗据点只有开启和未开启两种状态
/// </summary>
public class DynamicBranchTowerAndTacticMapLevelData : DynamicMapLevelData
{
    /// <summary>
    /// Like the main parameterless constructor, this leaves m_szStar null rather than a two-byte
    /// array.
    /// </summary>
    public DynamicBranchTowerAndTacticMapLevelData() {
    }

	public DynamicBranchTowerAndTacticMapLevelData(MapLevelData mapLevelData, byte available)
    {
        m_nLevelID = mapLevelData.ID;
        m_bAvail = available;
		data = mapLevelData;
        m_bDifficulty = 0;
        m_szStar = new byte[2];
    }

    //战术关卡和塔楼对难度值和星级的值暂无要求

    public byte m_bDifficulty { get; private set; }
    public byte[] m_szStar { get; private set; }
}

public struct LostResLevel
{
    public int levelID;
    public uint enemyGUID;
    public LostResLevel(int levelID, uint enemyGUID)
    {
        this.levelID = levelID;
        this.enemyGUID = enemyGUID;
    }
}
