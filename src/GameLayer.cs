/*
 * Static registry holding one instance of each game subsystem behind its interface. Spawn creates
 * every instance and sets spawned. InitSystems then gives the role sync data to the systems that
 * take it and sets roleInfoInited. Spawn must run before InitSystems, because InitSystems reaches
 * each system through getters that return null until Spawn has filled the private fields. Calling
 * Spawn again replaces every instance and sets roleInfoInited back to false, so InitSystems has to
 * run again. Outside code reaches any system only through the read-only static properties below.
 */
using UnityEngine;

using _netcmd;
using _ErrorDisplay;
using _Role;
using _Map;
using _Camp;
using _Resource;
using _Mercenary;
using _Skill;
using _Battle;
using _Item;
using _Quest;
using _Guide;
using _Arena;
using _AI;
using _PVEPeriod;
using _LadderBattle;
using _mail;
using _RandShop;
using _travellerBar;
using _drama;
using _battleField;
using _corps;
using _Chat;
using _GameFuncPreview;
using _Alchemy;
using _Pay;
using _RealtimePVP;
using _Activity;
using _RollingMessage;
// 游戏层次
public class GameLayer
{
    /// <summary>
    /// Set to true by Spawn and never set back to false here.
    /// </summary>
    public static bool spawned { get; private set; }

    /// <summary>
    /// Becomes true only in InitSystems. Spawn clears it, so fresh instances count as uninitialized
    /// until InitSystems runs again.
    /// </summary>
    public static bool roleInfoInited { get; private set; }

    /// <summary>
    /// Each call builds new instances and overwrites the stored references, so earlier instances
    /// are no longer reachable through this class. The error display and network command systems
    /// are created before the rest.
    /// </summary>
    public static void Spawn()
    {
        spawned = true;
        roleInfoInited = false;
        _errorDisplaySystem = new ErrorDisplaySystem();
        _netcmdSystem = new NetCmdSystem();
        
        _roleSystem = new RoleSystem();
        _campSystem = new CampSystem();
        _resourceSystem = new ResourceSystem();
        _mercenarySystem = new MercenarySystem();
        _skillSystem = new SkillSystem();
        _battleSystem = new _Battle.BattleSystem();
        _guideSystem = new _Guide.GuideSystem();
        _itemSystem = new ItemSystem();
        _mapSystem = new MapSystem();
        _questSystem = new QuestSystem();
        _arenaSystem = new ArenaSystem();
        _aiSystem = new AISystem();
        _PVEPeriodSystem = new _PVEPeriod.PVEPeriodSystem();
        _ladderBattleSystem = new _LadderBattle.LadderBattleSystem();
        _mailSystem = new _mail.MailSystem();
        _randShopSystem = new _RandShop.RandShopSystem();
        _travellerBarSystem = new _travellerBar.TravellerBarSystem();
        _dramaSystem = new _drama.DramaSystem();
        _battleFieldSystem = new _battleField.BattleFieldSystem();
        _corpsSystem = new _corps.CorpsSystem();
        _chatSystem = new _Chat.ChatSystem();
        _gameFuncPreviewSystem = new _GameFuncPreview.GameFuncPreviewSystem();
        _alchemySystem = new _Alchemy.AlchemySystem();
        _paySystem = new _Pay.PaySystem();
        _realtimePVPSystem = new _RealtimePVP.RealtimePVPSystem();
        _activitySystem = new _Activity.ActivitySystem();
        _rollingMessage = new _RollingMessage.RollingMessage();
    }

    /// <summary>
    /// roleInfoInited is set before any system runs, so it is already true if a system throws
    /// partway through. Most systems receive the data directly. Mail only sets a flag. Ladder
    /// battle and activity make request calls that take no data. Calling this before Spawn throws
    /// on the first null system.
    /// </summary>
    public static void InitSystems(CProto.RoleSyncData data)
    {
        roleInfoInited = true;

        CampSystem.InitSystem(data);
        MercenarySystem.InitSystem(data);
        ItemSystem.InitSystem(data);
        RoleSystem.InitSystem(data);
        QuestSystem.InitSystem(data);
        RandShopSystem.InitSystem(data);
        MapSystem.InitSystem(data);
        DramaSystem.InitSystem(data);
        TravellerSystem.InitSystem(data);
        // Any nonzero value marks new mail. Zero marks none.
        MailSystem.HasNewMail = (data.m_uHasNewMail > 0);
        GuideSystem.InitSystem(data);
        PVEPeriodSystem.InitSystem(data);
        ArenaSystem.InitSystem(data);
        // Ladder battle state comes from a request rather than from the role data.
        LadderBattleSystem.RequestLadderBattleSync();
        BattleFieldSystem.InitSystem(data);
        CorpsSystem.InitSystem(data);
        BattleSystem.InitSystem(data);
        ChatSystem.InitSystem(data);
        GamePreviewSystem.InitSystem(data);
        AlchemySystem.InitSystem(data);
        PaySystem.InitSystem(data);
        RealtimePVPSystem.InitSystem(data);
        // Activities are fetched by request as the last step and are not read from the role data.
        ActivitySystem.RequestActivityList();
    }

    // 网络命令系统
    private static INetCmdSystem _netcmdSystem = null;

    /// <summary>
    /// Returns null until Spawn has run.
    /// </summary>
    public static INetCmdSystem NetCmdSystem
    {
        get
        {
            return _netcmdSystem;
        }
    }

    private static IErrorDisplaySystem _errorDisplaySystem = null;

    public static IErrorDisplaySystem ErrorDisplaySystem
    {
        get { return _errorDisplaySystem; }
    }

    // 玩家角色系统
    private static IRoleSystem _roleSystem= null;
    public static IRoleSystem RoleSystem
    {
        get { return _roleSystem; }
    }

    private static IGuideSystem _guideSystem = null;
    public static IGuideSystem GuideSystem
    {
        get { return _guideSystem; }
    }

    // 阵营系统
    private static ICampSystem _campSystem = null;

    public static ICampSystem CampSystem
    {
        get
        {
            return _campSystem;
        }
    }

    // 资源系统
    private static IResourceSystem _resourceSystem = null;

    /// <summary>
    /// Created by Spawn but not passed role data by InitSystems. The same holds for SkillSystem,
    /// AISystem and RollingMessage.
    /// </summary>
    public static IResourceSystem ResourceSystem
    {
        get
        {
            return _resourceSystem;
        }
    }



    private static IMercenarySystem _mercenarySystem = null;

    public static IMercenarySystem MercenarySystem
    {
        get
        {
            return _mercenarySystem;
        }
    }

    private static ISkillSystem _skillSystem = null;

    public static ISkillSystem SkillSystem
    {
        get
        {
            return _skillSystem;
        }
    }

    private static IBattleSystem _battleSystem = null;

    public static IBattleSystem BattleSystem
    {
        get
        {
            return _battleSystem;
        }
    }

    private static IItemSystem _itemSystem = null;

    public static IItemSystem ItemSystem
    {
        get
        {
            // Qualifying with the class name reads the same static field the other getters read
            // directly.
            return GameLayer._itemSystem;
        }
    }

    private static IMapSystem _mapSystem = null;

    public static IMapSystem MapSystem
    {
        get {
            return _mapSystem;
        }
    }

    private static IQuestSystem _questSystem = null;

    public static IQuestSystem QuestSystem
    {
        get { return _questSystem; }
    }

    private static IArenaSystem _arenaSystem = null;

    public static IArenaSystem ArenaSystem
    {
        get { return _arenaSystem; }
    }


    /// <summary>
    /// Only Spawn fills this field, and InitSystems never calls it.
    /// </summary>
    private static IAISystem _aiSystem = null;

    public static IAISystem AISystem
    {
        get { return _aiSystem; }
    }

    private static IPVEPeriodSystem _PVEPeriodSystem = null;

    public static IPVEPeriodSystem PVEPeriodSystem
    {
        get
        {
            return _PVEPeriodSystem;
        }
    }

    private static ILadderBattleSystem _ladderBattleSystem = null;

    public static ILadderBattleSystem LadderBattleSystem
    {
        get
        {
            return _ladderBattleSystem;
        }
    }

    private static IMailSystem _mailSystem = null;
    public static IMailSystem MailSystem
    {
        get
        {
            return _mailSystem;
        }
    }

    private static IRandShopSystem _randShopSystem = null;

    public static IRandShopSystem RandShopSystem
    {
        get
        {
            return _randShopSystem;
        }
    }

    private static ITravellerBarSystem _travellerBarSystem = null;
    /// <summary>
    /// The property is named TravellerSystem while its field and type use TravellerBarSystem.
    /// InitSystems and other callers use the property name.
    /// </summary>
    public static ITravellerBarSystem TravellerSystem
    {
        get
        {
            return _travellerBarSystem;
        }
    }

    private static IDramaSystem _dramaSystem = null;

    public static IDramaSystem DramaSystem
    {
        get
        {
            return _dramaSystem;
        }
    }



    private static IBattleFieldSystem _battleFieldSystem = null;
    public static IBattleFieldSystem BattleFieldSystem
    {
        get { return _battleFieldSystem; }
    }

    private static ICorpsSystem _corpsSystem = null;
    public static ICorpsSystem CorpsSystem
    {
        get
        {
            return _corpsSystem;
        }
    }

    private static IChatSystem _chatSystem = null;
    public static IChatSystem ChatSystem
    {
        get { return _chatSystem; }
    }

    private static IGamePreviewSystem _gameFuncPreviewSystem = null;
    /// <summary>
    /// Exposes the field Spawn fills with a GameFuncPreviewSystem instance, under the name
    /// GamePreviewSystem used in InitSystems.
    /// </summary>
    public static IGamePreviewSystem GamePreviewSystem
    {
        get { return _gameFuncPreviewSystem; }
    }

    private static IAlchemySystem _alchemySystem = null;
    public static IAlchemySystem AlchemySystem
    {
        get { return _alchemySystem; }
    }

    private static IPaySystem _paySystem = null;
    public static IPaySystem PaySystem
    {
        get { return _paySystem; }
    }

    private static IRealtimePVPSystem _realtimePVPSystem = null;
    public static IRealtimePVPSystem RealtimePVPSystem
    {
        get { return _realtimePVPSystem; }
    }

    private static IActivitySystem _activitySystem = null;
    /// <summary>
    /// One-line form of the same read-only getter pattern. The value stays null until Spawn.
    /// </summary>
    public static IActivitySystem ActivitySystem { get { return _activitySystem; } }

    private static IRollMessage _rollingMessage = null;
    /// <summary>
    /// Typed as IRollMessage; Spawn fills it with a RollingMessage instance.
    /// </summary>
    public static IRollMessage RollingMessage { get { return _rollingMessage; } }
}
