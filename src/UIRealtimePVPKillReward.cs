/*
 * Plays a reward-box sequence for a list of rewards. ShowKillReward stores them, the box appears
 * with the button hidden, and after a 0.5 second delay the box shakes with a spawned particle. Two
 * seconds later the animator returns to idle and the particle is destroyed. One item cell per
 * reward is then placed at a stored anchor position, and the box gives way to the button. Closing
 * the box clears every spawned item cell.
 */
using CProto;
using Assets.Core.Helper;
using UnityEngine;
using Assets.GameLogic.Data;

public class UIRealtimePvpKillReward : UIBoxBase {

    public Animator _animator;
    public GameObject _itemCell;           //宝箱动画外的 itme cell
    public GameObject _buttonWidget;
    public GameObject itemContain;
    public Transform[] _rewardAnchors;
    private Vector3[] positions;
	public GameObject particle;
	private GameObject _particle;
    public GameObject _box;                        //宝箱
	
	private RewardItem[] _rewards;
	private int itemIdx;		//奖品索引
	private int flyToIdx;		//飞到的位置索引
	private int rewardCnt;      // 奖品数量
	private ItemObj[] rewardItems;

    protected override void OnUIToggle(bool open)
    {
        if (!open)
        {
            Clear();
        }
    }

	public void ShowKillReward(RewardItem[] rewards)
	{
        _rewards = rewards;
        Ready();
	}

    private void Ready()
    {
        _box.SetActive(true);
        _buttonWidget.SetActive(false);
        // The anchors' local positions are copied here, and reward placement reads them from this
        // array.
        positions = new Vector3[_rewardAnchors.Length];
        for (var i = 0; i < positions.Length; i++)
        {
            positions[i] = _rewardAnchors[i].localPosition;
        }

		BootScript.Instance.DelayAction(() => {
			ShakeRewardBox();
		}, 0.5f);
    }

	public void ShakeRewardBox()
	{
		_particle = GameObject.Instantiate(particle) as GameObject;
		_animator.SetTrigger("shake");
		BootScript.Instance.DelayAction(() => {

			_animator.SetTrigger("idle");
			StartRewardAnimation();
		}, 2f);
	}
	
	private void StartRewardAnimation()
	{
		_particle.SetActive(false);
		Destroy(_particle);
		FlyReward();
		AnimationFinish();	
	}

	private void FlyReward()
	{
		rewardCnt = _rewards.Length;
		rewardItems = new ItemObj[rewardCnt];
		for(int i = 0; i < rewardCnt; ++i)
		{
			ItemObj temp = new ItemObj();
			temp.itemID = _rewards[i].m_nItemId;
			temp.itemNum = _rewards[i].m_nNum;
			temp.Reset();
			rewardItems[i] = temp;
		}
		itemIdx = 0;
		// A single reward takes anchor 0; otherwise rewards fill anchors from 1. For example,
		// three rewards land on anchors 1, 2 and 3, so more than one reward needs one more anchor
		// than there are rewards.
		flyToIdx = (rewardCnt == 1 ? 0 : 1);
		while (itemIdx < rewardCnt)
		{
			AddItemCell(rewardItems[itemIdx], positions[flyToIdx++]);
			itemIdx++;
		}
	}

    private void AddItemCell(ItemObj itemObj, Vector3 position)
    {
        // Each cell is a copy of the template cell placed under itemContain, which Clear empties
        // when the box closes.
        GameObject go = NGUITools.AddChild(itemContain, _itemCell.gameObject);
        go.SetActive(true);
        var itemCell = go.GetComponent<ItemCell>();
        itemCell.Reset(itemObj);
        itemCell.transform.localPosition = position;
        itemCell.showTips = true;
        var waveBehaviour = NGUITools.AddMissingComponent<UIWaving>(go);
        waveBehaviour.xRange = 0.005f;
        waveBehaviour.yRange = 0.01f;
        waveBehaviour.tickInterval = 999;
        waveBehaviour.speedFactor = 0.008f;
    }

	private void OneFlyFinish()
	{
		if (itemIdx + 1 < rewardCnt)
        {
            AddItemCell(rewardItems[++itemIdx], positions[++flyToIdx]);
        }
		else
		{
			AnimationFinish();
		}
    }

	private void AnimationFinish()
	{
		_box.SetActive(false);
		_buttonWidget.SetActive(true);
	}

    public void OnRewardBtnClick()
    {
        // The button starts the shake and placement steps again with the stored rewards.
        ShakeRewardBox();
    }

    private void Clear()
    {
        itemContain.transform.ClearAllChildren();
    }

}
