using UnityEngine;
using System;
using Assets.Core.Helper;

/// <summary>
/// HUD for an invasion level. It sets the level icon and the leadership text. With no enemy (GUID
/// 0) it shows a countdown to the refresh time, which Update ticks. Otherwise it shows the enemy's
/// head icon. Clicking the head asks the level point to show enemy info.
/// </summary>
public class LevelPointInvasionHUD : LevelPointHUD
{
    public UISprite _mapLevelSprite;
    public GameObject _headGo;
    public UISprite _headSprite;

    public UILabel _leadershipLabel;

    public GameObject _timeGo;
    public UILabel _timeLabel;

    DateTime _nextRefreshTime;
    int _refreshLeftTime;

    protected override void OnReset()
    {
        DynamicInvasionMapLevelData data = target.dynData as DynamicInvasionMapLevelData;
        _mapLevelSprite.spriteName = data.data.spriteName;
        _mapLevelSprite.MakePixelPerfect();
        // iconScale is a percentage, so 150 gives a scale of 1.5.
        _mapLevelSprite.cachedTransform.localScale = Vector3.one * data.data.iconScale / 100f;
        _leadershipLabel.text = "Lv." + data.m_nLeadership;

        if (data.m_uEnemyGUID == 0)
        {
            _headGo.SetActive(false);

            _timeGo.SetActive(true);
            _timeGo.transform.localPosition = new Vector3(target.mapLevelData.offsetX, target.mapLevelData.offsetY);
            _nextRefreshTime = data.m_uRefreshTime;
            // Setting -1 makes the immediate Update write the label, since the computed seconds
            // are never negative there.
            _refreshLeftTime = -1;
            Update();
        }
        else
        {
            _headGo.SetActive(true);

            _timeGo.SetActive(false);
            _headSprite.spriteName = DRAVEVANHelper.GetRoleIconName((int)data.m_uEnemyBaseId);
        }
    }

    void Update()
    {
        if (_timeGo.activeSelf)
        {
            DateTime now = DateTime.Now;
            if (_nextRefreshTime >= now)
            {
                // Seconds are truncated, so 90.7 seconds left shows 90. The label is rewritten
                // only when the whole-second count changes.
                int tmpleft = (int)(_nextRefreshTime - now).TotalSeconds;
                if (_refreshLeftTime != tmpleft)
                {
                    _refreshLeftTime = tmpleft;
                    _timeLabel.text = DRAVEVANHelper.Time2String(tmpleft);
                }
            }
            else
            {
                // Once the refresh time passes, the countdown hides and Update does nothing until
                // the next OnReset.
                _timeGo.SetActive(false);
            }
        }
    }

    public void OnHeadClick()
    {
        // show info
        target.ShowInvasionEnemyInfo();
    }
}
