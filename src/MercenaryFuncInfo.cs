/*
 * Shows a mercenary's ten combat stats and its story text. For each stat it compares the table
 * value for the mercenary's base id and level with the mercenary's actual value. When the actual
 * value is higher, it prints the base plus the surplus in green. The public Refresh stores the
 * data, and the explicit interface Refresh redraws from that stored data, so it must follow at
 * least one public call.
 */
using Assets.Core;
using Assets.Core.Helper;
using Assets.GameLogic;
using Assets.GameLogic.Data;
using UnityEngine;

public class MercenaryFuncInfo : MercenaryFuncBase, IMercenaryDataRefresher
{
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

    public UILabel _descLabel;

    MercenaryData _merData;

    void IMercenaryDataRefresher.Refresh()
    {
        Refresh();
    }

    public override void Refresh(MercenaryData merData, IUIMercenaryController uiController)
    {
        _merData = merData;

        Refresh();
    }

    void Refresh()
    {
        MercenaryAttributeData merData = GameLayer.MercenarySystem.GetAttrData(_merData.BaseId, _merData.Level);

        hpLabel.text = FormmatStr(merData.hp, _merData.HP);
        phALabel.text = FormmatStr(merData.pattack, _merData.PhyAtk);
        phDLabel.text = FormmatStr(merData.pdefence, _merData.PhyDef);
        magALabel.text = FormmatStr(merData.mattack, _merData.MagicAtk);
        magDLabel.text = FormmatStr(merData.mdefence, _merData.MagicDef);
        cureLabel.text = FormmatStr(merData.cure, _merData.Cure);
        // Dodge and crit chance are passed as percentages, stored in hundredths.
        missLabel.text = FormmatStr(merData.dodge, _merData.Dodge, true);
        atkSpdLabel.text = FormmatStr(merData.atkspd, _merData.AtkSPD);
        criDmgLabel.text = FormmatStr(merData.cridmg, _merData.CriDmg);
        criHitLabel.text = FormmatStr(merData.critical, _merData.CriHit, true);

        _descLabel.text = Localization.Get(_merData.BaseData.story);
    }

    string FormmatStr(int baseAttr ,int attr, bool usePersent = false)
    {
        string content = string.Empty;
        if (attr > baseAttr)
        {
            if (usePersent)
            {
                string strBaseAttr = string.Empty;
                string strAttr = string.Empty;

                // Whole percentages print without decimals and others with one: a base of 1200
                // gives "12", 1250 gives "12.5".
                if (baseAttr % 100 == 0)
                {
                    strBaseAttr = (baseAttr / 100).ToString();
                }
                else
                {
                    strBaseAttr = ((float)baseAttr / 100).ToString("0.0");
                }

                // The surplus is formatted the same way: base 1250 and actual 1500 give a surplus
                // of 250, shown as "+2.5" inside the percent format.
                if ((attr - baseAttr) % 100 == 0)
                {
                    strAttr = ((attr - baseAttr) / 100).ToString();
                }
                else
                {
                    strAttr = ((float)(attr - baseAttr) / 100).ToString("0.0");
                }

                content = Localization.Format("percent_subfix_desc", strBaseAttr + "[" + DRAVEVANHelper.ColorConvertCSS(Color.green) + "](+" + strAttr + ")");
            }
            else
                content = baseAttr + "[" + DRAVEVANHelper.ColorConvertCSS(Color.green) +"](+"+ (attr - baseAttr) + ")";
        }
        else
        {
            // When the actual value is not above the base, only the actual value is shown, with no
            // difference, even if it is lower.
            if (usePersent)
            {
                string strAttr = string.Empty;

                if (attr % 100 == 0)
                {
                    strAttr = (attr / 100).ToString();
                }
                else
                {
                    strAttr = ((float)attr / 100).ToString("0.0");
                }

                content = Localization.Format("percent_subfix_desc", strAttr);
            }
            else
                content = attr.ToString();
        }
        return content;
    }
}
