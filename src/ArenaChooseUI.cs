/*
 * Lets the player pick six arena mercenaries from the role's pool. On Start, Refresh clears the
 * arena system's choose set, builds one cell per pool entry and wires the click and long-press
 * handlers. A click toggles the mercenary in or out of GameLayer.ArenaSystem.chooseMers, tells
 * ArenaChooseScene to show or hide it, and re-evaluates the join button. Joining is sent only with
 * exactly six picks. Rejecting opens a drop-result popup when the arena is over, and otherwise
 * asks for confirmation before calling ArenaReject.
 */
using UnityEngine;

public class ArenaChooseUI : MonoBehaviour {
    public CellPages heroPage;
    public UIDisableButton JoinBtn;

    private void RefreshChoose()
    {
        int size = GameLayer.ArenaSystem.chooseMers.Count;
        // Join is enabled at six or more picks, while the click handler stops additions at six.
        if(size >= 6)
            JoinBtn.Enable(true);
        else
            JoinBtn.Enable(false);
        
        if (size <= 0)
        {
            return;
        }
    }
	
    private void Refresh()
    {
        GameLayer.ArenaSystem.clearChooseMers();
        RoleArena roleArena = GameLayer.ArenaSystem.roleArena;

        // The choose set is cleared before this check, so a missing role arena or page still
        // leaves no picks.
        if (roleArena == null || heroPage == null)
        {
            return;
        }
        heroPage.SetCellCount(roleArena.poolMersLen);
        for (int i = 0; i < heroPage.CellCount; ++i)
        {
            HeroCell heroCell = heroPage.GetCell(i).GetComponent<HeroCell>();
            NGUITools.AddMissingComponent<UIDragScrollView>(heroCell.gameObject);

            heroCell.Reset(roleArena.poolMers[i]);
            heroCell.IconSprite.color = Color.white;
            heroCell.onCellClickEvent = OnHeroCellClick;
            // A long press opens the info box for the pressed cell's mercenary, whether or not it
            // is selected.
            heroCell.onLongPressEvent = (IconCell obj) =>
            {
                UIManager.ShowFrontMsgBox<MerInfoBox>("UIPrefabs/FrontUI/MerInfoBox", (merInfoBox) =>
                {
                    merInfoBox.Show((obj as HeroCell).Data);
                });
            };            
        }
        RefreshChoose();
    }

    private bool isChooseCell(HeroCell cell)
    {
        return cell.selected;
    }

    private void enableChooseCell(HeroCell cell)
    {
        cell.selected = false;
        cell.IconSprite.color = Color.white;
    }

    private void OnHeroCellClick(IconCell iconCell)
    {
        HeroCell cell = iconCell as HeroCell;
        Debug.Log("arena join load suc:" + cell.Data.BaseId);
        if (isChooseCell(cell))
        {
            enableChooseCell(cell);
            GameLayer.ArenaSystem.delChooseMers(cell.Data.BaseId);
            RefreshChoose();
            ArenaChooseScene.Instance.RefreshMercenary(cell.Data, false);
        }
        else
        {
            // Picks past six are ignored without touching the cell, the choose set or the scene.
            if (GameLayer.ArenaSystem.chooseMers.Count >= 6)
            {
                return;
            }
            cell.selected = true;
            GameLayer.ArenaSystem.addChooseMers(cell.Data.BaseId, cell.Data);
            RefreshChoose();

            ArenaChooseScene.Instance.RefreshMercenary(cell.Data, true);
        }
    }
    
	void Start () 
    {
        Refresh();
	}
	
    public void OnJoin()
    {
        // The count is checked again here because OnJoin is public and does not rely on the
        // button's state.
        if (GameLayer.ArenaSystem.chooseMers.Count == 6)
        {
            GameLayer.ArenaSystem.ArenaChooseMers();
        }
    }

    public void OnReject()
    {
        if (GameLayer.ArenaSystem.isOver)
        {
            UIManager.TogglePopupUI("UIPrefabs/ArenaDropResultUI ", null);
        }
        else
        {
            UIManager.ShowConfirmBox(Localization.Get("arena_battle_quit"), UIConfirmBox.ButtonType.YESNO, OnConfirmBoxResult);
        }
    }

    void OnConfirmBoxResult(UIConfirmBox.ResultID result)
    {
        if (result == UIConfirmBox.ResultID.YES)
        {
            GameLayer.ArenaSystem.ArenaReject();
        }
    }

    public void OnClose()
    {
        GameLayer.CampSystem.focus = CampFocusType.PVP;
        SceneLoading.inst.LoadScene("CampScene", true);
    }
}
