/*
 * Holds one mercenary's state: a 17-slot attribute array, a skill list, a rune list, and either
 * assist config or base config plus optional server sync data. It is built from a base id (table
 * values at level 1), from an assist id (assist table values) or from a server sync record. It is
 * later patched by UpdateAttr batches, rune equips and skill upgrades. Every attribute write goes
 * through SetAttr, which mirrors the value into the sync record and reacts to honor and level
 * changes by rebuilding runes, opening skills and raising the level-up event. Pack and Unpack
 * flatten and rebuild this state, resolving the configs again by id.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;

using Assets.GameLogic.Data;

/// <summary>
/// Instances sort by CompareTo from strongest to weakest. DataChangedEvent reports attribute and
/// rune changes, and SkillChangeEvent reports skill upgrades.
/// </summary>
public class MercenaryData : IPackable<MercenaryData, CProto.Pack_MercenaryData>,IComparable<MercenaryData>
{
	/// <summary>
	/// Raised with (BaseId, previous level) when an UpdateAttr batch raises Level; SetAttr holds
	/// the exact conditions.
	/// </summary>
	public System.Action<int, int> onLevelUpEvent;
	
	public System.Action DataChangedEvent;
	
	public System.Action SkillChangeEvent;

	/// <summary>
	/// When set, the mercenary is an assist: the display properties read from it, and SetAttr stops
	/// right after storing a value.
	/// </summary>
	private MercenaryAssistData _assistData;
	
	private MercenaryBaseData _baseData;
	
	/// <summary>
	/// Server-side record. For non-assists, SetAttr writes each attribute change into its
	/// m_awRoleAttr so it stays in step with m_Attrs.
	/// </summary>
	private CProto.MercenarySyncData _syncData;
	
	private List<SimpleSkillData> _skillList = new List<SimpleSkillData>();
	
	private List<EquippingRune> _runeList = new List<EquippingRune>();
	
	/// <summary>
	/// Indexed by GetAttribute.AttrType values; GetAttr returns 0 for any index outside 0 to 16.
	/// </summary>
	private int[] m_Attrs = new int[17];
	
    public MercenaryData()
    {
        
    }
    public MercenaryData(int baseID, bool isAssist = false)
	{
        if(isAssist)
        {
            InitAssistData(baseID);
        }
        else
        {
            InitData(baseID);
        }
	}
	
	public MercenaryData(CProto.MercenarySyncData data)
	{
		InitData(data);
	}

    //Serializable(no need for "MercenaryBaseData _baseData", can get it from base id)
    #region Serializable
    void IPackable<MercenaryData, CProto.Pack_MercenaryData>.Pack(CProto.Pack_MercenaryData pack)
    {
        // Each list is packed element by element into newly created protocol objects, and its
        // count is stored beside it in the matching _arraylen field.
        pack.m_rgSkillList_arraylen = (short)_skillList.Count;
        pack.m_rgSkillList = new CProto.Pack_SimpleSkillData[_skillList.Count];
        for (var i=0; i<_skillList.Count; i++)
        {
            var pack_skill = new CProto.Pack_SimpleSkillData();
            _skillList[i].Pack(pack_skill);
            pack.m_rgSkillList[i] = pack_skill;
        }
        pack.m_rgRuneList_arraylen = (short)_runeList.Count;
        pack.m_rgRuneList = new CProto.Pack_EquippingRune[_runeList.Count];
        for (var i=0; i<_runeList.Count; i++)
        {
            var pack_rune = new CProto.Pack_EquippingRune();
            _runeList[i].Pack(pack_rune);
            pack.m_rgRuneList[i] = pack_rune;
        }
        // Attributes go into a new array, so later SetAttr calls do not alter the packed record.
        pack.m_rgAttrs_arraylen = (short)m_Attrs.Length;
        pack.m_rgAttrs = new int[m_Attrs.Length];
        Array.Copy(m_Attrs, pack.m_rgAttrs, m_Attrs.Length);

        // A missing config is written as id 0. Unpack looks both ids up again instead of storing
        // the configs themselves.
        pack.m_nAssistId = _assistData != null ? _assistData.ID : 0;
        pack.m_nBaseId = _baseData != null ? _baseData.ID : 0;
        // Sync data is stored as an array of zero or one element. A present record is filled into
        // a new instance through its Encode/Decode pair, so the pack holds its own object.
        pack.m_rgSyncData_arraylen = (short)(_syncData != null ? 1 : 0);
        pack.m_rgSyncData = new CProto.MercenarySyncData[pack.m_rgSyncData_arraylen];
        if (pack.m_rgSyncData_arraylen > 0)
        {
            var sync_data = new CProto.MercenarySyncData();
            CProtoDataCopier.Copy(_syncData.Encode, sync_data.Decode, 1000);
            pack.m_rgSyncData[0] = sync_data;
        }
    }
    void IPackable<MercenaryData, CProto.Pack_MercenaryData>.Unpack(CProto.Pack_MercenaryData pack)
    {
        // Existing lists are cleared and refilled, so references already taken from SkillList or
        // RuneList see the unpacked contents.
        if(_skillList == null)
            _skillList = new List<SimpleSkillData>();
        else
            _skillList.Clear();
        for (var i = 0; i < pack.m_rgSkillList.Length; i++)
        {
            var skill = new SimpleSkillData();
            skill.Unpack(pack.m_rgSkillList[i]);
            _skillList.Add(skill);
        }
        if (_runeList == null)
            _runeList = new List<EquippingRune>();
        else
            _runeList.Clear();
        for (var i = 0; i < pack.m_rgRuneList.Length; i++)
        {
            var rune = new EquippingRune();
            rune.Unpack(pack.m_rgRuneList[i]);
            _runeList.Add(rune);
        }
        // The attribute array takes the packed length and is reallocated only when that length
        // differs.
        if (m_Attrs == null || m_Attrs.Length != pack.m_rgAttrs.Length)
            m_Attrs = new int[pack.m_rgAttrs.Length];
        Array.Copy(pack.m_rgAttrs, m_Attrs, m_Attrs.Length);

        // Both configs are resolved by id through MercenarySystem, and isAssist then depends on
        // whether the assist lookup returned data.
        _assistData = GameLayer.MercenarySystem.GetAssistDataById(pack.m_nAssistId);
        _baseData = GameLayer.MercenarySystem.GetBaseData(pack.m_nBaseId);
        // Cleared first, so a pack without sync data leaves none behind from the earlier state.
        _syncData = null;
        if (pack.m_rgSyncData.Length > 0)
        {
            _syncData = new CProto.MercenarySyncData();
            CProtoDataCopier.Copy(pack.m_rgSyncData[0].Encode, _syncData.Decode, 1000);
        }
    }
    #endregion
    #region Attribute property

    /// <summary>
    /// Decides where every display property below reads from: the assist config when present,
    /// otherwise BaseData.
    /// </summary>
    public bool isAssist
    {
        get { return _assistData != null; }
    }

    public string name
    {
        get {
            if (isAssist)
                return _assistData.name;
            else
                return BaseData.name;
                        
        }
    }
    
    public string honorIcon
    {
        get {
            // Non-assists use the Honor attribute, so the icon follows honor upgrades; assists use
            // their configured honor.
            var honor = isAssist ? _assistData.honor : Honor;
            return Assets.Core.Helper.DRAVEVANHelper.GetHonorIconName(honor);
                        
        }
    }
    
    public string headIcon
    {
        get { 
            if (isAssist)
                return _assistData.headIcon;
            else
                return BaseData.headIcon;
                        
        }
    }
    
    public int weapon
    {
        get { 
            if (isAssist)
                return _assistData.weapon;
            else
                return BaseData.weapon;
                        
        }
    }

    public string dieSound
    {
        get
        {
            if (isAssist)
                return _assistData.dieSound;
            else
                return BaseData.dieSound;

        }
    }

    public string reliveSound
    {
        get
        {
            if (isAssist)
                return _assistData.reliveSound;
            else
                return BaseData.reliveSound;

        }
    }

    public string hitSound
    {
        get
        {
            if (isAssist)
                return _assistData.hitSound;
            else
                return BaseData.hitSound;

        }
    }
    
    public int BaseId
    {
        get
        {
            return GetAttr((int)GetAttribute.AttrType.BaseId);
        }
    }
		
    //职业
    public int Job
    {
        get
        {
            return GetAttr((int)GetAttribute.AttrType.Job);
        }
    }

    //种族
    public int Race
    {
        get
        {
            return GetAttr((int)GetAttribute.AttrType.Race);
        }
    }

    //等级
    public int Level
    {
        get
        {
            return GetAttr((int)GetAttribute.AttrType.Level);
        }
    }
    //经验
    public int Exp
    {
        get
        {
            // Unlike the other attribute properties, this slot index comes from
            // CProto.DataType.Experience.
            return GetAttr((int)CProto.DataType.Experience);
        }
    }
		
    //荣誉
    public int Honor
    {
        get
        {
            return GetAttr((int)GetAttribute.AttrType.Honor);
        }
    }

    //品质
    public int Quality
    {
        get
        {
            return GetAttr((int)GetAttribute.AttrType.Quality);
        }
    }

    //生命
    public int HP
    {
        get
        {
            return GetAttr((int)GetAttribute.AttrType.HP);
        }
    }

    //攻击速度
    public int AtkSPD
    {
        get
        {
            return GetAttr((int)GetAttribute.AttrType.AtkSPD);
        }
    }

    //物理攻击
    public int PhyAtk
    {
        get
        {
            return GetAttr((int)GetAttribute.AttrType.PhyAtk);
        }
    }
    //魔法攻击
    public int MagicAtk
    {
        get
        {
            return GetAttr((int)GetAttribute.AttrType.MagicAtk);
        }
    }

    //物防
    public int PhyDef
    {
        get
        {
            return GetAttr((int)GetAttribute.AttrType.PhyDef);
        }
    }

    //魔防
    public int MagicDef
    {
        get
        {
            return GetAttr((int)GetAttribute.AttrType.MagicDef);
        }
    }

    //治疗
    public int Cure
    {
        get
        {
            return GetAttr((int)GetAttribute.AttrType.Cure);
        }
    }

    //躲避
    public int Dodge
    {
        get
        {
            return GetAttr((int)GetAttribute.AttrType.Dodge);
        }
    }

    //暴击
    public int CriHit
    {
        get
        {
            return GetAttr((int)GetAttribute.AttrType.CriHit);
        }
    }
    
    //暴击伤害
    public int CriDmg
    {
        get
        {
            return GetAttr((int)GetAttribute.AttrType.CriDmg);
        }
    }

    #endregion
    #region Skill 
    public List<SimpleSkillData> SkillList
    {
        get
        {
			return _skillList;
        }
    }

    /// <summary>
    /// Builds a fresh protocol list on every read, copying id, rage and level from each
    /// SimpleSkillData.
    /// </summary>
    private List<CProto.SkillData> _skillDataList
    {
        get
        {
            var datalist = new List<CProto.SkillData>();
            foreach (var skill in SkillList)
            {
                var data = new CProto.SkillData
                {
                    m_nId=skill.id,
                    m_nRage=skill.rage,
                    m_nLevel=skill.level,
                };
                datalist.Add(data);
            }
            return datalist;
        }
    }
    #endregion
    #region Runes

    public List<EquippingRune> RuneList
    {
        get { return _runeList; }
    }

    /// <summary>
    /// True only when every rune is equipped; an empty rune list counts as filled.
    /// </summary>
    public bool RunesFilled
    {
        get
        {
            var result = true;
            foreach (var r in _runeList)
            {
                if (!r.equiped)
                {
                    result = false;
                    break;
                }
            }
            return result;
        }
    }

    #endregion
    #region Appearances

    public string appearance
    {
        get
        {
            if (isAssist)
                return AssistData.appearance;
            else
                return BaseData.appearance;
        }
    }

    #endregion
    #region Data

    //静态配置
    public MercenaryAssistData AssistData
    {
        get { return _assistData; }
    }

    //静态配置
    public MercenaryBaseData BaseData
    {
        get { return _baseData; }
    }
    
    public CProto.MercenarySyncData SyncData
    {
        get { return _syncData; }
    }

    #endregion

    /// <summary>
    /// Set by CheckSoulmate; nothing else here updates it.
    /// </summary>
    public bool HasSoulmate
    {
        get;
        set;
    }

    #region Fakedata or to clould

	/// <summary>
	/// 创建同步数据，该数据当前只用于Boss战
	/// </summary>
	public void CreateSyncDataForBattleVerify()
	{
		// Runs only for an assist that has no sync record yet, so repeated calls keep the first
		// record.
		if (isAssist&&SyncData==null)
		{
			_syncData = new CProto.MercenarySyncData();
			_syncData.m_nBaseID = AssistData.ID;
			// Each attribute is cast from int to uint to fill m_awRoleAttr, and the rune list is
			// set to empty.
			var uVals = new uint[m_Attrs.Length];
			var index = 0;
			foreach (var v in m_Attrs)
			{
				uVals[index++] = (uint)v;
			}
			_syncData.m_awRoleAttr = uVals;
			_syncData.m_awRoleAttr_arraylen = (short)m_Attrs.Length;
			// SetAttr returns early for assists, so later attribute changes are not mirrored into
			// this record.
			_syncData.m_listSkills = _skillDataList.ToArray();
			_syncData.m_listSkills_arraylen = (short)SkillList.Count;
			_syncData.m_listRunes_arraylen = 0;
			_syncData.m_listRunes = new int[0];
		}
	}

	#endregion

	#region Init

    /// <summary>
    /// Adopts the record itself as _syncData before applying attributes, so SetAttr's mirroring
    /// writes back into the same record.
    /// </summary>
    public void InitData(CProto.MercenarySyncData data)
	{
		_syncData = data;
		//deal with data
        for (short i = 0; i < data.m_awRoleAttr_arraylen; i++)
		{
			SetAttr(i, (int)data.m_awRoleAttr[i], false);
		}
		
		_skillList.Clear ();
        for (short i = 0; i < data.m_listSkills_arraylen; i++)
		{
            // Skill slots with an id of 0 or less are skipped, and rage is not read from the
            // record.
            if (data.m_listSkills[i].m_nId > 0)
            {
                SimpleSkillData skillData = new SimpleSkillData();
                skillData.id = data.m_listSkills[i].m_nId;
                skillData.level = data.m_listSkills[i].m_nLevel;
                _skillList.Add(skillData);
            }
		}
		
        // Each listed rune id marks the matching rune entry as equipped; ids with no entry change
        // nothing.
        foreach(int i in data.m_listRunes)
        {
			EquipRune(i, false);
		}
		
		_baseData = GameLayer.MercenarySystem.GetBaseData(this.BaseId);
		
		Debug.Log(ToString());
		// A single event fires after the whole record is applied, since every attribute write
		// above passes fireEvent false.
		FireDataChangedEvent();
	}
	
	/// <summary>
	/// Copies the assist table values directly; an unknown id leaves the mercenary non-assist with
	/// all attributes at 0. _assistData is set before the writes, so SetAttr returns early: no
	/// event, no runes, no skill opening. That is why the skills are created at level 1 here.
	/// </summary>
	public void InitAssistData(int baseId)
    {
        _assistData = GameLayer.MercenarySystem.GetAssistDataById(baseId);
        if (_assistData == null)
            return;
        
        SetAttr((int)GetAttribute.AttrType.BaseId, _assistData.ID, true);
        SetAttr((int)GetAttribute.AttrType.Job, _assistData.job, true);
        SetAttr((int)GetAttribute.AttrType.Race, _assistData.race, true);
        SetAttr((int)GetAttribute.AttrType.Level, _assistData.level, true);
        SetAttr((int)GetAttribute.AttrType.Quality, _assistData.quality, true);
        SetAttr((int)GetAttribute.AttrType.Honor, _assistData.honor, true);
 
        SetAttr((int)GetAttribute.AttrType.HP, _assistData.hp, true);
        SetAttr((int)GetAttribute.AttrType.AtkSPD, _assistData.atkspd, true);
        SetAttr((int)GetAttribute.AttrType.PhyAtk, _assistData.pattack, true);
        SetAttr((int)GetAttribute.AttrType.MagicAtk, _assistData.mattack, true);

        SetAttr((int)GetAttribute.AttrType.PhyDef, _assistData.pdefence, true);
        SetAttr((int)GetAttribute.AttrType.MagicDef, _assistData.mdefence, true);
        SetAttr((int)GetAttribute.AttrType.Cure, _assistData.cure, true);
        SetAttr((int)GetAttribute.AttrType.Dodge, _assistData.dodge, true);
        SetAttr((int)GetAttribute.AttrType.CriHit, _assistData.critical, true);
        SetAttr((int)GetAttribute.AttrType.CriDmg, _assistData.cridmg, true);

		_skillList.Clear();
		_skillList.AddRange(_assistData.skill.Where(id => id > 0).Select(id => new SimpleSkillData{id = id, level = 1}));
    }
    
    /// <summary>
    /// Takes the level-1 attribute table row and scales each stat by the quality data for the
    /// configured quality, in steps of 1/10000. For example, hp 1000 with a bonus of 500 gives
    /// (int)(1000 × 1.05) = 1050.
    /// </summary>
    public void InitData(int baseID)
    {
        _baseData = GameLayer.MercenarySystem.GetBaseData(baseID);
        //Init attribute base data
        var attrData = GameLayer.MercenarySystem.GetAttrData(baseID, 1);
        var honorData = GameLayer.MercenarySystem.GetQualityData(baseID,_baseData.quality);
        //deal attrs from data tables

        SetAttr((int)GetAttribute.AttrType.BaseId, baseID,true);
        SetAttr((int)GetAttribute.AttrType.Job, _baseData.job, true);
        SetAttr((int)GetAttribute.AttrType.Race, _baseData.race, true);
        SetAttr((int)GetAttribute.AttrType.Level, 1, true);
        SetAttr((int)GetAttribute.AttrType.Quality, _baseData.quality, true);
        SetAttr((int)GetAttribute.AttrType.Honor, 0, true);

        SetAttr((int)GetAttribute.AttrType.HP, (int)(attrData.hp * (1 + honorData.hp *0.0001f)), true);
        SetAttr((int)GetAttribute.AttrType.AtkSPD, (int)(attrData.atkspd * (1 + honorData.atkspd *0.0001f)), true);
        SetAttr((int)GetAttribute.AttrType.PhyAtk, (int)(attrData.pattack * (1 + honorData.pattack *0.0001f)), true);
        SetAttr((int)GetAttribute.AttrType.MagicAtk, (int)(attrData.mattack * (1 + honorData.mattack *0.0001f)), true);
        
        SetAttr((int)GetAttribute.AttrType.PhyDef, (int)(attrData.pdefence * (1 + honorData.pdefence *0.0001f)), true);
        SetAttr((int)GetAttribute.AttrType.MagicDef, (int)(attrData.mdefence * (1 + honorData.mdefence *0.0001f)), true);        
        SetAttr((int)GetAttribute.AttrType.Cure, (int)(attrData.cure * (1 + honorData.cure *0.0001f)), true);        
        SetAttr((int)GetAttribute.AttrType.Dodge, (int)(attrData.dodge * (1 + honorData.dodge *0.0001f)), true);        
        SetAttr((int)GetAttribute.AttrType.CriHit, (int)(attrData.critical * (1 + honorData.critical *0.0001f)), true);        
        SetAttr((int)GetAttribute.AttrType.CriDmg, (int)(attrData.cridmg * (1 + honorData.cridmg *0.0001f)), true);

		//Skill init
		//init at first
		_skillList.Clear ();
		// Skills are created with no level set. CheckSkillOpen is called here because the Level
		// write above ran before this list was rebuilt.
		_skillList.AddRange(_baseData.skill.Where(id => id > 0).Select(id => new SimpleSkillData{id = id}));
		CheckSkillOpen();
    }
	
	#endregion

	#region Setter & Getter

	public int GetAttr(int nAttr)
	{
		if (nAttr >= 17 || nAttr < 0)
		{
			return 0;
		}
		return m_Attrs[nAttr];
	}
	
	/// <summary>
	/// Stores one attribute and applies its side effects. Honor is read before the write so that a
	/// change can be detected.
	/// </summary>
	private void SetAttr(int nAttr, int uVal, bool fireEvent = true, bool lastAttr = false)
	{
		if (nAttr >=17)
		{
			return;
		}
		var preHonor = Honor;
		m_Attrs[nAttr] = uVal;
        // Assists stop here, with no sync mirroring, rune rebuild, level-up check, skill opening
        // or event.
        if (isAssist)
            return;
        
		//Sync properties to syncdata according to key
		if (_syncData != null)
			_syncData.m_awRoleAttr[nAttr] = (uint)uVal;
		//Dealing with honors and runes
		//按照品阶删除之前符文，根据新品阶插入符文
		//When honor changed
		if (nAttr == (int)GetAttribute.AttrType.Honor)
		{
			// A changed honor clears the runes and refills them for the new honor. An unchanged
			// honor of 0 fills the list only when it is empty, which is how a new mercenary gets
			// its first runes.
			if (preHonor != uVal)
			{
				//Clear then fill
				FillRunes(true);
			} 
			else if (preHonor == 0)
			{
				FillRunes(false);
			}
		}
		
		// Fires at most once per UpdateAttr batch, on its last entry, and never before the first
		// batch because _preRoleLevel starts at 0. For example, previous level 5 and a batch that
		// leaves Level at 6 gives onLevelUpEvent(BaseId, 5).
		if (Level > _preRoleLevel && _preRoleLevel!=0 && lastAttr)
		{
			if (onLevelUpEvent != null)
				onLevelUpEvent(BaseId, _preRoleLevel);
		}
		
		// Writing Level opens any skill whose unlock level has now been reached.
		if (nAttr == (int)GetAttribute.AttrType.Level)
		{
			CheckSkillOpen();
		}
		if (fireEvent)
			FireDataChangedEvent();
	}
    
    /// <summary>
    /// Level snapshot taken at the start of each UpdateAttr batch.
    /// </summary>
    private int _preRoleLevel = 0;

	/// <summary>
	/// Applies a server attribute batch. Each entry is first compared with the current value to
	/// pick an upgrade sound, then written with events suppressed, and one DataChangedEvent fires
	/// at the end.
	/// </summary>
	public void UpdateAttr(CProto.PROPERTY[] attrs)
    {
        if (attrs == null)
            return;
		_preRoleLevel = Level;
        for (int i = 0; i < attrs.Length; i++)
        {
			var idx = attrs[i].m_bPropType;
			var val = (int)attrs[i].m_dwPropValue;
			AudioClip audioEffect = null;
			// These checks run before SetAttr, so they compare against the old value. Type 2 is
			// checked against Level, type 5 against Honor and type 6 against Quality, and a sound
			// plays only when the new value is higher.
			if (idx == 2)
			{
				if (Level < val)
				{
					audioEffect = AudioGame.Instance.effectUpgradeMercenaryLevel;
				}
			} 
			else if (idx == 5)
			{
				if (Honor < val)
				{
					audioEffect = AudioGame.Instance.effectUpgradeMercenaryHonor;
				}
			}
			else if (idx == 6)
			{
				if (Quality < val)
				{
					audioEffect = AudioGame.Instance.effectUpgradeMercenaryQuality;
				}
			}

			if (audioEffect)
			{
				AudioManager.Instance.PlayEffect(audioEffect);
			}
			
            // Only the final entry passes lastAttr true, so the level-up check sees the fully
            // applied batch.
            SetAttr(idx, val, false, i == attrs.Length - 1);
        }
		FireDataChangedEvent();
	}

	
	#endregion

	#region Rune

	/// <summary>
	/// Marks the first rune entry whose data ID matches. An id with no entry changes nothing and
	/// fires no event.
	/// </summary>
	public void EquipRune(int runeID, bool fireEvent = true)
	{
		var changed = false;
		foreach (var runeData in _runeList)
		{
			if (runeData.data.ID == runeID)
			{
				runeData.equiped = true;
				changed = true;
				break;
			}
		}
		if (changed && fireEvent)
			FireDataChangedEvent();
	}

    //符文按兵种静态表解析
    private void FillRunes(bool clear)
    {
		// With clear false, the list is rebuilt only when empty. Rune ids of 0 or less in the
		// honor data are skipped, and each entry is tagged with this mercenary's BaseId.
		if (clear || _runeList.Count == 0)
		{
			//Clear
			_runeList.Clear();
			//Fill from data table
			IItemSystem itemSystem = GameLayer.ItemSystem;
			var honorData = GameLayer.MercenarySystem.GetHonorData(BaseId, Honor);
			foreach (var runeId in honorData.rune)
			{
				if (runeId > 0)
				{
                    _runeList.Add(new EquippingRune ()
                    {
						mercenaryID = this.BaseId,
                        data = itemSystem.GetRuneData(runeId)
                    });
				}
			}
		}
    }

    #endregion

    #region Skill sync

    /// <summary>
    /// Raises the first skill with this id by one level and fires SkillChangeEvent; an unknown id
    /// does nothing. The checks in SkillUpgradable are not applied here.
    /// </summary>
    public void UpgradeSkill(int nSkillId)
	{
		foreach(var skillData in SkillList)
		{
			if (nSkillId == skillData.id)
			{
				skillData.level++;
				FireSkillChangedEvent();
				break;
			}
		}
	}
	#endregion

	#region Events
	void FireDataChangedEvent()
	{
		if (DataChangedEvent != null)
			DataChangedEvent();
	}
	
	void FireSkillChangedEvent()
	{
		if (SkillChangeEvent != null)
			SkillChangeEvent();
	}
	#endregion

	/// <summary>
	/// Resets the flag, then sets it when any mercenary in the list has a BaseId equal to mer's
	/// configured soulmate id. A soulmate id of 0 leaves the flag false.
	/// </summary>
	public static void CheckSoulmate (MercenaryData mer, List<MercenaryData> list)
	{
		mer.HasSoulmate = false;
		
		if (mer.BaseData.soulmate != 0)
		{
			foreach (var m in list)
			{
				if (mer.BaseData.soulmate == m.BaseId)
				{
					mer.HasSoulmate = true;
					break;
				}
			}
		}
	}
	#region Debug
	/// <summary>
	/// Any exception from a lookup is swallowed and the text built so far is returned, so the
	/// result always starts with the BaseId.
	/// </summary>
	public override string ToString ()
	{
		var desc = "佣兵：" + this.BaseId;
        try
        {
		    desc += " "+Localization.Get(GameLayer.MercenarySystem.GetBaseData(BaseId).name);
		    desc += "\n徽记：";
		
		    foreach (var r in RuneList)
		    {
			    desc += r.data.ID + " " + GameLayer.ItemSystem.GetItemData(r.data.ID).name + " " +  (r.equiped ? "equiped" : "not equiped") + ",";
		    }
		
		    desc += "\n技能：";
		    foreach (var s in SkillList)
		    {
			    desc += s.id + " " + GameLayer.SkillSystem.GetSkillDataByID(s.id).name + ",";
		    }
		
		    desc += "\n属性：";
		    for (int i = 0; i<17; i++)
		    {
			    desc += i +" "+ m_Attrs[i] + ",";
		    }
        }
        catch (Exception)
        {
        }
		return desc;
	}
	#endregion
	
	#region Skill check

	/// <summary>
	/// Pairs each skill with the skillcon entry at the same index. A skill still at level 0 opens
	/// at level 1 once Level reaches that value; for example, skillcon[2] = 10 opens the third
	/// skill at Level 10. Skills already above 0 are left alone.
	/// </summary>
	private void CheckSkillOpen()
	{
		for (var i = 0; i < _skillList.Count; i++)
		{
			var skillSimpleData = _skillList[i];
			if (skillSimpleData.level > 0)
			{
				continue;
			}
			else if (Level >= _baseData.skillcon[i])
			{
				skillSimpleData.level = 1;
			}
		}
	}
	
	/// <summary>
	/// Upgradable only when the skill is open, its level is below the mercenary's Level (a level-5
	/// skill at Level 5 is capped), its config allows upgrades, and the role's coin covers the cost
	/// listed for the skill's current level.
	/// </summary>
	public bool SkillUpgradable(SimpleSkillData simpleSkillData)
	{
		if (simpleSkillData.level == 0)
			return false;
		
		if (simpleSkillData.level >= Level) //Max
			return false;
		
		var skillData = GameLayer.SkillSystem.GetSkillDataByID(simpleSkillData.id);
		
		if (skillData.canUpgrade == 0)
			return false;
		
		var su = GameLayer.SkillSystem.GetSkillUpgradeData(simpleSkillData.level);
		if (GameLayer.RoleSystem.coin < su.coin)
			return false;
		
		return true;
	}
	
	/// <summary>
	/// Returns false only when Level equals the role's leaderShip and Exp is exactly one below the
	/// exp in this level's table row, for example table exp 100 with Exp 99.
	/// </summary>
	public bool LevelUpgradable()
	{
		if (Level == GameLayer.RoleSystem.leaderShip)
		{
			var re = GameLayer.MercenarySystem.GetRoleLvlExpData(Level);
			if (re.exp == (Exp+1))
				return false;
		}
		return true;
	}

	#endregion

	#region implementation of IComparable

    /// <summary>
    /// Decreasing order
    /// </summary>
    /// <returns></returns>
    public int CompareTo(MercenaryData other)
    {
        // Orders by Level, then Honor, then Quality, all descending, then by BaseId ascending. For
        // example, Level 10 comes before Level 8, and at equal level, honor and quality, BaseId 3
        // comes before 7. Returns 0 only when all four values match.
        var tid = BaseId;
        var oTid = other.BaseId;
        if (Level == other.Level)
        {
            if (Honor == other.Honor)
            {
                if (Quality == other.Quality)
                {
                    if (tid < oTid)
                        return -1;
                    if (tid == oTid)
                        return 0;
                    return 1;
                }
                else if (Quality > other.Quality)
                    return -1;
                return 1;
            }
            else if (Honor > other.Honor)
            {
                return -1;
            }
            return 1;
        }

        else if (Level > other.Level)
        {
            return -1;
        }
        return 1;
    }
	#endregion

}
