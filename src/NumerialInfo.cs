using System.Linq;
using UnityEngine;

/// <summary>
/// 战斗飘字: numbers and words floating over a fighter (or a battle-wide message), each added as
/// a new line of the HUDText.
/// </summary>
public class NumerialInfo : MonoBehaviour
{
    public enum Type
    {
        PDmg,
        PDmg_Cri,
        MDmg,
        MDmg_Cri,
        RateDmg,
        RateDmg_Cri,
        Healing,
        Miss,
        VJue,
        ClearBuff,
        ImmAtk,
        IncRage,
    }

    public HUDText _hudText;
    public float _stayDuration = 0.5f;

    static readonly Color PhysicalColor = new Color(1f, 0.25f, 0.2f);
    static readonly Color MagicalColor = new Color(0.7f, 0.4f, 1f);
    static readonly Color RealColor = new Color(1f, 0.85f, 0.2f);
    static readonly Color GoodColor = new Color(0.3f, 1f, 0.3f);

    /// <summary>
    /// A critical hit stays twice as long. Miss, ClearBuff, ImmAtk and IncRage show the word of the
    /// localization key "numerial_" + the type's name in lower case.
    /// </summary>
    public void SetInfo(Type type, int num)
    {
        switch (type)
        {
            case Type.PDmg:
            case Type.VJue:
                Add("-" + num, PhysicalColor);
                break;
            case Type.PDmg_Cri:
                Add("-" + num, PhysicalColor, 2f);
                break;
            case Type.MDmg:
                Add("-" + num, MagicalColor);
                break;
            case Type.MDmg_Cri:
                Add("-" + num, MagicalColor, 2f);
                break;
            case Type.RateDmg:
                Add("-" + num, RealColor);
                break;
            case Type.RateDmg_Cri:
                Add("-" + num, RealColor, 2f);
                break;
            case Type.Healing:
                Add("+" + num, GoodColor);
                break;
            default:
                Add(Localization.Get("numerial_" + type.ToString().ToLower()), Color.white);
                break;
        }
    }

    public void ShowActionBuffText(BuffConcreteType buffType)
    {
        var data = GameLayer.SkillSystem.GetBuffConcreteTypeData(buffType);
        if (data != null)
        {
            Add(Localization.Get(data.actionWord), BuffColor(buffType));
        }
    }

    /// <summary>
    /// Attribute buffs name the attribute raised or lowered; attrType means nothing for the others.
    /// </summary>
    public void SetBuffText(BuffConcreteType buffType, AttrType attrType)
    {
        string key = null;
        if (buffType == BuffConcreteType.AttrIncreased || buffType == BuffConcreteType.AttrDecreased)
        {
            var attrData = GameLayer.SkillSystem.GetBuffAttrPresentationData((int)attrType);
            if (attrData != null)
            {
                key = buffType == BuffConcreteType.AttrIncreased ? attrData.increase : attrData.decrease;
            }
        }
        else
        {
            var data = GameLayer.SkillSystem.GetBuffConcreteTypeData(buffType);
            if (data != null)
            {
                key = data.word;
            }
        }
        if (key != null)
        {
            Add(Localization.Get(key), BuffColor(buffType));
        }
    }

    public void ShowSpellText(BuffConcreteType type, string msg)
    {
        Add(msg, BuffColor(type));
    }

    /// <summary>
    /// The buff's word with the amount, lost (damage) or gained (Hot).
    /// </summary>
    public void SetBuffNum(BuffConcreteType buffType, BuffNumType numType, int num)
    {
        var data = GameLayer.SkillSystem.GetBuffConcreteTypeData(buffType);
        string word = data != null ? Localization.Get(data.word) + " " : string.Empty;
        switch (numType)
        {
            case BuffNumType.PDmg:
                Add(word + "-" + num, PhysicalColor);
                break;
            case BuffNumType.MDmg:
                Add(word + "-" + num, MagicalColor);
                break;
            case BuffNumType.RealDmg:
                Add(word + "-" + num, RealColor);
                break;
            default:
                Add(word + "+" + num, GoodColor);
                break;
        }
    }

    /// <summary>
    /// Shown when an immunity blocked the status; statuses of no concrete type show nothing.
    /// </summary>
    public void SetAntiBuffStatusText(BuffStatusType statusType)
    {
        BuffConcreteType buffType;
        if (!statusType.ToConcreteType(out buffType))
        {
            return;
        }
        var data = GameLayer.SkillSystem.GetBuffConcreteTypeData(buffType);
        if (data != null)
        {
            Add(Localization.Get(data.wordimmune), Color.white);
        }
    }

    public void ShowHeroSubstitution(string msg)
    {
        Add(msg, Color.white);
    }

    public void Add(string text)
    {
        Add(text, Color.white);
    }

    private void Add(string text, Color color, float stayFactor = 1f)
    {
        if (_hudText != null && !string.IsNullOrEmpty(text))
        {
            _hudText.Add(text, color, _stayDuration * stayFactor);
        }
    }

    /// <summary>
    /// Green for the buffs that help their holder, red for the harmful ones.
    /// </summary>
    private static Color BuffColor(BuffConcreteType type)
    {
        bool good = type == BuffConcreteType.HOT || type == BuffConcreteType.AttrIncreased ||
                    BuffConcreteTypeExtension.specBuffTypes.Contains(type);
        return good ? GoodColor : PhysicalColor;
    }
}
