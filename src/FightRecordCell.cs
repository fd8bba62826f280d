/*
 * Row of the ladder battle-record list; its replay handler points the battle system back to the
 * camp scene with ladder-record focus and replays the stored record.
 */
using CProto;
using UnityEngine;

public class FightRecordCell : UIWidgetContainer
{
    public UIDisableButton showButton;
    
    public UISprite fightResultSprite;
    
    public UILabel recordGain;
    
    public GameObject go;
    
    public LadderFightRecordData recordData { get; set; }
    
    public void OnReplayClick()
    {
        GameLayer.BattleSystem.campFocus = CampFocusType.LadderRecord;
        GameLayer.BattleSystem.BackScene = "CampScene";
        GameLayer.LadderBattleSystem.LadderBattleReplay(this.recordData);
    }
}
