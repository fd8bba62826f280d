/*
 * One card in the PvP carousel. SetActivityData, called from PVPPlayUI.Refresh, finds the parent
 * PVPPlayUI, sets isOpen by masking a camp building parameter with this card's activity bit, and
 * picks the status text. Each frame, Update shrinks the card by its distance from the carousel
 * center. Past a scale of 0.9 the card counts as centered: it turns on its mask and highlight and
 * asks the root to update the lock hint.
 */
using UnityEngine;

public class PvpActivityData : MonoBehaviour {
    public UILabel _activityTitleLabel;
    public UILabel _activityPlayDescLabel;
    public int _activityIndex;
    public bool isOpen;
    float _cellWidth;
    PVPPlayUI _rootUI;
    public GameObject hlRoot;
    public GameObject lockRoot;
    public GameObject unlockRoot;
    public GameObject commonMask;
    public float downScale = 0.4f;

    void SetActivityState()
    {
        hlRoot.SetActive(true);
        lockRoot.SetActive(!isOpen);
        unlockRoot.SetActive(isOpen);
    }
	public void SetActivityData(string title, string desc)
    {
        _rootUI = transform.GetComponentInParent<PVPPlayUI>();
        _cellWidth = _rootUI.cellWidth;
        int areaProp = GameLayer.CampSystem.GetBuildingParam(7, 0);
        // The card is open when its bit is set in the parameter. For example, areaProp 6 (binary
        // 110) opens index 4 but not index 8.
        isOpen = !(((int)areaProp & _activityIndex) == 0);
        if (isOpen)
        {
            if (_activityIndex == (int)CProto.PACTIVE.PACTIVE_LADDER)
            {
                _activityPlayDescLabel.text = GameLayer.LadderBattleSystem.ladderBattle.leftNum + "/" + GameLayer.CampSystem.GetBuildingParam((int)CProto.MAPCAMPOBJ.PACTIVE, 1);
            }
            else if (_activityIndex == (int)CProto.PACTIVE.PACTIVE_ARENA)
            {
                if (GameLayer.ArenaSystem.arenaStat == (uint)CProto.ARENA_STAT.ARENA_STAT_NONE)
                {               
                    _activityPlayDescLabel.text = Localization.Get("pvp_notjoin_desc");
                }
                else
                {
                    _activityPlayDescLabel.text = Localization.Get("pvp_join_desc");
                }
            }
            else
            {
				// This branch covers any index other than ladder and arena. A null battleFieldData
				// gives the joined text.
				if(GameLayer.BattleFieldSystem.battleFieldData != null && !GameLayer.BattleFieldSystem.battleFieldData.battleZoneStart){
					_activityPlayDescLabel.text = Localization.Get("pvp_notjoin_desc");
				}else{
					_activityPlayDescLabel.text = Localization.Get("pvp_join_desc");
				}
            }
        }
        else
        { 
            _activityPlayDescLabel.text = string.Empty;
        }

        _activityTitleLabel.text = title;
        SetActivityState();
	}
    void Update()
    {
        // _rootUI is null until SetActivityData runs, so scaling and centering start only after
        // that.
        if (_rootUI)
        {
           Vector3 localPos = _rootUI.transform.InverseTransformPoint(transform.position);
            // Scale = (w - d * downScale) / w, with d clamped to [0, w]. With w 300 and downScale
            // 0.4: d 0 gives 1, d 150 gives 0.8, and d of 300 or more gives 0.6. A scale above 0.9
            // means d is under w / 4.
            float dis = Mathf.Clamp(Mathf.Abs(localPos.x - _rootUI.centerCellOffset), 0, _cellWidth);
            transform.localScale = ((_cellWidth - dis * downScale) / _cellWidth) * Vector3.one;

            SetCenterSprite(transform.localScale.x > 0.9f);
        }
        // The ladder count label is refreshed every frame while open.
        bool isLadder = isOpen && _activityIndex == (int)CProto.PACTIVE.PACTIVE_LADDER;
        if (isLadder)
        {
            _activityPlayDescLabel.text = GameLayer.LadderBattleSystem.ladderBattle.leftNum + "/" + GameLayer.CampSystem.GetBuildingParam((int)CProto.MAPCAMPOBJ.PACTIVE, 1);
        }
	}

    /// <summary>
    /// When centered, highlight shows for an open card and unlockRoot for a closed one, the reverse
    /// of SetActivityState. Off center, both are hidden and lockRoot is left as set.
    /// </summary>
    void SetCenterSprite(bool center = false)
    {
        commonMask.SetActive(center);
        if (center)
        {
            _rootUI.ResetLockMention(this);//设置中央mention
            hlRoot.SetActive(isOpen);
            unlockRoot.SetActive(!isOpen);
        }
        else
        {
            hlRoot.SetActive(false);
            unlockRoot.SetActive(false);
        }
    }
}
