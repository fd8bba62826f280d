/*
 * Drives the level-selection box for a PVE play. Show fills the level buttons, remaining tries,
 * cost, description and icon, and records the cooldown end time. Update compares that time with
 * server-adjusted now every frame. While the cooldown runs, it greys and disables all battle
 * buttons. Otherwise it enables only unlocked buttons, and only when tries remain. OnRefreshCD
 * clears the cooldown after a confirmed purchase. OnButtonClick checks action points and opens the
 * level info UI for the clicked cell.
 */
using Assets.GameLogic.Data;
using CProto;
using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine;

public class PVEPeriodLevelChoosingBox : UIBoxBase
{
	public UILabel titleLabel;
	public CellTable buttonTable;
	public UIScrollText descLabel;
	public UILabel remainTimesLabel;
	public UILabel challengeCostLabel;
	public UILabel cdLabel;
	public UIDisableButton refreshCd;
	public GameObject timeContainer;
	public UI2DSprite activityIcon;

	private PVEPlayData _pvePlayData;

	private DateTime _nextTime;

	public Transform _bottomTransform;

	/// <summary>
	/// Greyed text colour and outline used by SetLabel for buttons that cannot be played.
	/// </summary>
	Color grey    = new Color(0x20 / (float)0xff, 0x20 / (float)0xff, 0x20 / (float)0xff);
	Color light   = new Color(0xc1 / (float)0xff, 0xc1 / (float)0xff, 0xc1 / (float)0xff, 0x4b / (float)0xff);
	
	public void Show(PVEPlayData pvePlayData)
	{
		_pvePlayData = pvePlayData;
		var periodSystem = GameLayer.PVEPeriodSystem;
		// Update and OnButtonClick later read this flag to choose which play's data applies.
		periodSystem.playingBountyQuest = pvePlayData == periodSystem.bountyQuestPlayData;
		titleLabel.text = Localization.Get(pvePlayData.name);
		int lv = GameLayer.CampSystem.GetBuildingParam(6, 0);
		buttonTable.SetCellCount(GlobalConf.GetValue(CONSTANT.LIFEATT_CURE));
		for (int i=0;i < buttonTable.CellCount; ++i)
		{
			PveButton btn = buttonTable.GetCell(i).GetComponent<PveButton>();
			// Cells at or above the building level are locked, e.g. level 2 leaves cells 0 and 1
			// open and locks cell 2 onward.
			btn.isLocked = i >= lv;
			 buttonTable.GetCell(i).GetComponentInChildren<UILabel>().text = Localization.Get("PVEPeriod_desc_level_" + (i + 1));
			 buttonTable.GetCell(i).GetComponentInChildren<UILabelStyle>().ApplyStyle();
		}
		buttonTable.RePosit(buttonTable.CellCount, CellTable.Povit.Center);
		if (pvePlayData.ID == periodSystem.bountyQuestPlayData.ID)
		{
			// The stored next time is seconds since 1970-01-01 and is turned into a DateTime here.
			_nextTime = new DateTime(1970, 1, 1).AddSeconds(GameLayer.PVEPeriodSystem.BQNextTime);
			remainTimesLabel.text = "" + periodSystem.bountyQuestRemainTimes;
			challengeCostLabel.text = GlobalConf.GetValue(CONSTANT.PLAYERATT_MONEY_COST_TOTAL).ToString();
		}
		else
		{
			_nextTime = new DateTime(1970, 1, 1).AddSeconds(GameLayer.PVEPeriodSystem.HCNextTime);
			remainTimesLabel.text = "" + periodSystem.honorChallengeRemainTimes;
			challengeCostLabel.text = GlobalConf.GetValue(CONSTANT.PLAYERATT_COUNT).ToString();
		}

		descLabel.text = Localization.Get(pvePlayData.desc);
		activityIcon.sprite2D = ResourceMgr.Load<Sprite>("Images/PveActivityIcon/" + pvePlayData.ActivityIcon);
		activityIcon.MakePixelPerfect();
	}
	
	/// <summary>
	/// Joins the strings with newlines between them and none after the last; an empty list gives an
	/// empty string.
	/// </summary>
	private string FormatString(List<string> strs)
	{
		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < strs.Count; ++i)
		{
			sb.Append(strs[i]);
			if (i != strs.Count - 1)
				sb.Append('\n');
		}
		return sb.ToString();
	}


	private void Update() {

		var time = _nextTime;

        // Remaining cooldown is the stored end time minus local now shifted by the server time
        // offset. It is positive while the cooldown runs.
        TimeSpan timeSpan = (time - DateTime.Now.AddSeconds(GameLayer.RoleSystem.timeSpanServer.TotalSeconds));
		for (int i = 0; i < buttonTable.CellCount; i++)
		{
			PveButton button = buttonTable.GetCell(i).GetComponent<PveButton>();
			UIDisableButton btn = button.battleBtn;
			// Remaining tries are parsed back from the label text, so that label must hold a plain
			// integer as written by Show.
			cdLabel.enabled = int.Parse(remainTimesLabel.text) > 0;
			UILabel label = button.GetComponentInChildren<UILabel>();
			if (timeSpan.TotalSeconds > 0)
		    {
				// Shows only the minutes and seconds parts of the span as "mm:ss".
				cdLabel.text = timeSpan.Minutes.ToString("00") + ':' + timeSpan.Seconds.ToString("00");
				refreshCd.Enable(int.Parse(remainTimesLabel.text) > 0);
				btn.Enable(false);
				timeContainer.SetActive(int.Parse(remainTimesLabel.text) > 0);
				SetLabel(label);
			}
			else
			{
				refreshCd.Enable(false);
				// Once the cooldown ends, a button is playable only if it is unlocked and tries
				// remain; every other case gets the greyed style.
				if (!button.isLocked)
				{
					btn.Enable(int.Parse(remainTimesLabel.text) > 0);
					if(int.Parse(remainTimesLabel.text) > 0)
					{
						label.GetComponent<UILabelStyle>().ApplyStyle();
					}
					else
					{
						SetLabel(label);
					}
				}
				else
				{
					btn.Enable(false);
					SetLabel(label);
				}
				cdLabel.text = string.Empty;
				timeContainer.SetActive(false);
			}
		}
		// With the timer hidden, the bottom row shifts 69 units right; with it shown, the row
		// stays at x 0.
		_bottomTransform.transform.localPosition = Vector3.right * (timeContainer.activeInHierarchy ? 0 : 69);
	}

	/// <summary>
	/// Applies the greyed, outlined look; ApplyStyle on the label's UILabelStyle restores the
	/// normal look.
	/// </summary>
	private void SetLabel(UILabel label)
	{
		label.color = grey;
		label.effectStyle = UILabel.Effect.Outline8;
		label.effectColor = light;
	}

	public void OnRefreshCD()
	{
        // The VIP privilege checked depends on which play is active. Nothing happens unless that
        // check passes.
        if ((GameLayer.PVEPeriodSystem.playingBountyQuest && GameLayer.RoleSystem.VipPrivilegeLimit(VIPPRIVILEGE.BOUNTY_PVE_RIGHTNOW_TIMES, true))
            || (!GameLayer.PVEPeriodSystem.playingBountyQuest && GameLayer.RoleSystem.VipPrivilegeLimit(VIPPRIVILEGE.HALL_PVE_RIGHTNOW_TIMES, true)))
        {
            UIManager.ShowConfirmBox(Localization.Format("ladder_resetcd_desc", GlobalConf.GetValue(CONSTANT.GLOBAL_CONFIG_PVE_CD_RESET_COST_NUM)),
                UIConfirmBox.ButtonType.YESNO, result =>
                {
                    // The reset runs only on YES and when the configured cost can be paid.
                    if (result == UIConfirmBox.ResultID.YES && GameLayer.RoleSystem.CostEnough(GlobalConf.GetValue(CONSTANT.GLOBAL_CONFIG_PVE_CD_RESET_COST_TYPE), GlobalConf.GetValue(CONSTANT.GLOBAL_CONFIG_PVE_CD_RESET_COST_NUM), true))
                    {
                        GameLayer.PVEPeriodSystem.PVEResetCD(_pvePlayData.ID,()=>
                        {
                            if (_pvePlayData.ID == GameLayer.PVEPeriodSystem.bountyQuestPlayData.ID)
                            {
                                // Zeroing both the local end time and the system's value makes the
                                // next Update see a negative span and unlock the buttons.
                                _nextTime = new DateTime(1970, 1, 1);
                                GameLayer.PVEPeriodSystem.BQNextTime = 0;
                            }
                            else
                            {
                                _nextTime = new DateTime(1970, 1, 1);
                                GameLayer.PVEPeriodSystem.HCNextTime = 0;
                            }
                        });
                    }
                }, UIConfirmBox.ResultID.All, false, Localization.Get("btn_label_buy"));
        }
	}
	
	public void OnButtonClick()
	{
		int idx = 0;
		for (int i = 0; i < buttonTable.CellCount; ++i)
		{
			// The clicked button's parent is matched against the cells; if no cell matches, idx
			// stays 0.
			if (UIButton.current.transform.parent == buttonTable.GetCell(i))
			{
				idx = i;
				break;
			}
		}
		// This is the same cost key Show used for the cost label of each play type.
		int cost = _pvePlayData.ID == GameLayer.PVEPeriodSystem.bountyQuestPlayData.ID
			? GlobalConf.GetValue(CONSTANT.PLAYERATT_MONEY_COST_TOTAL)
			: GlobalConf.GetValue(CONSTANT.PLAYERATT_COUNT);
		if (GameLayer.RoleSystem.actionPoint < cost)
		{
			UIManager.ShowLackActionPointBox(null);
			return;
		}
		var system = GameLayer.PVEPeriodSystem;
		// Levels are stored 1-based, so cell 0 becomes level 1.
		system.levelChosen = (byte) (idx + 1);
		GameLayer.BattleSystem.battleType = BattleType.PVEPERIOD;
	    var pvePlayData = system.playingBountyQuest ? system.bountyQuestPlayData : system.honorChallengePlayData;

			// The cost passed on is parsed from the label with spaces removed.
			UIManager.ShowPopupUI<LevelInfoUI>("UIPrefabs/LevelInfoUI",
				ui => ui.Show(pvePlayData.level[idx], int.Parse(challengeCostLabel.text.Replace(" ", "")),
					CONSTANT.OBJNONE));

	}
}
