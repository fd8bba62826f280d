/*
 * Fills one VIP privilege card from a VipWealData row: its level, the exp needed to reach it, and
 * a text list of the privileges it grants. ResetPrivilege rebuilds the list from empty each time.
 * It appends one localized line for each privilege shown, such as a positive buy limit or a set
 * bit in functionUnlock. The stored row is exposed so the display can find the card for a given
 * VIP level.
 */
using UnityEngine;
using Assets.GameLogic.Data;

/// <summary>
/// 特权自定义Item
/// </summary>
public class PrivilegeItem : MonoBehaviour
{
    public UILabel _vipLevelLabel;
    public UILabel _vipExpLabel;
    public UILabel _vipPrivilegeLabel;
    VipWealData _vipLvData;
    /// <summary>
    /// 对应的Data
    /// </summary>
    public VipWealData vipLvData
    {
        // VipPrivilegeDisplay matches this row's vipLV against the player's level to pick the card
        // to center on.
        get { return _vipLvData; }
    }

    /// <summary>
    /// 重置当前特权
    /// </summary>
    /// <param name="vipLvData"></param>
    public void ResetPrivilege(VipWealData vipLvData)
    {
        _vipLvData = vipLvData;
        //获取vip上一等级数据，读取升级条件
        int upgradeExp = GameLayer.RoleSystem.GetVipDataByLevel(vipLvData.vipLV - 1).upgradeExp;
        _vipLevelLabel.text = Localization.Format("vip_privilege_level", vipLvData.vipLV);
        _vipExpLabel.text = Localization.Format("vip_privilege_upgrade_exp", upgradeExp);
        // Clearing the text first means repeated calls on a reused card do not accumulate lines.
        _vipPrivilegeLabel.text = string.Empty;

        bool haveApBuyMax = vipLvData.apBuyMax > 0;
        if (haveApBuyMax)
        {
            _vipPrivilegeLabel.text += Localization.Format("vip_privilege_ap_buymax", vipLvData.apBuyMax);
        }

        bool haveSkillPointBuyMax = vipLvData.skillpointBuyMax > 0;
        if (haveSkillPointBuyMax)
        {
            // Lines after the first are prefixed with a newline, so entries stack one per line.
            _vipPrivilegeLabel.text += "\n" + Localization.Format("vip_privilege_skillpoint_buymax", vipLvData.skillpointBuyMax);
        }

        bool haveNormalAssaultRest = false;
        if (haveNormalAssaultRest)
        {
            _vipPrivilegeLabel.text += "\n" + Localization.Format("vip_privilege_ladder_buymax", vipLvData.ladderBuyMax);
        }

        bool battlezone_ResetNum = vipLvData.battlezoneResetNum > 0;
        if (battlezone_ResetNum)
        {
            _vipPrivilegeLabel.text += "\n" + Localization.Format("vip_privilege_battlezone_reset", vipLvData.battlezoneResetNum);
        }

        // A privilege is granted when its flag bit is set in functionUnlock. The AND leaves a
        // nonzero value only when that bit is present.
        bool canPatrolTenTimes = (vipLvData.functionUnlock & (int)FunctionUnlock.PATROL_TENTIMES) > 0;
        if (canPatrolTenTimes)
        {
            _vipPrivilegeLabel.text += "\n" + Localization.Get("vip_privilege_patrol_ten_times");
        }

        bool canLadderCdOpen = false;
        if (canLadderCdOpen)
        {
            _vipPrivilegeLabel.text += "\n" + Localization.Get("vip_privilege_ladder_cd_open");
        }

        // Each cooldown unlock line below uses the same bit test with its own flag.
        bool canHcCdOpen = (vipLvData.functionUnlock & (int)FunctionUnlock.HC_CD_OPEN) > 0;
        if (canHcCdOpen)
        {
            _vipPrivilegeLabel.text += "\n" + Localization.Get("vip_privilege_hc_cd_open");
        }

        bool canBqCdOpen = (vipLvData.functionUnlock & (int)FunctionUnlock.BQ_CD_OPEN) > 0;
        if (canBqCdOpen)
        {
            _vipPrivilegeLabel.text += "\n" + Localization.Get("vip_privilege_bq_cd_open");
        }
    }

}
