/*
 * Presents lottery results one at a time. Show resets the altar, clears old cells and opens the
 * box, then AfterAni stores the list and starts at index 0. Each reward becomes a cell tweened
 * from startObj's position to a slot. The tween's end calls OneShowFinished, which starts the next
 * reward, so items appear strictly one after another. After the last one, the lottery is finished
 * and the back button re-enabled. Rewards with a mercenary id first play the 3D mercenary display.
 * onBoxDismissed runs once when the box's closing animation ends.
 */
using System;
using Assets.Core.Helper;
using Assets.GameLogic.Data;
using UnityEngine;
using CProto;

public class TravellerBarResultBox : UIBoxBase
{
    public Action onBoxDismissed;
	public TravellerBarController controller;
    public GameObject itemContain;
    public ItemCell itemCellPrefabs;

    public HeroCell heroCellPrefabs;
    //配置
    public float oneShowTime;
    public ShowMercenary3D showMercenary;
    private ShowMercenary3D showMercenaryInstance;

    //非配置
    private CProto.TrBarRewardItem[] _itemList;
   

    public Transform[] trans;
    public Transform startObj;
    
    /// <summary>
    /// The dismiss callback is cleared after running, so each assignment fires at most once.
    /// </summary>
    protected override void OnAnimationFinished(bool open)
    {
		if (open) 
		{
		}
		else 
		{
            if (onBoxDismissed != null)
            { 
                onBoxDismissed();
                onBoxDismissed = null;
            }
		}
	}
    

    public void ClearAllItems()
    {
    	if (itemContain != null)
	    {
            DRAVEVANHelper.ClearAllChildren(itemContain.transform, false);
        }
    }

    /// <summary>
    /// Slot and start positions are converted in Awake into itemContain's parent space, matching
    /// the tweens, which run with worldSpace false.
    /// </summary>
    Vector3[] positions;

    int showingNum = 0;
    int showMaxNum;

    Vector3 tweenStartPosition;
    /// <summary>
    /// AltarScene is reset and old cells removed before opening, so a new result never shows beside
    /// the previous one.
    /// </summary>
    public void Show(CProto.TrBarRewardItem[] itemList)
    {
        AltarScene.Instance.ResetPosition();
        hideType = HideType.Manual;
        ClearAllItems();
        Show(true, () =>
        {
            AfterAni(itemList);
        });
    }

    public void AfterAni(CProto.TrBarRewardItem[] itemList)
    {
        _itemList = itemList;
        showingNum = 0;
        showMaxNum = itemList.Length;
        ShowChest();
    }

    void Awake()
    {
        tweenStartPosition = itemContain.transform.parent.InverseTransformPoint(startObj.position);
        positions = new Vector3[trans.Length];
        for (int i = 0; i < positions.Length; i++)
        {
            positions[i] = itemContain.transform.parent.InverseTransformPoint(trans[i].position);
        }
    }

	void ShowChest () 
    {
        // One reward uses slot 0; otherwise the first goes to slot 1 and OneShowFinished uses
        // showingNum+1. For 10 rewards, showingNum 0 to 9 fills positions[1] to positions[10], so
        // trans needs 11 entries.
        ShowSingleItem(showMaxNum == 1 ? positions[0] : positions[1]);
    
    }

    private void ShowSingleItem(Vector3 destPos)
    {
        CProto.TrBarRewardItem item = _itemList[showingNum];
        ItemObj itemObj = new ItemObj();
        itemObj.itemID = item.m_nItemId;
        itemObj.itemNum = item.m_nNum;
        itemObj.Reset();

        var addItemCell = new Action(() =>
        {
            var Go = NGUITools.AddChild(itemContain, itemCellPrefabs.gameObject);
            Go.SetActive(true);

            var itemCell = Go.GetComponent<ItemCell>();
	        itemCell.Reset(itemObj);

            TweenPosition tp = Go.AddComponent<TweenPosition>();
            tp.from = tweenStartPosition;
            tp.to = destPos;
            tp.duration = oneShowTime;
            tp.worldSpace = false;
            tp.value = tp.from;
            // NGUI's SetOnFinished replaces the listeners with OneShowFinished and AddOnFinished
            // appends the tips and waving setup; both run when the tween ends.
            tp.SetOnFinished(new EventDelegate.Callback(OneShowFinished));
            tp.AddOnFinished(() =>
            {
                itemCell.showTips = true;

                UIWaving wav = NGUITools.AddMissingComponent<UIWaving>(Go);
                wav.xRange = 0.005f;
                wav.yRange = 0.01f;
                wav.tickInterval = 999;
                wav.speedFactor = 0.008f;

            });
        });

        var addHeroCell = new Action(() =>
            {
                MercenaryBaseData merBaseData = GameLayer.MercenarySystem.GetBaseData(item.m_nMerId);
                var GoMerCell = NGUITools.AddChild(itemContain, heroCellPrefabs.gameObject);
                TweenPosition mtp = GoMerCell.AddComponent<TweenPosition>();
                mtp.from = tweenStartPosition;
                mtp.to = destPos;
                mtp.duration = oneShowTime;
                mtp.worldSpace = false;
                mtp.value = mtp.from;

                var herCell = GoMerCell.GetComponent<HeroCell>();
                // Hero cells are shrunk to 0.75 of the prefab scale.
                GoMerCell.transform.localScale = new Vector3(0.75f,0.75f,0.75f);
                herCell.Reset(merBaseData);
                mtp.SetOnFinished(new EventDelegate.Callback(OneShowFinished));
                mtp.AddOnFinished(() =>
                {
                    UIWaving wav = NGUITools.AddMissingComponent<UIWaving>(GoMerCell);
                    wav.xRange = 0.005f;
                    wav.yRange = 0.01f;
                    wav.tickInterval = 999;
                    wav.speedFactor = 0.008f;
                });
            });

        // The 3D display is created once, reused for later rewards and destroyed in OnDestroy;
        // once it finishes, an item cell is added if the item id is set, otherwise a hero cell.
        if (item.m_nMerId != 0)
        {
            if (showMercenaryInstance == null)
            {
                showMercenaryInstance = Instantiate(showMercenary) as ShowMercenary3D;
            }

            showMercenaryInstance.ShowMercenary(item.m_nMerId, oneShowTime, () =>
            {
                if (item.m_nItemId != 0)
                {
                    addItemCell();
                }
                else
                {
                    addHeroCell();
                }
            },false,itemObj);
            }
        else
        {
            addItemCell();
        }
        
    }

    void OneShowFinished()
    {
        showingNum++;
        if (showingNum < showMaxNum)
        {
            Vector3 posVector = showMaxNum == 1 ? positions[0] : positions[showingNum+1];

            ShowSingleItem(posVector);
        }
        else
        {
            // Only after the last reward ends are the lottery finished and the back button
            // enabled, so the user can't leave mid-sequence.
            AltarScene.Instance.LotteryFinish();
			controller.backBtn.enabled = true;
            GameLayer.GuideSystem.ShowGuide(4, 0, controller.backBtn.gameObject);
            GameLayer.GuideSystem.ShowGuide(11, 0, controller.backBtn.gameObject);
        }
    }
    public void OnBuyBtn()
    {
        controller.OnBuyThing(controller.CurrentType);
    }

    /// <summary>
    /// Plays every Animation under the item container, then runs the action after 0.5 s; with no
    /// cells, it runs at once. Cells are not removed here unless the action does it.
    /// </summary>
    public void OnDisappearItems(Action action)
    {
        if (itemContain.transform.childCount > 0)
        {
            var animations = itemContain.GetComponentsInChildren<Animation>();
            foreach (var ani in animations)
            {
                ani.Play();
            }
            BootScript.Instance.DelayAction(() =>
            {
                action();
            }, 0.5f);
        }
        else
        {
            action();
        }
    }

    private void OnDestroy()
    {
        if (showMercenaryInstance != null)
        {
            UnityEngine.Object.Destroy(showMercenaryInstance.gameObject);
        }
    }
}
