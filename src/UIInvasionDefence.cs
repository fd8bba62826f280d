/*
 * Drives the invasion defence box, which switches between three team rows and a list of fight
 * records. Refresh redraws the building header and damage line, then whichever content is showing.
 * Pressing a row's edit button passes OnEditClick's checks on earlier rows and reaches EditTeam,
 * which selects the row, fills the hero panel with mercenaries not used by other rows, and slides
 * the panel in. Hero clicks add to or remove from the selected row. SaveTeam flattens all rows
 * into one uint array and sends it, then refreshes rows and heroes when the request answers. Guide
 * steps are chained on top of these refreshes.
 */
using Assets.Core.Helper;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System;
using Assets.GameLogic.Data;

public class UIInvasionDefence : UIBoxBase
{
    const int BuildingId = 11;
    /// <summary>
    /// Used both as the number of rows and, in SaveTeam's array size, as the slots per row.
    /// </summary>
    const int TeamCount = 3;

    public UIWidget _noRecordWidget;
    public UILabel _buildingTitle;
    public UILabel _buildingLevel;
    public UILabel _dmgLabel;
    public UIDisableButton _repairBtn;

    public GameObject _teamNode;
    public GameObject _recordNode;
    public UIWidget _teamBtnLabel;
    public UIWidget _recordBtnLabel;
    
    public CellTable _teamTable;

    public TweenPosition _mainNodeTw;
    public TweenPosition _heroPanelTw;
    public TweenPosition _bottomBtnsTw;
    public UIGrid _heroTable;
    public GameObject _heroCellPrefab;

    public GameObject _recordScrollPanel;
    public UITable _recordTable;
    public GameObject _recordPrefab;

    public GameObject _heroTableConfirmButton;
    public GameObject _backButton;

    /// <summary>
    /// True while the hero panel is slid in; OnClose and ShowRecordContent check it.
    /// </summary>
    bool _heroPanelShowing;
    DisplayingContent _displayingContent;

    private UIInvasionDefTeamBehaviour _selectedTeamBehaviour;
    private List<UIInvasionDefTeamBehaviour> _teamBehaviours;

    /// <summary>
    /// Allocated on the first save and reused for later saves.
    /// </summary>
    private uint[] _mercenaryFomation;

    private UIInvasionRecordBehaviour _selectedRecordBehaviour;

    protected override void OnUIToggle(bool open)
    {
        if (open)
        {
            // Opening the box always starts on the team view with the hero panel flag cleared.
            _heroPanelShowing = false;
            ShowTeamContent();
        }
    }

    protected override void OnRoleInfoSynced()
    {
        Refresh();
    }

    void Refresh()
    {
        CampBuildingBaseData baseData = GameLayer.CampSystem.GetCampBuildingBaseData(BuildingId);
        _buildingTitle.text = Localization.Get(baseData.name);
        _buildingLevel.text = GameLayer.CampSystem.GetBuildingLevel(BuildingId).ToString();

        RefreshDmg();

        if (_displayingContent == DisplayingContent.DefTeam)
        {
            RefreshTeamBehaviours();
        }
        else if (_displayingContent == DisplayingContent.Record)
        {
            RefreshRecordBehaviours();
        }
    }

    void RefreshDmg()
    {
        int dmgRate = GameLayer.CampSystem.invasionDmgRate;
        // One colour tag when there is damage and another when there is none; "[-]" closes the
        // tag. Repair is offered only while damage is above zero.
        string dmgText = (dmgRate > 0 ? "[ff1800]" : "[b3fe00]") + dmgRate + "[-]";
        _dmgLabel.text = Localization.Format("invasion_building_dmg", dmgText);

        _repairBtn.Enable(dmgRate > 0);
    }

    void RefreshTeamBehaviours()
    {
        // Rows are fetched once from the table's TeamCount cells and kept for later refreshes.
        if (_teamBehaviours == null)
        {
            _teamTable.SetCellCount(TeamCount);
            _teamBehaviours = new List<UIInvasionDefTeamBehaviour>();
            for (int i = 0; i < _teamTable.CellCount; i++)
            {
                UIInvasionDefTeamBehaviour behaviour = _teamTable.GetCell(i).GetComponent<UIInvasionDefTeamBehaviour>();
                _teamBehaviours.Add(behaviour);
            }
        }

        List<int> merIds = GameLayer.CampSystem.invasionDefenceMercenaries;
        // Counts rows up to the last nonzero id. For ids [4,0,0,9,0,...] the last index is 3, so 3
        // / 3 + 1 = 2 rows. With no id set, FindLastIndex gives -1, and -1 / 3 truncates to 0,
        // giving 1.
        int lastAssignedIndex = merIds.FindLastIndex(merId => merId > 0);
        int teamCount = lastAssignedIndex / 3 + 1;

        for(int i = 0; i < _teamBehaviours.Count; i++)
        {
            UIInvasionDefTeamBehaviour teamBehaviour = _teamBehaviours[i];
            teamBehaviour.Reset(i, teamCount);

            // Reset re-enables the edit button, so selection is reapplied afterwards to keep the
            // selected row highlighted and not editable.
            teamBehaviour.Select(_selectedTeamBehaviour == teamBehaviour);
        }

        // Guide step 38/2 points at the first row's percentage tip and then chains step 38/3 onto
        // its edit button.
        if (GameLayer.GuideSystem.IsCurrentGuideStep(38, 2))
        {
            UIInvasionDefTeamBehaviour teamBehaviour = _teamBehaviours[0];
            GameLayer.GuideSystem.ShowGuide(38, 2, teamBehaviour._percentageTipObject.gameObject, () =>
            {
                GameLayer.GuideSystem.ShowGuide(38, 3, teamBehaviour._editBtn.button.gameObject, () => { });
            });
        }
    }

    void RefreshRecordBehaviours()
    {
        var records = GameLayer.CampSystem.invasionFightRecords;
        // With no records, the empty widget shows, the scroll panel hides, and nothing is rebuilt.
        bool isEmpty = records.Count == 0;
        _noRecordWidget.enabled = isEmpty;
        if(isEmpty)
        {
            _recordScrollPanel.SetActive(false);
            return;
        }
        else
        {
            _recordScrollPanel.SetActive(true);
        }

        Transform recordParent = _recordTable.transform;

        // The loop below reads GetChild(i) for every record, so this call must leave the parent
        // with at least records.Count children.
        DRAVEVANHelper.ResetListCount(recordParent, _recordPrefab, 71f,
            records.Count, DRAVEVANHelper.ListDirection.DOWN, true);

        for (int i = 0; i < records.Count; i++)
        {
            UIInvasionRecordBehaviour recordBehaviour = recordParent.GetChild(i).GetComponent<UIInvasionRecordBehaviour>();
            recordBehaviour.Reset(records[i]);
            // Keeps the highlight on the child that was selected before this refresh.
            recordBehaviour.Select(_selectedRecordBehaviour == recordBehaviour);
        }

        _recordTable.Reposition();
        _recordTable.GetComponent<UIScrollView>().ResetPosition();
    }

    /// <summary>
    /// The repair cost comes from the current damage rate. The repair is requested only after the
    /// cost box is confirmed, and Refresh runs when the request answers.
    /// </summary>
    public void OnRepair()
    {
        int dmgRate = GameLayer.CampSystem.invasionDmgRate;
        int resCost = dmgRate.ResRequiredToRepair();
        UIManager.ShowCostBuildingResBox(Localization.Format("building_repair_ask", resCost), resCost, () =>
        {
            GameLayer.CampSystem.RequestInvasionDefRepair(Refresh);
        });
    }

    public void OnEditClick(UIInvasionDefTeamBehaviour teamBehaviour)
    {
        // Pressing the row that is already selected does nothing.
        if (_selectedTeamBehaviour == teamBehaviour)
            return;

        int teamIndex = _teamBehaviours.IndexOf(teamBehaviour);
        {
            // FindIndex(0, teamIndex, ...) searches only the rows before this one. An empty
            // earlier row blocks the edit with a message keyed by that row's index, and editing
            // row 0 skips both checks.
            int emptyFullTeamIndex = _teamBehaviours.FindIndex(0, teamIndex, (tm) => tm.mercenaryDatas.Count == 0);
            if (emptyFullTeamIndex >= 0)
            {
                UIManager.ShowConfirmBox(Localization.Get("invasion_set_team_def_" + emptyFullTeamIndex), UIConfirmBox.ButtonType.YES);
                return;
            }
        }

        {
            // Editing row 2 while row 1 holds one hero finds index 1 here and asks with key
            // "invasion_set_team_notfull_1"; the edit goes ahead only on YES.
            int notFullTeamIndex = _teamBehaviours.FindIndex(0, teamIndex, (tm) => tm.mercenaryDatas.Count < 3);
            if (notFullTeamIndex >= 0)
            {
                UIManager.ShowConfirmBox(Localization.Get("invasion_set_team_notfull_" + notFullTeamIndex),
                    UIConfirmBox.ButtonType.YESNO, result =>
                    {
                        if(result == UIConfirmBox.ResultID.YES)
                        {
                            EditTeam(teamBehaviour);
                        }
                    }, UIConfirmBox.ResultID.All, false, Localization.Get("btn_label_invasion_team_set"));
                return;
            }
        }

        // no tip, edit direct
        EditTeam(teamBehaviour);
    }

    void EditTeam(UIInvasionDefTeamBehaviour teamBehaviour)
    {
        // Only one row is selected at a time; the previous one is deselected first.
        if (_selectedTeamBehaviour)
        {
            _selectedTeamBehaviour.Select(false);
        }
        _selectedTeamBehaviour = teamBehaviour;
        _selectedTeamBehaviour.Select(true);

        RefreshHeroPanel();

        // If the panel is already open, switching rows sends the current formation right away,
        // since SaveTeam sends every row.
        if (!_heroPanelShowing)
        {
            ShowHeroPanelAnim(true);
        }
        else
        {
            SaveTeam();
        }
    }

    void RefreshHeroPanel()
    {
        if(_selectedTeamBehaviour)
        {
            // All mercenaries minus those held by other rows. The selected row's own heroes stay
            // in the list and are marked selected below.
            IEnumerable<MercenaryData> merDatas = GameLayer.MercenarySystem.MercenaryDict.Values.Except(
                _teamBehaviours.Where((teamBehaviour)=>teamBehaviour!=_selectedTeamBehaviour).SelectMany(
                    (UIInvasionDefTeamBehaviour teamBehaviour) => teamBehaviour.mercenaryDatas, 
                    (teamBehaviour, merData) => merData));

            Transform cellParentTm = _heroTable.transform;
            int merCellIndex = 0;
            foreach(MercenaryData merData in merDatas)
            {
                GameObject cellGO;
                // Existing children are reused in order, and new cells are added with drag
                // scrolling. Leftover children are hidden after the loop.
                if (merCellIndex < cellParentTm.childCount)
                {
                    cellGO = cellParentTm.GetChild(merCellIndex).gameObject;
                }
                else
                {
                    cellGO = NGUITools.AddChild(_heroTable.gameObject, _heroCellPrefab);
                    cellGO.AddComponent<UIDragScrollView>();
                }
                cellGO.SetActive(true);
                ++merCellIndex;

                HeroCell heroCell = cellGO.GetComponent<HeroCell>();
                heroCell.Reset(merData);
                // The handler and clickable flag are set again each time because cells are reused.
                heroCell.onCellClickEvent = OnHeroCellClick;
                heroCell.clickable = true;

                if (_selectedTeamBehaviour.ContainsMercenary(merData.BaseId))
                {
                    SelectHeroCell(heroCell, true);
                }
            }

            for (int i = merCellIndex ; i < cellParentTm.childCount; i++)
            {
                cellParentTm.GetChild(i).gameObject.SetActive(false);
            }

            // Splits the box width minus 160 into 4 columns; a width of 1120 gives 240 per cell.
            // repositionNow lets the grid lay out on its next update.
            _heroTable.cellWidth = (GetComponent<UIWidget>().width - 160)/4f;
            _heroTable.repositionNow = true;
            _heroTable.GetComponent<UIScrollView>().ResetPosition();

            // Guide 38/4 targets the first unselected cell with the guide's mercenary id and
            // scrolls to it. Then it chains 38/5 on the confirm button and 41/0 on the back
            // button. If step 27/0 is current, input is blocked while the camera travels to that
            // guide's building, and unblocked once its guide shows.
            if (GameLayer.GuideSystem.IsCurrentGuideStep(38, 4))
            {
                GuideData guideData = GameLayer.GuideSystem.GetGuideData(38, 4);
                int merId = guideData.mercenaryId;
                HeroCell targetCell = _heroTable.GetChildList().Select(t => t.GetComponent<HeroCell>()).FirstOrDefault(
                    cell => cell && !cell.selected && cell.Data.BaseId == merId);
                if(targetCell)
                {
                    _heroTable.GetComponent<UIScrollView>().FocusOnTargetInScrollView(targetCell.transform);

                    GameLayer.GuideSystem.ShowGuide(38, 4, targetCell.gameObject, () =>
                    {
                        GameLayer.GuideSystem.ShowGuide(38, 5, _heroTableConfirmButton, () =>
                        {
                            GameLayer.GuideSystem.ShowGuide(41, 0, _backButton, () =>
                            {
                                if (GameLayer.GuideSystem.IsCurrentGuideStep(27, 0))
                                {
                                    GuideBaseData guideBaseData = GameLayer.GuideSystem.GetGuideBaseData(27);
                                    GameObject targetGo = CampController.Instance.GetBuildingUnit(
                                        guideBaseData.condBuildingID).gameObject;
                                    UIManager.ShowInteractionBlock(true);
                                    CameraController cameraController = Camera.main.GetComponent<CameraController>();
                                    cameraController.TravelTo(targetGo.transform.position, () =>
                                       {
                                           GameLayer.GuideSystem.ShowGuide(27, 0, targetGo);
                                           UIManager.ShowInteractionBlock(false);
                                       }, true);
                                }
                            });
                        });
                    });
                }
            }
        }
    }

    /// <summary>
    /// Toggles the clicked hero in the selected row. The highlight changes only when the row
    /// accepts the change, so a full row or removing row 0's last hero leaves the cell as it was.
    /// </summary>
    void OnHeroCellClick(IconCell cell)
    {
        HeroCell heroCell = cell as HeroCell;
        if (heroCell)
        {
            if (heroCell.selected)
            {
                if(_selectedTeamBehaviour.RemoveMercenary(heroCell.Data.BaseId))
                {
                    SelectHeroCell(heroCell, false);
                }
            }
            else
            {
                if(_selectedTeamBehaviour.AddMercenary(heroCell.Data.BaseId))
                {
                    SelectHeroCell(heroCell, true);
                }
            }
        }
    }

    /// <summary>
    /// The selected flag is what OnHeroCellClick and the guide search read, so it is kept in step
    /// with the highlight sprite.
    /// </summary>
    void SelectHeroCell(HeroCell cell, bool select)
    {
        cell.HLightSprite.enabled = select;
        cell.selected = select;
    }
    /// <summary>
    /// Sends the formation, slides the panel out and clears the selection. Select(false) lets the
    /// row's edit button turn back on.
    /// </summary>
    public void OnSaveClick()
    {
        SaveTeam();
        ShowHeroPanelAnim(false);
        _selectedTeamBehaviour.Select(false);
        _selectedTeamBehaviour = null;
    }

    /// <summary>
    /// Row i, slot j goes to index i * 3 + j, and empty slots are 0. A row 1 holding only A fills
    /// indices 3 = A, 4 = 0, 5 = 0.
    /// </summary>
    void SaveTeam()
    {
        if (_mercenaryFomation == null)
        {
            _mercenaryFomation = new uint[TeamCount * _teamBehaviours.Count];
        }

        int fomationIndex = 0;
        for (int i = 0; i < _teamBehaviours.Count; i++)
        {
            List<MercenaryData> merDatas = _teamBehaviours[i].mercenaryDatas;
            for (int j = 0; j < UIInvasionDefTeamBehaviour.CellCount; j++)
            {
                _mercenaryFomation[fomationIndex++] = (uint)(j < merDatas.Count ? merDatas[j].BaseId : 0);
            }
        }

        // Passes building param 0, the same value the rows use as their opened-cell count, along
        // with the formation.
        int cmdInterval = GameLayer.CampSystem.GetBuildingParam(BuildingId, 0);
        GameLayer.CampSystem.RequestInvasionDefSet(_mercenaryFomation, cmdInterval, () => 
        {
            RefreshTeamBehaviours();
            RefreshHeroPanel();
        });
    }

    void ShowHeroPanelAnim(bool show)
    {
        // Acts only on a real change of state, so repeated calls do not replay tweens.
        if (_heroPanelShowing != show)
        {
            _heroPanelShowing = show;

            if (show)
            {
                _mainNodeTw.PlayForward();
                Bounds heroPanelBounds = NGUIMath.CalculateRelativeWidgetBounds(_heroPanelTw.transform);
                // The show targets are measured now. The panel moves up by its own height, and the
                // bottom buttons move down by theirs from where they currently are.
                _heroPanelTw.to = new Vector3(0, heroPanelBounds.size.y);
                _heroPanelTw.PlayForward();
                _bottomBtnsTw.SetStartToCurrentValue();
                Bounds bottomBounds = NGUIMath.CalculateRelativeWidgetBounds(_bottomBtnsTw.transform);
                Vector3 bottomFrom = _bottomBtnsTw.from;
                _bottomBtnsTw.to = new Vector3(0f, bottomFrom.y - bottomBounds.size.y);
                _bottomBtnsTw.PlayForward();
            }
            else
            {
                _mainNodeTw.PlayReverse();
                _heroPanelTw.PlayReverse();
                _bottomBtnsTw.PlayReverse();
            }

            // The hero panel is marked dirty one frame later, after the tweens have started.
            BootScript.Instance.DelayActionForFrames(() =>
            {
                _heroTable.GetComponent<UIPanel>().SetDirty();
            }, 1);
        }
    }

    void ShowTeamContent()
    {
        _displayingContent = DisplayingContent.DefTeam;
        _teamNode.SetActive(true);
        _teamBtnLabel.enabled = false;
        _recordNode.SetActive(false);
        _recordBtnLabel.enabled = true;
        Refresh();
    }

    /// <summary>
    /// Clears the invasion warning, and saves and closes an open hero panel so edits are sent
    /// before the view switches. The record selection is reset.
    /// </summary>
    public void ShowRecordContent()
    {
        GameLayer.CampSystem.ClearInvasionWarning();

        if (_heroPanelShowing)
        {
            OnSaveClick();
        }

        _selectedRecordBehaviour = null;
        _displayingContent = DisplayingContent.Record;
        _teamNode.SetActive(false);
        _teamBtnLabel.enabled = true;
        _recordNode.SetActive(true);
        _recordBtnLabel.enabled = false;
        Refresh();
    }

    public void OnSwitchContent()
    {
        if(_displayingContent == DisplayingContent.DefTeam)
        {
            ShowRecordContent();
        }
        else if (_displayingContent == DisplayingContent.Record)
        {
            ShowTeamContent();
        }
    }

    /// <summary>
    /// Keeps a single selected record, then repositions the table after the highlight change.
    /// </summary>
    public void OnRecordSelected(UIInvasionRecordBehaviour recordBehaviour)
    {
        if(_selectedRecordBehaviour)
        {
            _selectedRecordBehaviour.Select(false);
        }
        _selectedRecordBehaviour = recordBehaviour;
        _selectedRecordBehaviour.Select(true);

        _recordTable.Reposition();
    }

    public override void OnClose()
    {
        // Closing is ignored while the hero panel is out; it has to be saved first.
        if(!_heroPanelShowing)
        {
            base.OnClose();
        }
    }

    enum DisplayingContent
    { 
        DefTeam,
        Record,
    }
}
