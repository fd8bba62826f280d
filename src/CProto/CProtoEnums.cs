namespace CProto
{
	/// <summary>
	/// Bits of CMD_DAILY_CHANGE_INFO's change flag; each equals its CONSTANT.SYS_CHANGE_TYPE_*.
	/// </summary>
	public enum CHANGE_TYPE
	{
		CHANGE_QUEST = 0,
		CHANGE_TRAVELLER = 1,
		CHANGE_BUY_NUM = 2,
		CHANGE_MAIL = 3,
		CHANGE_SHOP = 4,
		CHANGE_CORPS = 8,
		CHANGE_INVASION = 11,
		CHANGE_ACTIVITY = 13,
		CHANGE_ACTIVITY_INFO = 14,
	}

	public enum TaskType
	{
		TASK_INVASION_RES = 11,
	}

	/// <summary>
	/// Item types (CONSTANT.ITEM_TYPE_COIN, _CRYSTAL and _BUIDLINGRES).
	/// </summary>
	public enum ItemType
	{
		ItemType_Coin = 101,
		ItemType_TokenCoin = 104,
		ItemType_BuildingRes = 106,
	}

	/// <summary>
	/// Mercenary attribute index (CONSTANT.LIFEATT_EXP).
	/// </summary>
	public enum DataType
	{
		Experience = 1,
	}

	/// <summary>
	/// Camp building ids (CONSTANT.BUILDING_*); one building answers to several names.
	/// </summary>
	public enum CAMPBUILD
	{
		EquipPromote = 1,
		Skill = 1,
		Hall = 2,
		Swap = 4,
		Mail = 5,
		ElementalRift = 6,
		Arena = 7,
		Economy = 8,
		SkillBook = 9,
		Armory = 10,
	}

	public enum Buildings
	{
		PVP = 7,
	}

	public enum MAPCAMPOBJ
	{
		PACTIVE = 7,
	}

	/// <summary>
	/// PVP building activities, bits of its parameter 0 (CONSTANT.CAMP_PVP_BATTLE_VALUE_UNLOCK_*).
	/// </summary>
	public enum PACTIVE
	{
		PACTIVE_LADDER = 1,
		PACTIVE_ARENA = 2,
		PACTIVE_BATTLEZONE = 4,
	}

	public enum ARENA_STAT
	{
		ARENA_STAT_NONE = 0,
	}

	/// <summary>
	/// Member position (CONSTANT.CORPS_MEMBERS_POS_*).
	/// </summary>
	public enum CORPS_POS
	{
		NONE = 0,
		REQMEMBER = 1,
		MEMBER = 2,
	}

	/// <summary>
	/// CMD_CORPS_INFO_CHANGE m_nChangeFlag (CONSTANT.CORPS_INFO_*).
	/// </summary>
	public enum CORPS_CHANGE_FLAG
	{
		BELONGTO = 0,
		BASE = 1,
		MEMBER = 2,
		OPENNOW_ALLINFO = 3,
		BATTLE = 4,
		ALLINFO = 5,
		CHAT = 6,
	}

	public enum CORPS_CREATERESULT
	{
		OK = 0,
		INVALIDNAME = 1,
	}

	public enum CORPS_JOINRESULT
	{
		OK = 0,
	}

	public enum CORPS_RESULT
	{
		OK = 0,
	}

	public enum CORPS_POINT
	{
		OCCUPYING = 1,
	}

	public enum CORPS_BATTLE_OPEN
	{
		OK = 0,
	}

	public enum BOOL
	{
		NO = 0,
	}
}

namespace ErrorCodeDef
{
	/// <summary>
	/// Arena run state (CONSTANT.ARENA_STAT_*): choosing is turned into STAT_NORMAL on sync.
	/// </summary>
	public enum AreneStat
	{
		STAT_NULL = 0,
		STAT_HASCHOOSE = 1,
		STAT_NORMAL = 2,
		STAT_OVER = 4,
	}
}
