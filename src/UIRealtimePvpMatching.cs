/*
 * Shows the waiting screen while a realtime PvP match is sought. Opening resets the success flag,
 * subscribes to the matching and fight sync events and starts a label animation; closing
 * unsubscribes and stops it. The box closes itself when matching finishes, when the fight reports
 * the other player already in a fight, or when role info is synced. Cancel works only until a
 * successful fight sync arrives.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CProto;

public class UIRealtimePvpMatching : UIBoxBase
{
    public UILabel _waitingLabel;
    private bool _matchingSucceeded;

    protected override void OnUIToggle(bool open)
    {
        if (open)
        {
            _matchingSucceeded = false;
            RegisterEvents();
            StartCoroutine(WaitMatchingCoroutine());
        }
        else
        {
            UnregisterEvents();
            StopAllCoroutines();
        }
    }

    public void OnCancelClick()
    {
        // After FIGHT_SUCCESS the cancel button neither cancels nor closes.
        if (!_matchingSucceeded)
        {
            GameLayer.RealtimePVPSystem.CancelMatching();
            OnClose();
        }
    }

    private void RegisterEvents()
    {
        EventManager.Instance.AddListener<RealtimePvpMatchingFinishEvent>(OnRealtimePvpMatchingFinish);
        EventManager.Instance.AddListener<RealtimePvpFightSyncEvent>(OnRealtimePvpEnd);
    }

    private void UnregisterEvents()
    {
        EventManager.Instance.RemoveListener<RealtimePvpMatchingFinishEvent>(OnRealtimePvpMatchingFinish);
        EventManager.Instance.RemoveListener<RealtimePvpFightSyncEvent>(OnRealtimePvpEnd);
    }

    private void OnRealtimePvpEnd(RealtimePvpFightSyncEvent e)
    {
        if (e.status == (uint)FIGHT_STATUS.FIGHT_SUCCESS)
        {
            _matchingSucceeded = true;
        }
        else if (e.status == (uint)FIGHT_STATUS.FIGHT_OTHER_INFIGHT)
        {
            OnClose();
        }
    }

    private void OnRealtimePvpMatchingFinish(RealtimePvpMatchingFinishEvent e)
    {
        OnClose();
    }

    protected override void OnRoleInfoSynced()
    {
        OnClose();
    }

    IEnumerator WaitMatchingCoroutine()
    {
        // The countdown uses unscaled time, so it runs in real seconds regardless of
        // Time.timeScale.
        float time = GlobalConf.GetValue(CONSTANT.GLOBAL_CONFIG_PVP_MATCH_WAITING_TIME);
        var lastUpdateTime = time;
        int index = 0;
        const int labelCount = 4;
        _waitingLabel.text = Localization.Get("label_realtime_pvp_match_waiting_" + index++);
        while (time > 0)
        {
            time -= Time.unscaledDeltaTime;
            if (lastUpdateTime - time >= 0.4f)
            {
                // At least 0.4 seconds after the last change, the label moves to the next of four
                // keys, cycling the suffixes 0, 1, 2, 3, 0.
                _waitingLabel.text = Localization.Get("label_realtime_pvp_match_waiting_" + (index++) % labelCount);
                lastUpdateTime = time;
            }
            yield return null;
        }
        // When the configured time runs out, the label switches to the endless-waiting text and
        // the box stays open.
        _waitingLabel.text = Localization.Get("label_realtime_pvp_match_endless_waiting");
    }
}
