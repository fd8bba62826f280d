/*
 * Lists realtime PvP battle records in a table and rebuilds the list whenever the history update
 * event fires while the box is open. The listener is added on open and removed on close.
 */
using Assets.Core.Helper;
using UnityEngine;
using CProto;

public class UIRealtimePvpBattleHistory : UIBoxBase
{
    public UIScrollView _scrollView;
    public UITable _table;
    public RealtimePvpBattleRecord _prefab;
    public UILabel _noRecordsLabel;

    protected override void OnUIToggle(bool open)
    {
        if (open)
        {
            Refresh();
            _scrollView.ResetPosition();
            EventManager.Instance.AddListener<RealtimePvpBattleHistoryUpdateEvent>(OnBattleHistoryUpdate);
        }
        else
        {
            EventManager.Instance.RemoveListener<RealtimePvpBattleHistoryUpdateEvent>(OnBattleHistoryUpdate);
        }
    }

    private void Refresh()
    {
        var history = GameLayer.RealtimePVPSystem.battleHistory;
        
        // The no-records label appears only when the history is empty.
        _noRecordsLabel.enabled = history.Count == 0;

        _table.transform.ResetListCount(_prefab.gameObject, 10f, history.Count, DRAVEVANHelper.ListDirection.DOWN, false);

        for (int i = 0; i < history.Count; i++)
        {
            var record = _table.transform.GetChild(i).GetComponent<RealtimePvpBattleRecord>();
            // Rows run in reverse of the stored order: with 3 records, row 0 shows history[2] and
            // row 2 shows history[0].
            record.SetRecord(history[history.Count - i - 1]);
        }
        _table.Reposition();
    }

    private void OnBattleHistoryUpdate(RealtimePvpBattleHistoryUpdateEvent e)
    {
        Refresh();
    }
}
