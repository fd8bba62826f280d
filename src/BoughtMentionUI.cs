/*
 * Shows the crystal price, the gain and today's remaining buys of a ConsumeType, and remembers the
 * type, cost and callback. OnBuy must come after ShowBoughtUI: it checks the player's tokenCoin,
 * closes the box, sends the purchase and runs the callback once the purchase succeeds.
 */
using System;

/// <summary>
/// 用水晶购买体力、技能点、天梯次数或战场重置的提示框
/// </summary>
public class BoughtMentionUI : UIBoxBase
{
    public UILabel costLabel;
    public UILabel gainLabel;
    public UILabel timesLabel;
    public UIDisableButton buyBtn;

    private ConsumeType _consumeType;
    private Action _onBought;
    private int _cost;

    public void ShowBoughtUI(ConsumeType type, Action onBought = null)
    {
        var roleSystem = GameLayer.RoleSystem;
        _consumeType = type;
        _onBought = onBought;
        _cost = roleSystem.GetConsumeCost(type);
        costLabel.text = _cost.ToString();
        gainLabel.text = roleSystem.GetConsumeGain(type).ToString();
        // 今日剩余购买次数
        int leftTimes = roleSystem.GetConsumeTimesByVipLevel(type) - roleSystem.GetConsumeTimesByConsumeType(type);
        timesLabel.text = leftTimes.ToString();
        // For example, if the VIP level allows 5 buys and 5 were used, 0 is left and the button is
        // disabled.
        buyBtn.Enable(leftTimes > 0);
    }

    public void OnBuy()
    {
        // Compared with the cost cached when the box was shown.
        if (GameLayer.RoleSystem.tokenCoin < _cost)
        {
            UIManager.ShowLackDiamondBox();
            return;
        }
        OnClose();

        // Captured so that a later ShowBoughtUI cannot change which callback this purchase runs.
        var onBought = _onBought;
        OnCmdComplete onSuccess = () =>
        {
            if (onBought != null)
            {
                onBought();
            }
        };
        // Ladder tickets and battle-field resets have their own commands, which also update the
        // daily count.
        if (_consumeType == ConsumeType.Ladder)
        {
            GameLayer.LadderBattleSystem.LadderBattleAmountAdd(onSuccess);
        }
        else if (_consumeType == ConsumeType.BattleZone)
        {
            GameLayer.BattleFieldSystem.ResetBattleField(onSuccess);
        }
        else
        {
            GameLayer.RoleSystem.DiamondBuyRes(_consumeType, onSuccess).Start();
        }
    }
}
