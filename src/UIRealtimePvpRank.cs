/*
 * Fills the realtime PvP ranking window whenever it opens. It reads the last-season and
 * current-season rank lists from the realtime PvP system and shows the player's score and reward
 * box, up to three last-season leaders, and a scrolling grid of the current season. The season-end
 * label is rewritten every frame from the system's text.
 */
using CProto;
using UnityEngine;
using Assets.Core.Helper;
using Assets.GameLogic.Data;
using System.Collections.Generic;

public class UIRealtimePvpRank : UIBoxBase
{
	public UILabel _pvpSeasonEndLabel;
	public UILabel _pvpRewardConLabel;
    public UILabel _pvpRewardLevelLabel;
    public UILabel _roleRankLabel;
	public UILabel _roleRankScoreLabel;

	public GameObject _pvpLastSeasonWidget;
	public GameObject _pvpCurSeasonWidget;

	public GameObject[] _top3RoleWidgetList;
	public UILabel[] _top3RoleNameList;
	public UILabel[] _top3ScoreList;

    public UITexture _pvpRewardBoxTexture;

	public UIScrollView _scrollview;
	public UIGrid _uigrid;
	public GameObject _rankCellItem;

	List<PvPLastSortRoleData> _lastSeasonRankList;
	List<PvPSortRoleData> _curSeasonRankList;
	int _realtimePvpRank = 1;

	int _realtimePvpScore { get { return GameLayer.RealtimePVPSystem.seasonScore; } }
	int _realtimePvpRewardLevel { get { return GameLayer.RealtimePVPSystem.seasonRewardLevel; } }
	int _realtimePvpGainRewardScoreLimit { get { return GlobalConf.GetValue(CONSTANT.GLOBal_CONFIG_PVP_SEASON_REWARD_SCORE_AT_LEAST_LIMIT); } }
	/// <summary>
	/// Reads the cached list, so it is only valid after InitRealtimePvpRank has assigned it.
	/// </summary>
	bool _realtimePvpLastSeasonExist { get { return _lastSeasonRankList.Count > 0; } }

	protected override void OnUIToggle(bool open)
	{
		if(open) {
				InitRealtimePvpRank();
		}
    }

	void InitRealtimePvpRank()
	{
		_lastSeasonRankList = GameLayer.RealtimePVPSystem.lastSeasonRankList;
		_curSeasonRankList = GameLayer.RealtimePVPSystem.curSeasonRankList;

		DisplayPersonalRankInfo();
		DisplayLastSeasonRank();
		DisplayCurrentSeasonRank();

		// The scroll view is reset after the grid has been filled, so it starts at the top of the
		// new content.
		_scrollview.ResetPosition();
	}

	void DisplayPersonalRankInfo()
	{
		_roleRankScoreLabel.text = _realtimePvpScore.ToString();
        // The label shows the reward level minus one and is hidden at level 1 or below. For
        // example, level 3 shows 2.
        _pvpRewardLevelLabel.enabled = _realtimePvpRewardLevel > 1;
        _pvpRewardLevelLabel.text = (_realtimePvpRewardLevel - 1).ToString();
		_pvpRewardConLabel.text = Localization.Format("pvp_gain_reward_point_limit", _realtimePvpGainRewardScoreLimit);
		// The reward box image is chosen by appending the reward level to the texture path.
		_pvpRewardBoxTexture.mainTexture = ResourceMgr.Load<Sprite>("Images/RealtimePvp/realtimePvpRewardBox_" + _realtimePvpRewardLevel).texture;
		CalculateRealtimePvpSeasonEnd();
	}

	void Update()
	{
		CalculateRealtimePvpSeasonEnd();
	}

	void CalculateRealtimePvpSeasonEnd()
	{
		_pvpSeasonEndLabel.text = GameLayer.RealtimePVPSystem.seasonEndText;
	}

	void DisplayLastSeasonRank()
	{
		_pvpLastSeasonWidget.SetActive(_realtimePvpLastSeasonExist);

		if(!_realtimePvpLastSeasonExist) return;

		int size = _lastSeasonRankList.Count;
		int top3size = _top3RoleWidgetList.Length;
		// Each top slot is shown only if the list has that many entries. For example, with two
		// entries and three slots, the third slot is hidden.
		for (int i = 0; i < top3size; ++i)
        {
			bool exist = size > i;
			_top3RoleWidgetList[i].SetActive(exist);

			if (exist)
			{
				var _rankData = _lastSeasonRankList[i];
				_top3RoleNameList[i].text = DRAVEVANHelper.ConvertToString(_rankData.m_szName);
				_top3ScoreList[i].text = _rankData.m_uScore.ToString();
			}
		}
	}

	void DisplayCurrentSeasonRank()
	{
		int size = _curSeasonRankList.Count;
		bool exist = size != 0;
		_pvpCurSeasonWidget.SetActive(exist);
		if(!exist) {
			return;
		}
		// Resizes the grid to one child per ranked entry before the loop reads children by index.
		DRAVEVANHelper.ResetListCount(_uigrid.transform, _rankCellItem, 0, size, DRAVEVANHelper.ListDirection.DOWN,true);

		int caret = 0;
		foreach (var data in _curSeasonRankList)
        {
			RealtimePvpRankCellBehaviour cell = _uigrid.GetChild(caret).GetComponent<RealtimePvpRankCellBehaviour>();
			// Rank numbers follow list order, starting at 1.
			cell.ResetPvpRankData(data, caret+1);
			caret++;
		}
		_uigrid.Reposition();
	}

	public void OnPvpRewardBoxClick()
	{
        var rewardData = GameLayer.RealtimePVPSystem.GetRealtimePvpSeasonRewardByLevel(_realtimePvpRewardLevel);
        string rewardTip = Localization.Get(rewardData.rewardTip);
		UIManager.ShowPvpSeasonRewardTip(_pvpRewardBoxTexture.cachedTransform, rewardTip);
	}

	public void RequestLastSeasonRank()
	{
		UIManager.TogglePopupUI("UIPrefabs/UIRealtimePvpLastSeasonRank", null);
	}
}
