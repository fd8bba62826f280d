/*
 * Buff reward dialog with two entry points. Given a BattleFieldBuffData it shows a buff already
 * held and hides the gain button; given point data it shows that point's reward buff and keeps the
 * button. Buff id 50000002 gets fixed localized texts instead of a skill system lookup. OnGainBuff
 * claims the reward for the point stored by the point-data overload and closes when the reply
 * arrives.
 */
using CProto;
using UnityEngine;

public class GainBuffUI : UIBoxBase
{
    public BuffCell _buff;
    public UILabel _buffDescLabel;
    public Transform _btnContainer;
    public GameObject _gainBtn;

    BattleFieldPointData _data;
    BattleFieldBuffData _buffData;

    public void ShowBuffData(BattleFieldBuffData buffData)
    {
        _buffData = buffData;
        // For this id the cell's name and duration labels are written directly, bypassing
        // BuffCell.SetBuffData.
        if (_buffData.m_nBuffId == 50000002)
        {
            _buffDescLabel.text = Localization.Get("battlefield_specialbuff_desc");
            _buff._buffNameLabel.text = Localization.Get("battlefield_specialbuff_name_desc");
            var buffLastTimeDesc = Localization.Get("battlefield_specialbuff_cure_desc");
            _buff._buffLastTimeLabel.text = buffLastTimeDesc;
        }
        else
        {
            _buff.SetBuffData(_buffData);
            _buffDescLabel.text = Localization.Get(GameLayer.SkillSystem.GetBuffData(_buffData.m_nBuffId).desc);
        }
        LocateBtnPosition(true);
    }

    public void ShowBuffData(BattleFieldPointData data)
    {
        _data = data;
        // Passed to the cell as lastTime.
        int leftCnt = data.data.m_nRewardBuff.m_nLastTime;
        if (data.data.m_nRewardBuff.m_nBuffId == 50000002)
        {
            _buffDescLabel.text = Localization.Get("battlefield_specialbuff_desc");
            _buff._buffNameLabel.text = Localization.Get("battlefield_specialbuff_name_desc");
			var buffLastTimeDesc = Localization.Get("battlefield_specialbuff_cure_desc");
			_buff._buffLastTimeLabel.text = buffLastTimeDesc;
        }
        else
        {
            var _buffData = GameLayer.SkillSystem.GetBuffData(data.data.m_nRewardBuff.m_nBuffId);
            _buff.SetBuffData(data.data.m_nRewardBuff.m_nBuffId, leftCnt);
            _buffDescLabel.text = Localization.Get(_buffData.desc);
        }
        LocateBtnPosition(false);
    }

    /// <summary>
    /// gained hides the gain button; the container's x is then set to minus its bounds' center,
    /// e.g. a center at 40 gives local x -40, centering the buttons horizontally.
    /// </summary>
    private void LocateBtnPosition(bool gained)
    {
        _gainBtn.SetActive(!gained);
        var pos = _btnContainer.localPosition;
        pos.x = -NGUIMath.CalculateRelativeWidgetBounds(_btnContainer).center.x;
        _btnContainer.localPosition = pos;
    }

    public void OnGainBuff() {
        // Uses _data from the point-data overload; the returned items are ignored and the box just
        // closes.
        GameLayer.BattleFieldSystem.GainReward(_data.data.m_nIdx, (CProto.TrBarRewardItem[] result) =>
        {
            OnClose();
        });
    }
}
