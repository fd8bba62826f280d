/*
 * Fills a mercenary detail box by looking up attribute, base and level-experience data for the
 * mercenary's base id and level. It then writes the name, level, experience bar, story and ten
 * stat labels, and opens the box. Each stat label goes through FormmatStr, which compares the
 * level's table value with the mercenary's actual value.
 */
using Assets.GameLogic.Data;
using UnityEngine;
using Assets.Core.Helper;

public class AttrDetailBox : UIBoxBase
{
    public UILabel lvLabel;
    public UIScrollText merDesc;
    public UILabel hpLabel;
    public UILabel phALabel;
    public UILabel phDLabel;
    public UILabel magALabel;
    public UILabel magDLabel;
    public UILabel cureLabel;
    public UILabel missLabel;
    public UILabel atkSpdLabel;
    public UILabel criDmgLabel;
    public UILabel criHitLabel;
    public UILabel nameLabel;
    public UIProgressBar progressBar;
    public UILabel progressLabel;

    public HeroCell hero;

	public UIProgressBar attack;
	public UIProgressBar defence;
	public UIProgressBar control;
	public UIProgressBar cure;

    public void Show(MercenaryData data)
    {
		MercenaryAttributeData attrData = GameLayer.MercenarySystem.GetAttrData(data.BaseId,data.Level);

		MercenaryBaseData baseData = GameLayer.MercenarySystem.GetBaseData(data.BaseId);

		RoleLvlExpData expData = GameLayer.MercenarySystem.GetRoleLvlExpData(data.Level);

        hero.Reset(data);
		// The localized name may hold a '#' separator, which is shown here as a space.
		nameLabel.text ="[fffca1]"+ Localization.Get(baseData.name).Replace("#"," ");
        lvLabel.text = data.Level.ToString();
        // Shows progress as a fraction of the level's required experience, e.g. 50 of 200 gives
        // 0.25. The float cast avoids integer division, which would give 0.
        progressBar.value = data.Exp / (float)expData.exp;
        progressLabel.text = data.Exp + "/" + expData.exp;
		merDesc.text = Localization.Get(baseData.story);
        hpLabel.text = FormmatStr(attrData.hp, data.HP);
        phALabel.text = FormmatStr(attrData.pattack, data.PhyAtk);
        phDLabel.text = FormmatStr(attrData.pdefence, data.PhyDef);
        magALabel.text = FormmatStr(attrData.mattack, data.MagicAtk);
        magDLabel.text = FormmatStr(attrData.mdefence, data.MagicDef);
        cureLabel.text = FormmatStr(attrData.cure, data.Cure);
        missLabel.text = FormmatStr(attrData.dodge, data.Dodge);
        atkSpdLabel.text = FormmatStr(attrData.atkspd, data.AtkSPD);
        criDmgLabel.text = FormmatStr(attrData.cridmg, data.CriDmg);
        criHitLabel.text = FormmatStr(attrData.critical, data.CriHit);
        // Opens the box through the inherited parameterless Show once every label is filled.
        Show();
    }

    /// <summary>
    /// When the actual value is higher, shows the table value followed by the green bonus, e.g.
    /// base 100 and actual 130 give white 100 then green (+30). When the actual value is equal or
    /// lower, only the actual value is shown, in white.
    /// </summary>
    private string FormmatStr(int baseAttr,int attr)
    {
		string color ="[" + DRAVEVANHelper.ColorConvertCSS(Color.green) + "](+{0})";
		if (attr>baseAttr)
		{
            return "[FFFFFF]" + baseAttr + (string.Format(color,(attr - baseAttr)));
		}
        else
        {
            return "[FFFFFF]" + attr;
        }
    }
}
