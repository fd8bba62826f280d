/*
 * Shows a realtime PvP result through a presentation child that is created on first use and reused
 * afterwards. A win that came from a give-up shows the give-up widget 2.5 seconds later. Closing
 * the box quits realtime PvP on the battle context if a controller exists.
 */
using UnityEngine;
using Battle.Data;

public class UIRealtimePvpBattleResult : UIBoxBase
{
	public BattleResultPresentation _presentationPrefab;
	public GameObject widget;
	public UILabel _seasonScoreLabel;
	public UILabel _killScoreLabel;

	public GameObject _giveUpWidget;

	private BattleResultPresentation _presentation;

	public void ShowResult(BattleResult result, int seasonScore, int killScore, bool giveup = false)
	{
		
		// Create presentation.
		if (!_presentation) {
			GameObject widgetGo = NGUITools.AddChild(gameObject, _presentationPrefab.gameObject);
			_presentation = widgetGo.GetComponent<BattleResultPresentation>();
		}
		
		// Negative scores carry their own minus sign: 3 shows +3, 0 shows +0 and -5 shows -5.
		_seasonScoreLabel.text = (seasonScore < 0 ? string.Empty : "+") + seasonScore;
		_killScoreLabel.text = killScore.ToString();

		_presentation.SetWidgets(widget.transform, widget.transform);
		if (result == BattleResult.Win) {
			_presentation.ShowWin(false, 0, false);
		} else {
			_presentation.ShowLost(true);
		}
		if (result == BattleResult.Win && giveup) {
			BootScript.Instance.DelaySystemTimeAction(() => {
				_giveUpWidget.SetActive(true);
			}, 2.5f);
		} else {
			_giveUpWidget.SetActive(false);
		}
	}

	public override void OnClose() 
	{
		base.OnClose();
		// 退出战斗状态.
		if (BattleController.Instance) {
			BattleController.Instance.context.QuitRealtimePvp();
		}
	}
}
