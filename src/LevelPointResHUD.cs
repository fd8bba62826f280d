using UnityEngine;

/// <summary>
/// HUD for a resource level. It shows one of three flags from m_bResStatus: 0 none, 2 enemy, 1 own.
/// It also sets the name, the icon scaled by the iconScale percentage, and the bottom offset.
/// OnFlagClick routes the same status values to general level info, enemy info, or own resource
/// info. OnReset reads dynamic data from MapSystem, while OnFlagClick reads target.dynData.
/// </summary>
public class LevelPointResHUD : LevelPointHUD
{
    public UILabel _levelNameLabel;
    public UIWidget _notFlag;
    public UIWidget _enemyFlag;
    public UIWidget _selfFlag;

    public UISprite resSprite;
    public UISprite _enemyHead;

    public UILabel _countdownLabel;

    public Transform _bottomTrans;

    protected override void OnReset()
    {
        DynamicResMapLevelData data = GameLayer.MapSystem.GetDynamicMapLevel(target.levelID) as DynamicResMapLevelData;
        Assets.GameLogic.Data.MapLevelData levelData = GameLayer.MapSystem.GetLevelDataByID(target.levelID);

        // All flags are cleared first, so missing data or any other status shows no flag.
        _notFlag.enabled = false;
        _enemyFlag.enabled = false;
        _selfFlag.enabled = false;
        if (data != null)
        {
            if (data.m_bResStatus == 0)
            {
                _notFlag.enabled = true;
            }
            else if (data.m_bResStatus == 2)
            {
                _enemyFlag.enabled = true;
            }
            else if (data.m_bResStatus == 1)
            {
                _selfFlag.enabled = true;
            }
        }

        _levelNameLabel.text = Localization.Get(levelData.name);
        resSprite.spriteName = levelData.spriteName;
        resSprite.MakePixelPerfect();
        resSprite.transform.localScale = Vector3.one * target.mapLevelData.iconScale / 100f;
        
        _bottomTrans.transform.localPosition = new Vector3(
            target.mapLevelData.offsetX,
            target.mapLevelData.offsetY);
    }

    public void OnFlagClick()
    {
        DynamicResMapLevelData dyn = target.dynData as DynamicResMapLevelData;
        if (dyn.m_bResStatus == 0)
        {
            target.ShowCommonLevelInfoUI(0);
        }
        else if (dyn.m_bResStatus == 2)
        {
            target.StartShowResLevelEnemyInfo();
        }
        else if (dyn.m_bResStatus == 1)
        {
            target.ShowResInfo();
        }
    }
}
