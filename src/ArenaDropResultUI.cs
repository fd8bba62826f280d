/*
 * Builds the arena reward screen: one animated box per reward, then an item or mercenary card
 * where each box finishes. On opening, Refresh picks the box layout sized for the reward count and
 * puts a box in each slot, handing it its reward. Each finished box calls OnAnimationEnd, which
 * shows the reward and counts calls; when the count reaches the number of boxes, the reward is
 * reported complete and the back button is enabled. Closing the box loads the camp scene.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Core.Helper;
using Assets.GameLogic.Data;
using CProto;

public class ArenaDropResultUI : UIBoxBase
{
    public static ArenaDropResultUI Instance;

    public UIWidget labelWidget;
    public UIDisableButton back;
    public GameObject itemPrefab;
    public GameObject heroPrefab;
    public GameObject boxPrefab;
    public GameObject boxRoot;
    public ShowMercenary3D showMercenary;
    /// <summary>
    /// Showcase copy made from showMercenary the first time it is needed, reused for later rewards,
    /// and destroyed in OnDestroy.
    /// </summary>
    private ShowMercenary3D showMercenaryInstance;

    public List<Transform> boxTransList;

    /// <summary>
    /// Number of boxes placed by Refresh; OnAnimationEnd compares its call count with this.
    /// </summary>
    private int _dropNum = 0;

    private List<ArenaRewardItem> drops;

    private int _clickCount = 0;

    /// <summary>
    /// When true, OnEnable leaves object layers untouched; OnDisable still resets the tip root
    /// layer.
    /// </summary>
    public bool test = true;

    void Awake()
    {
        labelWidget.enabled = true;
        back.Enable(false);
        Instance = this;
    }

    void Refresh()
    {
        // boxTransList[k] holds the slot layout for k+1 rewards, so the reward count picks both
        // the layout and the number of boxes.
        drops = GameLayer.ArenaSystem.rewardItems;
        int count = drops.Count;
        if (count > boxTransList.Count)
        {
            UIManager.ShowConfirmBox("竞技场掉落物品超过约定的：" + boxTransList[boxTransList.Count - 1].childCount, UIConfirmBox.ButtonType.YES);
        }
        // Rewards beyond the available layouts are dropped after the warning, e.g. 7 rewards with
        // 6 layouts show 6 boxes.
        count = Mathf.Min(count, boxTransList.Count);
        _dropNum = count;

        Transform boxTans = boxTransList[count - 1];
        List<Transform> childList = new List<Transform>();
        // GetComponentsInChildren also returns the layout root itself as the first entry.
        boxTans.GetComponentsInChildren<Transform>(childList);
        // Drops the root so only slots remain: a 3-reward layout with 3 slots yields 4 transforms,
        // trimmed to 3.
        if (childList.Count > count)
        {
            childList.RemoveAt(0);
        }
        childList.TrimExcess();
        for (int i = 0; i < count; ++i)
        {
            NGUITools.AddChild(childList[i].gameObject, boxPrefab).GetComponent<ArenaAwardAnimation>().rewardItem = drops[i];
        }
    }

    void OnEnable()
    {
        if (!test)
        {
            DRAVEVANHelper.SetLayerRecursively(UIManager.Inst.tipRoot, 18);
            DRAVEVANHelper.SetLayerRecursively(boxRoot, 11);
        }
    }

    void OnDisable()
    {
        DRAVEVANHelper.SetLayerRecursively(UIManager.Inst.tipRoot, 5);
    }

    public void OnAnimationEnd(Transform trans, ArenaRewardItem rewardItem)
    {
        // The box and this UI may render with different cameras, so the box position goes world to
        // screen through its own camera and back to world through this UI's camera.
        Camera srcCamera = NGUITools.FindCameraForLayer(trans.gameObject.layer);
        Vector3 worldPos = NGUITools.FindCameraForLayer(gameObject.layer).ScreenToWorldPoint(srcCamera.WorldToScreenPoint(trans.position));

        ItemObj obj = new ItemObj();
        obj.itemID = rewardItem.m_nItemId;
        obj.itemNum = rewardItem.m_nNum;
        obj.Reset();
        System.Action addItemCell = () =>
        {
            ItemCell cell = NGUITools.AddChild(gameObject, itemPrefab).GetComponent<ItemCell>();
            cell.Reset(obj);
            cell.showTips = true;
            cell.selectable = false;
            cell.transform.position = worldPos;
            NGUITools.AddMissingComponent<UIWaving>(cell.gameObject);
        };

        System.Action addHeroCell = () =>
        {
            MercenaryBaseData metaData = GameLayer.MercenarySystem.GetBaseData(rewardItem.m_nMerId);
            HeroCell hero = NGUITools.AddChild(gameObject, heroPrefab).GetComponent<HeroCell>();
            hero.Reset(metaData);
            hero.transform.localScale = Vector3.one * 0.77f;
            hero.transform.position = worldPos;
            NGUITools.AddMissingComponent<UIWaving>(hero.gameObject);
        };

        // A non-zero mercenary id plays the 3D showcase first; a non-zero item id then decides
        // whether the card added afterwards is an item or a hero.
        bool hero2 = rewardItem.m_nMerId != 0;
        bool showItem = rewardItem.m_nItemId != 0;

        if (hero2)
        {
            if (showMercenaryInstance == null)
            {
                showMercenaryInstance = (Object.Instantiate(showMercenary)) as ShowMercenary3D;
            }

            showMercenaryInstance.EnableLight(false);
            // The card is only added in the callback, after the showcase finishes, while the
            // non-mercenary case below adds it at once.
            showMercenaryInstance.ShowMercenary(rewardItem.m_nMerId, 0.3f, () =>
            {
                if (showItem)
                {
                    addItemCell();
                }
                else
                {
                    addHeroCell();
                }
            }, showItem, obj);
        }
        else
        {
            addItemCell();
        }

        // Counted at the call itself, not when the delayed card appears; with 3 boxes, the third
        // call completes the reward.
        _clickCount++;

        if (_clickCount == _dropNum)
        {
            GameLayer.ArenaSystem.ArenaRewardComplete();
            back.Enable(true);
            labelWidget.enabled = false;
        }
    }

    protected override void OnUIToggle(bool open)
    {
        if (open)
        {
            Refresh();
        }
    }

    public override void OnClose()
    {
        base.OnClose();
        // Closing always leaves the arena for the camp scene.
        SceneLoading.inst.LoadScene("CampScene", true);
    }

    void OnDestroy()
    {
        if (showMercenaryInstance != null)
        {
            Object.Destroy(showMercenaryInstance.gameObject);
        }
    }
}
