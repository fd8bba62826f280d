/*
 * Map marker for a boss tower; clicking it opens the boss tower popup for the marker's level, and
 * reset does nothing.
 */
using Assets.GameLogic.Data;
using UnityEngine;

public class LevelPointBossTowerHUD : LevelPointHUD
{
    public UILabel _bossTowerNameLabel;
    public UISprite _towerSprite;

    protected override void OnReset()
    {
    }

    public void OnTowerClick()
    {
        UIManager.ShowPopupUI<BossTowerUI>("UIPrefabs/BossTowerUI", (ui) => ui.ShowBossTower(this.target.levelID));
    }
}
