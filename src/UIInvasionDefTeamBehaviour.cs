/*
 * Builds one defence team row of three cells from the camp system's flat mercenary id list and the
 * building's opened-cell count, then lets the owning panel add and remove mercenaries in place.
 * Reset works out the shown protection percentage, cuts this team's slice out of the flat list,
 * and finds the level that unlocks each locked cell. AddMercenary and RemoveMercenary edit
 * mercenaryDatas and repaint cells so that heroes stay packed from cell 0. The list is only local
 * until the panel sends the formation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using Assets.GameLogic.Data;
using Assets.Core.Helper;

public class UIInvasionDefTeamBehaviour : MonoBehaviour
{
    /// <summary>
    /// Heroes of this row in cell order; Reset clears and refills it, and the panel reads it when
    /// saving and when building its hero list.
    /// </summary>
    public readonly List<MercenaryData> mercenaryDatas = new List<MercenaryData>();

    /// <summary>
    /// Cells of this row that are open: building param 0 minus this row's start index, capped at 3.
    /// With param 5, row 1 gets min(5 - 3, 3) = 2, and row 2 gets min(5 - 6, 3) = -1. Every check
    /// compares with &gt; 0 or &lt;, so a negative count acts like zero.
    /// </summary>
    public int localOpendCellCount
    {
        get;
        private set;
    }

    public UnityEvent onEditClick;

    public UILabel _indexLabel;
    public UILabel _percentageLabel;
    public UITipObject _percentageTipObject;
    public CellTable _defCellTable;
    public UIDisableButton _editBtn;
    public GameObject _highLight;

    private int _index;

    /// <summary>
    /// Same building id the defence panel uses for its level, params and data lookups.
    /// </summary>
    private const int BuildingId = 11;
    public const int CellCount = 3;

    public void Reset(int index, int teamCount)
    {
        _index = index;
        mercenaryDatas.Clear();

        _indexLabel.text = (index + 1).ToString();

        int dmgRate = GameLayer.CampSystem.invasionDmgRate;
        // Both helper results are divided by 10000, and their product times 100 is truncated to an
        // int. For example, 8000 and 5000 give 0.8 * 0.5 * 100 = 40, shown as "40%".
        float dmgRatio = dmgRate.ResPercentageLostForDmg() / 10000f;
        float teamRatio = index.ResPercentageForTeamIndex(teamCount) / 10000f;
        int percentage = (int)(dmgRatio * teamRatio * 100);

        _percentageLabel.text = percentage + "%";
        // The tip text is already formatted here, so it must not be looked up again as a key.
        _percentageTipObject.localized = false;
        _percentageTipObject.text = Localization.Format("invasion_def_res_protect", percentage);

        // Row 2 starts at flat entry 6 and covers entries 6 to 8.
        int teamStartIndex = index * CellCount;
        int maxCellCounts = GameLayer.CampSystem.GetBuildingParam(BuildingId, 0);
        localOpendCellCount = Mathf.Min(maxCellCounts - teamStartIndex, CellCount);

        List<int> merIds = GameLayer.CampSystem.invasionDefenceMercenaries;
        int mercenaryCount = 0;
        // If the flat list ends before this row's slice, the row stays empty.
        if (merIds.Count > teamStartIndex)
        {
            // Clamped to the list's end. With 7 ids and row 2, this gives min(6, 8) = 6, so
            // GetRange takes one entry.
            int teamEndIndex = Mathf.Min(merIds.Count - 1, teamStartIndex + CellCount - 1);
            mercenaryDatas.AddRange(
                merIds.GetRange(teamStartIndex, teamEndIndex - teamStartIndex + 1)
                .Where(merId => merId > 0) // skip null ones
                .Select(merId => GameLayer.MercenarySystem.GetMercenary(merId)));
            
            // Caps painted heroes to open cells, so a hero in a locked cell is not drawn.
            mercenaryCount = Mathf.Min(mercenaryDatas.Count, localOpendCellCount);
        }

        _defCellTable.SetCellCount(CellCount);

        int buildLevel = GameLayer.CampSystem.GetBuildingLevel(BuildingId);
        // The pre-increment makes the first lookup the level after the current one, which is where
        // the unlock search starts.
        CampBuildingLevelData campBuildingLevelData = GameLayer.CampSystem.GetCampBuildingDataForLevel(
            BuildingId, ++buildLevel);

        for (int cellIndex = 0; cellIndex < CellCount; cellIndex++)
        {
            UIInvasionDefCell cell = _defCellTable.GetCell(cellIndex).GetComponent<UIInvasionDefCell>();

            cell.ResetHeroCell(cellIndex < mercenaryCount ? mercenaryDatas[cellIndex] : null);

            if (cellIndex < localOpendCellCount)
            {
                cell.ResetUnlock(true, 0);
            }
            else
            {
                int actualCellIndex = teamStartIndex + cellIndex;
                // Steps up through levels until a level's funcParam[0] is above this cell's flat
                // index. That is the first level whose count covers the cell. buildLevel and the
                // data carry over between cells, so later cells continue from the level already
                // reached. If no level is found, ResetUnlock is not called for the cell.
                while(campBuildingLevelData != null && campBuildingLevelData.funcParam[0] <= actualCellIndex)
                {
                    campBuildingLevelData = GameLayer.CampSystem.GetCampBuildingDataForLevel(BuildingId, ++buildLevel);
                }

                if (campBuildingLevelData != null)
                {
                    cell.ResetUnlock(false, campBuildingLevelData.level);
                }
            }
        }

        // Edit is possible only when at least one cell is open.
        _editBtn.Enable(localOpendCellCount > 0);
    }

    /// <summary>
    /// While a row is selected its edit button is disabled, and deselecting re-enables it by the
    /// open-cell rule.
    /// </summary>
    public void Select(bool select)
    {
        _highLight.SetActive(select);
        EnableEditButton(!select);
    }

    private void EnableEditButton(bool enable)
    {
        if(!enable)
        {
            _editBtn.Enable(false);
        }
        else
        {
            _editBtn.Enable(localOpendCellCount > 0);
        }
    }

    public bool ContainsMercenary(int merId)
    {
        return mercenaryDatas.Any(merData => merData.BaseId == merId);
    }

    /// <summary>
    /// Rejects a full row, a duplicate BaseId, or an id with no mercenary. The new hero is painted
    /// into cell mercenaryDatas.Count before being added, which keeps cells packed.
    /// </summary>
    public bool AddMercenary(int merId)
    {
        if (mercenaryDatas.Count >= localOpendCellCount)
            return false;

        if (ContainsMercenary(merId))
            return false;

        MercenaryData mercenary = GameLayer.MercenarySystem.GetMercenary(merId);
        if (mercenary == null)
            return false;

        UIInvasionDefCell cell = _defCellTable.GetCell(mercenaryDatas.Count).GetComponent<UIInvasionDefCell>();
        cell.ResetHeroCell(mercenary);
        mercenaryDatas.Add(mercenary);

        return true;
    }

    /// <summary>
    /// Row 0 may not lose its last hero; a message is shown instead. Otherwise cells from the
    /// removed index shift left: removing A from [A,B,C] paints cell 0 = B, cell 1 = C and cell 2 =
    /// empty, and only then the entry is removed.
    /// </summary>
    public bool RemoveMercenary(int merId)
    {
        int index = mercenaryDatas.FindIndex(merData => merData.BaseId == merId);
        if (index < 0)
            return false;

        if (_index == 0 && mercenaryDatas.Count == 1 && mercenaryDatas[0].BaseId == merId)
        {
            UIManager.ShowConfirmBox(Localization.Get("invasion_mustnt_be_empty"), UIConfirmBox.ButtonType.YES);
            return false;
        }

        for (int i = index; i < mercenaryDatas.Count; i++)
        {
            UIInvasionDefCell cell = _defCellTable.GetCell(i).GetComponent<UIInvasionDefCell>();
            cell.ResetHeroCell(i+1 < mercenaryDatas.Count ? mercenaryDatas[i+1] : null);
        }

        mercenaryDatas.RemoveAt(index);

        return true;
    }

    /// <summary>
    /// Also reachable from the inspector's context menu; it only raises onEditClick, which the
    /// panel wires to its own handler.
    /// </summary>
    [ContextMenu("Trigger Event Test")]
    public void OnEditClick()
    {
        if(onEditClick != null)
        {
            onEditClick.Invoke();
        }
    }
}
