/*
 * Shows one invasion fight record row. Reset stores the record and Refresh fills the labels, shows
 * or hides each amount group, then redoes layout and anchors. The two buttons either claim a
 * crystal reward, redrawing the row when the request answers, or start a battle replay; both raise
 * onSelected.
 */
using UnityEngine;
using Assets.Core.Helper;
using UnityEngine.Events;

public class UIInvasionRecordBehaviour : MonoBehaviour
{
    public UnityEvent onSelected;

    public UILabel _atkedLabel;
    public UILabel _timeLabel;
    public UILabel _dmgLabel;
    public GameObject _dmgRoot;
    public UILabel _goldLabel;
    public GameObject _goldRoot;
    public UILabel _resLabel;
    public GameObject _resRoot;
    public UILabel _crystalLabel;
    public GameObject _crystalRoot;
    public UILabel _scoreLabel;
    public GameObject _scoreRoot;
    public UITable _layoutTable;

    public GameObject _getBtn;
    public GameObject _highLightRoot;

    public EnvelopContent _envelopLose;
    public UIWidget[] _bgWidgets;

    CProto.InvFightRec _invFightRec;

    public void Reset(CProto.InvFightRec rec)
    {
        _invFightRec = rec;
        Refresh();
    }

    void Refresh()
    {
        string name = _invFightRec.m_enemyName.ConvertToString();
        ulong serverTime = GameLayer.RoleSystem.serverTime;
        // Server time minus the record's time is the age passed to LocalTimeString.
        ulong timeAgo = serverTime - _invFightRec.m_uTime;
        string timeStr = DRAVEVANHelper.LocalTimeString(timeAgo);
        bool isDefend = _invFightRec.m_nIsAtk == 0;
        // Every attack record counts as a success, and a defence only when m_nDefSuc is nonzero.
        // Success signs gold and material with "+", so a failed defence that lost 500 gold shows
        // "-500".
        bool succeed = (isDefend && _invFightRec.m_nDefSuc != 0) || !isDefend;
        string lossSign = succeed ? "+" : "-";
        string lostFormatKey = isDefend ? "invasion_record_defend_desc" : "invasion_record_attack_desc";
        _atkedLabel.text = Localization.Format(lostFormatKey, name);
        _timeLabel.text = timeStr;
        // The damage line exists only for defence records.
        _dmgRoot.SetActive(isDefend);
        if(isDefend)
        {
            _dmgLabel.text = Localization.Format("invasion_record_dmg", _invFightRec.m_uDmgRate);
        }

        if(_invFightRec.m_uGoldLost > 0)
        {
            _goldRoot.SetActive(true);
            _goldLabel.text = lossSign + _invFightRec.m_uGoldLost;
        }
        else
        {
            _goldRoot.SetActive(false);
        }

        if (_invFightRec.m_uMaterialLost > 0)
        {
            _resRoot.SetActive(true);
            _resLabel.text = lossSign + _invFightRec.m_uMaterialLost;
        }
        else
        {
            _resRoot.SetActive(false);
        }

        // Crystals are always shown with "+", and the group is hidden at zero.
        if (_invFightRec.m_uCrystalReward > 0)
        {
            _crystalRoot.SetActive(true);
            _crystalLabel.text = "+" + _invFightRec.m_uCrystalReward;
        }
        else
        {
            _crystalRoot.SetActive(false);
        }

        // A zero score change hides the score group; only positive values get an added "+".
        if(_invFightRec.m_uScoreChg != 0)
        {
            _scoreRoot.SetActive(true);
            // minus has a dash
            if (_invFightRec.m_uScoreChg < 0)
            {
                _scoreLabel.text = _invFightRec.m_uScoreChg.ToString() ;
            }
            else
            {
                _scoreLabel.text = "+" + _invFightRec.m_uScoreChg;
            }
        }
        else
        {
            _scoreRoot.SetActive(false);
        }

        // The claim button shows only while there is a crystal reward that has not yet been
        // claimed.
        _getBtn.SetActive(_invFightRec.m_uCrystalReward > 0 && _invFightRec.m_nRewardGetted == 0);

        // Layout runs in this order: table first, then the envelope, then the anchors of the time
        // label and every non-null background, so they follow the new size.
        _layoutTable.Reposition();

        _envelopLose.Execute();

        _timeLabel.ResetAndUpdateAnchors();

        for(int i = 0; i < _bgWidgets.Length; i++)
        {
            UIWidget widget = _bgWidgets[i];
            if(widget)
            {
                widget.ResetAndUpdateAnchors();
            }
        }
    }

    public void Select(bool select)
    {
        _highLightRoot.SetActive(select);

        if(select)
        {
            // Highlight children are re-anchored whenever the highlight is shown.
            _highLightRoot.BroadcastMessage("ResetAndUpdateAnchors");
        }
    }

    public void OnRewardClick()
    {
        // Refresh re-reads the stored record when the request answers, which redraws the labels
        // and the claim button.
        GameLayer.CampSystem.RequestInvasionRecordReward(_invFightRec.m_nID, Refresh);

        if(onSelected != null)
        {
            onSelected.Invoke();
        }
    }

    public void OnRecordPlayClick()
    {
        // Focus and return scene are set before the replay starts.
        GameLayer.BattleSystem.campFocus = CampFocusType.InvasionRecord;
        GameLayer.BattleSystem.BackScene = "CampScene";
        GameLayer.CampSystem.InvasionBattleReplay(_invFightRec);

        if(onSelected != null)
        {
            onSelected.Invoke();
        }
    }
}
