/*
 * Warning box before resetting the battlefield. Awake fills both labels once: a purchase message
 * with the charge cost and battlefield cost when buying applies, otherwise a message with only the
 * battlefield cost. Confirming opens the purchase box for the battle zone consume type, which
 * closes this box from its callback.
 */
using CProto;
using UnityEngine;

public class ResetMentionUI : UIBoxBase
{
    public UILabel _mentionLabel;
    public UILabel _resetMentionLabel;

    void Awake()
    {
        _mentionLabel.text = Localization.Get("warning_reward_desc");
        var chargeCost = GameLayer.RoleSystem.GetConsumeCost(ConsumeType.BattleZone);
        var resetLeftNum = GameLayer.BattleFieldSystem.resetLeftNum;
        var buildId = 7;
        // Parameter 3 of building 7 is the threshold compared with resetNum below.
        var buyCountMax = GameLayer.CampSystem.GetBuildingParam(buildId, 3);
        // Buying applies when the consume-times value is not negative and the reset count has
        // reached that threshold.
        bool availBuy = GameLayer.RoleSystem.GetConsumeTimesByConsumeType(ConsumeType.BattleZone) >= 0
                        && (GameLayer.BattleFieldSystem.battleFieldData.resetNum >= buyCountMax);
        var costValue = GlobalConf.GetValue(CONSTANT.GLOBAL_CONFIG_BATTLE_FIELD_COST);

        var format = availBuy ? "battlefiled_buytime_desc" : "warning_ignorereward_desc";
        // The buy format takes two values, charge cost then battlefield cost; the other takes only
        // the battlefield cost.
        if (availBuy)
            _resetMentionLabel.text = Localization.Format(format, chargeCost, costValue);
        else
            _resetMentionLabel.text = Localization.Format(format, costValue);
    }

    public void OnSureReset()
    {
        UIManager.ShowFrontMsgBox<BoughtMentionUI>("UIPrefabs/WarningUI/BoughtMentionUI",
            (box) =>
            {
                // keepInStack is cleared on the opened box before its content is shown.
                box.keepInStack = false;
                box.ShowBoughtUI(ConsumeType.BattleZone, () =>
                {
                    OnClose();
                });
            });
    }

}
