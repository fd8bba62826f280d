using UnityEngine;

/// <summary>
/// HUD for a tactic level. The lock overlay shows when dynamic data is missing or m_bAvail is not
/// 1. OnTacticClick forwards the click to the level point only when the level is available.
/// </summary>
public class LevelPointTacticHUD : LevelPointHUD
{
    public UILabel _tacticNameLabel;
    public UISprite _tacticLevelSprite;
    public GameObject _lockRoot;

    bool _levelAvailable;

    protected override void OnReset()
    {
        _levelAvailable = target.dynData != null && target.dynData.m_bAvail == 1;
        _lockRoot.SetActive(!_levelAvailable);
    }

    public void OnTacticClick()
    {
        if (!_levelAvailable) return;
        if (target)
            target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
    }
}
