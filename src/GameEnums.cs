// Enums and constant holders shared by the camp, map, item, quest, guide and shop screens. Where a
// number is fixed by CProto.CONSTANT or by a literal in the callers, the comment names it.

/// <summary>
/// What the camp focuses on when the camp scene is entered; None is the property default.
/// </summary>
public enum CampFocusType
{
    None = 0,
    Arena,
    Ladder,
    Building,
    PVE,
    Shop,
    TravelBar,
    MerHall,
    PVP,
    Guild,
    Alchemy,
    Chat,
    LadderRecord,
    InvasionRecord,
    CorpsBattleRecord,
    RealtimePvp,
}

/// <summary>
/// 1 to 5 are GAMECONSUME_TYPE_* (the dailyLimitList index is the value minus one); BuyChipGold and
/// BuyPackage are the buy types of paid orders (GAMECONSUME_CASH_TYPE_CRYSTAL and _PACKAGE).
/// </summary>
public enum ConsumeType
{
    BuyChipGold = 0,
    COIN = 1,
    ACTIONPOINT = 2,
    SKILLPOINT = 3,
    Ladder = 4,
    BattleZone = 5,
    BuyPackage = 2,
}

/// <summary>
/// Guide ids of the camp screen (CONSTANT.Guide_*: 2 RoamAroundCamp, 3 and 10 at building 4, 5 and 12
/// lead to the map, 27 BuildBuilding, 28 BuildingInfo, 35 LeadToInvasion, 38 EditInvasionTeam).
/// </summary>
public enum GuideID
{
    NewDrama_Antimone = 2,
    CampFirst_Btn1 = 3,
    MapButton = 5,
    Newbee_ChallengeBtn = 10,
    CampSuitGet = 12,
    CampMainline = 27,
    CampChallengePVE = 28,
    CampBtnExitActivity = 35,
    InvasionDefence = 38,
    Drama_CampFunctionBR = 42,
    Drama_GuildRecom = 43,
}

public enum GuideSystemEnum
{
    NotOwnedMercenaryInfoUI = 22,
    MercenaryInfoUI_EquipmentTip = 24,
    MercenaryInfoUI_SkillTip = 25,
}

public enum EGuideList
{
    EGuideList_insight = 28,
    EGuideList_advancedResearch = 30,
    EGuideList_PVPInfo = 44,
}

public enum GuideConditionTypes
{
    CheckOrAfter = 1,
}

public static class SceneName
{
    public const string ALTAR_SCENE = "AltarScene";
    public const string CAMP_SCENE = "CampScene";
    public const string MAP_SCENE = "MapScene";
    public const string MERCENARY_SCENE = "MercenaryScene";
}

/// <summary>
/// ItemData.type as the item cells read it; RUNE_STONE is CONSTANT.ITEM_TYPE_RUNE.
/// </summary>
public enum ITEM_TYPE
{
    RUNE_STONE = 2,
    MONTH_CARD = 13,
    GIFT_PACK = 14,
    CHEST = 15,
    FOOD = 16,
    HERO_BOOK = 17,
    EQUIP_PIECE = 21,
    ROLE_INFO = 102,
    FUSION_GEM = 108,
}

/// <summary>
/// ItemData.subtype; GOLD_BAG is the exp item subtype (10) that ItemExpData describes.
/// </summary>
public enum ITEM_SUBTYPE
{
    GOLD_BAG = 10,
    RUNE_STONE = 20,
    RUNE_STONE_PIECE = 21,
    ROLE_RUNE = 22,
    SUMMON_RUNE = 23,
    DEVELOPMENT_STONE = 24,
}

/// <summary>
/// ItemData.type (CONSTANT.ITEM_TYPE_*): RUNE is the consumable type 1 that spell scrolls (subtype 107)
/// belong to.
/// </summary>
public enum ItemType
{
    RUNE = 1,
    Rune = 2,
    Medal = 3,
    COIN = 101,
    AP = 103,
    DIAMOND = 104,
    RES = 106,
}

/// <summary>
/// Reward item types whose arrival flies to a role counter.
/// </summary>
public enum eItemType
{
    PROP_ITEM_GOLD = 101,
    PROP_ITEM_SILVER = 104,
    PROP_ITEM_MOUNTS_GOLD = 106,
}

public enum EdibleSubType
{
    E_SpellScroll = 107,
}

/// <summary>
/// GoodsPromotionCliData.m_nShowType (CONSUME_PROMOTION_SHOW_TYPE_ENABLED).
/// </summary>
public enum ItemShowType
{
    Normal = 2,
}

/// <summary>
/// GoodsPromotionCliData.m_nPos of the promotions offered in the shops.
/// </summary>
public enum DropItemShopType
{
    RandomClamp = 0,
    ItemStore = 1,
    MaterialStore = 2,
}

/// <summary>
/// Item ids; CAMP_VIT is the ticket item the patrol list shows for m_nTicket.
/// </summary>
public enum ItemID
{
    CAMP_VIT = 1100000,
    CAMP_EXP50 = 1100050,
}

/// <summary>
/// Camp building ids (CONSTANT.BUILDING_*): 5 mail, 6 PVE period, 7 PVP.
/// </summary>
public enum CAMPBUILD
{
    Mail = 5,
    ElementalRift = 6,
    LadderBranch = 7,
    PlayingField = 13,
    GuildMassacre = 14,
    BossBattle = 15,
}

public static class BUILDING_ID
{
    public const int StrengthenBuilding = 4;
    public const int DailyChallenge = 6;
    public const int InvasionDefence = 11;
}

public enum eBuildingType
{
    BUILDING_EXPRESS = 4,
    BUILDING_ALTAR = 6,
    BUILDING_ARENA = 7,
}

public enum CampBuildingType
{
    CBTV_Courage = 6,
}

public enum CampBuildingFunctionType
{
    RAND_SHOP = 2,
}

public enum EArtificeIndex
{
    EAI_ARENA = 7,
}

/// <summary>
/// QuestCliInfo.m_questAttr (CONSTANT.QUEST_ATTR_*).
/// </summary>
public enum EQuestAttr
{
    Common = 0,
    Daily = 1,
    Extra = 2,
}

/// <summary>
/// Quest state as GetQuestStat returns it: the stat of a held quest, None or Complate for one that
/// is not held. Over is the state whose reward can be taken: QuestCell offers the reward from
/// QuestStatus.FINISH (2) on and QuestUI lists QUEST_FINISH quests apart as done.
/// </summary>
public enum EQuestStat
{
    None = 0,
    Over = 2,
    Complate = 3,
}

public enum eQuest
{
    Ok = 2,
}

public enum QuestStat
{
    QUEST_ACCEPTTED = 1,
    QUEST_FINISH = 3,
}

public enum QuestAttr
{
    ACCESSORY = 2,
}

public enum SpecialQuestType
{
    SPECIAL_QT_PIRATE = 1,
}

public enum RandActAttr
{
    ACTIVITY = 2,
}

/// <summary>
/// Bits of CMD_DAILY_CHANGE_INFO (CProto.CHANGE_TYPE).
/// </summary>
public static class ECommonFlag
{
    public const int QUEST_DAILYCHANGE = 0;
    public const int RANDOM_SHOP_REFRESH = 4;
}

public enum ManualDailyTaskUpdateType
{
    RequestMail = 3,
}

/// <summary>
/// Level difficulty (CONSTANT.LEVEL_DIFFICULTY_*); PATROL is the patrol battle type (2).
/// </summary>
public enum DIFFICULTY_TYPE
{
    NORMAL = 0,
    HARD = 1,
    PATROL = 2,
}

public enum BattleDifficulty
{
    BDFF_HARD = 1,
}

public enum LEVEL_STAR_TYPE
{
    THREE_STAR = 3,
}

public enum EliteLevelType
{
    Difficult = 1,
}

/// <summary>
/// MapLevelData.type: 0 main, 1 resource, 2 invasion.
/// </summary>
public enum MapType
{
    ContestMap = 1,
}

/// <summary>
/// MapLevelData.type as the guide reads it: elite and once levels (subtypes 5 and 6) sit in type 0.
/// </summary>
public enum MapLevelType
{
    kEliteType = 0,
    kMainlineType = 1,
    kInvasionType = 2,
}

public enum MapLevelDataType
{
    Common = 0,
    Res = 1,
    Invasion = 2,
}

/// <summary>
/// DynamicMapLevelData.m_bAvail (CONSTANT.LEVEL_STATUS_*).
/// </summary>
public enum MapLevelStatus
{
    MLS_UNAVAIL = 0,
    MLS_AVAIL = 1,
    MLS_WIN = 2,
}

public enum MapLevelState
{
    Open = 1,
}

/// <summary>
/// DynamicResMapLevelData.m_bResStatus: 0 nobody's, 1 the player's, 2 an enemy's.
/// </summary>
public enum ResMapStata
{
    Lock = 0,
    Occupied = 1,
    Empty = 2,
}

/// <summary>
/// Battle-field point enemy type (CONSTANT.BATTLE_FIELD_ENEMY_MON).
/// </summary>
public enum MentionEnemyType
{
    MONSTER = 1,
}

/// <summary>
/// BattlefieldMatchData.levelType of the points that are fought.
/// </summary>
public enum EMasterlevelType
{
    AT_Normal = 0,
    AT_Boss = 1,
}

/// <summary>
/// FormulaDevelopData.m_nDevelopType (CONSTANT.ALCHEMY_FORMULA_DEVELOP_*).
/// </summary>
public enum Formula_Develop_Type
{
    Develop_Success = 0,
    Develop_Exceed = 2,
}

/// <summary>
/// Corps affair types (CONSTANT.CORPS_AFFAIRS_TYPE_*).
/// </summary>
public enum CORPSAFFTAIRSTYPE
{
    CORPSAFFTAIRSTYPE_JOIN = 1,
    CORPSAFFTAIRSTYPE_DROP = 2,
    CORPSAFFTAIRSTYPE_FIGHTSTART = 3,
    CORPSAFFTAIRSTYPE_FIGHTEND = 4,
    CORPSAFFTAIRSTYPE_POSCHANGE = 5,
}

/// <summary>
/// Search flag of CMD_CORPS_SEARCH (CONSTANT.CORPS_SEARCH_STAT_RECOMMEND and _ACCURATE).
/// </summary>
public static class SEARCHTYPE
{
    public const byte All = 1;
    public const byte SearchName = 2;
}

public enum ChatType
{
}

/// <summary>
/// CMD_PVP_FIGHT_SYNC status seen while matching: 1 matched, 6 fighting.
/// </summary>
public enum FIGHT_STATUS
{
    FIGHT_SUCCESS = 1,
    FIGHT_OTHER_INFIGHT = 6,
}

public enum BATTLEMERFLAG
{
    BATTLEMERFLAG_DEAD = 1,
}

/// <summary>
/// Common shop kinds (CONSTANT.COMMON_SHOP_TYPE_*).
/// </summary>
public enum CommonShopType
{
    OpenPVE = 1,
    OpenPVP = 2,
}

public enum EShopType
{
    EShopType_PVE = 1,
    EShopType_League = 2,
}

/// <summary>
/// VipWealData.functionUnlock bits (CONSTANT.VIP_*_UNLOCK).
/// </summary>
public enum FunctionUnlock
{
    PATROL_TENTIMES = 1,
    HC_CD_OPEN = 4,
    BQ_CD_OPEN = 8,
}

public static class VIPPRIVILEGE
{
    public const int HALL_PVE_RIGHTNOW_TIMES = 4;
    public const int BOUNTY_PVE_RIGHTNOW_TIMES = 8;
}

/// <summary>
/// Battle-field point reward (CONSTANT.BATTLE_FIELD_REWARD_TYPE_BUFF and _TREASURE).
/// </summary>
public enum RewardType
{
    Buff = 1,
    救急招募 = 2,
}

/// <summary>
/// Account slot and login type byte of LoginManager.Login.
/// </summary>
public enum LoginType
{
    AlvenixGoogle = 4,
}
