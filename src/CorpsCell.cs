/*
 * Shows one guild search result row and opens that guild's details when clicked. Show stores the
 * search data and fills the labels. OnLookCorpsInfo builds a CorpsData from the same data and
 * hands it to CorpsManageUI, either the open instance or one opened as a popup.
 */
using UnityEngine;
using CProto;
using Assets.Core.Helper;

public class CorpsCell : MonoBehaviour
{
    public UISprite _corpsHeadSprite;
	public UILabel _corpsLevelLabel;
	public UILabel _corpsNameLabel;
	public UILabel _corpsConLabel;
	public UILabel _corpsMemberLabel;
	public UILabel _scoreLabel;
	
    public CELLSTATE state = CELLSTATE.NORMAL;

    public CorpsSearchData _data;

    public void Show(CorpsSearchData data)
    {
        _data = data;

        _corpsNameLabel.text = DRAVEVANHelper.ConvertToString(_data.m_bsCorpsBaseInfo.m_szCorpsName);
        _corpsHeadSprite.spriteName = _data.m_bsCorpsBaseInfo.m_uCorpsIconID.ToString();
        _corpsLevelLabel.text = DRAVEVANHelper.ConvertToString(_data.m_bsCorpsBaseInfo.m_szCorpsName);

        // The join-condition text comes from CorpsManageUI's table while that UI exists and from
        // SearchCropsUI's otherwise; a condition missing from the chosen table throws
        // KeyNotFoundException.
        if (CorpsManageUI.Instance != null)
        {
            _corpsConLabel.text = CorpsManageUI._corpsTypeDic[(CONSTANT)_data.m_bsCorpsBaseInfo.m_nJoinCond];
        }
        else
        {
            _corpsConLabel.text = SearchCropsUI._corpsTypeDic[(CONSTANT)_data.m_bsCorpsBaseInfo.m_nJoinCond];
        }
        // Counts only members whose m_nRolePos is above 1, shown against a fixed 50; positions 1,
        // 2 and 4 give "2/50".
        int num = 0;
        foreach (CorpsMembersData memberData in _data.m_cmMembers)
        {
            if (memberData.m_nRolePos > 1)
                num++;
        }
        _corpsMemberLabel.text = num + "/" + 50;
    }


    public enum CELLSTATE
    {
        NORMAL,
        SEARCH
    }

    void OnClick()
    {
        OnLookCorpsInfo();
    }
    /// <summary>
    /// 查看军团信息
    /// </summary>
    public void OnLookCorpsInfo()
    {
        // An active manage window switches to the apply view directly; otherwise the popup is
        // toggled and the view is filled in its load callback.
        if (CorpsManageUI.Instance != null && CorpsManageUI.Instance.gameObject.activeInHierarchy)
        {
            CorpsData thisCorpsData = new CorpsData(_data.m_bsCorpsBaseInfo, _data.m_cmMembers, _data.m_bsAssetsInfo);
            thisCorpsData.mapAreaData = _data.m_szAreaHis;
            CorpsManageUI.Instance.ShowApplyCorps(thisCorpsData);
        }
        else
        {
            UIManager.TogglePopupUI<CorpsManageUI>("UIPrefabs/CorpsManangeUI", box =>
            {
                CorpsData thisCorpsData = new CorpsData(_data.m_bsCorpsBaseInfo, _data.m_cmMembers, _data.m_bsAssetsInfo);
                thisCorpsData.mapAreaData = _data.m_szAreaHis;
                box.ShowApplyCorps(thisCorpsData);
            });
        }
    }
}
