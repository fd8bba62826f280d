/*
 * Shows the invasion battle's rewards, and a null result shows zeros. A positive score gain is
 * added to the ladder score held by LadderBattleSystem. OnBack returns to the map scene, focused
 * on the next level.
 */
using UnityEngine;
using CProto;

public class UIInvasionBattleResult : UIBoxBase
{
	public UILabel _goldLabel;
	public UILabel _resLabel;
	public GameObject _ticketRoot;
	public GameObject _ladderScoreRoot;
	public UILabel _ladderScoreLabel;
	public UILabel _ticketNumLabel;
	public GameObject _button;
	
	public void ShowResult(CMD_INVASION_FIGHT_ENDSC result)
	{
		bool nullResult = result == null;
		uint gold = (uint)(nullResult ? 0 : (int)result.m_uGold);
		uint res = (uint)(nullResult ? 0 : (int)result.m_uMaterial);
		int ticket = (nullResult ? 0 : result.m_nTicket);
		int scoreInc = (nullResult ? 0 : result.m_nScore);
		
		_goldLabel.text = gold.ToString();
		_resLabel.text = res.ToString();
		
		// The ticket and score rows show only for positive values, but their labels are set either
		// way.
		_ticketRoot.SetActive(ticket > 0);
		_ticketNumLabel.text = ticket.ToString();
		
		bool hasScoreInc = scoreInc > 0;
		_ladderScoreRoot.SetActive(hasScoreInc);
		_ladderScoreLabel.text = "+" + scoreInc;
		if (hasScoreInc) {
			GameLayer.LadderBattleSystem.ladderBattle.score += scoreInc; 
		}
		
		// "Step 36, cool down"
		GameLayer.GuideSystem.ShowGuide(36, 0, _button);

		GameLayer.CampSystem.RequestInvasionScore();
	}
	
	public void OnBack() {
		GameLayer.MapSystem.focus = MapFocusType.LinkNextLevel;
		SceneLoading.inst.LoadScene("MapScene", true);
	}
}
