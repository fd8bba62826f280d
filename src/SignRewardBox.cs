/*
 * Shows a sign-in day's reward and, when the day has a nonzero doubleVip, a second row with twice
 * the count and that VIP level. Awake instantiates both item cells under their roots. Show resets
 * them, hides their own count labels in favour of the separate x-count labels, and sets the
 * background to BgHeight with the VIP row or half of it without. Example: rewardNum 5 and
 * doubleVip 3 show x5, x10 and level 3.
 */
using UnityEngine;
using Assets.GameLogic.Data;
using CProto;
using Assets.Core.Helper;

public class SignRewardBox : UIBoxBase 
{
    public ItemCell itemCell;
    public UILabel itemCntLabel;
    public UILabel VipItemCntLabel;
    public ItemCell VipItemCell;
    public UILabel VipLevel;
    public GameObject VipItemGo;
    public UISprite BackGround;
    public GameObject itemRoot;
    public GameObject vipRoot;

    private ItemCell _itemCell;
    private ItemCell _vipItemCell;

    public int BgHeight;
      
    void Awake()
    {
        _itemCell = NGUITools.AddChild(itemRoot, itemCell.gameObject).GetComponent<ItemCell>();
        _vipItemCell = NGUITools.AddChild(vipRoot, VipItemCell.gameObject).GetComponent<ItemCell>();
    }

    public void Show(SignInCell data)
    {
        this.Show(true);

        _itemCell.Reset(data.rewardItem);
        _itemCell.CountLabel.enabled = false;
        itemCntLabel.text = "x" + data.rewardNum;
        DRAVEVANHelper.ResetItemLabelStyle(data.rewardItem, itemCntLabel);
        if (data.doubleVip != 0)
        {
            BackGround.height = BgHeight;
           VipItemGo.SetActive(true);
           VipLevel.text = data.doubleVip.ToString();
           int count = data.rewardNum * 2;
           _vipItemCell.Reset(data.rewardItem);
           _vipItemCell.CountLabel.enabled = false;
           VipItemCntLabel.text = "x" + count;
           DRAVEVANHelper.ResetItemLabelStyle(data.rewardItem, VipItemCntLabel);
        }
        else
        {
            VipItemGo.SetActive(false);
            BackGround.height = BgHeight / 2;
        }
    }
}
