/*
 * Animates resources and items flying across the UI from a source widget to a target, reusing
 * pooled ResFly objects found under the UI manager's fly roots when Start runs. A currency flight
 * splits its amount into at most 15 pieces. Each arriving piece adds its share to the matching
 * player label, the first arrival pops a "+amount" bubble, and the last one runs the callback. An
 * item flight launches one piece upward and queues it, and a coroutine started in Start releases
 * queued items 0.15 seconds apart. The static AddFly methods read Instance and _inst, so Awake and
 * Start must have run first.
 */
using UnityEngine;
using System.Collections;
using Assets.GameLogic.Data;
using Assets.Core.Helper;
using System;
using System.Collections.Generic;

//for UI Resource dynamic fly in front.
public class ResFlyManager : MonoBehaviour
{
	public static ResFlyManager Instance = null;
	/// <summary>
	/// Every AddFly call sets this and leaves it set, so the last call also decides which pool
	/// ClearFlyRes hides.
	/// </summary>
	bool _isItem = false;
	
	static ResFlyManager _inst;
	private List<GameObject> _flyCacheList;
    private List<GameObject> _flyCacheList2;
    /// <summary>
    /// Amount one flying piece stands for, per resource, before the 15-piece cap is applied.
    /// </summary>
    private int coinUnit = 100;
    private int crystalUnit = 10;
    private int apUnit = 2;
    private int expUnit = 50;
    private int resUnit = 5;
    private int maxFlyCount = 15;

    public List<GameObject> flyCacheList
    {
        get
        {
            // The flyRoot pool serves NGUI-panel flights and items; everything else uses the
            // spriteFlyRoot pool.
            if (_useNGUIPanel || _isItem)
                return _flyCacheList;
            return _flyCacheList2;
        }
    }
    public int _index = 0;

	public int cacheCnt
	{ get {return flyCacheList.Count;} }
	
	void Awake()
	{  
	    Instance = this;
	}
	
	void Start() 
	{
	    _flyCacheList = new List<GameObject>();
	    _flyCacheList2 = new List<GameObject>();
        foreach (var item in UIManager.Inst.flyRoot.GetComponentsInChildren<ResFly>(true))
        {
            _flyCacheList.Add(item.gameObject);
        }
        foreach (var item in UIManager.Inst.spriteFlyRoot.GetComponentsInChildren<ResFly>(true))
        {
            _flyCacheList2.Add(item.gameObject);
        }
        _inst = this;
        StartCoroutine(ItemFlyIEnumerator());
	}
    public bool _useNGUIPanel = true;
    private Queue _itemQueue = new Queue();
    /// <summary>
    /// Currency batches still in flight across all calls; item flights are not counted.
    /// </summary>
    private static int flying = 0;
    private ItemData itemData;

	void OnDestroy()
	{
		Instance = null;
	}

	public static void AddFly(GameObject from, GameObject to, string itemName, int maxCount, Action action = null, bool isItem = false)
	{
        Instance._isItem = isItem;
        if (!isItem)
        {
            flying++;
        }
	    int unit = 0;
        UILabel valueChangeLabel;
        if (itemName == "icon_coin")
	    {
	        unit = _inst.coinUnit;
            valueChangeLabel = PlayerInfo.Inst.coinLabel;
	    }
        else if (itemName == "icon_diamond")
	    {
            unit = _inst.crystalUnit;
            valueChangeLabel = PlayerInfo.Inst.crystalLabel;
        }
        else if (itemName == "icon_ap")
	    {
            unit = _inst.apUnit;
            valueChangeLabel = PlayerInfo.Inst.actionPointLabel;
        }
        else
	    {
            unit = _inst.resUnit;
            valueChangeLabel = PlayerInfo.Inst.buildingResLabel;
        }
        // Example: 1537 coins gives 1537/100 = 15 pieces, so unit = 102 and offsetCount = 7, and
        // the last arrival adds 109 for a total of 1537. Fifty coins gives max(1, 0) = 1 piece
        // carrying all 50, with no offset because the remainder is already in unit.
        int flyCount = Mathf.Min(_inst.maxFlyCount, Mathf.Max(1, maxCount / unit));
        unit = maxCount / flyCount;
	    int offsetCount = flyCount == 1 ? 0 : maxCount % flyCount;
        bool bubble = false;
        for (int i = 0; i < flyCount; ++i)
        {
            
            GameObject item = _inst.GetFlyItem();
            NGUIMath.OverlayPosition(item.transform, from.transform);
            
            if (isItem)
                item.GetComponent<ResFlyItem>().SetItem(_inst.itemData);
            else
                item.GetComponent<ResFlyItem>().SetSprite(itemName);
            // Z is flattened to 0 in local space after overlaying the piece on the source.
            Vector3 p = item.transform.localPosition;
            p.z = 0;
            item.transform.localPosition = p;

            if (isItem)
            {
                // Items rise 150 units above the source and wait in _itemQueue; the break after
                // the first piece means an item flight uses one pooled object.
                Vector3 pos = item.transform.parent.TransformPoint(item.transform.localPosition + Vector3.up * 150);
                ResFly rf = ResFly.AddFly(item, pos, (duration) => {if (PlayerInfo.Inst) PlayerInfo.Inst.RefreshLeaderShip(); if (action != null) action();});
                _inst._itemQueue.Enqueue(rf);
                break;
            }
            ResFly.AddFly(item, to.gameObject, (duration) => {
                bool flag = PlayerInfo.Inst != null;
                //Show banner increase value
                if (!bubble && flag)
                {
                    GameObject bubble1 = NGUITools.AddChild(UIManager.Inst.frontUIRoot, ResourceMgr.Load<GameObject>("UIPrefabs/FrontUI/BubbleLable"));
                    bubble1.GetComponent<UILabel>().text = "+" + maxCount.ToString();
                    bubble1.transform.position = valueChangeLabel.transform.position;

                    TweenPosition tp = bubble1.GetComponent<TweenPosition>();
                    tp.from = bubble1.transform.localPosition;
                    tp.to = tp.from + new Vector3(_inst.tpX, _inst.tpY, 0);

                    bubble1.GetComponent<UIPlayTween>().Play(true);
                    bubble = true;
                }
                //update num of resources;
                flyCount--;
                if (flyCount == 0)
                {
                    unit += offsetCount;
                    flying--;
                }
                if (flag)
                {
                    // Spaces are removed before parsing. The action point label keeps the A/B form
                    // and only A grows, so 8/20 plus 2 becomes 10/20.
                    if (valueChangeLabel != PlayerInfo.Inst.actionPointLabel)
                    {
                        valueChangeLabel.text = "" +
                            (DRAVEVANHelper.ParseToInt(valueChangeLabel.text.Replace(" ", string.Empty)) + unit);
                    }
                    else
                    {
                        string[] numS = valueChangeLabel.text.Split('/');
                        if (numS.Length == 2)
                        {
                            valueChangeLabel.text = DRAVEVANHelper.ParseToInt(numS[0]) + unit + "/" + numS[1];
                        }
                        else
                        {
                            MessageMgr.DebugError("ActionLabel format not \"A/B\". Text : " + valueChangeLabel.text);
                        }
                    }
                }
                // Role info change fires whenever an arrival leaves no currency batch in flight.
                if (flying == 0)
                {
                    GameLayer.RoleSystem.FireRoleInfoChange();
                }
                if (flyCount == 0 && action != null)
                {
                    action();
                }

                //play extern fly2 animation if exist 
                if (flag)
                {
                    // The target plays its own tween on every arrival while PlayerInfo exists.
                    to.GetComponent<UIPlayTween>().Play(true);
                }
            }).InitResFlyAction();
        }
	}
    private float tpX = 50f;
    private float tpY = -80f;

    public static void AddFly(GameObject from, ItemData itemData, int count, Action action = null)
	{
        _inst.itemData = itemData;
        bool needExpress;
        if (
            itemData.type == (int)ItemType.COIN ||
            itemData.type == (int)ItemType.AP ||
            itemData.type == (int)ItemType.DIAMOND ||
            itemData.type == (int)ItemType.RES
            ) 
        {
            needExpress = false;
        }
        else
        {
            needExpress = true;
        }
        GameObject toItem = null;
        if (!needExpress)
        {
            // Coin, AP and diamond have fixed targets. RES goes to the battle treasure box when a
            // BattleUI exists and to the resource bar otherwise. Other types pass a null target
            // and fly as items, which don't use the target.
            if (itemData.type == (int)ItemType.COIN)
            {
                toItem = PlayerInfo.Inst.coinFlyTrans.gameObject;
            }
            else if (itemData.type == (int)ItemType.AP)
            {
                toItem = PlayerInfo.Inst.apFlyTrans.gameObject;
            }
            else if (itemData.type == (int)ItemType.DIAMOND)
            {
                toItem = PlayerInfo.Inst.crystalFlyTrans.gameObject;
            }
            else if (BattleUI.Instance)
            {
                toItem = BattleUI.Instance.treausreBox.transform.gameObject;
            }
            else if (itemData.type == (int)ItemType.RES)
            {
                toItem = PlayerInfo.Inst.resFlyTrans.gameObject;
            }
        }

        AddFly(from, toItem, itemData.icon, count, action, needExpress);
	}

    public static void AddFly(GameObject from, GameObject to, ItemData itemData, Action action)
    {
        // A single item flies straight to the given target from the item pool, without the queue
        // delay.
        Instance._isItem = true;
        GameObject item = _inst.GetFlyItem();
        NGUIMath.OverlayPosition(item.transform, from.transform);
        item.GetComponent<ResFlyItem>().SetItem(itemData);
        Vector3 p = item.transform.localPosition;
        p.z = 0;
        item.transform.localPosition = p;
        ResFly.AddFly(item, to.gameObject, (duration) => {action.Invoke();}).InitResFlyAction();
    }

    public static void ClearFlyRes()
    {
        // Hides every active piece in the pool currently chosen by _useNGUIPanel and _isItem, then
        // clears notifyDelay.
        foreach (var item in _inst.flyCacheList)
        {
            if (item && item.activeInHierarchy)
                item.SetActive(false);
        }

        GameLayer.RoleSystem.notifyDelay = false;
    }

    IEnumerator ItemFlyIEnumerator()
    {
        while (true)
        {
            if (_itemQueue.Count > 0)
            {
                // Each queued item waits 0.15 s before it starts, so a burst of item flights
                // leaves one after another.
                yield return new WaitForSeconds(0.15f);
                ResFly itemFly = _itemQueue.Dequeue() as ResFly;
                itemFly.InitItemFlyAction();
            }
            else
            {
                yield return null;
            }
        }
    }

    public GameObject GetFlyItem()
    {
        // The pool is used round-robin: with 20 cached objects, the 21st request takes the first
        // one again.
        GameObject obj = flyCacheList[_index % cacheCnt];
        obj.SetActive(true);
        _index++;
        return obj;
    }
}
