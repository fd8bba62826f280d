/*
 * Maps enum keys to audio clips assigned in the inspector and battle scene names to clips, and
 * exposes music and effect mute states read from local config. Awake publishes the instance
 * through the static Instance. Start then uses reflection to collect every public instance field
 * tagged with AudioAttribute into a music or effect dictionary, chosen by the type of the
 * attribute's key. GetMusic and GetEffect read those dictionaries, so they return null for a key
 * until Start has run, or if no field carries that key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class AudioGame : MonoBehaviour
{
	#region 音乐配置

	/// <summary>
	/// A key only yields a clip when some field below carries an AudioAttribute with that key;
	/// otherwise GetMusic always returns null for it.
	/// </summary>
	public enum MusicKey
	{
		主营地,
		旅者酒吧,
		祭坛,
		地图,
		默认战斗场景,
	}

	[AudioAttribute(MusicKey.主营地)]
	public AudioClip musicCamp;

	[AudioAttribute(MusicKey.旅者酒吧)]
	public AudioClip musicTravellerBar;

	[AudioAttribute(MusicKey.祭坛)]
	public AudioClip musicAltar;

	[AudioAttribute(MusicKey.地图)]
	public AudioClip musicMap;
	[AudioAttribute(MusicKey.默认战斗场景)]
    public AudioClip musicDefaultBattleScene;

	[Serializable]
	public class SceneMusicDefine
	{
		public string 场景;
		public AudioClip 音乐;
	}

	[SerializeField]
	private SceneMusicDefine[] battleSceneMusic;

	private IDictionary<MusicKey, AudioClip> _musicDict = new Dictionary<MusicKey, AudioClip>();

	#endregion

	#region 音效配置

	public enum EffectKey
	{
		锐利武器攻击,
		斧剑中型武器攻击,
		锤钝器攻击,
		枪械攻击,
		弓箭攻击,
		伤害法术火焰,
		伤害法术冰霜,
		伤害法术暗影,
		自然治疗,
		圣光治疗,
		Buff通用,
		Buff冰冻,
		Buff眩晕,
		Buff沉默,
		通用UI点击,
		提示框交互成功,
		提示框交互失败,
		金币,
		钻石,
		体力,
        符文合成, 
		下放式铁链元素界面,
		弹出式界面,
		PVE界面滑动开始,
		PVE界面拖动后手指放开自动滑动,
		点击任务,
		点击任务页签,
		点击任务完成,
		领导力升级,
		佣兵升级,
		升级荣誉,
		升级品质,
		战斗胜利,
		战斗失败,
		营地建筑点击,
	}

	[AudioAttribute(EffectKey.锐利武器攻击)]
	public AudioClip effectWeaponSharp;

	[AudioAttribute(EffectKey.斧剑中型武器攻击)]
	public AudioClip effectWeaponAxSward;

	[AudioAttribute(EffectKey.锤钝器攻击)]
	public AudioClip effectWeaponBlunt;

	[AudioAttribute(EffectKey.枪械攻击)]
	public AudioClip effectWeaponGun;

	[AudioAttribute(EffectKey.弓箭攻击)]
	public AudioClip effectWeaponBow;

	[AudioAttribute(EffectKey.伤害法术火焰)]
	public AudioClip effectMagicFire;

	[AudioAttribute(EffectKey.伤害法术冰霜)]
	public AudioClip effectMagicFrost;

	[AudioAttribute(EffectKey.伤害法术暗影)]
	public AudioClip effectMagicShadow;

	[AudioAttribute(EffectKey.自然治疗)]
	public AudioClip effectHealingNatural;

	[AudioAttribute(EffectKey.圣光治疗)]
	public AudioClip effectHealingHolyLight;

	[AudioAttribute(EffectKey.Buff通用)]
	public AudioClip effectBuffCommon;

	[AudioAttribute(EffectKey.Buff冰冻)]
	public AudioClip effectBuffFrozen;

	[AudioAttribute(EffectKey.Buff眩晕)]
	public AudioClip effectBuffStunned;

	[AudioAttribute(EffectKey.Buff沉默)]
	public AudioClip effectBuffSilent;

	[AudioAttribute(EffectKey.通用UI点击)]
	public AudioClip effectCommonClick;

	[AudioAttribute(EffectKey.提示框交互成功)]
	public AudioClip effectCommonSucceeded;

	[AudioAttribute(EffectKey.提示框交互失败)]
	public AudioClip effectCommonFailed;

	[AudioAttribute(EffectKey.金币)]
	public AudioClip effectGold;

	[AudioAttribute(EffectKey.钻石)]
	public AudioClip effectCrystal;

	[AudioAttribute(EffectKey.体力)]
	public AudioClip effectActionPoint;

	[AudioAttribute(EffectKey.符文合成)]
	public AudioClip effectRuneCrafting;

	[AudioAttribute(EffectKey.下放式铁链元素界面)]
	public AudioClip effectIronChain;

	[AudioAttribute(EffectKey.弹出式界面)]
	public AudioClip effectPopupUI;

	[AudioAttribute(EffectKey.PVE界面滑动开始)]
    public AudioClip effectPVEDragStart;

    [AudioAttribute(EffectKey.PVE界面拖动后手指放开自动滑动)]
    public AudioClip effectPVEDragFinished;

    [AudioAttribute(EffectKey.点击任务)]
    public AudioClip effectClickQuest;

    [AudioAttribute(EffectKey.点击任务页签)]
    public AudioClip effectClickQuestTab;

    [AudioAttribute(EffectKey.点击任务完成)]
    public AudioClip effectClickQuestFinished;

    [AudioAttribute(EffectKey.领导力升级)]
    public AudioClip effectUpgradeLeadership;

    [AudioAttribute(EffectKey.佣兵升级)]
    public AudioClip effectUpgradeMercenaryLevel;

    [AudioAttribute(EffectKey.升级荣誉)]
    public AudioClip effectUpgradeMercenaryHonor;

    [AudioAttribute(EffectKey.升级品质)]
    public AudioClip effectUpgradeMercenaryQuality;
    [AudioAttribute(EffectKey.战斗胜利)]
    public AudioClip effectBattleVictory;

    [AudioAttribute(EffectKey.战斗失败)]
    public AudioClip effectBattleFailure;

    [AudioAttribute(EffectKey.营地建筑点击)]
    public AudioClip effectBuildingClick;

	private IDictionary<EffectKey, AudioClip> _effectDict = new Dictionary<EffectKey, AudioClip>();
	#endregion

	public static AudioGame Instance;

	void Start()
	{
		// Only public instance fields are scanned, so a tagged private or static field is ignored.
		var fields = typeof(AudioGame).GetFields(BindingFlags.Instance | BindingFlags.Public).Where(field => Attribute.IsDefined(field, typeof(AudioAttribute)));

		foreach (var field in fields)
		{
			// Takes the first AudioAttribute on the field. If two fields carry the same key, the
			// one enumerated later overwrites the earlier one, and GetFields does not promise any
			// order.
			var attr = (Attribute.GetCustomAttributes(field, typeof (AudioAttribute))[0]) as AudioAttribute;
			// A key of any other type is skipped, so that field lands in neither dictionary.
			if (attr.key is MusicKey)
			{
				this._musicDict[(MusicKey)attr.key] = field.GetValue(this) as AudioClip;
			}
			else if (attr.key is EffectKey)
			{
				this._effectDict[(EffectKey)attr.key] = field.GetValue(this) as AudioClip;
			}
		}
	}

	void Awake()
	{
		Instance = this;
	}

	void OnDestroy()
	{
		Instance = null;
	}

	public AudioClip GetMusic(MusicKey key)
	{
		AudioClip clip;
		// TryGetValue leaves clip null when the key is absent, so callers must test the result.
		this._musicDict.TryGetValue(key, out clip);
		return clip;
	}

	public AudioClip GetEffect(EffectKey key)
	{
		AudioClip clip;
		this._effectDict.TryGetValue(key, out clip);

		return clip;
	}

	public AudioClip GetBattleSceneMusic(string sceneName)
	{
		// Linear scan in array order: the first entry whose scene name matches wins, and null
		// means no entry matched.
		foreach (var musicDefine in battleSceneMusic)
		{
			if (musicDefine.场景 == sceneName) return musicDefine.音乐;
		}
		return null;
	}


	public static bool musicMute
	{
		get
		{
			// Example: a stored "0.5" or "0" parses below 1 and counts as muted, while "1.0", the
			// value given as the default argument, does not. The string must parse as a float, or
			// Single.Parse throws.
			var v = Single.Parse(LocalConfig.GetStringForRole("Music", "1.0"));
			return v < 1f;
		}
	}

	public static bool effectMute
	{
		get
		{
			// Same rule as musicMute, read from the Effect entry.
			var v = Single.Parse(LocalConfig.GetStringForRole("Effect", "1.0"));
			return v < 1f;
		}
	}
}
