/*
 * Fills a popup with a play's localized name and description, then loads its activity icon from
 * the PveActivityIcon resource folder and sizes it pixel-perfect.
 */
using Assets.GameLogic.Data;
using UnityEngine;

public class ProphesyBox : UIBoxBase
{
	public UILabel titleLabel;

	public UILabel descLabel;

	public UI2DSprite activityIcon;

	private PVEPlayData _pvePlayData;

	public void Show(PVEPlayData pvePlayData)
	{
		this._pvePlayData = pvePlayData;
		this.titleLabel.text = Localization.Get(pvePlayData.name);
		this.descLabel.text = Localization.Get(pvePlayData.desc);
		this.activityIcon.sprite2D = ResourceMgr.Load<Sprite>("Images/PveActivityIcon/" + pvePlayData.ActivityIcon);
		this.activityIcon.MakePixelPerfect();
	}
}
