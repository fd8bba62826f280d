/*
 * Holds one combat actor's stats and status flags for a battle. Base values are copied from
 * mercenary or monster data into an origin array and a working array. Reads go through GetAttr,
 * where a temporary override takes precedence over the working value. Damage written through the
 * HP setter is absorbed first by a buff-linked shield, and control and immunity states are integer
 * bit masks. The host ActorController is called when the actor dies and when an immune status is
 * refused.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.GameLogic.Data;
public class BattleAtt
{
    /// <summary>
    /// Shield record: an ID of 0 means no shield, since Shielded tests ID &gt; 0, and Val is the
    /// damage still left to absorb.
    /// </summary>
    public class ShieldAttr
    {
        public int ID;
        public float Val;
    }
    /// <summary>
    /// Divisor that turns values stored in ten-thousandths into fractions, e.g. a dodge of 2500
    /// becomes 0.25.
    /// </summary>
    public const  float      TEN_THOUSAND_FACTOR = 10000f;
    /// <summary>
    /// Lowering HP passes the loss through the shield first. Example: hp 100 set to 70 is 30
    /// damage; with a shield of 20 the shield buff is stopped and hp becomes 90, while with a
    /// shield of 50 the shield drops to 20 and hp stays 100. Raising or keeping HP goes to SetHP,
    /// which caps at MaxHP; lowering does not clamp at zero.
    /// </summary>
    public float             HP
    {
        get { return _hp; }
        set
        {
            if (_hp > value)
            {
                float damage = _hp - value;
                if (_shieldData.ID > 0)
                {
                    if (damage >= _shieldData.Val)
                    {
                        damage -= _shieldData.Val;
                        _host.BuffManager.StopBuff(_shieldData.ID);
                        _shieldData.ID = 0;
                        _shieldData.Val = 0;
                    }
                    else
                    {
                        _shieldData.Val -= damage;
                        damage = 0;
                    }
                }
                _hp -= damage;
            }
            else
                SetHP(value);
        }
    }
    
    /// <summary>
    /// MaxHP reads the current HP attribute, so a temporary override applies, and setting it goes
    /// through SetAttr, which may pull current HP down.
    /// </summary>
    public float MaxHP { get{ return GetAttr(AttrType.HP); } set{ SetAttr(AttrType.HP, value); } }
    /// <summary>
    /// The float attribute is truncated to int on read.
    /// </summary>
    public int AtkSPD { get { return (int)GetAttr(AttrType.AtkSpd); } set { SetAttr(AttrType.AtkSpd, value); } }
    public float PhyAtk { get { return GetAttr(AttrType.PhyAtk); } set { SetAttr(AttrType.PhyAtk, value); } }
    public float MagicAtk { get { return GetAttr(AttrType.MagicAtk); } set { SetAttr(AttrType.MagicAtk, value); } }
    public float PhyDef { get { return GetAttr(AttrType.PhyDef); } set { SetAttr(AttrType.PhyDef, value); } }
    public float MagicDef { get { return GetAttr(AttrType.MagicDef); } set { SetAttr(AttrType.MagicDef, value); } }
    public float Cure { get { return GetAttr(AttrType.Cure); } set { SetAttr(AttrType.Cure, value); } }
    public float Dodge { get { return GetAttr(AttrType.Dodge); } set { SetAttr(AttrType.Dodge, value); } }
    public float CriHit { get { return GetAttr(AttrType.CriHit); } set { SetAttr(AttrType.CriHit, value); } }
    public float CriDmg { get { return GetAttr(AttrType.CriDmg); } set { SetAttr(AttrType.CriDmg, value); } }
    /// <summary>
    /// Each status maps to a bit in _buffStatus; setting one true can be refused by immunity.
    /// </summary>
    public bool Burned { get { return CheckBuffStatus((int)BuffStatusType.Burned); } set { SetBuffStatus((int)BuffStatusType.Burned, value); } }
    public bool Stunned { get { return CheckBuffStatus((int)BuffStatusType.Stunned); } set { SetBuffStatus((int)BuffStatusType.Stunned, value); } }
    public bool Silent { get { return CheckBuffStatus((int)BuffStatusType.Silent); } set { SetBuffStatus((int)BuffStatusType.Silent, value); } }
    public bool Chaos { get { return CheckBuffStatus((int)BuffStatusType.Chaos); } set { SetBuffStatus((int)BuffStatusType.Chaos, value); } }
    public bool Frozen { get { return CheckBuffStatus((int)BuffStatusType.Frozen); } set { SetBuffStatus((int)BuffStatusType.Frozen, value); } }
    public bool Taunt { get { return CheckBuffStatus((int)BuffStatusType.Taunt); } set { SetBuffStatus((int)BuffStatusType.Taunt, value); } }
    /// <summary>
    /// Only stun or freeze block action, while isControlled also counts silence, chaos and taunt.
    /// </summary>
    public bool ActionFobidden { get { return Stunned || Frozen; } }
    public bool isControlled { get { return Stunned || Silent || Frozen || Chaos || Taunt; } }
    public bool Reflected { get; set; }
    public int AntiBuffStatus { get { return _antiBuffStatus; } }
    public int AntiDmg { get { return _antiDmg; } }
    public FightContext FightCt { get { return _fightCt; } }
    /// <summary>
    /// Any HP below float.Epsilon, including zero or negative, counts as dead and triggers the
    /// host's Die with this context.
    /// </summary>
    public void CheckDead(SkillContext context)
    {
        if (HP < float.Epsilon )
        {
            _host.Die( context );
        }
    }
	/// <summary>
	/// Values are read by index from the mercenary data, and the last three are scaled to
	/// fractions. Immunity masks stay zero for mercenaries, and current HP starts at full.
	/// </summary>
	public BattleAtt(ActorController host, MercenaryData src)
	{
        _host = host;

        m_attrOrigin[(int)AttrType.HP] = src.GetAttr(7);
        m_attrOrigin[(int)AttrType.AtkSpd] = src.GetAttr(8);
        m_attrOrigin[(int)AttrType.PhyAtk] = src.GetAttr(9);
        m_attrOrigin[(int)AttrType.MagicAtk] = src.GetAttr(10);
        m_attrOrigin[(int)AttrType.MagicDef] = src.GetAttr(12);
        m_attrOrigin[(int)AttrType.PhyDef] = src.GetAttr(11);
        m_attrOrigin[(int)AttrType.Cure] = src.GetAttr(13);
        m_attrOrigin[(int)AttrType.Dodge] = src.GetAttr(14) / TEN_THOUSAND_FACTOR;
        m_attrOrigin[(int)AttrType.CriHit] = src.GetAttr(15) / TEN_THOUSAND_FACTOR;
        m_attrOrigin[(int)AttrType.CriDmg] = src.GetAttr(16) / TEN_THOUSAND_FACTOR;

        for (int i = 0; i < (int)AttrType.AttrCount; ++i)
        {
            m_attr[i] = m_attrOrigin[i];
        }

        _hp = m_attrOrigin[(int)AttrType.HP];
	}

    /// <summary>
    /// Monster data has no crit-damage field, so CriDmg keeps the array default of 0; immunity
    /// masks are taken from the data.
    /// </summary>
    public BattleAtt(ActorController host, MonsterData src)
    {
        _host = host;

        m_attrOrigin[(int)AttrType.HP] = src.hp;
        m_attrOrigin[(int)AttrType.AtkSpd] = src.atkspd;
        m_attrOrigin[(int)AttrType.PhyAtk] = src.pattack;
        m_attrOrigin[(int)AttrType.MagicAtk] = src.mattack;
        m_attrOrigin[(int)AttrType.MagicDef] = src.mdefence;
        m_attrOrigin[(int)AttrType.PhyDef] = src.pdefence;
        m_attrOrigin[(int)AttrType.Cure] = src.cure;
        m_attrOrigin[(int)AttrType.Dodge] = src.dodge / TEN_THOUSAND_FACTOR;
        m_attrOrigin[(int)AttrType.CriHit] = src.critical / TEN_THOUSAND_FACTOR;

        for (int i = 0; i < (int)AttrType.AttrCount; ++i)
        {
            m_attr[i] = m_attrOrigin[i];
        }

        _hp = m_attrOrigin[(int)AttrType.HP];

        _antiBuffStatus = src.immBuff;
        _antiDmg = src.immdam;
    }

    /// <summary>
    /// Shield is never stored in the mask but derived from the shield record. For other types, a
    /// multi-bit nType is true if any of its bits is set.
    /// </summary>
    public bool CheckBuffStatus(int nType)
    {
        if ((int)BuffStatusType.Shield == nType)
            return Shielded;

        return (_buffStatus & nType) > 0;
    }

    /// <summary>
    /// Shield can never be resisted.
    /// </summary>
    public bool CheckAntiBuffStatus( int nType )
    {
        if ((int)BuffStatusType.Shield == nType)
            return false;

        return (_antiBuffStatus & nType) > 0;
    }

    /// <summary>
    /// Shield is ignored because it is derived from the shield record. When adding, if any bit of
    /// nType is immune, the host shows a notice and no bit is added. Removing never checks
    /// immunity.
    /// </summary>
    public void SetBuffStatus(int nType, bool bAdd)
    {
        if ((int)BuffStatusType.Shield == nType)
            return;

        if (bAdd)
        {
            if ((_antiBuffStatus & nType) > 0)
            {
                _host.ShowAntiBuffStatusText((BuffStatusType)nType);
                return;
            }
            _buffStatus |= nType;
        }
        else
            _buffStatus = _buffStatus & ~nType;
    }

    /// <summary>
    /// Shield bits are ignored here for the same reason as in SetBuffStatus.
    /// </summary>
    public void SetAntiBuffStatus(int nType, bool bAdd)
    {
        if ((int)BuffStatusType.Shield == nType)
            return;

        if (bAdd)
            _antiBuffStatus |= nType;
        else
            _antiBuffStatus = _antiBuffStatus & ~nType;
    }

    /// <summary>
    /// True if any bit of nType is among the damage immunities.
    /// </summary>
    public bool CheckAntiDmg(int nType)
    {
        return (_antiDmg & nType) > 0;
    }

    public void SetAntiDmg(int nType, bool bAdd)
    {
        if (bAdd)
            _antiDmg |= nType;
        else
            _antiDmg = _antiDmg & ~nType;
    }

    public int NonCost { get { return _nonCost; } set { _nonCost = value; } }

    /// <summary>
    /// Out-of-range types read as 0; a temporary value, when present, hides the working value.
    /// </summary>
    public float GetAttr(AttrType attr)
    {
        if ((int)attr >= (int)AttrType.AttrCount)
        {
            return 0;
        }

        if (m_tmpAttr.ContainsKey((int)attr))
        {
            return m_tmpAttr[(int)attr];
        }

        return m_attr[(int)attr];
    }

    /// <summary>
    /// Only the working value changes; origin values stay as built. If the new HP maximum is below
    /// current HP, HP is lowered, e.g. max 200 to 120 with hp 150 gives hp 120. SetHP caps at
    /// MaxHP, which reads through GetAttr, so an active temporary HP override is the cap used.
    /// </summary>
    public void SetAttr(AttrType attr, float val)
    {
        if ((int)attr >= (int)AttrType.AttrCount)
        {
            return;
        }

        m_attr[(int)attr] = val;
        if ((int)attr == (int)AttrType.HP && m_attr[(int)attr] < HP)
            SetHP(m_attr[(int)attr]);
    }

    /// <summary>
    /// Caps at MaxHP only; there is no lower bound.
    /// </summary>
    public void SetHP(float val)
    {
        _hp = Mathf.Min(MaxHP, val);
    }

    /// <summary>
    /// Returns the constructor's base value, unaffected by SetAttr or temporary overrides.
    /// </summary>
    public float GetAttrOrigin(AttrType attr)
    {
        if ((int)attr >= (int)AttrType.AttrCount)
        {
            return 0;
        }
        return m_attrOrigin[(int)attr];

    }

    /// <summary>
    /// Replaces any earlier temporary value for the same index; it lasts until DelTmpAttr.
    /// </summary>
    public void AddTmpAttr(int attr, float val)
    {
        if (attr >= (int)AttrType.AttrCount)
        {
            return;
        }

        m_tmpAttr[attr] = val;
    }

    /// <summary>
    /// Removing an index that has no temporary value does nothing.
    /// </summary>
    public void DelTmpAttr(int attr)
    {
        m_tmpAttr.Remove(attr);
    }

    /// <summary>
    /// Non-positive amounts are ignored and leave the current shield as it is; otherwise the
    /// recorded ID and value are overwritten. buffID must be positive for Shielded to report true.
    /// </summary>
    public void SetShieldAttr(int buffID, float val)
    {
        if (val <= 0)
            return;

        _shieldData.ID = buffID;
        _shieldData.Val = val;
    }

    /// <summary>
    /// Clears the record without calling StopBuff, unlike a shield broken in the HP setter; it
    /// always returns true.
    /// </summary>
    public bool UnsetShieldAttr()
    {
        _shieldData.ID = 0;
        _shieldData.Val = 0;

        return true;
    }

    /// <summary>
    /// Negative factors are clamped to 0; there is no upper bound.
    /// </summary>
    public void SetReflectFactor(float factor)
    {
        _reflectFactor = factor;
        if (_reflectFactor < 0.0f)
            _reflectFactor = 0.0f;
    }

    /// <summary>
    /// Same clamping rule as SetReflectFactor.
    /// </summary>
    public void SetSuckBloodFactor(float factor)
    {
        _suckBloodFactor = factor;
        if (_suckBloodFactor < 0.0f)
            _suckBloodFactor = 0.0f;
    }

    public float SuckBloodFactor { get { return _suckBloodFactor; } }

    public float ReflectFactor { get { return _reflectFactor; } }

    public bool Shielded { get { return _shieldData.ID > 0; } }
    public float ShieldValue { get { return _shieldData.Val; } }
    public bool Guard { get { return _hasGuard; } set { _hasGuard = value; } }
    public float GuardRate { get { return _guardRate; } set { _guardRate = value; } }

    /// <summary>
    /// m_attr holds working values changed by SetAttr, and m_attrOrigin is written only in the
    /// constructors; both are indexed by AttrType.
    /// </summary>
    float [] m_attr = new float[(int)AttrType.AttrCount];
    float [] m_attrOrigin = new float[(int)AttrType.AttrCount];

    /// <summary>
    /// Temporary overrides keyed by the AttrType index, consulted before m_attr.
    /// </summary>
    Dictionary<int, float> m_tmpAttr = new Dictionary<int, float>();
    float _hp;
    ActorController _host;
    int _buffStatus;
    int _antiBuffStatus;
    int _antiDmg;
    int _nonCost;
    float _suckBloodFactor;
    float _reflectFactor;
    bool _hasGuard;
    float _guardRate;

    /// <summary>
    /// Single shield record mutated in place by the HP setter and the shield methods.
    /// </summary>
    ShieldAttr _shieldData = new ShieldAttr();
    FightContext _fightCt = new FightContext();

    /// <summary>
    /// Returns a localized label for the attribute, or an empty string for any type without a case.
    /// </summary>
    public static string GetAttrDesc(AttrType attr)
    {
        switch (attr)
        {
            case AttrType.HP:
                return Localization.Get("attr_hp");
            case AttrType.AtkSpd:
                return Localization.Get("attr_atkSpd");

            case AttrType.PhyAtk:
                return Localization.Get("attr_phAtt");

            case AttrType.MagicAtk:
                return Localization.Get("attr_mgAtt");

            case AttrType.PhyDef:
                return Localization.Get("attr_phd");

            case AttrType.MagicDef:
                return Localization.Get("attr_mgd");

            case AttrType.Cure:
                return Localization.Get("attr_cure");

            case AttrType.Dodge:
                return Localization.Get("attr_miss");

            case AttrType.CriHit:
                return Localization.Get("attr_criRate");

            case AttrType.CriDmg:
                return Localization.Get("attr_criValue");
            default:
                return string.Empty;
        }
       
    }
}
