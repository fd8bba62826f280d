/*
 * Runs the map screen's HUD. A buff cell table is refilled from the field system's buff list on
 * start, on every reward event and on every reset, and a reset also clears the current battle
 * point. The refresh button chooses between a reset prompt and the buy screen, depending on resets
 * left and unclaimed rewards. Event handlers added in Start are removed in OnDestroy.
 */
using UnityEngine;
using System.Linq;
using Assets.Core.Helper;
using CProto;
using Assets.GameLogic.Data;

public class BattleFieldMapUI : MonoBehaviour
{
    public static BattleFieldMapUI Inst;

	public CellTable cellTable;
	
    IBattleFieldSystem battleFieldSystem;

    BattleFieldMapController _mapController;

    void Awake()
    {
        Inst = this;   
    }

	// Use this for initialization
	void Start () 
	{
        _mapController = BattleFieldMapController.Instance;
        battleFieldSystem = GameLayer.BattleFieldSystem;
        battleFieldSystem.rewardEvent += OnReward;
		battleFieldSystem.resetEvent += BattleZoneReset;
		
		SetBattleBufferUI();
	}
	
    void OnReward(int id)
	{
		SetBattleBufferUI();
	}
	
	void BattleZoneReset()
	{
		GameLayer.BattleFieldSystem.currentBattlePointData = null;
		SetBattleBufferUI();
	}
	
	/// <summary>
	/// The cell count is set even when the list is empty, so an empty buff list leaves no cells.
	/// The counter i pairs the list's enumeration order with the cell order.
	/// </summary>
	void SetBattleBufferUI()
	{
        var buffs = battleFieldSystem.battleFieldBuffList;
		cellTable.SetCellCount(buffs.Count);
		
		if(buffs.Count > 0)
		{
			int i = 0;
            foreach(var buffData in buffs)
			{	
				var cell = cellTable.GetCell(i++).GetComponent<BuffCell>();
				cell.ShowSimpleCell(buffData);
				// The handler is assigned rather than added, so repeated refills do not stack
				// click handlers on a cell.
				cell.OnClickEvent = delegate(BattleFieldBuffData data) {
					ShowGainedBuff(data);
				};
			}
		}
	}
	
	void ShowGainedBuff(BattleFieldBuffData buffData)
	{
		UIManager.TogglePopupUI<GainBuffUI>("UIPrefabs/GainBuffUI", delegate (GainBuffUI box)
			{
				box.ShowBuffData(buffData);
			}
		);
	}
	
	public void ShowGainRewardUI()
    {
    }

    public void OnBattleFieldRefresh()
    {
        // The reset prompt appears only when resets remain and some reward point is unclaimed;
        // every other case goes to the buy screen.
        if(battleFieldSystem.resetLeftNum != 0 && CheckRewardState())
        {
             UIManager.TogglePopupUI("UIPrefabs/ResetMentionUI");
        }
        else
        {
			UIManager.ShowBoughtMentionUI(delegate(BoughtMentionUI box) {
				box.ShowBoughtUI(ConsumeType.BattleZone);
			});
        }
    }

    /// <summary>
    /// True when any non-fight point is opened and its reward is not yet claimed.
    /// </summary>
    bool CheckRewardState()
    {
        var tree = battleFieldSystem.battleFieldData.pointTree;
        return tree.Any(node=>
            !BattleFieldHelper.IsFightPoint(node.data.data.m_nId)
            && node.data.data.m_nFlag!=0//已开启
            && node.data.data.m_nRewardFlag==0);//未领取
    }
	
    public void OnBack()
    {
        // Sets the camp focus before loading the camp scene.
        GameLayer.CampSystem.focus = CampFocusType.PVP;
        SceneLoading.inst.LoadScene("CampScene");
    }
	
	void OnDestroy()
	{
		battleFieldSystem.rewardEvent -= OnReward;
		battleFieldSystem.resetEvent -= BattleZoneReset;
        Inst = null;
	}
}
