/*
 * Displays one corps row of a ranking from a CorpsSortlistData and passes clicks to OnClickEvent.
 * ResetRankCell fills every widget and stores the data that rankData returns.
 */
using UnityEngine;

public class CorpsRankCell : MonoBehaviour 
{
    public System.Action<CorpsRankCell> OnClickEvent;
    public UISprite corpsIcon;
    public UILabel rankLabel;
	public UILabel corpsNameLabel;
	public UILabel joinConLabel;
	public UILabel memCntLabel;
    public UISprite rankSprite;
    public GameObject ownerCorpsSign;
	private CProto.CorpsSortlistData _rankData;

    public UILabel _corpsScoreLabel;

    public CProto.CorpsSortlistData rankData 
    {
		get
		{
			return _rankData;
		}
	}

    public void ResetRankCell(CProto.CorpsSortlistData data, bool owenrCorps = false)
	{
        corpsIcon.spriteName = data.m_bsCorpsBaseInfo.m_uCorpsIconID.ToString();
        corpsIcon.MakePixelPerfect();
        corpsIcon.transform.localScale = Vector3.one * 0.65f;
        // m_nSortRanking is zero-based, so 0 displays as "1".
        rankLabel.text = (data.m_nSortRanking + 1).ToString();

		corpsNameLabel.text = Assets.Core.Helper.DRAVEVANHelper.ConvertToString(data.m_bsCorpsBaseInfo.m_szCorpsName);
		// Join condition 1 shows the score threshold limitNum[m_nJoinLimit]. Every other condition
		// shows the free-join text.
		joinConLabel.text = data.m_bsCorpsBaseInfo.m_nJoinCond == 1 ? Localization.Format("corps_joinlimitscore_desc",GameLayer.CorpsSystem.GetCorpsJoinCons()[0].limitNum[data.m_bsCorpsBaseInfo.m_nJoinLimit]) : Localization.Get("corps_joincon_free_desc");
		memCntLabel.text = data.m_cmMembersNum + "/" + 50;
        if (ownerCorpsSign != null)
        {
            ownerCorpsSign.SetActive(owenrCorps);
        }
		_rankData = data;

        // Only the first three ranks show a medal sprite, so ranking 0 uses "rank1".
        rankSprite.enabled = data.m_nSortRanking < 3;
        rankSprite.spriteName = "rank" + (data.m_nSortRanking + 1);
        
        _corpsScoreLabel.text = data.m_bsAssetsInfo.m_uCorpsScore.ToString();
	}

    /// <summary>
    /// Raised when the cell is clicked. It does nothing if no handler is assigned.
    /// </summary>
    void OnClick()
    {
        if (OnClickEvent != null)
        {
            OnClickEvent(this);
        }
    }
}
