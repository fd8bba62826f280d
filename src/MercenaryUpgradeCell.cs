/*
 * Fills one attribute row of the upgrade popup from a three-part array: values[0] is the old
 * value, values[1] the new value and values[2] the attribute name.
 */
using Assets.GameLogic.Data;
using UnityEngine;
using Assets.Core.Helper;

public class MercenaryUpgradeCell : MonoBehaviour
{
    public UILabel _attrLabel;
    public UILabel _attrPreValueLabel;
    public UILabel _attrUpValueLabel;
    public UIWidget _arror;

    public void SetAttrUpgradeTxt(string[] values)
    {
        _attrLabel.text = values[2];
        // An old value that parses to 0 hides the old label, and the arrow follows it.
        _attrPreValueLabel.enabled = values[0].ParseToInt() != 0;
        string sign;
        // Quality and rune upgrades add a '+' sign and quality also adds '%', so a quality upgrade
        // from 5 to 8 shows +5% and +8%.
        if (MercenaryUpgradePerformance.Instance.upgradeType == UpgradeType.QualityUp)
        {
            sign = "+";
        }
        else if (MercenaryUpgradePerformance.Instance.upgradeType == UpgradeType.RuneUp)
        {
             sign = "+";
        }
        else
        {
            sign = string.Empty;
        }
        _attrPreValueLabel.text = sign + values[0];
        _attrUpValueLabel.text = sign + values[1];
        if (MercenaryUpgradePerformance.Instance.upgradeType == UpgradeType.QualityUp)
        {
            _attrPreValueLabel.text += "%";
            _attrUpValueLabel.text += "%";
        }
        _arror.enabled = _attrPreValueLabel.enabled;
    }
}
