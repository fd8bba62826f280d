/*
 * Battlefield entry box: on show it fills in the action-point cost and the remaining and maximum
 * reset counts. OnBattleStart checks the role's action points against the same configured cost,
 * then asks the battlefield system to reset and loads the battlefield scene.
 */
using UnityEngine;
using CProto;

public class BattlefieldBattleUI : UIBoxBase
{
    public UILabel _actionPointLabel;

    public UILabel _activityDescLabel;
    public UILabel _activityTimesLabel;

    protected override void OnUIToggle(bool show)
    {
        if (show)
        {
            RefreshActivityData();
        }
    }

    private void RefreshActivityData()
    {
        _actionPointLabel.text = GlobalConf.GetValue(CONSTANT.GLOBAL_CONFIG_BATTLE_FIELD_COST).ToString();
        _activityTimesLabel.text = Localization.Format(
                                    "battlefield_play_remainTimes_desc",
                                    GameLayer.BattleFieldSystem.resetLeftNum,
                                    GameLayer.BattleFieldSystem.GetBattleFieldResetNumMax());
    }


        public void OnBattleStart()
        {
            // A shortfall opens the lack-of-action-point box and stops, so no reset is requested.
            if (GameLayer.RoleSystem.actionPoint < GlobalConf.GetValue(CONSTANT.GLOBAL_CONFIG_BATTLE_FIELD_COST)) {
                UIManager.ShowLackActionPointBox(null);
                return;
            }
            GameLayer.BattleFieldSystem.ResetBattleField(() => {
                // The scene loads only inside the reset callback.
                SceneLoading.inst.LoadScene("BattleFieldScene");
            });
        }
    }
