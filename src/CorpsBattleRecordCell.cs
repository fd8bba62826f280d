/*
 * Shows one guild battle history entry and lets it be selected or replayed. A static selection
 * shared by every cell keeps a single highlighted row. ResetAttackData must be given the entry
 * before the labels, pointId or challengeId are used, and OnReplayClick passes the same entry on
 * for playback.
 */
using UnityEngine;
using CProto;

public class CorpsBattleRecordCell : MonoBehaviour
{
    /// <summary>
    /// Shared by all cells; the SelectCell setter turns off the previous highlight before switching
    /// and needs a non-null value.
    /// </summary>
    static CorpsBattleRecordCell _selectCell;
    public System.Action<CorpsBattleRecordCell> OnClickEvent;

    public UILabel corpsAttackLabel;
    public UILabel attackTimeLabel;
    public GameObject highlightGameobject;

    CorpsBattleHisData _hisData;

    public static CorpsBattleRecordCell SelectCell
    {
        get { return _selectCell; }
        set
        {
            if (_selectCell != null)
            {
                _selectCell.highlightGameobject.SetActive(false);
            }
            _selectCell = value;
            _selectCell.highlightGameobject.SetActive(true);
        }
    }

    public CorpsBattleHisData hisData
    {
        get { return _hisData; }
    }

    public int pointId 
    {
        get { return _hisData.m_nPointId; } 
    }

    public uint challengeId
    {
        get { return _hisData.m_szChallenger.m_nGUID; }
    }

    /// <summary>
    /// 获得信息并赋值
    /// </summary>
    public void ResetAttackData(CorpsBattleHisData hisData)
    {
        _hisData = hisData;
        corpsAttackLabel.text = Localization.Format("corps_battlerecord_desc",
            Assets.Core.Helper.DRAVEVANHelper.ConvertToString(_hisData.m_szChallenger.m_szRoleName),
            Localization.Get(GameLayer.CorpsSystem.GetCorpsBattlePointDataById(_hisData.m_nPointId).name));

        UpdateTime();
    }

    private void UpdateTime()
    {
        string time = CorpsMapUI.GetDurationTime(_hisData.m_nFightTime);
        attackTimeLabel.text = Localization.Format("corps_battlerecord_time", time);
    }

    void OnClick()
    {
        // A cell without a click handler is neither selected nor highlighted.
        if (OnClickEvent != null)
        {
            SelectCell = this;
            OnClickEvent(SelectCell);
        }
    }

    public void OnReplayClick()
    {
        GameLayer.BattleSystem.campFocus = CampFocusType.CorpsBattleRecord;
        GameLayer.BattleSystem.BackScene = "CorpsBattleScene";
        // True when the local role's guid matches the challenger's.
        bool flag = hisData.m_szChallenger.m_nGUID == GameLayer.RoleSystem.guid;
        GameLayer.CorpsSystem.BattleReplay(_hisData, flag);
    }
}
