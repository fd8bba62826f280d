/*
 * Fills the reset box from BattleFieldSystem.resetLeftNum: it shows the count, shows the reset
 * button only while resets remain, and sets a green or red hint. Pressing reset asks
 * BattleFieldSystem to reset, then closes the box and shows a confirmation.
 */
using UnityEngine;
using static GameLayer;

public class BattleZoneResetUI: UIBoxBase
{

	public GameObject _resetButton;
	public UILabel _remainTimesLabel;
	public Transform _btnContainer;
	public UILabel _mentionLabel;

	public void ShowResetUI()
	{
		_remainTimesLabel.text = BattleFieldSystem.resetLeftNum.ToString();
		_resetButton.SetActive(BattleFieldSystem.resetLeftNum > 0);
		Vector3 pos = _btnContainer.localPosition;
		// Offsets the container by its content's center, so the buttons stay centered whether or
		// not the reset button is visible.
		pos.x = -(float)NGUIMath.CalculateRelativeWidgetBounds(_btnContainer).center.x;
		_btnContainer.localPosition = pos;
		Color color = BattleFieldSystem.resetLeftNum > 0? Color.green : Color.red;
		_mentionLabel.color = color;
		string str = BattleFieldSystem.resetLeftNum > 0? Localization.Get("warning_ignorereward_desc") : Localization.Get("warning_reset_reject");
		_mentionLabel.text = str;
		
		
	}
	
	public void OnResetBattleZone()
	{
		
		BattleFieldSystem.ResetBattleField(() =>
		                                   {
			OnClose();
			UIManager.ShowConfirmBox(Localization.Get("warning_reset_succed"),	UIConfirmBox.ButtonType.YES,
			                         null, UIConfirmBox.ResultID.All);
		});
		
	}
}
