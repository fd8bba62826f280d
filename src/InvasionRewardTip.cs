/*
 * Timed tip that shows gold and material amounts as plain numbers; its LocatePosition override
 * does nothing.
 */
using UnityEngine;

public class InvasionRewardTip : UITipBase
{

	public UILabel _goldLabel;
	
	public UILabel _materialLabel;

	public void ShowTip(int gold, int material)
	{
		_goldLabel.text = gold.ToString();
		
		_materialLabel.text = material.ToString();

		this.hideType = UITipBase.HideType.TimeOut;

		this.Show(true);
	}
	
	protected override void LocatePosition()
	{
	}
}
