/*
 * Shows a battle area's localized name and ticket cost, and at runtime makes the HUD follow the
 * area's transform on screen.
 */
using UnityEngine;

public class CorpsAreaHud : MonoBehaviour
{
    public UILabel _areaNameLabel;
    public UILabel _areaScoreLabel;

    CorpsBattleArea _areaData;

    public void ResetAreaData(CorpsBattleArea areaData)
    {
        _areaData = areaData;
        _areaNameLabel.text = Localization.Get(_areaData.battleAreaData.name);
        _areaScoreLabel.text = _areaData.battleAreaData.ticket.ToString();
        // In edit mode only the labels are filled; the follow component is added and updated at
        // once only while playing.
        if (Application.isPlaying)
        {
            UIFollowTarget followTarget = NGUITools.AddMissingComponent<UIFollowTarget>(gameObject);
            followTarget.disableIfInvisible = true;
            followTarget.target = _areaData.transform;
            followTarget.ResetCamera();
            followTarget.Update();
        }
    }
}
