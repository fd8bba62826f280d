/*
 * Shows one day of a monthly sign-in calendar: Awake clones the reward ItemCell template under
 * itemRoot, and Reset(data, info, day) reads that day's reward, count and VIP condition from
 * SignInData and works out whether the day is already claimed (hasGet) or claimable now (onGet).
 * CalcOnGet repeats the claimable check later with the stored info and day, so Reset must run
 * first.
 */
using Assets.GameLogic.Data;
using System;
using UnityEngine;

public class SignInCell : MonoBehaviour
{
    public ItemCell rewardItemCell;
    public GameObject targetGo;
    public bool hasGet { get; private set; }
    public bool onGet { get; private set; }

    public UILabel vipLevelLab;
    public UILabel numLab;
    public UISprite hasGetSprite;
    public GameObject itemRoot;
    public SignInData signInData;
    public GameObject _vipContainer;
    public GameObject[] DisableTrans;
    private SignInInfo _info;

    public Assets.GameLogic.Data.ItemData rewardItem
    {
        get { return rewardItemCell.itemData; }
    }

    public int rewardNum { get; private set; }

    public int doubleVip { get; private set; }

    public int signDay { get; private set; }

    private void Awake()
    {
        rewardItemCell = NGUITools.AddChild(itemRoot, rewardItemCell.gameObject).GetComponent<ItemCell>();
        // Adds a drag scroll view to the clone so dragging on the reward scrolls the surrounding
        // list.
        NGUITools.AddMissingComponent<UIDragScrollView>(rewardItemCell.gameObject);
    }

    public void Reset(SignInData data, SignInInfo info, int day)
    {
        this.signInData = data;
        ItemData itemData = GameLayer.ItemSystem.GetItemData(data.reward_id[day]);
        this.signDay = day;
        _info = new SignInInfo();
        _info = info;
        var now = DateTime.Now;
        DateTime s1 = new DateTime(1970, 1, 1, 8, 0, 0);
        // nextSignTime is a count of seconds added to the fixed base DateTime built above.
        DateTime nextTime = s1.AddSeconds(info.nextSignTime);

        // Example: with monthSignNum 3, days 0 to 2 are claimed, day 3 is claimable if nothing was
        // signed today or the next sign time has passed, and later days are neither.
        if (info.monthSignNum > day)
        {
            hasGet = true;
            onGet = false;
        }
        else if ((info.daySignNum < 1 || DateTime.Compare(now, nextTime) > 0) && info.monthSignNum == day)
        {
            hasGet = false;
            onGet = true;
        }
        else
        {
            hasGet = false;
            onGet = false;
        }

        rewardNum = data.rewrad_num[day];
        // A positive cond value shows the VIP container and is the VIP level printed in
        // vipLevelLab.
        doubleVip = data.cond[day];
        hasGetSprite.enabled = this.hasGet;


        _vipContainer.SetActive(doubleVip > 0);

        // Claimed days grey every reward sprite and hide the DisableTrans objects.
        if (hasGet)
        {
            var sprites = rewardItemCell.GetComponentsInChildren<UISprite>();
            foreach (var sp in sprites)
            {
                sp.color = Color.grey;
            }
            foreach (var go in DisableTrans)
            {
                go.SetActive(false);
            }
        }
        vipLevelLab.text = doubleVip.ToString();
        targetGo.SetActive(true);
        rewardItemCell.Reset(itemData);
        rewardItemCell.CountLabel.enabled = false;
        // The reward count appears in numLab as xN, hidden when it is 1 or less.
        numLab.enabled = rewardNum > 1;
        numLab.text = "x" + rewardNum;
    }

    public void CalcOnGet()
    {
        var now = DateTime.Now;
        DateTime s1 = new DateTime(1970, 1, 1, 8, 0, 0);
        DateTime nextTime = s1.AddSeconds(_info.nextSignTime);
        if ((_info.daySignNum < 1 || DateTime.Compare(now, nextTime) > 0) && _info.monthSignNum == signDay)
        {
            onGet = true;
        }
        else
        {
            onGet = false;
        }
    }
}
