/*
 * Displays one buff's icon, localized name and remaining-times text, and reports the stored buff
 * through OnClickEvent when tapped. The BattleFieldBuffData overloads store the buff for clicks;
 * the id-and-count overload only updates the display.
 */
using UnityEngine;
using CProto;
using System;

public class BuffCell : MonoBehaviour
{
    public System.Action<BattleFieldBuffData> OnClickEvent;

    public UISprite _buffSprite;
    public UILabel _buffLastTimeLabel;
    public UILabel _buffNameLabel;

    BattleFieldBuffData _buff;

    public void SetBuffData(BattleFieldBuffData buffData)
    {
        _buff = buffData;
        SetBuffData(_buff.m_nBuffId, _buff.m_nLastTime);
    }

    public void SetBuffData(int buffId, int lastTime)
    {
        var buff = GameLayer.SkillSystem.GetBuffData(buffId);
        _buffSprite.spriteName = buff.icon;
        _buffNameLabel.enabled = true;
        _buffNameLabel.text = Localization.Get(buff.name);
        _buffLastTimeLabel.text = Localization.Format("battlefield_play_lastTimes_desc", lastTime);
    }

    public void ShowSimpleCell(BattleFieldBuffData buffData)
    {
        _buff = buffData;
        var buff = GameLayer.SkillSystem.GetBuffData(_buff.m_nBuffId);
        _buffSprite.spriteName = buff.icon;
        // The compact form hides the name and uses the text key without brackets.
        _buffNameLabel.enabled = false;
        _buffLastTimeLabel.text = Localization.Format("battlefield_play_lastTimes_desc_without_bracket", _buff.m_nLastTime);
    }

    void OnClick()
    {
        // Clicks are ignored until a BattleFieldBuffData is stored, so a cell filled only through
        // the id overload never fires.
        if (OnClickEvent != null && _buff != null)
        {
            OnClickEvent(_buff);
        }
    }


}
