/*
 * Fills one battle roster cell with a hero's portrait, a frame that shows which side the hero is
 * on, a dead marker, health and rage bars, and a one-based slot number. One overload shows a
 * pre-battle state from static data, with full health, empty rage and no marker. The other reads
 * live values from a fighting actor.
 */
using UnityEngine;

public class BattleHeroCell : MonoBehaviour
{

    public UISprite _headSprite;
    public UISprite _frameSprite;
    public UISprite _statusSprite;
    public UIProgressBar _hpBar;
    public UIProgressBar _rageBar;
    public UILabel _indexLabel;

    public void SetHero(MercenaryData merData, bool playerTeam, int index)
    {
        _headSprite.spriteName = merData.headIcon;
        _frameSprite.spriteName = playerTeam ? "icon_playerattack" : "icon_enemyattack";
        _statusSprite.enabled = false;
        _hpBar.value = 1;
        _rageBar.value = 0;
        // Slot indices are zero-based, so index 0 is displayed as 1.
        _indexLabel.text = (index + 1).ToString();
    }

    public void SetHero(ActorController actor)
    {
        _headSprite.spriteName = actor.merData.headIcon;
        _frameSprite.spriteName = actor.IsPlayerTeam ? "icon_playerattack" : "icon_enemyattack";
        _statusSprite.enabled = actor.IsDead;
        _hpBar.value = actor.battleAtt.HP / actor.battleAtt.MaxHP;
        // Casting both values to float gives a fraction, for example 30 of 100 gives 0.3.
        _rageBar.value = (float)actor.rageManager.Rage / (float)actor.rageManager.RageMax;
        _indexLabel.text = (actor.index + 1).ToString();
    }
}
