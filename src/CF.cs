/*
 * Collects names that the engine and the asset folders use (tags, layers, scene names, Resources
 * folder paths and Resources asset paths) as compile-time constants, so other code can refer to
 * them by identifier. The class holds no fields, methods or state. Every member is a const, which
 * C# copies into each caller when that caller is compiled, so a changed value only reaches code
 * rebuilt against it. Each value mirrors a name held outside the code, in the tag and layer lists,
 * the scene files or the files under a Resources folder, so a string here and the real name have
 * to change together.
 */
using UnityEngine;

/// <summary>
/// Declared as a plain class rather than static, but with only const members an instance has
/// nothing to hold; members are read as CF.NAME without creating one.
/// </summary>
public class CF {

		/// <summary>
		/// The first seven tags are Unity's built-in ones and exist in every project.
		/// MercenaryHall, Pawn and Cloud are project tags and have to be added to the project's tag
		/// list; Unity reports an error when a lookup such as GameObject.FindWithTag names a tag
		/// that list lacks.
		/// </summary>
		public const string TAG_UNTAGGED = "Untagged";
		public const string TAG_RESPAWN = "Respawn";
		public const string TAG_FINISH = "Finish";
		public const string TAG_EDITORONLY = "EditorOnly";
		public const string TAG_MAINCAMERA = "MainCamera";
		public const string TAG_PLAYER = "Player";
		public const string TAG_GAMECONTROLLER = "GameController";
		/// <summary>
		/// This string equals LAYER_NAME_MERCENARYHALL, and TAG_CLOUD equals LAYER_NAME_CLOUD.
		/// Unity keeps tags and layers in separate lists, so sharing a string does not link them:
		/// each must be defined in its own list, and renaming one does not rename the other.
		/// </summary>
		public const string TAG_MERCENARYHALL = "MercenaryHall";
		public const string TAG_PAWN = "Pawn";
		public const string TAG_CLOUD = "Cloud";

		/// <summary>
		/// Each layer appears twice, as its name in the layer list and as its index, and the pair
		/// must agree: LayerMask.NameToLayer(LAYER_NAME_MAP) has to return LAYER_MAP, 9. If the
		/// project settings move a layer, only the lookup by name follows the move; the int
		/// constant keeps the old index.
		/// </summary>
		public const string LAYER_NAME_DEFAULT = "Default";
		public const int LAYER_DEFAULT = 0;
		public const string LAYER_NAME_TRANSPARENTFX = "TransparentFX";
		public const int LAYER_TRANSPARENTFX = 1;
		/// <summary>
		/// The built-in name contains a space, and the string must keep it for a lookup by name to
		/// find the layer; the same holds for Background Image below.
		/// </summary>
		public const string LAYER_NAME_IGNORERAYCAST = "Ignore Raycast";
		public const int LAYER_IGNORERAYCAST = 2;
		public const string LAYER_NAME_WATER = "Water";
		/// <summary>
		/// Index 3 has no constant and the built-in Water layer sits at 4, so the indices here are
		/// not consecutive and cannot be derived from a constant's position.
		/// </summary>
		public const int LAYER_WATER = 4;
		public const string LAYER_NAME_UI = "UI";
		public const int LAYER_UI = 5;
		/// <summary>
		/// From here on the layers are project-defined. Indices jump from 5 to 8, and 6 and 7 have
		/// no constant in this class; from 8 the indices run without gaps up to 24.
		/// </summary>
		public const string LAYER_NAME_BACKGROUNDIMAGE = "Background Image";
		public const int LAYER_BACKGROUNDIMAGE = 8;
		public const string LAYER_NAME_MAP = "Map";
		public const int LAYER_MAP = 9;
		public const string LAYER_NAME_CAMP = "Camp";
		public const int LAYER_CAMP = 10;
		public const string LAYER_NAME_3DUI = "3DUI";
		public const int LAYER_3DUI = 11;
		public const string LAYER_NAME_CHARACTER = "Character";
		/// <summary>
		/// Masks for cameras and physics take one bit per layer, not the index: 1 &lt;&lt;
		/// LAYER_CHARACTER is 1 &lt;&lt; 12 = 4096, and a mask for Character and Map together is
		/// 4096 | (1 &lt;&lt; 9) = 4096 | 512 = 4608. Passing the bare index 12 as a mask would
		/// instead select layers 2 and 3, since 12 is binary 1100.
		/// </summary>
		public const int LAYER_CHARACTER = 12;
		public const string LAYER_NAME_MERCENARYHALL = "MercenaryHall";
		public const int LAYER_MERCENARYHALL = 13;
		public const string LAYER_NAME_ALTAR = "Altar";
		public const int LAYER_ALTAR = 14;
		public const string LAYER_NAME_UIPARTICLE = "UIParticle";
		public const int LAYER_UIPARTICLE = 15;
		public const string LAYER_NAME_CLOUD = "Cloud";
		public const int LAYER_CLOUD = 16;
		public const string LAYER_NAME_HUD = "HUD";
		public const int LAYER_HUD = 17;
		public const string LAYER_NAME_TIPS = "Tips";
		public const int LAYER_TIPS = 18;
		public const string LAYER_NAME_SCENEBG = "SceneBG";
		public const int LAYER_SCENEBG = 19;
		public const string LAYER_NAME_SHOWMERCENARY = "ShowMercenary";
		public const int LAYER_SHOWMERCENARY = 20;
		public const string LAYER_NAME_SCENE = "Scene";
		public const int LAYER_SCENE = 21;
		public const string LAYER_NAME_REALTIMEPVPAPPEARANCE = "RealtimePvpAppearance";
		public const int LAYER_REALTIMEPVPAPPEARANCE = 22;
		public const string LAYER_NAME_SHOWMERCENARY3DUI = "ShowMercenary3DUI";
		public const int LAYER_SHOWMERCENARY3DUI = 23;
		public const string LAYER_NAME_CAMPSHORE = "CampShore";
		/// <summary>
		/// The highest index used is 24, and Unity has 32 layers, 0 to 31. C# masks an int shift
		/// count to its low five bits, so 1 &lt;&lt; 32 evaluates to 1, the Default layer's bit,
		/// rather than failing, which is why any new index has to stay at 31 or below.
		/// </summary>
		public const int LAYER_CAMPSHORE = 24;
		
		
		/// <summary>
		/// Scene names in the form SceneManager.LoadScene accepts by name: the scene file name
		/// without folder or .unity extension. A load by name only succeeds for a scene listed in
		/// the build settings, and the string has to match that scene's name.
		/// </summary>
		public const string SCENE_BOOTSCENE = "BootScene";
		public const string SCENE_PRELOADSCENE = "PreloadScene";
		public const string SCENE_MAPSCENE = "MapScene";
		public const string SCENE_MERCENARYSCENE = "MercenaryScene";
		public const string SCENE_DRAGONLAIR = "DragonLair";
		/// <summary>
		/// The names in this block follow no single pattern (some start with Battle_, others do
		/// not, and one uses a hyphen), so each value has to be copied from the scene file rather
		/// than assembled from parts.
		/// </summary>
		public const string SCENE_BATTLE_LONGSENLIN = "Battle_longsenlin";
		public const string SCENE_BATTLE_XUEDI_NORMAL = "Battle_xuedi_normal";
		public const string SCENE_B5_HAIBIAN01 = "B5_haibian01";
		public const string SCENE_BATTLE_DIXIACHENG = "Battle_dixiacheng";
		public const string SCENE_BATTLE_SHANDONG = "Battle_shandong";
		public const string SCENE_BATTLE_HUANYUAN = "Battle_huanyuan";
		public const string SCENE_BATTLE_SENLIN_NORMAL = "Battle_senlin_normal";
		public const string SCENE_BATTLE_MUDI_NORMAL = "Battle_mudi_normal";
		public const string SCENE_BATTLE_CAODI_NORMAL = "Battle_caodi_normal";
		public const string SCENE_BATTLE_JINJICHANG = "Battle_jinjichang";
		public const string SCENE_BATTLE_HUANYUAN_NORMAL = "Battle_huanyuan_normal";
		public const string SCENE_BATTLE_CHUAN = "Battle_chuan";
		public const string SCENE_BATTLE_BINGYUAN = "Battle_bingyuan";
		public const string SCENE_BATTLE_MUDI = "Battle_mudi";
		public const string SCENE_BATTLE_SENLIN = "Battle_senlin";
		public const string SCENE_BATTLE_XUEDI = "Battle_xuedi";
		public const string SCENE_ARENAFORFUN = "ArenaForFun";
		public const string SCENE_BATTLEFIELDSCENE = "BattleFieldScene";
		public const string SCENE_ARENACHOOSESCENE = "ArenaChooseScene";
		public const string SCENE_BATTLE_CAODI = "Battle_caodi";
		public const string SCENE_CAMPSCENE = "CampScene";
		public const string SCENE_ALTARSCENE = "AltarScene";
		public const string SCENE_BATTLE_LONGDONG = "Battle_longdong";
		/// <summary>
		/// The hyphen stays in the value but is dropped from the constant name, since a C#
		/// identifier cannot contain one; only the value has to match the scene.
		/// </summary>
		public const string SCENE_LONGCAOBING = "longcao-bing";
		public const string SCENE_BATTLE_CAOYUAN = "Battle_caoyuan";
		public const string SCENE_CORPSBATTLESCENE = "CorpsBattleScene";
		public const string SCENE_BATTLEFIELDSCENETEST = "BattleFieldSceneTest";
		public const string SCENE_BATTLE_CAODI_NEW = "Battle_caodi_new";
		public const string SCENE_DRAMASCENE = "DramaScene";
		
		
		/// <summary>
		/// Folder paths relative to a Resources folder, in the form Resources.Load takes: forward
		/// slashes, no leading slash and no Resources prefix. Each ends in a slash so a file name
		/// can be appended directly, e.g. DIR_RESOURCES_PREFABS_UI + "MsgTip" gives
		/// "Prefabs/UI/MsgTip", the value of MSGTIP.
		/// </summary>
		public const string DIR_RESOURCES_ACTORPREFAB = "ActorPrefab/";
		public const string DIR_RESOURCES_ASSETSBUNDLES = "AssetsBundles/";
		public const string DIR_RESOURCES_AUDIO = "Audio/";
		public const string DIR_RESOURCES_BUFFPRESENTATION = "BuffPresentation/";
		public const string DIR_RESOURCES_BUILDINGPREFAB = "BuildingPrefab/";
		public const string DIR_RESOURCES_CGPREFABS = "CGPrefabs/";
		public const string DIR_RESOURCES_DATA = "Data/";
		public const string DIR_RESOURCES_EFFECT = "Effect/";
		public const string DIR_RESOURCES_FONT = "Font/";
		public const string DIR_RESOURCES_IMAGES = "Images/";
		public const string DIR_RESOURCES_LOCALE = "Locale/";
		public const string DIR_RESOURCES_MAPPREFAB = "MapPrefab/";
		public const string DIR_RESOURCES_PREFABS = "Prefabs/";
		public const string DIR_RESOURCES_SCRIPTS = "scripts/";
		public const string DIR_RESOURCES_SHADER = "Shader/";
		public const string DIR_RESOURCES_SKILLPRESENTATION = "SkillPresentation/";
		public const string DIR_RESOURCES_SOUND = "sound/";
		public const string DIR_RESOURCES_SPELLPRESENTATION = "SpellPresentation/";
		public const string DIR_RESOURCES_UIPREFABS = "UIPrefabs/";
		/// <summary>
		/// Subfolder constants spell out the full parent path as a literal rather than building on
		/// the parent constant. Renaming a folder therefore means editing every constant that
		/// starts with it: ActorPrefab/ appears in DIR_RESOURCES_ACTORPREFAB and in the four lines
		/// here.
		/// </summary>
		public const string DIR_RESOURCES_ACTORPREFAB_MERCENARY = "ActorPrefab/Mercenary/";
		public const string DIR_RESOURCES_ACTORPREFAB_MONSTER = "ActorPrefab/Monster/";
		public const string DIR_RESOURCES_ACTORPREFAB_MONSTERNEW = "ActorPrefab/MonsterNew/";
		public const string DIR_RESOURCES_ACTORPREFAB_NPC = "ActorPrefab/NPC/";
		public const string DIR_RESOURCES_ASSETSBUNDLES_TEXTURES = "AssetsBundles/Textures/";
		public const string DIR_RESOURCES_AUDIO_CGAUDIO = "Audio/CGAudio/";
		public const string DIR_RESOURCES_AUDIO_EFFECT = "Audio/Effect/";
		public const string DIR_RESOURCES_BUILDINGPREFAB_LINSHI = "BuildingPrefab/linshi/";
		public const string DIR_RESOURCES_IMAGES_FUNCPREVIEWICON = "Images/FuncPreviewIcon/";
		public const string DIR_RESOURCES_IMAGES_GUIDEBEAUTY = "Images/GuideBeauty/";
		public const string DIR_RESOURCES_IMAGES_HONORRANK = "Images/HonorRank/";
		public const string DIR_RESOURCES_IMAGES_ICONFLY = "Images/IconFly/";
		public const string DIR_RESOURCES_IMAGES_ICONMONSTER = "Images/IconMonster/";
		public const string DIR_RESOURCES_IMAGES_ICONSKILL = "Images/IconSkill/";
		public const string DIR_RESOURCES_IMAGES_PVEACTIVITYICON = "Images/PveActivityIcon/";
		public const string DIR_RESOURCES_IMAGES_REALTIMEPVP = "Images/RealtimePvp/";
		public const string DIR_RESOURCES_MAPPREFAB_BATTLEFIELDMAP = "MapPrefab/BattleFieldMap/";
		public const string DIR_RESOURCES_MAPPREFAB_MAINLANDMAP = "MapPrefab/MainlandMap/";
		public const string DIR_RESOURCES_MAPPREFAB_WORLDMAP = "MapPrefab/WorldMap/";
		public const string DIR_RESOURCES_PREFABS_ALCHEMY = "Prefabs/Alchemy/";
		public const string DIR_RESOURCES_PREFABS_ANIMATION = "Prefabs/Animation/";
		public const string DIR_RESOURCES_PREFABS_BATTLE = "Prefabs/Battle/";
		public const string DIR_RESOURCES_PREFABS_EFFECT = "Prefabs/Effect/";
		public const string DIR_RESOURCES_PREFABS_UI = "Prefabs/UI/";
		/// <summary>
		/// The deepest folders sit five levels down:
		/// DIR_RESOURCES_PREFABS_EFFECT_RAW_MATERIALS_LIGHTS + "falloffLightbeam" gives the value
		/// of FALLOFFLIGHTBEAM further on.
		/// </summary>
		public const string DIR_RESOURCES_PREFABS_EFFECT_RAW = "Prefabs/Effect/raw/";
		public const string DIR_RESOURCES_PREFABS_EFFECT_RAW_MATERIALS = "Prefabs/Effect/raw/Materials/";
		public const string DIR_RESOURCES_PREFABS_EFFECT_RAW_MESH = "Prefabs/Effect/raw/mesh/";
		public const string DIR_RESOURCES_PREFABS_EFFECT_RAW_MATERIALS_LIGHTS = "Prefabs/Effect/raw/Materials/Lights/";
		public const string DIR_RESOURCES_PREFABS_UI_BATTLE = "Prefabs/UI/Battle/";
		public const string DIR_RESOURCES_PREFABS_UI_BATTLEZONE = "Prefabs/UI/BattleZone/";
		public const string DIR_RESOURCES_PREFABS_UI_CAMP = "Prefabs/UI/Camp/";
		public const string DIR_RESOURCES_PREFABS_UI_CG = "Prefabs/UI/CG/";
		public const string DIR_RESOURCES_PREFABS_UI_MAP = "Prefabs/UI/Map/";
		public const string DIR_RESOURCES_PREFABS_UI_MAP_MAPDOODAD = "Prefabs/UI/Map/MapDoodad/";
		public const string DIR_RESOURCES_SHADER_DRAVEVAN = "Shader/DRAVEVAN/";
		public const string DIR_RESOURCES_SHADER_ATTABLENDFUNC = "Shader/DRAVEVANBlendFunc/";
		public const string DIR_RESOURCES_SHADER_B5 = "Shader/B5/";
		public const string DIR_RESOURCES_SHADER_FOW = "Shader/FOW/";
		public const string DIR_RESOURCES_SKILLPRESENTATION_COMMON_PRESENTATION = "SkillPresentation/common_presentation/";
		public const string DIR_RESOURCES_SOUND_MUSIC = "sound/Music/";
		public const string DIR_RESOURCES_SPELLPRESENTATION_EFFECT = "SpellPresentation/Effect/";
		public const string DIR_RESOURCES_UIPREFABS_DRAMAUI = "UIPrefabs/DramaUI/";
		public const string DIR_RESOURCES_UIPREFABS_FRONTUI = "UIPrefabs/FrontUI/";
		public const string DIR_RESOURCES_UIPREFABS_FULLSCREENUI = "UIPrefabs/FullScreenUI/";
		public const string DIR_RESOURCES_UIPREFABS_GUIDEUI = "UIPrefabs/GuideUI/";
		public const string DIR_RESOURCES_UIPREFABS_LOADINGUI = "UIPrefabs/LoadingUI/";
		public const string DIR_RESOURCES_UIPREFABS_TIPUI = "UIPrefabs/TipUI/";
		public const string DIR_RESOURCES_UIPREFABS_WARNINGUI = "UIPrefabs/WarningUI/";
		
		/// <summary>
		/// These three values carry no folder and no slash, unlike the paths after them. LOCALE is
		/// the folder name of DIR_RESOURCES_LOCALE without its trailing slash, so the two cannot be
		/// swapped when a path is concatenated: LOCALE + "ja" would give "Localeja".
		/// </summary>
		public const string LOCALBUNDLEVER = "localBundleVer";
		public const string LOCALE = "Locale";
		public const string LOCALGAMECFG = "localGameCfg";
		/// <summary>
		/// From here on each value is a full Resources.Load path: folder, then file name, with no
		/// extension and no trailing slash. Each therefore equals a DIR_RESOURCES_ constant plus
		/// the file name; CORPSAREAHUD is DIR_RESOURCES_PREFABS + "CorpsAreaHud". The constant name
		/// is the file name upper-cased, with the folder and any hyphen dropped. Two files of the
		/// same name in different folders would need distinct constant names, because the class
		/// cannot declare one name twice.
		/// </summary>
		public const string CORPSAREAHUD = "Prefabs/CorpsAreaHud";
		public const string LEVELPREVIEW = "Prefabs/LevelPreview";
		public const string SELECTSIGN = "Prefabs/SelectSign";
		public const string SHOWMERCENARY = "Prefabs/ShowMercenary";
		public const string UIANIMATIONMANAGER = "Prefabs/Animation/UIAnimationManager";
		public const string CHARACTERBAR = "Prefabs/Battle/CharacterBar";
		public const string DRAGONFIRSTSHOW = "Prefabs/Battle/DragonFirstShow";
		public const string DROPPREFAB = "Prefabs/Battle/DropPrefab";
		/// <summary>
		/// Some files, such as healing and kuangshengji, are named in lower case; the value keeps
		/// that spelling while the constant name is upper-cased like the rest.
		/// </summary>
		public const string BLOODEFFECT = "Prefabs/Effect/BloodEffect";
		public const string HEALING = "Prefabs/Effect/healing";
		public const string KUANGSHENGJI = "Prefabs/Effect/kuangshengji";
		public const string FALLOFFLIGHTBEAM = "Prefabs/Effect/raw/Materials/Lights/falloffLightbeam";
		public const string FALLOFFLIGHTBEAMADD = "Prefabs/Effect/raw/Materials/Lights/falloffLightbeamAdd";
		public const string EFF_HIT = "Prefabs/Effect/raw/mesh/eff_hit";
		public const string CURBATTLERECORDUI = "Prefabs/UI/CurBattleRecordUI";
		public const string MSGTIP = "Prefabs/UI/MsgTip";
		public const string NUMERIALINFO = "Prefabs/UI/NumerialInfo";
		public const string NUMERIALINFOSUDDENDEATH = "Prefabs/UI/NumerialInfoSuddenDeath";
		public const string REALTIMEPVPCHAT = "Prefabs/UI/RealtimePvpChat";
		public const string REALTIMEPVPCOUNTDOWNNUMERIALINFO = "Prefabs/UI/RealtimePvpCountDownNumerialInfo";
		public const string RUNEITEM = "Prefabs/UI/RuneItem";
		public const string ARENABATTLETIP = "Prefabs/UI/Battle/ArenaBattleTip";
		public const string BATTLERESULTPRESENTATION = "Prefabs/UI/Battle/BattleResultPresentation";
		public const string UIZHANCHANGJIANGLIBUFF = "Prefabs/UI/BattleZone/ui-zhanchangjianglibuff";
		public const string UIZHANCHANGJIANGLIXIANGZI = "Prefabs/UI/BattleZone/ui-zhanchangjianglixiangzi";
		public const string BUBBLE = "Prefabs/UI/Camp/Bubble";
		public const string UIBUILDINGFUNCTION = "Prefabs/UI/Camp/UIBuildingFunction";
		public const string UIBUILDINGPROMPT = "Prefabs/UI/Camp/UIBuildingPrompt";
		/// <summary>
		/// The CG-1 to CG-3 files keep their hyphen in the path and lose it in the constant name,
		/// as with the hyphenated scene name above.
		/// </summary>
		public const string CG1 = "Prefabs/UI/CG/CG-1";
		public const string CG2 = "Prefabs/UI/CG/CG-2";
		public const string CG3 = "Prefabs/UI/CG/CG-3";
		public const string BATTLEMENU = "Prefabs/UI/Map/BattleMenu";
		public const string LEVELPOINTBOSSTOWERHUD = "Prefabs/UI/Map/LevelPointBossTowerHUD";
		public const string LEVELPOINTHUD = "Prefabs/UI/Map/LevelPointHUD";
		public const string LEVELPOINTINVASIONHUD = "Prefabs/UI/Map/LevelPointInvasionHUD";
		public const string LEVELPOINTREPEATHUD = "Prefabs/UI/Map/LevelPointRepeatHUD";
		public const string LEVELPOINTRESHUD = "Prefabs/UI/Map/LevelPointResHUD";
		public const string LEVELPOINTSIGN = "Prefabs/UI/Map/LevelPointSign";
		public const string LEVELPOINTTACTICHUD = "Prefabs/UI/Map/LevelPointTacticHUD";
		public const string MAPDOODADUI = "Prefabs/UI/Map/MapDoodadUI";
		public const string STARITEMBRANCH = "Prefabs/UI/Map/StarItemBranch";
		public const string STARITEMCOMMON = "Prefabs/UI/Map/StarItemCommon";
		public const string STARITEMONCE = "Prefabs/UI/Map/StarItemOnce";
		public const string FEMALERABBIPREFAB = "Prefabs/UI/Map/MapDoodad/FemaleRabbiPrefab";
		public const string FIGHTERPREFAB = "Prefabs/UI/Map/MapDoodad/FighterPrefab";
		public const string MAPDOODAD = "Prefabs/UI/Map/MapDoodad/MapDoodad";
		public const string OLDRABBIPREFAB = "Prefabs/UI/Map/MapDoodad/OldRabbiPrefab";
		/// <summary>
		/// Files directly in UIPrefabs start here, each equal to DIR_RESOURCES_UIPREFABS plus the
		/// file name; entries in its subfolders begin at DRAMAUI.
		/// </summary>
		public const string ACTIVITYDETAILUI = "UIPrefabs/ActivityDetailUI";
		public const string ARENABATTLERESULTUI = "UIPrefabs/ArenaBattleResultUI";
		public const string ARENADROPRESULTUI = "UIPrefabs/ArenaDropResultUI ";
		public const string ARENAJOINUI = "UIPrefabs/ArenaJoinUI";
		public const string BATTLEFIELDBATTLEUI = "UIPrefabs/BattlefieldBattleUI";
		public const string BATTLEFIELDLEVELINFOUI = "UIPrefabs/BattleFieldLevelInfoUI";
		public const string BATTLEFIELDRESULTUI = "UIPrefabs/BattleFieldResultUI";
		public const string BATTLEINFOUI = "UIPrefabs/BattleInfoUI";
		public const string BATTLEREPLAYRESULTUI = "UIPrefabs/BattleReplayResultUI";
		public const string BATTLERESULTUI = "UIPrefabs/BattleResultUI";
		public const string BATTLEZONERESETUI = "UIPrefabs/BattleZoneResetUI";
		public const string BINDSWITCHACCOUNT = "UIPrefabs/BindSwitchAccount";
		public const string BLACKBG = "UIPrefabs/BlackBG";
		public const string BOSSTOWERUI = "UIPrefabs/BossTowerUI";
		public const string COMMONSHOP = "UIPrefabs/CommonShop";
		public const string CORPSBATTLELEVELINFO = "UIPrefabs/CorpsBattleLevelInfo";
		public const string CORPSBATTLERESULTUI = "UIPrefabs/CorpsBattleResultUI";
		public const string CORPSMANANGEUI = "UIPrefabs/CorpsManangeUI";
		public const string CORPSNAVIGATIONUI = "UIPrefabs/CorpsNavigationUI";
		public const string CREATECORPSUI = "UIPrefabs/CreateCorpsUI";
		public const string EDITCORPSUI = "UIPrefabs/EditCorpsUI";
		public const string GAINBUFFUI = "UIPrefabs/GainBuffUI";
		public const string GAINREWARDUI = "UIPrefabs/GainRewardUI";
		public const string ICONSETTING = "UIPrefabs/IconSetting";
		public const string ITEMPKGUI = "UIPrefabs/ItemPkgUI";
		public const string LEVELINFOUI = "UIPrefabs/LevelInfoUI";
		public const string MAILBOX = "UIPrefabs/MailBox";
		public const string MAILREADUI = "UIPrefabs/MailReadUI";
		public const string PATROL = "UIPrefabs/Patrol";
		public const string PLAYERSETTINGUI = "UIPrefabs/PlayerSettingUI";
		public const string PVELEVELCHOOSINGUI = "UIPrefabs/PveLevelChoosingUI";
		public const string PVEPERIODUI = "UIPrefabs/PVEPeriodUI";
		public const string PVEPROPHESYUI = "UIPrefabs/PveProphesyUI";
		public const string PVPPLAYUI = "UIPrefabs/PVPPlayUI";
		public const string QUESTUI = "UIPrefabs/QuestUI";
		public const string RANDOMSHOP = "UIPrefabs/RandomShop";
		public const string RESETMENTIONUI = "UIPrefabs/ResetMentionUI";
		public const string RESINFOUI = "UIPrefabs/ResInfoUI";
		public const string ROLEACCOUNTUI = "UIPrefabs/RoleAccountUI";
		public const string SEARCHCORPSUI = "UIPrefabs/SearchCorpsUI";
		public const string SETNAMEUI = "UIPrefabs/SetNameUI";
		public const string SIGNINUI = "UIPrefabs/SignInUI";
		public const string SUPPORTDIALOG = "UIPrefabs/SupportDialog";
		public const string UIALCHEMY = "UIPrefabs/UIAlchemy";
		public const string UIBUILDINGBUILD = "UIPrefabs/UIBuildingBuild";
		public const string UIBUILDINGFIRSTBUILD = "UIPrefabs/UIBuildingFirstBuild";
		public const string UIINVASIONBATTLERESULT = "UIPrefabs/UIInvasionBattleResult";
		public const string UIINVASIONDEFENCE = "UIPrefabs/UIInvasionDefence";
		public const string UIINVASIONENEMYINFO = "UIPrefabs/UIInvasionEnemyInfo";
		public const string UIMERCENARYTACTIC = "UIPrefabs/UIMercenaryTactic";
		public const string UIREALTIMEPVPBATTLEHISTORY = "UIPrefabs/UIRealtimePvpBattleHistory";
		public const string UIREALTIMEPVPBATTLERESULT = "UIPrefabs/UIRealtimePvpBattleResult";
		public const string UIREALTIMEPVPKILLREWARD = "UIPrefabs/UIRealtimePvpKillReward";
		public const string UIREALTIMEPVPLASTSEASONRANK = "UIPrefabs/UIRealtimePvpLastSeasonRank";
		public const string UIREALTIMEPVPRANK = "UIPrefabs/UIRealtimePvpRank";
		public const string UIREALTIMEPVPRULE = "UIPrefabs/UIRealtimePvpRule";
		public const string UIREALTIMEPVPSEASONREWARD = "UIPrefabs/UIRealtimePvpSeasonReward";
		public const string UIRESLEVELSOCCUPIED = "UIPrefabs/UIResLevelsOccupied";
		public const string UIRESOURCEHALL = "UIPrefabs/UIResourceHall";
		public const string UIRESOURCEHALLINFO = "UIPrefabs/UIResourceHallInfo";
		public const string WORKTIMERUI = "UIPrefabs/WorkTimerUI";
		/// <summary>
		/// The file sits in a folder of the same name, so the path repeats DramaUI. GUIDEUI and
		/// LOADINGUI follow the same layout, and MAPDOODAD does the same under Prefabs/UI/Map.
		/// </summary>
		public const string DRAMAUI = "UIPrefabs/DramaUI/DramaUI";
		public const string ALCHEMYFORMULADECOMPOSE = "UIPrefabs/FrontUI/AlchemyFormulaDecompose";
		public const string ALCHEMYFORMULADETAIL = "UIPrefabs/FrontUI/AlchemyFormulaDetail";
		public const string ALCHEMYFORMULAEXCEED = "UIPrefabs/FrontUI/AlchemyFormulaExceed";
		public const string ALCHEMYFORMULAINVESTIGATEFAILURERESULT = "UIPrefabs/FrontUI/AlchemyFormulaInvestigateFailureResult";
		public const string ALCHEMYFORMULAINVESTIGATERESULT = "UIPrefabs/FrontUI/AlchemyFormulaInvestigateResult";
		public const string ALCHEMYSPELLINVESTIGATE = "UIPrefabs/FrontUI/AlchemySpellInvestigate";
		public const string ALCHEMYTMPFORMULADECOMPOSE = "UIPrefabs/FrontUI/AlchemyTmpFormulaDecompose";
		public const string ALCHEMYUPGRADEMENTION = "UIPrefabs/FrontUI/AlchemyUpgradeMention";
		public const string BUBBLELABLE = "UIPrefabs/FrontUI/BubbleLable";
		public const string DATALOADING = "UIPrefabs/FrontUI/DataLoading";
		public const string FUNCPROMPTUI = "UIPrefabs/FrontUI/FuncPromptUI";
		public const string GAMEPOSTUI = "UIPrefabs/FrontUI/GamePostUI";
		public const string MERCENARYBUBBLE = "UIPrefabs/FrontUI/MercenaryBubble";
		public const string MERCENARYIMPROVESKETCH = "UIPrefabs/FrontUI/MercenaryImproveSketch";
		public const string MERINFOBOX = "UIPrefabs/FrontUI/MerInfoBox";
		public const string NPCINTERACTIONDIALOG = "UIPrefabs/FrontUI/NpcInteractionDialog";
		public const string PROMOTIONDETAILUI = "UIPrefabs/FrontUI/PromotionDetailUI";
		public const string RECHARGESHOPUI = "UIPrefabs/FrontUI/RechargeShopUI";
		public const string ROLEUPUI = "UIPrefabs/FrontUI/RoleUPUI";
		public const string SHOWAWARDAPPEARENCE = "UIPrefabs/FrontUI/ShowAwardAppearence";
		public const string UIALCHEMYSPELLINVESTIGATERESULT = "UIPrefabs/FrontUI/UIAlchemySpellInvestigateResult";
		public const string UIEXPITEMUSE = "UIPrefabs/FrontUI/UIExpItemUse";
		public const string UIFORMULAINVESTIGATE = "UIPrefabs/FrontUI/UIFormulaInvestigate";
		public const string UIITEMDETAILBOX = "UIPrefabs/FrontUI/UIItemDetailBox";
		public const string UIITEMMSGBOX = "UIPrefabs/FrontUI/UIItemMsgBox";
		public const string UIMEDALMSGBOX = "UIPrefabs/FrontUI/UIMedalMsgBox";
		public const string UIREALTIMEPVPCHANGETURN = "UIPrefabs/FrontUI/UIRealtimePvpChangeTurn";
		public const string UIREALTIMEPVPCHOOSESUBSTITUTION = "UIPrefabs/FrontUI/UIRealtimePvpChooseSubstitution";
		public const string UIREALTIMEPVPMATCHING = "UIPrefabs/FrontUI/UIRealtimePvpMatching";
		public const string UIRUNEMSGBOX = "UIPrefabs/FrontUI/UIRuneMsgBox";
		public const string UISALEUSEMSGBOX = "UIPrefabs/FrontUI/UISaleUseMsgBox";
		public const string UPGRADEPERFORMANCE = "UIPrefabs/FrontUI/UpgradePerformance";
		public const string VIPPRIVILEGEDISPLAY = "UIPrefabs/FrontUI/VipPrivilegeDisplay";
		/// <summary>
		/// Subfolder files build the same way from their subfolder constant:
		/// DIR_RESOURCES_UIPREFABS_FULLSCREENUI + "LoginUI" gives the value of LOGINUI.
		/// </summary>
		public const string ARENANORMALUI = "UIPrefabs/FullScreenUI/ArenaNormalUI";
		public const string BATTLEFIELDMAPUI = "UIPrefabs/FullScreenUI/BattleFieldMapUI";
		public const string BATTLEUI = "UIPrefabs/FullScreenUI/BattleUI";
		public const string CORPSMAPUI = "UIPrefabs/FullScreenUI/CorpsMapUI";
		public const string LOGINUI = "UIPrefabs/FullScreenUI/LoginUI";
		public const string MAPUI = "UIPrefabs/FullScreenUI/MapUI";
		public const string TRAVELLERBAR = "UIPrefabs/FullScreenUI/TravellerBar";
		public const string UICAMPPORTAL = "UIPrefabs/FullScreenUI/UICampPortal";
		public const string UIMERCENARYINFO = "UIPrefabs/FullScreenUI/UIMercenaryInfo";
		public const string UIMERCENARYPORTAL = "UIPrefabs/FullScreenUI/UIMercenaryPortal";
		public const string UIREALTIMEPVPPORTALNEW = "UIPrefabs/FullScreenUI/UIRealtimePvpPortalNew";
		public const string GUIDEUI = "UIPrefabs/GuideUI/GuideUI";
		public const string LOADINGUI = "UIPrefabs/LoadingUI/LoadingUI";
		public const string BATTLEZONEREWARDINFOUI = "UIPrefabs/TipUI/BattleZoneRewardInfoUI";
		public const string CORPSBATTLETIP = "UIPrefabs/TipUI/CorpsBattleTip";
		public const string SPELLINFOTIP = "UIPrefabs/TipUI/SpellInfoTip";
		public const string UIPVPSEASONREWARDTIP = "UIPrefabs/TipUI/UIPvpSeasonRewardTip";
		public const string UITEXTTIP = "UIPrefabs/TipUI/UITextTip";
		public const string UITIPITEM = "UIPrefabs/TipUI/UITipItem";
		public const string BOUGHTMENTIONUI = "UIPrefabs/WarningUI/BoughtMentionUI";
		public const string BUBBLEWIDGET = "UIPrefabs/WarningUI/BubbleWidget";
		public const string LOCKSCREENREQUEST = "UIPrefabs/WarningUI/LockScreenRequest";
		public const string NETWAITINGUI = "UIPrefabs/WarningUI/NetWaitingUI";
		public const string UICONFIRMBOX = "UIPrefabs/WarningUI/UIConfirmBox";
		/// <summary>
		/// Locale files are named by culture code, and the constant drops the hyphen, so
		/// DIR_RESOURCES_LOCALE + "de-de" gives DEDE's value. Three of the codes, ja, ko and ru,
		/// have no region part, and zh-cn appears last, after the style files.
		/// </summary>
		public const string DEDE = "Locale/de-de";
		public const string ENGB = "Locale/en-gb";
		public const string FRFR = "Locale/fr-fr";
		public const string ITIT = "Locale/it-it";
		public const string JA = "Locale/ja";
		public const string KO = "Locale/ko";
		public const string RU = "Locale/ru";
		/// <summary>
		/// Each of the eight culture files has a matching file named UILabelStyle followed directly
		/// by the culture code with no separator. A path can therefore be built as
		/// DIR_RESOURCES_LOCALE + "UILabelStyle" + code; "ko" gives the value of UILABELSTYLEKO.
		/// UILABELSTYLES has no code after its name.
		/// </summary>
		public const string UILABELSTYLEDEDE = "Locale/UILabelStylede-de";
		public const string UILABELSTYLEENGB = "Locale/UILabelStyleen-gb";
		public const string UILABELSTYLEFRFR = "Locale/UILabelStylefr-fr";
		public const string UILABELSTYLEITIT = "Locale/UILabelStyleit-it";
		public const string UILABELSTYLEJA = "Locale/UILabelStyleja";
		public const string UILABELSTYLEKO = "Locale/UILabelStyleko";
		public const string UILABELSTYLERU = "Locale/UILabelStyleru";
		public const string UILABELSTYLES = "Locale/UILabelStyles";
		public const string UILABELSTYLEZHCN = "Locale/UILabelStylezh-cn";
		public const string ZHCN = "Locale/zh-cn";
}
