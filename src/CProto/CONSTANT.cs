namespace CProto
{

/// <summary>
/// All constants share one int-based enum, so many names carry equal values (for example BAG,
/// PLAYERATT_TOKENCOIN and ITEM_TYPE_CONSUMABLE-adjacent codes overlap freely). Casting a number
/// back to CONSTANT and calling ToString can therefore give any member with that value, and a
/// switch cannot hold two of these names with equal values as separate case labels. Compare by
/// value and always cast to int.
/// </summary>
public enum CONSTANT {

/// <summary>
/// The protocol version checked against the server. MinVersion is the oldest version still
/// accepted.
/// </summary>
Version    = 1, 
MinVersion = 1, 

/// <summary>
/// Object kinds start at 1, and 0 means none.
/// </summary>
OBJNONE       = 0,
OBJPLAYER     = 1,  //player
OBJMERCENARY  = 2,  //mercenary
OBJMONSTER    = 3,  //monster

/// <summary>
/// The indices below address the player attribute array in order.
/// </summary>
PLAYERATT_GUID                  = 0,  //UID

PLAYERATT_BASEID                = 1,  //字典ID

PLAYERATT_LEADERSHIPEXP         = 2,  //领导力经验

PLAYERATT_LEADERSHIP            = 3,  //领导力

PLAYERATT_COIN                  = 4,  //金币

PLAYERATT_TOKENCOIN             = 5,  //友情值

PLAYERATT_ACTIONPOINT           = 6,  //行动力

PLAYERATT_ACTIONPOINT_REFRESH_TIME  = 7, //下次行动力自动刷新 时间戳

PLAYERATT_SKILLPOINTS           = 8,  //英雄之间的交流值

PLAYERATT_LAST_ADD_SP_TIME      = 9,  //上次增加技能点的时间

PLAYERATT_BUILDING_MATERIAL     = 10,  //建筑材料

PLAYERATT_MONEY_COST_TOTAL            = 11, //消费钻石总量

/// <summary>
/// This is the number of player attribute slots, one past the last index (11). Adding an attribute
/// means appending it at 12 and raising this count, or arrays indexed by PLAYERATT_ values will
/// overrun.
/// </summary>
PLAYERATT_COUNT                                  = 12,

//Life Attribute
LIFEATT_BASEID                  = 0,  //字典ID

LIFEATT_EXP                     = 1,  //经验

LIFEATT_LEVEL                   = 2,  //等级

LIFEATT_JOB                     = 3,  //战斗盟约

LIFEATT_RACE                    = 4,  //战斗兵种

LIFEATT_HONOUR                  = 5,  //荣耀等级

LIFEATT_QUALITY                 = 6,  //品质等级

LIFEATT_HP                      = 7,  //Hp

LIFEATT_ATKSPD                  = 8,  //攻击速度

LIFEATT_PHYATT                  = 9,  //物理攻击

LIFEATT_MAGICATT                = 10, //法术攻击

LIFEATT_PHYDEF                  = 11, //物理防御

LIFEATT_MAGICDEF                = 12, //法术防御

LIFEATT_CURE                    = 13, //治疗强度

LIFEATT_DODGE                   = 14, //闪避

LIFEATT_CRIHIT                  = 15, //暴击

LIFEATT_CRIDMG                  = 16, //暴击伤害

/// <summary>
/// The count is one past LIFEATT_CRIDMG (16). New life attributes go at 17 with this bumped, so
/// existing indices stay stable for data exchanged with the server.
/// </summary>
LIFEATT_COUNT                                   = 17,

/// <summary>
/// These three values are bit positions, not masks, since 0 cannot act as a mask. Test with (mask
/// &gt;&gt; n) &amp; 1 or mask &amp; (1 &lt;&lt; n). For example, a phone gift checks bit 1, that
/// is mask value 2.
/// </summary>
ROLE_MASK_BIT_PRACTICE          = 0, //练习模式
ROLE_MASK_PHONE_GIFT            = 1, //手机版礼包
ROLE_MASK_GIFT                  = 2, //限时礼包

/// <summary>
/// The length limits below are byte capacities of protocol fields. A string must fit within them
/// including any terminator the encoding adds.
/// </summary>
SERVER_IP_LEN                   = 32,
MAX_KEY_LEN                     = 64,
MAX_PHONE_LEN                   = 16,
MAX_INFO_LEN                    = 32,
MAX_TICKET_LEN                  = 64,
MAX_UUID_LEN                    = 64,
MAX_ACCOUNT_ID_LEN              = 128,
MAX_ROLE_NAME_LEN               = 32,
MAX_ERROR_MSG_LEN               = 128,
MAX_BAG_SIZE                    = 600,
MAX_HYPERLINK_LEN               = 300,
/// <summary>
/// This is the largest buffer limit here, 20480 bytes for a receipt. Limits in this block size
/// fixed-length fields exchanged with the server, so a change on one side only makes lengths
/// disagree.
/// </summary>
MAX_IAP_RECEIPT_LEN             = 20480,
MAX_GPLAY_ORDER_LEN             = 128,
MAX_GPLAY_PRODUCT_LEN           = 128,
MAX_GPLAY_SIGNDATA_LEN          = 1024,
MAX_LY_ORDER_LEN                = 128,
MAX_MSG_DESC_LEN                = 512,
MAX_VER_LEN                     = 64,
/// <summary>
/// This idle limit is assumed to be seconds, 600 = ten minutes, in the same unit as
/// MAX_BATTLE_TIME.
/// </summary>
MAX_NET_IDLE_TIME               = 600,
MAX_BATTELDATA_LEN              = 2048,

/// <summary>
/// This battle limit is read as seconds, so 480 is eight minutes.
/// </summary>
MAX_BATTLE_TIME                 = 480,

MAX_MERCENARY_BASEID            = 100,  //最多佣兵数量

MAX_MERCENARY_SKILL_NUM         = 5,    //配置技能的数目

MAX_MERCENARY_RUNE_NUM          = 4,    //给佣兵装备符文的数量
MAX_NUM_RUNECRAFT_NEEDED        = 3,    //合成一个符文需要的材料数量

MAX_MAP_MAINLAND_NUM            = 5,    //主岛屿数量
MAX_MAP_MAINLAND_LEVEL_NUM      = 230,  //主岛关卡数量

MAX_RESOURCE_MAP_MAINLAND_LEVEL_NUM =  20,  //某一轮资源关卡总数

MAX_RESOURCE_LEVEL_NUM          = 50,   //资源关卡总数
MAX_RESLEVEL_LOST_REC_NUM       = 50,   //自己被掠夺的记录
MAX_MAP_LEVEL_UNLOCK_NUM        = 10,   //每关最多解锁条件数
MAX_MAP_LEVEL_STAR              = 3,    //每关星级数
MAX_BATTLE_ACTION_SIZE          = 300,  //战斗实体最大动作数
/// <summary>
/// Three members per side. Battle member arrays hold exactly this many entries.
/// </summary>
MAX_BATTLE_MEMBER_SIZE          = 3,    //战斗实体大小
/// <summary>
/// This caps actions across a whole level, while MAX_BATTLE_ACTION_SIZE (300) caps a single entity.
/// </summary>
MAX_BATTLE_ACTION_NUM_PER_LEVEL = 1000, //次战斗动作最大数
MAX_MAP_LEVEL_BATTLE_NUM        = 10,   //每关最多战斗波次

MAX_MONSTER_DROP_ITEM_NUM   = 20,  //怪物死亡掉落物最大数量

MAX_PATROL_FREQUENCY        = 10,  //巡逻频率数
MAX_PATROL_ITEM_NUM         = 10,  //巡逻掉落物品最大数量

MAX_PLAYER_QUEST_NUM        = 50,  //玩家任务最大数量
MAX_PLAYER_QUEST_OVER_NUM   = 1000,  //玩家任务完成数量记录(用于判断任务限制)

/// <summary>
/// The real cap on wins is this value plus one, so 9 here means a run can reach 10 wins.
/// </summary>
MAX_ARENA_MAX_WIN_MATCHES   = 9,   //竞技场最大胜轮数(最大胜利场数是该项+1)
/// <summary>
/// With a cap of 1, a single loss ends the arena run.
/// </summary>
MAX_ARENA_LOSE_MATCHES      = 1,   //竞技场最大负轮数

/// <summary>
/// Pool size is 15 and each round picks MAX_ARENA_CHOOSE_MERS = 6 from it. Arrays sized from this
/// must grow together with the value.
/// </summary>
ARENA_MAERS_POOL_NUM        = 15,  //角斗场佣连池子的大小,第一期的时候，他的实际大小是12, 第二期的时候，这个数字升为15
MAX_ARENA_CHOOSE_MERS       = 6,   //角斗场每轮选择的佣兵数量
MAX_ARENA_REWARD_NUM        = 15,   //角斗场奖励数量

LADDER_BATTLE_MATCHING_NUM  = 3,    //天梯争霸待选敌人数量
LADDER_BATTLE_FIGHTING_RECORD_NUM = 10, //天梯争霸战报数量

MAX_MAIL_NUM                = 50,  //最大互动消息数量
MAX_MAIL_TITLE_LEN          = 64,  //信件标题最大长度
MAX_MAIL_CONTENT_LEN        = 512, //信件内容最大长度
MAX_MAIL_ATTACHMENT_LEN     = 5,   //信件附件最大长度

MAX_RANDSHOP_ITEM_NUM       = 10,   //随机商店道具数量

MAX_CAMP_BUIDING_NUM        = 20,   //最大营地建筑数量

MAX_CAMP_RES_BUIDING_NUM    = 3,    //营地资源产出建筑数量

MAX_RESOURCE_BUILDING_LEVEL = 20,   //资源建筑最大等级 

MAX_BALL_NUM                = 15,   //泡泡最大数量

MAX_TRAVELLER_BAR_MAX_REWARD_NUM    = 10,   //酒馆一次刷新的奖励数量

MAX_PLOT_NUM                = 500,  //剧情最大数量
MAX_GUIDE_NUM               = 50,   //引导最大数量

MAX_BATTLEFIELD_BUFF_NUM    = 10,    //战场每个点的buff属性数量
MAX_BATTLEFIELD_MAX_DROP_NUM= 10,  //径 战场触发宝箱时 随机掉落物品最大数量
MAX_BATTLEFIELD_POINT_MAX     = 40, //地图点最大个数

/// <summary>
/// This is a buff id rather than a count. It still fits in the enum's int range (maximum
/// 2147483647).
/// </summary>
SPECIALCUREBUFF = 50000002, // 余泽buff id

/// <summary>
/// The protocol field holds 48 bytes, while the client caps input at 26 characters. Multi-byte
/// characters can take more than one byte each, so the client limit stays well under the field
/// size.
/// </summary>
MAX_CORPS_NAME_LEN                      = 48,  //联盟名字长度
/// <summary>
/// This is the character limit the client enforces on alliance names before sending.
/// </summary>
MAX_CORPS_NAME_LEN_Client                      = 26,  //联盟名字长度 客户端用来限制字符串  按长度26
MAX_CORPS_DES_LEN           = 400,   //联盟简介长度
MAX_CORPS_MEMBERS_NUM       = 50,  //联盟成员数量
MAX_CORPS_AFFAIRS_LEN               = 100,  //联盟事件数量
MAX_CORPS_SEARCH_NUM        = 10,  //搜索联盟数量
MAX_CORPS_SOTRLIST_NUM     = 55,  //排行榜数量
DAILY_LIMIT_LIST_MAX       = 16,  //日常限制事件数量
MAX_CHAT_LEN               = 256, //聊天记录字符串长度
MAX_CHAT_LIST_SIZE         = 100, //聊天列表容量
VIP_LV_MAX                 = 16,  //vip总等级
MAX_CORPS_FIGHT_ALL_HISTORY_LEN = 100, // 最大的联盟战斗历史记录 
MAX_CORPS_AREA_POINT_MUN        = 32,   //一块联盟战场区域控制的点数
MAX_CORPS_BATTLE_AREA_NUM       = 32,   //当前赛季，用于初始化的区域数
MAX_CORPS_BATTLE_SAVE_NUM       = 32,   //联盟战争保存当前数量

MAX_PROMPT_NUM  = 50, // 二次确认类型最大数量

MAX_CORPS_APPLY_SHOW_MAX        = 3,

MAX_GOODS_PROMOTION_SHOW_NUM   = 5,   //打折商品显示数量
MAX_GOODS_PROMOTION_NUM        = 50,  //打折商品最大数量

MAX_ROLE_BASE_ID_NUM           = 9, //角色初始拥有佣兵上阵数量

MAX_INVASION_DEF_GRID_NUM = 9,       //破坏战阵容可部署位置数量
MAX_INVASION_FIGHT_REC_NUM = 50,     //破坏战战报数量

MAX_ALCHEMY_FORMULA_NUM = 99,        //炼金公式数量

/// <summary>
/// At most two scrolls may be used per battle.
/// </summary>
MAX_LEVEL_BATTLE_SCROLL_USE_NUM           = 2,       //每场战斗 最多使用2卷轴

MAX_PVP_SORT_LIST = 10,         //排行榜列表
MAX_PVP_FIGHT_ACT_NUM         = 10,//pvp战斗最大动作数量
MAX_MERCENARY_BUFF_NUM = 20, //佣兵技能查询出来的buff
MAX_PVP_FORMATION_NUM = 3, //pvp可配置阵型数量

MAX_PVP_SEASON_REWARD_NUM = 2, //赛季结束发送已结算奖励数量
/// <summary>
/// Two kill rewards are kept, matching MAX_PVP_SEASON_REWARD_NUM.
/// </summary>
MAX_PVP_KILL_REWARD_NUM = 2, //五胜利奖励数量

MAX_BATTLE_REPLYA__NUM = 20, //玩家释放技能战斗动作数量

/*公告、活动公共常量*/
MAX_SYS_NOTICE_CONTENT_NUM     = 256,  //系统公共最大字符数量
MAX_SYS_NOTICE_NUM             = 20,   //系统公共公总数
MAX_ACTIVITY_NUM               = 10,    //活动项总数
MAX_ACTIVITY_CON_PARAM         = 3,    //活动奖励项目条件限制数量
MAX_ACTIVITY_TITLE_LEN         = 64,   //活动标题字符数量
MAX_ACTIVITY_SIMPLE_INFO_LEN   = 128,  //活动简要信息字符数量
MAX_ACTIVITY_DETAIL_INFO_LEN   = 512,  //活动详细信息字符数量
MAX_ACTIVITY_REWARD_LEVEL      = 10,   //活动奖励阶段数量
MAX_ACTIVITY_REWARD_ITEM_NUM   = 5,    //活动某阶段的奖励项数量

MAX_PACHAGE_LEVEL_NUM          = 5,    //礼包阶段数
MAX_PACHAGE_REWARD_NUM         = 10,   //礼包道具最大数量
MAX_PACHAGE_DESC_LEN           = 128,  //礼包道具信息字符长度

MAX_PVP_LAST_SORTLIST_NUM         = 100, //玩家上赛季最大名次数
MAX_PVP_CUR_SORTLIST_NUM          = 100, //玩家这赛季最大名次数

MAX_HEROGUIDE_NUM = 300,//英雄攻略数量
MAX_HEROGUIDE_LOAD_NUM = 20,//英雄传记加载数量
MAX_HEROGUIDE_DESC_NUM = 300,//英雄攻略备注长度
MAX_HEROGUIDE_LIKE_NUM = 300,//英雄攻略最大Like数量

/// <summary>
/// Activity status moves upward: going (0), then finished (1), then reward sent (2).
/// </summary>
ACTIVITY_STATUS_GOING          = 0,    //活动进行中
ACTIVITY_STATUS_FINISH         = 1,    //活动达成
ACTIVITY_STATUS_REWARD         = 2,    //活动奖励已发送

//LOGIN
LOGINRESULT_SUCCESS = 0,
LOGINRESULT_FAILED = 1,

//csresult
SC_FAIL = 0,                //未知错误-对应弹出指定信息
/// <summary>
/// This success code is 1, while LOGINRESULT_SUCCESS is 0. A truth test on the raw number means
/// opposite things for the two result families.
/// </summary>
SC_SUCCESS = 1,             //成功

//Error code
SC_ERROR_DB             =  100,   //内部错误(数据库)
SC_ERROR_SYS            =  101,   //内部错误(系统)

SC_ERROR_ACCEPT         =  201, 
SC_ERROR_SUBMIT         =  202, 

//logout reasons
SC_ALOGOUT_BROKEN_NOSEND       = 0, //掉线未保存
SC_ALOGOUT_USER_ACTIVE         = 1, //玩家主动登出
SC_ALOGOUT_SERVER_MAINTENANCE  = 2, //服务器关闭(保留，暂无)
SC_ALOGOUT_TIMEOUT             = 3, //超时
SC_ALOGOUT_INVALID_OPERATION   = 4, //非法操作
SC_ALOGOUT_ANOTHER_LOGIN       = 5, //异地登录
SC_ALOGOUT_GM_KICK             = 6, //GM强行T
SC_ALOGOUT_RELOCATION          = 7, //后台修改角色位置

//----------------send result--------------------
SC_ROLENAME_OK          = 0,  //角色名称符合要求
SC_ROLENAME_INVALID     = 1,  //角色名称不符合要求
SC_ROLENAME_REPEAT      = 2,  //角色名称重复

//Account id type
SC_ACCOUNT_TYPE_TEMP          = 0,
SC_ACCOUNT_TYPE_APPLE         = 1,
SC_ACCOUNT_TYPE_FB            = 2,
SC_ACCOUNT_TYPE_GOOGLE        = 3,
SC_ACCOUNT_TYPE_LY            = 4,
/// <summary>
/// This is one past the last account type and fits an array indexed 0..4.
/// </summary>
SC_ACCOUNT_TYPE_MAX_NUM       = 5,

//container result
SC_CONTAINER_FULL_FAILED     = 1,       //失败(容器已满)

//equip pos(slot)
EQUIP_HELMET             = 1,       //头盔
EQUIP_ARMOR             = 2,        //铠甲
EQUIP_BOOT                     = 3,        //战靴
/// <summary>
/// Weapons occupy slots 10 through 19. A slot s is a weapon when s &gt;= 10 and s &lt; 20, which
/// leaves room for up to ten weapon slots.
/// </summary>
EQUIP_WEAPON_START     = 10,        //武器(10 ~ 19)

SC_DESTROY_RESULT_SUCC      = 0,    //英雄装备解除成功
SC_DESTROY_RESULT_FAIL      = 1,    //背包空间不足

//战斗结果 for pve fighting
SC_FIGHT_RESULT_WIN = 1,    //胜利
SC_FIGHT_RESULT_LOSE = 0,   //失败

//BUILDING TYPE
//building type for buying action 

BUILDING_HALL_MERCENARY    = 1,
BUILDING_SHOP_RAND         = 2,
BUILDING_STORAGE_ITEM      = 3,
BUILDING_BAR_VENTURER      = 4,
BUILDING_BUILDING_MAIL     = 5,
BUILDING_HALL_PVEPERIODQUEST  = 6,
BUILDING_HALL_PVPCOMPETE      = 7,
BUILDING_HALL_RES_COIN         = 8,
BUILDING_HALL_RES_EXP          = 9,
BUILDING_HALL_RES_CRYSTAL      = 10,
BUILDING_HALL_INVASION         = 11,
BUILDING_HALL_ALCHEMY          = 12,

//ITEM SLOT TYPE
BAG = 1,
EQUIP1 = 2,
EQUIP2 = 3,
EQUIP3 = 4,
EQUIP4 = 5,
EQUIP5 = 6,
EQUIP6 = 7,
EQUIP7 = 8,
EQUIP8 = 9,
EQUIP9 = 10,

//item_type
ITEM_TYPE_COMMON  			  = 0,
ITEM_TYPE_CONSUMABLE 		  = 1,	//物品
ITEM_TYPE_RUNE 				  = 2,	//符文
ITEM_TYPE_MEDAL 			  = 3,	//勋章
ITEM_TYPE_EXP 			      = 10,	//经验
ITEM_TYPE_BULLION 			  = 11,	//金条
/// <summary>
/// Codes from 101 mark resource-style items. BALL_COIN (101), BALL_AP (103) and BALL_CRYSTAL (104)
/// reuse the matching item type numbers.
/// </summary>
ITEM_TYPE_COIN     			  = 101,    //金币
ITEM_TYPE_LEADEREXP 		  = 102,    //领导力经验
ITEM_TYPE_ACTIONPOINT 		  = 103,    //行动力
ITEM_TYPE_CRYSTAL 		      = 104,    //水晶
ITEM_TYPE_MER 		          = 105,    //佣兵碎片
ITEM_TYPE_BUIDLINGRES 		  = 106,    //建造材料
ITEM_TYPE_SPELL       		  = 107,    //卷轴
ITEM_TYPE_ALCHEMYRES       	  = 108,    //炼金公式中间碎片
ITEM_TYPE_CORPSTICKET         =   109,	//联盟战门票,
/// <summary>
/// This value sits in the low range between 11 and 20 rather than with the 101+ currency codes.
/// Range checks that treat 101 and above as currency will not include the shop coin.
/// </summary>
ITEM_TYPE_SHOPCOIN          = 12,       //商城金币
#region Old_ItemType
ITEM_TYPE_RUNES 			  = 20,    //符文
ITEM_TYPE_RUNEPIECE 		  = 21,    //符文碎片
ITEM_TYPE_SOLVENT 			  = 22,    //溶剂
ITEM_TYPE_SOLVENTPIECE 		  = 23,    //溶剂碎片
#endregion


//CONSUME GROUP TYPE
ITEMGROUP_TYPE_DEPENDENT	  = 0,
ITEMGROUP_TYPE_INDEPENDENT	  = 1,

/// <summary>
/// These counts sit in the same enum as the group types above, so 2 and 3 are sizes, not further
/// group types.
/// </summary>
ITEMGROUP_TYPE_DEPENDENT_NUM  = 2,
ITEMGROUP_TYPE_INDEPENDENT_NUM  = 3,

//LEVEL RELATED
LEVEL_TYPE_MAIN              = 0,       //0:主线剧情
LEVEL_TYPE_BRANCH            = 1,       //1:支线剧情
LEVEL_TYPE_INVASION          = 2,       //2:破坏战斗
LEVEL_TYPE_COMMON            = 5,       //5:一般
LEVEL_TYPE_ONCE              = 6,
LEVEL_TYPE_COIN              = 7,
LEVEL_TYPE_EXP               = 8,
LEVEL_TYPE_CRYSTAL           = 9,
LEVEL_TYPE_ARENA             = 10,
LEVEL_TYPE_PVEPERIOD         = 11,
LEVEL_TYPE_TACTIC            = 12,
LEVEL_TYPE_BOSSTOWER        = 13,

/// <summary>
/// 0 means locked, and any larger value is playable.
/// </summary>
LEVEL_STATUS_NOTAVAILABLE    = 0,       //0:~未解锁
/// <summary>
/// Per the original note, values of 1 and above also carry the highest star count reached, so do
/// not treat 1 as the only "available" value.
/// </summary>
LEVEL_STATUS_AVAILABLE       = 1,       //1:2:可挑战 最高的星星数
LEVEL_STATUS_CHALLENGED      = 2,       //2:已挑战

RESLEVEL_STATUS_NONE          = 0,  //未使用
RESLEVEL_STATUS_SELF          = 1,  //本地资源岛
RESLEVEL_STATUS_ENEMY         = 2,  //别人的资源岛

//关卡难度
LEVEL_DIFFICULTY_COMMON      = 0,  //普通
LEVEL_DIFFICULTY_HARD        = 1,  //噩梦
/// <summary>
/// This is the number of difficulties (0 and 1), not a playable difficulty.
/// </summary>
LEVEL_DIFFICULTY_MAX         = 2,  //MAX

//关卡解锁条件
LEVEL_CHALLENGE_COND_TYPE_LEADERSHIP  = 1, //领导力等级
LEVEL_CHALLENGE_COND_TYPE_ITEM        = 2, //物品
LEVEL_CHALLENGE_COND_TYPE_COIN        = 3, //金币类型
LEVEL_CHALLENGE_COND_TYPE_CRYSTAL     = 4, //钻石类型
LEVEL_CHALLENGE_COND_TYPE_BUILDING    = 5, //建筑


//BATTLE TYPE
BATTLE_TYPE_COMMON             = 0,
BATTLE_TYPE_RESLEVEL           = 1,       //攻打资源岛
BATTLE_TYPE_PATROL             = 2,       //巡逻
BATTLE_TYPE_ARENA              = 3,       //竞技场
BATTLE_TYPE_PVEPERIOD          = 4,       //pve 限时战斗
BATTLE_TYPE_LADDERBATTLE       = 5,       //天梯战斗
BATTLE_TYPE_TEST               = 6,       //测试战斗
BATTLE_TYPE_BATTLEFIELD        = 7,       //战场
BATTLE_TYPE_SHOW               = 8,       //开场战斗表现(不扣回合)
BATTLE_TYPE_CORPS              = 9,       //联盟战争
BATTLE_TYPE_INVASION           = 10,      //破坏战斗
BATTLE_TYPE_REALTIME_PVP       = 11,      //手动对战
/// <summary>
/// This is one past the last battle type (11), used as a bound. New battle types must be numbered
/// below it, with this raised.
/// </summary>
BATTLE_TYPE_MAX                = 12,


/// <summary>
/// These reward types are powers of two so they can be ORed into one field. Coin plus exp is 1 | 2
/// = 3. Any new value must be the next free power of two (16).
/// </summary>
PVEPLAY_REWARD_TYPE_COIN       = 1,
PVEPLAY_REWARD_TYPE_EXP        = 2,
PVEPLAY_REWARD_TYPE_MERPIECE   = 4,
PVEPLAY_REWARD_TYPE_EQUIP      = 8,

/// <summary>
/// These are single bits so they can be combined. Attack plus cure is 1 | 4 = 5, and a new color
/// would take 16.
/// </summary>
PVERUNE_COLOR_ATTACK           = 1,
PVERUNE_COLOR_DENFENCE         = 2,
PVERUNE_COLOR_CURE             = 4,
PVERUNE_COLOR_RANDOM           = 8,

ANERA_JOIN_TYPE_COIN           = 1, //花钱参加
ANERA_JOIN_TYPE_CRYSTAL        = 2, //钻石
ANERA_JOIN_TYPE_TICKET         = 3, //角斗券

ARENA_STAT_NO_MATCH            = 0,  //还没有轮次
ARENA_STAT_NO_CHOOSE           = 1,  //还没选择佣兵
ARENA_STAT_MATCHING            = 2,  //匹配待战
ARENA_STAT_FIGHTING            = 3,  //战斗中
ARENA_STAT_OVER                = 4,  //轮已经结束

//disperse the job type
JOB_ZHANSHI                     = 1,
JOB_FASHI                       = 2,
JOB_SHENGQISHI                  = 3,
JOB_YOUXIA                      = 4,
JOB_CIKE                        = 5,
JOB_MUSHI                       = 6,
JOB_DRUID                       = 7,
JOB_SHUSHI                      = 8,
/// <summary>
/// JOB_MAX equals the last job (8), not one past it. Loops must use &lt;= and arrays need JOB_MAX +
/// 1 slots when indexed directly by job, because jobs start at 1.
/// </summary>
JOB_MAX                         = 8,

//disperse the race type
RACE_BARBARIAN                 = 1,
RACE_PANTHUS                   = 2,
RACE_TIEFLING                  = 3,
RACE_ELF                       = 4,
RACE_ORC                       = 5, 
RACE_HUMAN                     = 6,
RACE_STRIGOI                   = 7,
/// <summary>
/// RACE_MAX equals the last race (7), so the valid range is 1..7 inclusive. This differs from the
/// *_COUNT and *_MAX_NUM constants, which are one past the last index.
/// </summary>
RACE_MAX                       = 7,

//TYPE_SPEC

SKILL_COMMON  = 0,     // 普通技能
SKILL_SPEC    = 1,     // 怒气技能
SKILL_PASSIVE = 2,    //被动技能
SKILL_ACCURACY=3, // 天赋技能

/// <summary>
/// Common quests keep one record regardless of day. Daily quests from yesterday can only be
/// removed, never rewarded.
/// </summary>
QUEST_ATTR_COMMON               = 0, //同一种任务记录一笔数据，不分今天或昨天的
QUEST_ATTR_DAILY                = 1, //按天统计的，昨天的任务只能删除不能领取奖励
QUEST_ATTR_ACTIVITY             = 2, //活动任务
/// <summary>
/// This is the number of quest attributes (0..2), so it is exclusive.
/// </summary>
QUEST_ATTR_MAX                  = 3, //任务种类数

/// <summary>
/// Quest state moves running, then complete, then rewarded. QUEST_STAT_MAX is the exclusive bound.
/// </summary>
QUEST_STAT_RUNNING              = 0,  //任务未完成
QUEST_STAT_COMPLETE             = 1,  //任务已经完成
QUEST_STAT_REWARDED             = 2,  //任务已经完成并且领取完了奖励
QUEST_STAT_MAX                  = 3,  //任务种类数

QUEST_LIMIT_NONE                = 0, //不限制
QUEST_LIMIT_LEADER              = 1, //指挥官可完成
QUEST_LIMIT_MAX                 = 2, //参数数量

/// <summary>
/// When used as an activity quest, this type also initializes a newly created role on completion.
/// </summary>
QUEST_TYPE_REWARD               = 0,  //发放道具（作为activity类型的任务时，用作创建角色初始化，在完成任务时执行）
QUEST_TYPE_KILL_MONSTER         = 1,  //击杀怪物
QUEST_TYPE_PASS_POINT           = 2,  //通过关卡
QUEST_TYPE_GET_ITEM             = 3,  //获取剧情奖励道具（仅在剧情使用）
QUEST_TYPE_PASS_ANY_POINT       = 4,  //通过关卡(仅在剧情使用)
QUEST_TYPE_LEADERSHIP           = 5,  //领导力满级
QUEST_TYPE_DAILY_ACTIVITY       = 6,  //日常活动
QUEST_TYPE_BUYING_ACTION        = 7,  //buying action
QUEST_TYPE_CAMPING_ACTION       = 8,  //camping action
QUEST_TYPE_PASS_POINT_STAR_3    = 9,  //通过3星关卡

QUEST_POINT_TARGET_ALL          = 0, //全部关卡
QUEST_POINT_TARGET_NORMAL       = 1, //普通关卡
QUEST_POINT_TARGET_HARD         = 2, //困难关卡
QUEST_POINT_TARGET_RESOURCE     = 3, //资源岛

QUEST_ACTIVITY_TARGET_PVE                   =   1,//挑战PVE
QUEST_ACTIVITY_TARGET_LADDERBATTLE          =   2,//挑战竞技场
QUEST_ACTIVITY_TARGET_ARENA                 =   3,//挑战角斗场
QUEST_ACTIVITY_TARGET_SCROLL_DEVELOP        =   4,//研发卷轴
QUEST_ACTIVITY_TARGET_SCROLL_USE            =   5,//使用卷轴
QUEST_ACTIVITY_TARGET_PVP                   =   6,//挑战PVP



//Quest:Buying Action
QUEST_BUYING_TARGET_RANDOMSHOP   = 1, //RandomShop
QUEST_BUYING_TARGET_TRAVELLERBAR = 2, //背包交换
QUEST_BUYING_TARGET_GOLD_BUYING  = 3, //购买金币
QUEST_BUYING_TARGET_SKILL_UPDATE = 4, //技能升级
QUEST_BUYING_TARGET_BUY_MONTHCARD = 5, //购买月卡

//Quest:Camping Action
QUEST_CAMPING_TARGET_BUILD       = 1, //建造
QUEST_CAMPING_TARGET_UPGRADE     = 2, //升级

//SIGN IN
SIGN_IN_TYPE_SYNC               = 0,
SIGN_IN_TYPE_REQ                = 1,

//Login to broad cast the daily action award
NORMAL_AWARD_LEADER_EXP     = 1,
NORMAL_AWARD_ENGERY         = 2,
NORMAL_AWARD_COIN     		= 3,
NORMAL_AWARD_ITEM     		= 4,
NORMAL_AWARD_CRYSTAL  		= 5,
/// <summary>
/// This is one past NORMAL_AWARD_CRYSTAL. Award codes start at 1, so a table indexed directly by
/// code needs 6 slots.
/// </summary>
NORMAL_AWARD_MAX       		= 6,

LADDER_ENEMY_SCORE_LEVEL_LOW   = 1, 
LADDER_ENEMY_SCORE_LEVEL_NORMAL = 2, 
LADDER_ENEMY_SCORE_LEVEL_HIGH = 3, 
LADDER_ENEMY_SCORE_LEVEL_ALL= 4, 

LADDER_BATTLE_REWARD_TYPE_DAILY   = 1, 
LADDER_BATTLE_REWARD_TYPE_HIGH = 2,



//money type pvedata 用的
MONEY_COIN = 0,
MONEY_TOKENCOIN = 1,

//猎人商店类型
COMMON_SHOP_TYPE_PVE                = 1,//pve使用
COMMON_SHOP_TYPE_PVP                = 2,//竞技场和天梯争霸用

//travellerbar buy type
TRAVELLERBAR_BUY_TYPE_COIN_ONECE     =   1, //使用金币购买一次
TRAVELLERBAR_BUY_TYPE_COIN_TENTIME    =   2, //使用金币购买十次
TRAVELLERBAR_BUY_TYPE_CRYSTAL_ONECE    =   3, //使用钻石购买一次
TRAVELLERBAR_BUY_TYPE_CRYSTAL_TENTIME    =   4, //使用钻石购买十次

//GameConsume Order Type
GAMECONSUME_ORDER_TYPE_GOOGLE = 1,
GAMECONSUME_ORDER_TYPE_ITUNES = 2,
GAMECONSUME_ORDER_TYPE_LY = 3,

//game cash use type
GAMECONSUME_CASH_TYPE_CRYSTAL =  0,   // 水晶
GAMECONSUME_CASH_TYPE_COIN    =  1,   // 金币
GAMECONSUME_CASH_TYPE_PACKAGE =  2,   // 升级包礼包
GAMECONSUME_CASH_TYPE_MONTHCARD =  3,   // 月卡
GAMECONSUME_CASH_TYPE_RES =  6,   // 资源

//PLOT_TYPE
PLOT_TYPE_DISPOSABLE            = 1,  //一次性剧情（只可触发一次）
PLOT_TYPE_REPEAT                = 2,  //可重复剧情（可重复触发）

//PLOT Trigger Type    值越大判断越优先
PLOT_TRIGGER_TYPE_NONE                = 0,
PLOT_TRIGGER_TYPE_POINT               = 1, //level完成
PLOT_TRIGGER_TYPE_ANY_POINT           = 2, //任意level完成
PLOT_TRIGGER_TYPE_POINT_DAILY         = 10001, //level每日完成
PLOT_TRIGGER_TYPE_ANY_POINT_DAILY     = 10002, //任意level每日完成


//触发条件：level特殊关卡类型
PLOT_TRIGGER_POINT_ALL           = 0, //全部关卡
PLOT_TRIGGER_POINT_NORMAL        = 1, //普通关卡
PLOT_TRIGGER_POINT_HARD          = 2, //困难关卡
PLOT_TRIGGER_POINT_RESOURCE      = 3,  //资源岛

//consume Type
GAMECONSUME_TYPE_BUY_COIN       =   1,  //购买金币
GAMECONSUME_TYPE_BUY_AP         =   2,  //购买行动力
GAMECONSUME_TYPE_BUY_SKILLPOINT =   3,  //购买英雄之间交流值
GAMECONSUME_TYPE_BUY_LADDERBATTLE   =   4,  //购买每日次数
GAMECONSUME_TYPE_BATTLEFIELD_RESET     =   5,  //战场重置
GAMECONSUME_TYPE_BUILDING_MATERIAL      =   6,  //购买建筑材料
/// <summary>
/// This is an exclusive bound over consume types 1..6.
/// </summary>
GAMECONSUME_TYPE_MAX            =   7,  //最大值

//SysChangeType
SYS_CHANGE_TYPE_QUEST            =   0,   //任务
SYS_CHANGE_TYPE_TRAVELLAERBAR            =   1,   //背包交换
SYS_CHANGE_TYPE_CONSUME            =   2,   //背包交换
SYS_CHANGE_TYPE_MAIL            =   3,   //邮件
SYS_CHANGE_TYPE_RANDSHOP            =   4,   //随机商店
SYS_CHANGE_TYPE_RESOURCE_POINT            =   5,   //随机商店
SYS_CHANGE_TYPE_PVE               = 6,     // PVE相关
SYS_CHANGE_TYPE_BATTLEFIELD    = 7,
SYS_CHANGE_TYPE_CHAT               =    8,   //聊天
SYS_CHANGE_TYPE_GOODS_PROMOTION  = 9, //打折商品购买
SYS_CHANGE_TYPE_LADDERBATTLE   =10,  //角斗场改变
SYS_CHANGE_TYPE_INVASIONLEVEL = 11,   //破坏战改变
SYS_CHANGE_TYPE_DAY_CHANGE       = 12,   //次日刷新
SYS_CHANGE_ACTIVITY                   = 13,   //活动改变
SYS_CHANGE_ACTIVITY_DATA        = 14,   //活动数据改变
SYS_CHANGE_PVP_OPEN_OR_CLOSE  = 15,   //pvp 可参与时间开关 是否关闭

SYS_CHANGE_TYPE_BATTLEFIELD_POINT   = 16,  //战场节点变化

//Temp
SYS_CHANGE_TYPE_MAX              =    32,


/// <summary>
/// 0 marks a mail from GM. The others mark the system that sent the mail.
/// </summary>
MAIL_SENDER_GM                   =   0,
MAIL_SENDER_LADDERBATTLE         =    1,
MAIL_SENDER_PVE                    =     2,
MAIL_SENDER_CORPS_BATTLE  =    3,

/// <summary>
/// These are parameter indices within a camp building's settings, not values.
/// </summary>
CAMP_PVE_BATTLE_PARM_HARD        = 0,
CAMP_PVE_BATTLE_PARM_NUM         = 1,

CAMP_PVP_BATTLE_PARM_UNLOCK                  = 0,
CAMP_PVP_BATTLE_PARM_LADDERBATTLE_NUM        = 1,
CAMP_PVP_BATTLE_PARM_ARENA_TICKET            = 2,
CAMP_PVP_BATTLE_PARM_BATTLE_FIELD_NUM            = 3,

/// <summary>
/// These unlock values are bit flags in one parameter. Ladder plus battlefield unlocked is 1 | 4 =
/// 5, and a new feature would take 8.
/// </summary>
CAMP_PVP_BATTLE_VALUE_UNLOCK_LADDERBATTLE = 1,
CAMP_PVP_BATTLE_VALUE_UNLOCK_ARENA = 2,
CAMP_PVP_BATTLE_VALUE_UNLOCK_BATTLEFIELD =4,

/// <summary>
/// These index hero-home parameters: 0 is the skill point cap and 1 is the cooldown.
/// </summary>
CAMP_HERO_HOME_PARM_SKILLPOINT_MAX      =   0,
CAMP_HERO_HOME_PARM_SKILLPOINT_CD       =   1,

//战场节点
BATTLE_FIELD_POINT_FIGHT           =   0,
BATTLE_FIELD_POINT_BUFF           =     1,
BATTLE_FIELD_POINT_BOX         =         2,
BATTLE_FIELD_POINT_BRANCH         =      3,
//战场节点类型
BATTLE_FIELD_POS_TRUNK      =  0,
BATTLE_FIELD_POS_BRANCH  = 1,

BATTLE_FIELD_REWARD_TYPE_NONE    =   0,
BATTLE_FIELD_REWARD_TYPE_BUFF   =    1,
BATTLE_FIELD_REWARD_TYPE_TREASURE    =   2,

BATTLE_FIELD_ENEMY_MON      =       1,
BATTLE_FIELD_ENEMY_ROLE       =     2,


//战场是否再点处获得过奖励
BATTLE_FIELD_REWARD_NOT_REWEARD    =   0,
BATTLE_FIELD_REWARD_HAVE_REWEARD  =    1,


/// <summary>
/// Positions rise with rank: request (1) is below normal member, and head (4) is highest.
/// Comparisons like pos &gt;= DEPUTY rely on this order.
/// </summary>
CORPS_MEMBERS_POS_NONE = 0,//空
CORPS_MEMBERS_POS_REQUEST = 1,//申请
CORPS_MEMBERS_POS_NORMAL = 2,//普通成员
CORPS_MEMBERS_POS_DEPUTY =    3,//副盟主
CORPS_MEMBERS_POS_HEAD =4 ,//盟主

CORPS_AFFAIRS_TYPE_JOIN =    1,//加入联盟
CORPS_AFFAIRS_TYPE_LEAVE =   2,//退出联盟
CORPS_AFFAIRS_TYPE_BATTLE_BEG = 3,//开始联盟战争
CORPS_AFFAIRS_TYPE_BATTLE_OVER =  4,//联盟战争结束
CORPS_AFFAIRS_TYPE_CHANGE =     5,//修改宣言/图腾/限制方式
CORPS_AFFAIRS_TYPE_CREATE =    6,//创建联盟

CORPS_BASE_CHANGE_DESC  =   1,//改宣言
CORPS_BASE_CHANGE_ICON   = 2,//改图腾
CORPS_BASE_CHANGE_LIMIT  =    3,//改条件

/// <summary>
/// Only value 3 forbids joining. Note that 0 and 2 are both described as open joining.
/// </summary>
CORPS_JOIN_COND_TYPE_FREE  =     0,//任何人都可以加入
CORPS_JOIN_COND_TYPE_SCORE  = 1,//竞技场分数
CORPS_JOIN_COND_TYPE_ASK    =   2,//自由加入
CORPS_JOIN_COND_TYPE_BAN   =  3,//禁止加入


CORPS_INFO_CHANGE_BELONG    =   0,//变化个人身份
CORPS_INFO_CHANGE_BASE  =   1,//变化基本信息
CORPS_INFO_CHANGE_MEMBER  = 2,//变化成员列表
CORPS_INFO_BATTLE_OPEN   =  3,//变化战争开启
CORPS_INFO_CHANGE_BATTLE  =  4,//变化战争开销
/// <summary>
/// This single code stands for all of belong, base, member, battle open and battle change (0..4) at
/// once. It is a separate value, not their combination by OR.
/// </summary>
CORPS_INFO_CHANGE_ALL = 5, //以上五条同时
CORPS_INFO_CHANGE_CHAT =  6,

CORPS_FIGHT_STAT_NONE  =    0,//还没有战斗开始
CORPS_FIGHT_STAT_ON =        1,//有战斗开始了
CORPS_FIGHT_STAT_OVER  =    2,//战斗结束了

CORPS_SEARCH_STAT_VAGUE = 0,//模糊搜索
CORPS_SEARCH_STAT_RECOMMEND  =  1,//推荐查询
CORPS_SEARCH_STAT_ACCURATE =2,//精确搜索

/// <summary>
/// These VIP privileges are bit flags. A level with ten-patrol and one-key clear unlocked holds 1 |
/// 4 = 5, and the next privilege would be 16.
/// </summary>
VIP_TENPATROL_UBLOCK        =   1,//解锁十连巡逻
VIP_LADDER_UNLOCK         = 2,//解锁每次刷新
VIP_HONORCHALLENGE_UNLOCK   =4,//解锁一键通关
VIP_BOUNTYQUEST_UNLOCK     = 8,//解锁高级悬赏

MER_QUALITY_MAX  = 7, // 佣兵等级最大
MER_HONOR_MAX    = 15, // 佣兵天赋最大

MER_QUALITY        =   1,//品质 升品
MER_HONOR         =    2,//升荣耀化

// 研发铸盾令类型
ALCHEMY_FORMULA_DEVELOP_NORMAL = 0, // 普通
ALCHEMY_FORMULA_DEVELOP_DECO = 1, // 装饰
ALCHEMY_FORMULA_DEVELOP_EXCEED = 2,
// 引导类型
Guide_FirstFighting = 1,
Guide_RoamAroundCamp = 2,
Guide_RandMercenaryGold = 3,
Guide_RandMercenaryGoldQuit = 4,
Guide_1stOncePointLeadToMap = 5,
Guide_1stOncePointBattle = 6,
Guide_1stOncePointFinish = 8,
Guide_1stOncePointLeadToCamp = 9,
Guide_RandMercenaryCrystal = 10,
Guide_RandMercenaryCrystalQuit = 11,
Guide_2ndOncePointLeadToMap = 12,
Guide_2ndOncePointBattle = 13,
Guide_3rdOncePointBattle = 15,
Guide_EquipRune = 18,
Guide_UpgradeHonor = 19,
Guide_QuestReward = 20,
Guide_QuestRewardQuit = 21,
Guide_RecruitMercenary = 22,
Guide_4thOncePointFighting = 23,
Guide_ExpItem = 24,
Guide_UpgradeSkill = 25,
Guide_LevelHardMode = 26,
Guide_BuildBuilding = 27,
Guide_BuildingInfo = 28,
Guide_UpgradeMercenaryQuality = 29,
Guide_MakeAlchemyFormula = 30,
Guide_MakeAlchemyCrystal = 31,
Guide_QuitMakingAlchemyCrystal = 33,
Guide_UseAlchemyCrystal = 34,
Guide_LeadToInvasion = 35,
Guide_QuitInvasion = 36,
Guide_QuitInvasionToCamp = 37,
Guide_EditInvasionTeam = 38,
Guide_BackToCampToMakeAlchemyFormula = 39,
Guide_ShowAlchemyFormulaResult = 40,
Guide_QuitInvasionTeamUI = 41,
//END

BALL_COIN = 101, //金币泡泡 探索折扣
BALL_AP   = 103, //行动点泡泡 行动力购买折扣
BALL_CRYSTAL = 104,//钻石泡泡  水晶protomaker1 折扣

FIGHTERMAPDOODAD     = 0, //战士掉落物
FEMALERABBIMAPDOODAD= 1, //魇姬掉落物
OLDRABBIMAPDOODAD= 2, //玷污兔掉落物

CONSUME_BUY_TYPE_CRYSTAL    = 0, // 水晶类型
CONSUME_BUY_TYPE_PACKAGE    = 1, //升级包类型

CONSUME_PACKAGE_BUY_TYPE_RMB  =   1,
CONSUME_PACKAGE_BUY_TYPE_CRYSTAL = 2,
CONSUME_PACKAGE_BUY_TYPE_COIN = 3,

CONSUME_PROMOTION_SHOW_TYPE_NONE  = 0, // 无打折
CONSUME_PROMOTION_SHOW_TYPE_INVALID = 1,   //打折但是过期了
CONSUME_PROMOTION_SHOW_TYPE_ENABLED = 2,   //打折

CONSUME_PROMOTION_BUY_TYPE_ONCE  = 1, //终身一次
CONSUME_PROMOTION_BUY_TYPE_DAILY = 2, //每日一次

FUNCTION_ACCELERATE_BATTLE = 0, //极速战斗
FUNCTION_AUTOBATTLE_BATTLE = 1, //自动战斗

/// <summary>
/// This counts the functions above (0 and 1), so it is exclusive.
/// </summary>
FUNCTION_MAX_NUM = 2, //最大值

/// <summary>
/// The online PvP state runs through these stages in order, from matching to end. The reconnect
/// states (5, 7, 9, 10) sit between the normal ones.
/// </summary>
ONLINE_PVP_NONE     = 0, //没有pvp信息
ONLINE_PVP_MATCHING   = 1, //正在匹配
ONLINE_PVP_WAIT_BEGIN_CONFIRM = 2, 
ONLINE_PVP_BEGIN_CONFIRMED = 3, 
ONLINE_PVP_FIGHT_PREPARE   = 4, //战斗准备阶段
ONLINE_PVP_FIGHT_PREPARE_CON = 5, //战斗重连准备阶段
ONLINE_PVP_FIGHTING          = 6, //战斗阶段
ONLINE_PVP_FIGHTING_RESTORE  = 7, //战斗还原
ONLINE_PVP_QUICK_FIGHTING    = 8, //快速战斗阶段
ONLINE_PVP_WAIT_VERIFY       = 9, //等待对方验证 断线重连
ONLINE_PVP_VERIFIED          = 10, //断线重连已验证
ONLINE_PVP_END               = 11, //结束阶段

//onlinePvp Action  type 
OPF_NONE                 = 0,       //无操作
OPF_USE_SCROLL           = 1 ,      //卷轴技能
OPF_USE_SKILL            = 2,       //普通技能
OPF_SWITCH_MER           = 3,       //切换佣兵
OPF_ENEMY_CHEAT          = 4 ,      //敌方作弊比较战斗信息
OPF_TIMEOUT              = 5,       //超时战斗
OPF_GIVEUP               = 6,       //弃权
OPF_CHAT                 = 7,       //聊天消息

//onlinePvP Over type
OPER_CANCEL                    = 0 , //好友取消
OPER_DISCONNECT                = 1 , //掉线
OPER_FIGHT_END                 = 2 , //战斗正常结束
OPER_RUN_AWAY                  = 3 , //逃跑
OPER_CHEAT                     = 4 , //作弊结束
OPER_GIVEUP                    = 5 , //弃权

//online PVP over end result type
OPEI_PROPERLY         = 0 ,// 正常退出
OPEI_DRAW             = 1 ,// 平局
OPEI_WIN              = 2 ,// 胜利
OPEI_LOSE             = 3 ,// 失败

/// <summary>
/// 0 means no condition. Activity conditions start at 1.
/// </summary>
ACT_CON_NONE         = 0,//类型不存在
ACT_CON_MONEY_COST_NUM  = 1,//累计消费钻石总量达到某个数值
ACT_CON_TK_COST_NUM = 2,//累计消费友情值总量达到某个数值
ACT_CON_TODAY_COST_MONEY = 3,//今日消费钻石总量达到某个数值
ACT_CON_TODAY_COST_TK = 4,   //今日消费友情值总量达到某个数值
ACT_CON_MONEY_COST_DAYS = 5,//累计消费钻石天数达到某个数值
ACT_CON_PLAYER_LEVEL              =   6,//等级达到指定级着
ACT_CON_ONLINE_DAYS              =   7,//在线天数达到指定值

/// <summary>
/// Keys 1..132 index server-side global config values. The server owns these numbers, so they must
/// not be renumbered.
/// </summary>
GLOBAL_CONFIG_ARENA_JOIN_COST_COIN    =   1,   // 角斗场报名金币消耗
GLOBAL_CONFIG_ARENA_JOIN_COST_CRYSTAL =   2,   // 角斗场报名钻石消耗
GLOBAL_CONFIG_ARENA_JOIN_COST_TICKET   =  3,   // 角斗场报名角斗券消耗
GLOBAL_CONFIG_ARENA_MER_QUALITY        =   4,   // 角斗场的佣兵品质
GLOBAL_CONFIG_ARENA_MER_HONOUR         =   5,   // 角斗场的佣兵荣耀
GLOBAL_CONFIG_ARENA_MER_SKILL_LV       =   6,   // 角斗场的佣兵技能
GLOBAL_CONFIG_ARENA_MER_LV             =   7,   // 角斗场的佣兵等级
GLOBAL_CONFIG_ARENA_AREA_ID            =   8,   // 区域id 默认为304
GLOBAL_CONFIG_FIRST_BATTLE_SHOW      =9,        // 开场秀
GLOBAL_CONFIG_LEVEL_POINT_1_OPEN      = 10,       // 开启第一个节点级别
GLOBAL_CONFIG_PVEPERIOD_BQ_ACTIONPOINT = 11,                // 捕钱任务行动点消耗
GLOBAL_CONFIG_PVEPERIOD_HC_ACTIONPOINT = 12,                // 荒村清理行动点消耗
GLOBAL_CONFIG_PVEPERIOD_DIFFICULTY_LIMIT = 13,              // PVE限时任务 难度要求
GLOBAL_CONFIG_MAX_SKILLPOINT = 14,                          // 技能点上限
GLOBAL_CONFIG_LADDER_FIGHT_CD =      15,              //角斗场战斗cd
GLOBAL_CONFIG_LADDER_SCORE_LOW =     16,              //低分段分数间隔
GLOBAL_CONFIG_LADDER_SCORE_NORMAL =  17,              //一般分段分数间隔
GLOBAL_CONFIG_LADDER_SCORE_HIGH =    18,             //高分段分数间隔
GLOBAL_CONFIG_LADDER_ENEMY_REFRESH_COST_TYPE = 19,   //刷新对手消耗类型
GLOBAL_CONFIG_LADDER_ENEMY_REFRESH_COST_NUM =        20,   //刷新对手消耗数量
GLOBAL_CONFIG_LADDER_CD_RESET_COST_TYPE =    21,     //清除CD消耗类型
GLOBAL_CONFIG_LADDER_CD_RESET_COST_NUM =   22,       //清除CD消耗数量
GLOBAL_CONFIG_LADDER_AMOUNT_ADD_COST_TYPE =   23,    //次数购买消耗类型
GLOBAL_CONFIG_LADDER_AMOUNT_ADD_COST_NUM =   24,     //次数购买消耗数量
/// <summary>
/// Matching bounds come from a base score times a factor. With 2200, the low bound is 2200 * 0.9 =
/// 1980 and the high bound is 2200 * 1.1 = 2420.
/// </summary>
GLOBAL_CONFIG_LADDER_MATCHING_LOW_VALUE =    25,     //匹配时对手的下限值 2200*0.9
GLOBAL_CONFIG_LADDER_MATCHING_HIGH_VALUE =   26,     //匹配时对手的上限值 2200*1.1
/// <summary>
/// The gap is a ratio, 1.03, so successive opponent steps scale by 3 percent. For example, 2200
/// then 2266.
/// </summary>
GLOBAL_CONFIG_LADDER_RATE_GAP =          27,       //匹配时对手的梯度, 1.03
GLOBAL_CONFIG_MAIL_TIMEOUT =        28,           //邮件过期时间
/// <summary>
/// The refresh cost starts from the base and grows by FACTOR per refresh.
/// </summary>
GLOBAL_CONFIG_RS_REFRESH_COST_BASE =    29,       //随机商店刷新的初始金币数
GLOBAL_CONFIG_RS_REFRESH_COST_FACTOR =  30,       //随机商店刷新的金币增长倍数
GLOBAL_CONFIG_RS_ITEM_NUM_BASE =            31,   //随机商店初始物品刷出数
GLOBAL_CONFIG_RS_ITEM_NUM_ADD =         32,       //福空
GLOBAL_CONFIG_RS_REFRESH_TIME1 =    33,           //随机商店刷新时间1.
GLOBAL_CONFIG_RS_REFRESH_TIME2 =    34,           //随机商店刷新时间2
GLOBAL_CONFIG_RS_REFRESH_TIME3  =   35,           //随机商店刷新时间3
GLOBAL_CONFIG_RS_REFRESH_TIME4  =   36,           //随机商店刷新时间4
GLOBAL_CONFIG_RS_REFRESH_TIME5  =   37,           //随机商店刷新时间5
GLOBAL_CONFIG_TRAVELLERBAR_COIN_REFRESH_TIME    =    38,   //每日需要金币刷新额度
GLOBAL_CONFIG_TRAVELLERBAR_CRYSTAL_REFRESH_TIME =    39,   //每日需要钻石购买额度
GLOBAL_CONFIG_LOST_RESLEVEL_COUNT              =     40,     // 被剥削资源岛数量
GLOBAL_CONFIG_TRAVELLERBAR_COIN_NUM             =    41,    // 猎人商店金币购买额度
GLOBAL_CONFIG_TRAVELLERBAR_CRYSTAL_NUM          =    42,    // 猎人商店钻石购买额度
GLOBAL_CONFIG_FIRST_MERCENARY_ID = 43,  //服务器创建角色默认佣兵
GLOBAL_CONFIG_PVE_CD_RESET_COST_TYPE=     44,     // 清除pve战斗CD消耗类型
GLOBAL_CONFIG_PVE_CD_RESET_COST_NUM =     45,     // 清除pve战斗CD消耗数量
GLOBAL_CONFIG_PVE_FIGHT_CD =       46,            // 清除pve战斗CD
GLOBAL_CONFIG_BATTLE_FIELD_COST =       47,            // 战场扫荡消耗 砖石
GLOBAL_CONFIG_BALL_NUM =       48,            // 泡泡个数 
GLOBAL_CONFIG_BALL_REF_INTV =       49,            // 泡泡刷新CD

GLOBAL_CONFIG_CORPS_OPEN_LEADERSHIPLEVEL =  50, // 联盟开启需要指挥官等级
GLOBAL_CONFIG_WORKBUBBLE_EXIST_TIME= 51,  // 气泡持续时间
GLOBAL_CONFIG_GAMELEVEL_UP = 52,        // 等级上限
GLOBAL_CONFIG_INIT_COIN = 53,            // 初始化金币数
GLOBAL_CONFIG_TOKENCOIN = 54,            // 初始化友情点数
GLOBAL_CONFIG_CORPS_CREATE_COST = 55,       // 创建联盟费用
GLOBAL_CONFIG_CORPS_RANK_SHOWNUM  = 56, // 显示的联盟排序数量
GLOBAL_CONFIG_CORPS_CHAT_NUM = 57,      // 联盟聊天记录数量
GLOBAL_CONFIG_MercenaryExpUse_LEADERSHIPLEVEL = 58,  // 佣兵强化开始需要指挥官等级
GLOBAL_CONFIG_MercenarySkillLevelUp_LEADERSHIPLEVEL = 59, //佣兵技能升级开始需要指挥官等级
GLOBAL_CONFIG_FUNCTION_ACCELERATE_LEVEL = 60,// 加速战斗功能开启需要指挥官等级
GLOBAL_CONFIG_FUNCTION_AUTOBATTLE_LEVEL = 61,// 自动战斗 功能开启需要指挥官等级
/// <summary>
/// The suffix digits are the challenger level then the target level. DMG_12 means using level 1 to
/// challenge level 2.
/// </summary>
GLOBAL_CONFIG_INVASION_DMG_11                                             =  62, //地图内战斗破坏值 通过1号挑战1号
GLOBAL_CONFIG_INVASION_DMG_12                                             =  63, //地图内战斗破坏值 通过1号挑战2号
GLOBAL_CONFIG_INVASION_DMG_22                                             =  64, //地图内战斗破坏值 通过2号挑战2号
GLOBAL_CONFIG_INVASION_DMG_13                                           =   65, //地图内战斗破坏值 通过1号挑战3号
GLOBAL_CONFIG_INVASION_DMG_23                                             =  66, //地图内战斗破坏值 通过2号挑战3号
GLOBAL_CONFIG_INVASION_DMG_33                                              = 67, //地图内战斗破坏值 通过3号挑战3号
GLOBAL_CONFIG_INVASION_MAX_RS_1                                            = 68, //1级建筑的建筑最大破坏值
GLOBAL_CONFIG_INVASION_MAX_RS_2                                               =69, //2级建筑的建筑最大破坏值
GLOBAL_CONFIG_INVASION_MAX_RS_3                                             = 70, //3级建筑的建筑最大破坏值
GLOBAL_CONFIG_INVASION_REPAIR_1                                             =    71, //1级建筑每小时修复破坏值
GLOBAL_CONFIG_INVASION_REPAIR_2                                              = 72,   //2级建筑每小时修复破坏值
GLOBAL_CONFIG_INVASION_REPAIR_3                                               =73,  //3级建筑每小时修复破坏值
/// <summary>
/// Only upward challenges (12, 13, 23) yield a building damage value, named challenger then target.
/// </summary>
GLOBAL_CONFIG_INVASION_RS_GET_12                                              = 74,  //通过1号挑战2号获得1级建筑的破坏值
GLOBAL_CONFIG_INVASION_RS_GET_13                                              =75,   //通过1号挑战3号获得1级建筑的破坏值
GLOBAL_CONFIG_INVASION_RS_GET_23                                              =76,   // 通过2号挑战3号获得2级建筑的破坏值
/// <summary>
/// Defense values use the same digit scheme: defender level then attacker level.
/// </summary>
GLOBAL_CONFIG_INVASION_DEF_11                                                 =77,    //地图内防守破坏值 通过1号防守1号
GLOBAL_CONFIG_INVASION_DEF_12                                                 =78,    //地图内防守破坏值 通过1号防守2号
GLOBAL_CONFIG_INVASION_DEF_22                                                =79,     //地图内防守破坏值 通过2号防守2号
GLOBAL_CONFIG_INVASION_DEF_13                                                 =80,    //地图内防守破坏值 通过1号防守3号
GLOBAL_CONFIG_INVASION_DEF_23                                                  =81,   //地图内防守破坏值 通过2号防守3号
GLOBAL_CONFIG_INVASION_DEF_33                                                  =82,    //地图内防守破坏值 通过3号防守3号
GLOBAL_CONFIG_INVASION_SCORE_LOW                                              =83,     //低分数段间隔
GLOBAL_CONFIG_INVASION_SCORE_NORMAL                                            =84 ,   //中分数段间隔
GLOBAL_CONFIG_INVASION_SCORE_HIGH                                              = 85,    //高分数段间隔
GLOBAL_CONFIG_INVASION_SCORE_12                                                =86,     //中分数段增益挑战
GLOBAL_CONFIG_INVASION_SCORE_13                                                =87,     //高分数段增益挑战
GLOBAL_CONFIG_INVASION_SCORE_23                                                =88,      //高分数段增益挑战
GLOBAL_CONFIG_INVASION_PROTECT_TIME                                            =89,   //保护时间
GLOBAL_CONFIG_INVASION_CHALLENGE_CD_MAX                                        = 90,   //挑战CD上限
GLOBAL_CONFIG_INVASION_REFRESH_CD                                              =  91,     //刷新cd
GLOBAL_CONFIG_INVASION_REFRESH_COST                                            = 92,   //刷新cd消耗
GLOBAL_CONFIG_INVASION_SET_CD                                                  = 93,     //修改部署cd
GLOBAL_CONFIG_ALCHEMY_GRID_NUM                                                 = 94,    //2级建筑炼金开启建造数
GLOBAL_CONFIG_ALCHEMY_SPELL_USE_MAX                                            =95,     //可以缷下的卷轴最大数量
GLOBAL_CONFIG_ALCHEMY_SPELL_SPOT_MAX                                          = 96  ,//可拥有的卷轴最大数量
GLOBAL_CONFIG_INVASION_CHALLENGE_CD_MIN                                        = 97  ,  //挑战CD下限
GLOBAL_CONFIG_INVASION_TICKET_REWARD                                           =98 ,  //穴位卡奖励倍率
GLOBAL_CONFIG_INVASION_TICKET_PROB                                             =  99,  //穴位卡翻倍概率
GLOBAL_CONFIG_INIT_MATERIAL                                                      = 100,// 建筑初始化拥有材料

GLOBAL_CONFIG_ALCHEMY_FIRST_FORMULA  =101 ,     //炼金公式默认赠送

GLOBAL_CONFIG_PVP_FIGHT_TIMEOUT  =  102,   // pvp战斗超时时间
GLOBAL_CONFIG_CORPS_BATTLEOPEN_LEADERSHIPLEVEL      =103,   //  创建联盟战需指挥官等级
GLOBAL_CONFIG_CORPS_ENTER_LEADERSHIPLEVEL            = 104, // 加入联盟需指挥官等级
GLOBAL_CONFIG_PVP_RAGE_QUICK_FIGHT = 105,// 启动极速战斗需火气点数
GLOBAL_CONFIG_PVP_QUICK_FIGHT_TIME = 106,//极速战斗超时时间
GLOBAL_CONFIG_PVP_ROUND_TIME_CLIENT = 107,//pvp战斗回合通知时间
GLOBAL_CONFIG_PVP_ROUND_TIMEOUT =  108,//pvp战斗超时时间 释放技能之后等待的时间
GLOBAL_CONFIG_PVP_SPELLSPOTLIMIT = 109,//pvp火气点上限
GLOBAL_CONFIG_PVP_LEVEL_ID = 110,//pvp默认levelid
/// <summary>
/// This counts rounds rather than seconds. Timeout fires after this many consecutive rounds with no
/// action.
/// </summary>
GLOBAL_CONFIG_PVP_ROUND_TIMEOUT_TOTAL = 111,//pvp战斗超时时间 连续多少回合没有动作之后判定超时
GLOBAL_CONFIG_PVP_KILL_REWARD_SCORE = 112,//杀死玩家给予积分奖励
GLOBAL_CONFIG_PVP_KILL_REWARD_TIMES = 113,//连续杀死玩家给予积分奖励的次数限制
GLOBAL_CONFIG_PVP_KILL_REWARD_INTERVAL = 114,//2次杀死奖励之间的最小时间间隔
GLOBAL_CONFIG_PVP_MATCH_WAITING_TIME = 115,//等待匹配的容忍时间(秒)
/// <summary>
/// This is a day of the week, not a date.
/// </summary>
GLOBAL_CONFIG_PVP_SEASON_START_WDAY = 116,//赛季开始时间(周几)
GLOBAL_CONFIG_PVP_START_TIME1 = 117,//1组赛季开始时间
GLOBAL_CONFIG_PVP_CONSIST_TIME1 = 118,//1组赛季持续时间
/// <summary>
/// This is the share of score kept into a new season, applied as a rate to the old score.
/// </summary>
GLOBAL_CONFIG_PVP_NEW_SEASON_SCORE_RATE = 119,//新赛季开始积分保留比例
GLOBAL_CONFIG_PVP_OPEN_LEADERSHIP_LEVEL = 120,//开启联盟战的领导力等级限制
/// <summary>
/// The prefix is spelled "GLOBal" unlike the others. Search for the exact spelling.
/// </summary>
GLOBal_CONFIG_PVP_SEASON_REWARD_SCORE_AT_LEAST_LIMIT = 121,//赛季奖励的分数限制
GLOBAL_CONFIG_PVP_START_TIME2 = 122,//2组赛季开始时间
GLOBAL_CONFIG_PVP_CONSIST_TIME2 = 123,//2组赛季持续时间
GLOBAL_CONFIG_PVP_START_TIME3 = 124,//3组赛季开始时间
GLOBAL_CONFIG_PVP_CONSIST_TIME3 = 125,//3组赛季持续时间
GLOBAL_CONFIG_PVP_START_TIME4 = 126,//4组赛季开始时间
GLOBAL_CONFIG_PVP_CONSIST_TIME4 = 127,//4组赛季持续时间
GLOBAL_CONFIG_PVP_CHAT_SHOW_TIME = 128,//聊天气泡显示时长 秒
GLOBAL_CONFIG_PVP_CHAT_INTERVAL = 129,//聊天消息发送间隔
GLOBAL_CONFIG_PVP_MATCH_ROBOT_SCORE = 130,//机器人初始分值
GLOBAL_CONFIG_PVP_MATCH_ROBOT_RATE = 131,//触发机器人的随机概率
GLOBAL_CONFIG_MERCENARY_TACTIC_SEND_TIME = 132,//佣兵战术交换有效时间秒

//pvp fight sync status (m_uStatus of CMD_PVP_FIGHT_SYNC, same numbers as ONLINE_PVP_*)
PVP_STATUS_PRE_START = 5,
PVP_STATUS_FIGHTING = 6,
PVP_STATUS_QUICK_FIGHT = 8,
PVP_STATUS_FIGHT_ENDING = 10,
PVP_STATUS_ENDED = 11,

//pvp end reason (OPER_*)
PVP_ENDREASON_FLED = 1,
PVP_ENDREASON_SELF_DEAD = 2,
PVP_ENDREASON_TIMEOUT = 3,
PVP_ENDREASON_ATTACKER_CHEAT = 4,
PVP_ENDREASON_GIVE_UP = 5,

//pvp fight action type (OPF_*)
PVP_FIGHT_ACT_TIMEOUT = 5,
PVP_FIGHT_ACT_CHAT = 7,

//resource level status (RESLEVEL_STATUS_*)
RESLEVEL_UNCAPTURED = 0,
RESLEVEL_FORTIFIED = 1,
RESLEVEL_CONTESTING = 2,

//map level condition option (LEVEL_CHALLENGE_COND_TYPE_*)
DETECT_LEADERSHIP = 1,
DETECT_ITEM = 2,
DETECT_COIN = 3,
DETECT_MUL_CREDIT = 4,
DETECT_SPECIFIC_BUILDING = 5,

LEVEL_TYPE_ELITE = 1,   //m_bDifficulty of a level whose hard mode is open
MAPLEVEL_ATTACK = 1,    //m_bAvail from which a level can be attacked
};

}
