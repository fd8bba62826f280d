/*
 * One clickable area on the corps map. Awake derives a one-based area ID from the sibling position
 * and loads that area's static data. ResetAreaData spawns a HUD under the map's HUD panel and
 * binds it to this area. A click proceeds only when no battle is running, the post is at least 3
 * and the level limit passes. It then asks to open the area for its ticket cost and, if confirmed
 * with enough tickets, asks the corps system to open it.
 */
using UnityEngine;
using Assets.GameLogic.Data;
using Assets.Core.Helper;
using System.Collections.Generic;

public class CorpsBattleArea : MonoBehaviour
{

    public int areaId;

    CorpsBattleAreaData _battleAreaData;

    public ICorpsSystem corpsSystem;

    List<CorpsBattlePointData> _battleDataList;

    CorpsAreaHud areaHud;
    public CorpsBattleAreaData battleAreaData
    {
        get
        {
            return _battleAreaData;
        }
        set
        {
            _battleAreaData = value;
        }
    }

    void Awake()
    {
        // Example: the third child gets areaId 3, so the sibling order in the hierarchy must match
        // the area IDs in the data.
        areaId = transform.GetSiblingIndex() + 1;
        corpsSystem = GameLayer.CorpsSystem;
        _battleAreaData = corpsSystem.GetBattleAreaDataById(areaId);
    }

    public void ResetAreaData()
    {
        // Each call adds a new HUD instance; the field keeps only the latest one.
        areaHud = NGUITools.AddChild(CorpsMapController.Instance.hudPanel, ResourceMgr.Load<GameObject>("Prefabs/CorpsAreaHud")).GetComponent<CorpsAreaHud>();
        areaHud.ResetAreaData(this);
    }

    void OnClick()
    {
        if (corpsSystem.corpsBattleStart) { return; }
        // Posts below 3 are refused with a message, while a failed level limit below returns
        // silently.
        if (corpsSystem.corpsPost < 3)
        {
            UIManager.ShowConfirmBox(Localization.Get("corps_openconreject_desc"), UIConfirmBox.ButtonType.YES, null);
            return;
        }
        if (!corpsSystem.CorpsBattleOpenLevelLimit)
        {
            return;
        }
        UIManager.ShowConfirmBox(Localization.Format("corps_areaopen_desc", _battleAreaData.ticket, Localization.Get(_battleAreaData.name)), UIConfirmBox.ButtonType.YESNO, result =>
            {
                if (result == UIConfirmBox.ResultID.YES)
                {
                    // Tickets are checked only after the player confirms, against the corps' count
                    // at that moment.
                    if (corpsSystem.currentCorps.corpsTickers < _battleAreaData.ticket)
                    {
                        UIManager.ShowConfirmBox(Localization.Format("corps_ticketnotenough_desc", Localization.Get(_battleAreaData.name)), UIConfirmBox.ButtonType.YES, null);
                        return;
                    }
                    corpsSystem.CorpsBattleOpen(areaId, () =>
                    {
                        UIManager.ShowConfirmBox(Localization.Get("corpsbattleopensuccess_desc"), UIConfirmBox.ButtonType.YES, null);
                    });
                }
            }, UIConfirmBox.ResultID.All, false, Localization.Get("btn_label_corps_area_open"));
    }


}
