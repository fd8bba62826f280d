/*
 * Builds a panel of battle points for the current corps battle area by grouping the points by
 * level type 1 to 3 and laying each group out in rows of at most three items, one row per
 * transform in _levelTransList. Opening the panel rebuilds the rows when an area is set. While the
 * panel is enabled, the corps battle change event resets every shown item with null. Both the
 * rebuild and the refresh shift the panel down according to the row count.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.GameLogic.Data;
using Assets.Core.Helper;

public class UICorpsBattleList : UIBoxBase
{
    public List<GameObject> _levelItem;
    public List<Transform> _levelTransList;
    List<CorpsBattlePointData> _levelPointList;
    private bool _init;
    Dictionary<int, List<CorpsBattlePointData>> dataDic = new Dictionary<int, List<CorpsBattlePointData>>();
    /// <summary>
    /// Counts the rows filled by the last rebuild; a refresh before any rebuild uses 1, giving an
    /// offset of 300.
    /// </summary>
    int rows = 1;

    public bool init
    {
        get { return _init; }
        set { _init = value; }
    }

    protected override void OnUIToggle( bool open )
    {
        if (open)
        {
            if ( GameLayer.CorpsSystem.curBattleAreaData == null )
            {
                return;
            }

            ResetTransformList();
        }
        else
        {
        }
    }
   
    void OnEnable()
    {
        // Removing the handler before adding it keeps repeated enables from subscribing it twice.
        GameLayer.CorpsSystem.corpsBattleChangeEvent -= RefreshLevelData;
        GameLayer.CorpsSystem.corpsBattleChangeEvent += RefreshLevelData;
    }

    void OnDisable()
    {
        GameLayer.CorpsSystem.corpsBattleChangeEvent -= RefreshLevelData;
    }

    protected override void OnRoleInfoSynced()
    {
        // Marks the list as not built once role info syncs.
        _init = false;
        return;
    }


    private void RefreshLevelData()
    {
        foreach (Transform pt in _levelTransList)
        {
            if (pt.childCount > 0)
            {
                BattleLevelItem[] items = pt.GetComponentsInChildren<BattleLevelItem>();
                foreach (BattleLevelItem item in items)
                {
                    item.ResetLevelData(null);
                }
            }
        }

        transform.localPosition = Vector3.down * (4 - rows) * 100f;
        
    }
    
    private void ResetTransformList()
    {
        dataDic.Clear();
        foreach (var i in this._levelTransList)
        {
            i.ClearAllChildren(false);
            i.DetachChildren();
        }

        var areaId = GameLayer.CorpsSystem.curBattleAreaData.ID;
        this._levelPointList = GameLayer.CorpsSystem.GetCorpsBattlePointDatasByAreaId(areaId);
        // Only keys 1, 2 and 3 exist, so a point with any other levelType makes the lookup below
        // throw.
        dataDic.Add(1,new List<CorpsBattlePointData>());
        dataDic.Add(2, new List<CorpsBattlePointData>());
        dataDic.Add(3, new List<CorpsBattlePointData>());
        foreach (CorpsBattlePointData cfg in _levelPointList)
        {
            dataDic[cfg.levelType].Add(cfg);
        }

        // Empty groups are removed in a second pass because keys can't be removed while
        // enumerating them; this also keeps data[0] below valid.
        List<int> removeList = new List<int>();

        foreach(int type in dataDic.Keys)
        {
            if(dataDic[type].Count == 0)
            {
                removeList.Add(type);
            }
        }

        foreach (int r in removeList)
        {
            dataDic.Remove(r);
        }

        int trans = 0;
        rows = 0;
        foreach (List<CorpsBattlePointData> data in dataDic.Values)
        {
            int local = 0;
            int count = data.Count;
            int type = data[0].levelType;
            while (local < count)
            {
                // Each row takes min(remaining, 3) items, so 7 points give rows of 3, 3 and 1.
                int pos = Mathf.Min(count - local,3);
                float width = pos == 2 ? 210f : 164f;
                // trans advances once per row across all groups, so _levelTransList needs one
                // transform per row.
                DRAVEVANHelper.ResetListCount(_levelTransList[trans], _levelItem[type - 1], width ,pos, DRAVEVANHelper.ListDirection.LEFT, true);
                RecenterWidget(_levelTransList[trans]);
                BattleLevelItem[] items = _levelTransList[trans].GetComponentsInChildren<BattleLevelItem>();
                int index = 0;
                foreach (BattleLevelItem item in items)
                {
                    // The row's children are matched to points in order, offset by local.
                    CorpsBattlePointData d = data[index + local];
                    item.ResetLevelData(d);
                    index++;
                }
                rows++;
                local = local + 3;
                trans++;
            }
        }
        init = true;

        // Four rows give offset zero, and each missing row moves the panel 100 lower.
        transform.localPosition = Vector3.down * (4 - rows) * 100f;

    }

    private void RecenterWidget(Transform dt)
    {
        Vector3 vec = dt.localPosition;
        vec.x = 0;
        // The bounds are relative to dt, so this puts the content's center at x = 0 in the parent.
        vec.x = -NGUIMath.CalculateRelativeWidgetBounds(dt, true).center.x;
        dt.localPosition = vec;
    }

    
}
