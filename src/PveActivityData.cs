/*
 * Drives one activity cell in a horizontally scrolling carousel. ShowData fills its labels and
 * finds the parent PVEPeriodUI. After that, Update shrinks the cell each frame by its distance
 * from the parent's centre position and rewrites its remaining-count label. While the cell is near
 * full size, it reports itself to the parent as the current activity and shows highlight and lock
 * visuals that follow isOpen.
 */
using UnityEngine;

public class PveActivityData : MonoBehaviour
{
	public UILabel _activityTitleLabel;

	public UILabel _activityPlayDescLabel;

	public int _activityIndex;

	public UILabel apLabel;

	public GameObject hlBgRoot;

	public GameObject hlLockRoot;

	public GameObject hlUnlockRoot;

	public GameObject lockRoot;

	public GameObject contentRoot;

	private float _cellWidth;

	private PVEPeriodUI _rootUI;

	public bool isOpen
	{
		get;
		set;
	}

	public float downScale = 0.4f;

	public void ShowData(string title, string playDesc, int ap)
	{
		this._rootUI = base.transform.GetComponentInParent<PVEPeriodUI>();
		this._cellWidth = this._rootUI.cellWidth;
		this.apLabel.text = ap.ToString();
		this._activityTitleLabel.text = title;
		this._activityPlayDescLabel.text = playDesc;
	}

	private void Update()
	{
		if (this._rootUI)
		{
			Vector3 vector = this._rootUI.transform.InverseTransformPoint(base.transform.position);
			// The distance is capped at one cell width, so with downScale 0.4 the scale runs from
			// 1 at the centre down to 0.6 at one cell or farther away, since (w - 0.4w) / w = 0.6.
			float num = Mathf.Clamp(Mathf.Abs(vector.x - this._rootUI.centerCellOffset), 0f, this._cellWidth);
			base.transform.localScale = (this._cellWidth - num * this.downScale) / this._cellWidth * Vector3.one;
			// Scale passes 0.9 only while the distance is under a quarter cell, because 1 - 0.4 *
			// num / w > 0.9 means num < 0.25w.
			this.SetCenterSprite(base.transform.localScale.x > 0.9f);
		}
		IPVEPeriodSystem pVEPeriodSystem = GameLayer.PVEPeriodSystem;
		int buildingParam = GameLayer.CampSystem.GetBuildingParam(6, 1);
		if (this._activityIndex == 1)
		{
			string text = pVEPeriodSystem.honorChallengeRemainTimes + "/" + buildingParam;
			this._activityPlayDescLabel.text = text;
		}
		else
		{
			string text2 = pVEPeriodSystem.bountyQuestRemainTimes + "/" + buildingParam;
			this._activityPlayDescLabel.text = text2;
		}
	}

	private void SetCenterSprite(bool center = false)
	{
		if (center)
		{
			this._rootUI.RefreshCurrentActivity(this);
			this.hlBgRoot.SetActive(true);
			this.hlUnlockRoot.SetActive(this.isOpen);
			this.hlLockRoot.SetActive(!this.isOpen);
		}
		else
		{
			this.hlBgRoot.SetActive(false);
			this.hlUnlockRoot.SetActive(false);
			this.hlLockRoot.SetActive(false);
		}
		this.lockRoot.SetActive(!this.isOpen);
		this.contentRoot.SetActive(this.isOpen);
	}
}
