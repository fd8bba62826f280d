/*
 * Lists corps search results from CorpsSystem in a scrolling cell table. The list is rebuilt
 * whenever the panel is shown and again when a keyword or recommendation search completes. Awake
 * fills the static join-type dictionary, sharing CorpsManageUI's when an instance exists.
 */
using System.Collections.Generic;
using UnityEngine;
using CProto;

public class SearchCropsUI : CorpsBase
{
    public UIInput _searchKeyInput;
    public CellTable _cellTable;
    /// <summary>
    /// Static, so every instance shares it, and each Awake replaces it.
    /// </summary>
    public static IDictionary<CONSTANT, string> _corpsTypeDic;

    void Awake()
    {
        if (CorpsManageUI.Instance == null)
        {
            _corpsTypeDic = new Dictionary<CONSTANT, string>();
            _corpsTypeDic.Add(CONSTANT.OBJNONE, Localization.Get("corps_joincon_free_desc"));
            _corpsTypeDic.Add(CONSTANT.Version, Localization.Get("corps_joincon_score_desc"));
            _corpsTypeDic.Add(CONSTANT.OBJMERCENARY, Localization.Get("corps_joincon_ask_desc"));
            _corpsTypeDic.Add(CONSTANT.OBJMONSTER, Localization.Get("corps_joincon_forbidden_desc"));
        }
        else
        {
            _corpsTypeDic = CorpsManageUI._corpsTypeDic;
        }      
    }

    protected override void OnUIToggle(bool show)
    {
        base.OnUIToggle(show);
        if (show)
        {
            RefreshCorpsList();
        }
    }

    public void RefreshCorpsList()
    {
        List<CorpsSearchData> _corpsSearchList = GameLayer.CorpsSystem.corpsSearchList;
        int count = _corpsSearchList.Count;
        // Sets the cell count first, so GetCell is valid for indices 0 to count-1.
        _cellTable.SetCellCount(count);

        for (int i = 0; i < count; i ++)
        {
            CorpsCell cell = _cellTable.GetCell(i).GetComponent<CorpsCell>();
            // Lets dragging a cell scroll the list; the component is added only once per cell.
            cell.gameObject.AddMissingComponent<UIDragScrollView>();
            cell.Show(_corpsSearchList[i]);
        }
        // Returns the scroll view to its start after the cells change.
        _cellTable.GetComponent<UIScrollView>().ResetPosition();
    }   

    public void OnSearchCorps()
    {
        string searchKey = _searchKeyInput.value;
        // Only an exactly empty key is rejected.
        if (searchKey == string.Empty)
        {
            UIManager.ShowConfirmBox(Localization.Get("corps_lookkey_desc"),
                UIConfirmBox.ButtonType.YES, null, UIConfirmBox.ResultID.All, false, null);
            return;
        }
        // Keyword searches pass 0; the recommendation call passes an empty key with 1.
        GameLayer.CorpsSystem.SearchCorps(searchKey, () =>
        {
            RefreshCorpsList();
        }, 0);
    }

    public void OnRecommandCorps()
    {
        GameLayer.CorpsSystem.SearchCorps(string.Empty, RefreshCorpsList, 1);
    }

    public void OnViewCorpsInfo()
    {

    }
}
