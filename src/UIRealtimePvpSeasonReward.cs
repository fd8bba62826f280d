/*
 * Plays the season reward opening. On open it reads the stored reward level from the role's local
 * config and asks the PvP system for the reward, which calls Ready. A click on the box runs a
 * shake animation and, after a delay, places one item cell per reward at the cached anchor
 * positions and shows the finish button. OnFinish invokes OnCloseEvent before closing, and Clear
 * empties the item container when the box closes. WidgetFly is a separate component that moves its
 * transform to a target along two normalised curves, then hides itself and invokes a callback.
 */
using UnityEngine;
using System;
using Assets.GameLogic.Data;
using Assets.Core.Helper;

public class UIRealtimePvpSeasonReward : UIBoxBase
{
	public UITexture _realtimePvpRewardBoxTexture;
	public UILabel _realtimePvpRewardLevelLabel;
	public GameObject _boxOpenWidget;

	public Animator _animator;

	public GameObject _itemCell;
	public GameObject _buttonWidget;
	public GameObject itemContain;
	public Transform[] _rewardAnchors;
	Vector3[] positions;

	public GameObject particle;
	GameObject _particle;


	int _rewardLv;

	public Action OnCloseEvent { get; set; }

	bool _finish { get { return true; } }
	int itemIdx;
	int flyToIdx;
	int rewardCnt;

	ItemObj[] rewardItems;

	protected override void OnUIToggle(bool open)
	{
		if(open) {
			_rewardLv = DRAVEVANHelper.ParseToInt(LocalConfig.GetStringForRole("realtimePvpSeasonRewardLevel", string.Empty));
			GameLayer.RealtimePVPSystem.RequestSeasonReward(Ready);
		}
		else {
			Clear();
		}
	}

	void Ready()
	{
		_realtimePvpRewardBoxTexture.collider.enabled = true;
		_buttonWidget.SetActive(false);
		// Anchor world positions are cached here so that FlyReward can place items without reading
		// the transforms again.
		positions = new Vector3[_rewardAnchors.Length];
		for (int i = 0; i < positions.Length; i++)
		{
            positions[i] = _rewardAnchors[i].position;
        }

        _realtimePvpRewardBoxTexture.gameObject.SetActive(true);
		_boxOpenWidget.SetActive(true);

        // As in the rank window, the label shows the reward level minus one.
        _realtimePvpRewardLevelLabel.text = (_rewardLv - 1).ToString();
        _realtimePvpRewardBoxTexture.mainTexture = ResourceMgr.Load<Sprite>("Images/RealtimePvp/realtimePvpRewardBox_" + _rewardLv).texture;
	}

	void ShakeRewardBox()
	{
		_boxOpenWidget.SetActive(false);
		_buttonWidget.SetActive(false);

		// anim
		_particle = GameObject.Instantiate(particle) as GameObject;
		_animator.SetTrigger("shake");
		// After the delay the animator returns to idle and the rewards are laid out.
		BootScript.Instance.DelayAction(() =>
			{
				_animator.SetTrigger("idle");
				StartRewardAnimation();
			}, 2, false);
	}

	void StartRewardAnimation()
	{
		_particle.SetActive(false);
		GameObject.Destroy(_particle);
		_realtimePvpRewardBoxTexture.gameObject.SetActive(false);

		FlyReward();
		// The button is shown right after the items are placed.
		AnimationFinish();
	}

	void CountRewardCount(PvpSeasonReward data)
	{
		rewardCnt = 0;
		for (int i = 0, cnt = data.item.Length; i < cnt; i++)
		{
			// Only entries with a positive item id and a positive amount are counted.
			if(data.item[i] > 0 && data.num[i] > 0)
			{
				rewardCnt++;
			}
		}
	}

	void FlyReward()
	{
		PvpSeasonReward rewardData = GameLayer.RealtimePVPSystem.GetRealtimePvpSeasonRewardByLevel(_rewardLv);
		CountRewardCount(rewardData);
		//刷奖励
		rewardItems = new ItemObj[rewardCnt];
		for (int i = 0; i < rewardCnt ; i++)
		{
			ItemObj itemObj = new ItemObj();
			itemObj.itemID = rewardData.item[i];
			itemObj.itemNum = rewardData.num[i];
			itemObj.Reset();
			rewardItems[i] = itemObj;
		}
		itemIdx = 0;
		// A single reward goes to anchor 0; several rewards start at anchor 1. For example, three
		// rewards use anchors 1, 2 and 3, so there must be more anchors than rewards.
		flyToIdx = rewardCnt == 1 ? 0 : 1;
		while (itemIdx < rewardCnt)
		{
			AddItemCell(rewardItems[itemIdx], positions[flyToIdx++]);
			itemIdx++;
		}

	}

	void AddItemCell(ItemObj itemObj, Vector3 position)
	{
		// Each cell is a copy of the template under itemContain, so Clear can remove all of them
		// together.
		GameObject obj = NGUITools.AddChild(itemContain, _itemCell.gameObject);
		obj.SetActive (true);
		ItemCell itemCell = obj.GetComponent<ItemCell>();
		itemCell.Reset(itemObj);
		itemCell.transform.position = position;
		itemCell.showTips = true;
		
		// Adds a slow, small waving motion to each placed item.
		UIWaving waving = NGUITools.AddMissingComponent<UIWaving>(obj);
		waving.xRange = 0.005f;
		waving.yRange = 0.01f;
		waving.tickInterval = 999f;
		waving.speedFactor = 0.008f;
	}


	void OneFlyFinish()
	{
		if(itemIdx + 1 < rewardCnt)
		{
			AddItemCell(rewardItems[++itemIdx], positions[++flyToIdx]);
		}
		else
		{
			AnimationFinish();
		}
	}

	void AnimationFinish()
	{
		_buttonWidget.SetActive(true);
	}

	public void OnRewardBtnClick()
	{
		ShakeRewardBox();
		// Disabling the box's collider stops a second click from replaying the shake.
		_realtimePvpRewardBoxTexture.collider.enabled = false;
	}

	void Clear()
	{
		// Dropping the callback on close means a later opening needs a new OnCloseEvent.
		OnCloseEvent = null;
		itemContain.transform.ClearAllChildren(false);
	}

	public void OnFinish()
	{
		// Invoked before base.OnClose.
		if(OnCloseEvent != null) {
			OnCloseEvent();
		}
		base.OnClose();
	}
}

public class WidgetFly : MonoBehaviour {

	public AnimationCurve _curveUpX = new AnimationCurve() ;

	public AnimationCurve _curveY = new AnimationCurve() ;

	public float interval = 1 ;

	public bool ignoreTimeScale = true;

	private Transform _cachedTrans ;

	private Action _animationFinish ;

	private Vector3 _startPoint ;

	private float _maxX ;

	private float _maxY ;

	private Keyframe _lastXKey ;
	
	private Keyframe _lastYKey ;

	private bool _isStarted ;

	private float _time ;

	/// <summary>
	/// Records the start point and the target in the parent's local space, or in its own space if
	/// there is no parent. It also stores the last keys of both curves; each curve needs at least
	/// one key.
	/// </summary>
	public void Fly (Transform target, Action onFlyFinished)
	{
		gameObject.SetActive (true) ;

		_cachedTrans = transform ;

		_startPoint = _cachedTrans.localPosition ;

		Vector3 pos = (_cachedTrans.parent ?? _cachedTrans).InverseTransformPoint(target.position) ;
	
		_maxX = pos.x - _startPoint.x ;

		_maxY = pos.y - _startPoint.y ;

		_lastXKey = _curveUpX[_curveUpX.length - 1] ;

		_lastYKey = _curveY[_curveY.length - 1] ;

		_animationFinish = onFlyFinished ;

		_isStarted = true ;

		_time = 0 ;

	}

	private void FlyFinish ()
	{
		gameObject.SetActive (false) ;

		if (_animationFinish != null)
		{
			_animationFinish () ;

			// Cleared after use, so each Fly call fires its callback only once.
			_animationFinish = null ;
		}
	}

	void Update ()
	{
		if (_isStarted)
		{
			if (_time >= interval)
			{
				_isStarted = false ;

				FlyFinish () ;
			}
			else
			{
				// Elapsed time is scaled onto the curve's own time range. For example, with
				// interval 1 and the last key at time 2, half-way evaluates the curve at time 1.
				float relativelyXTime = _time / interval * _lastXKey.time;

				float relativelyYTime = _time / interval * _lastYKey.time ;

				float valueX = _curveUpX.Evaluate(relativelyXTime) ;

				float valueY = _curveY.Evaluate(relativelyYTime) ;

				// Each curve value is divided by its last key's value, so the offset reaches the
				// full distance at the final key. A value of 2 against a last value of 4 moves
				// half of _maxX.
				float realValueX = valueX / _lastXKey.value * _maxX ;

				float realValueY = valueY/ _lastYKey.value * _maxY ;

				Vector3 pos = _startPoint ;

				pos.x += realValueX ;

				pos.y += realValueY ;

				_cachedTrans.localPosition = pos ;

				// Time is advanced after positioning, so the final frame ends the flight without
				// snapping exactly to the target.
				_time += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime ;
			}
		}
	}
}
