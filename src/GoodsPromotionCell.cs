/*
 * Shows one promotion or activity entry inside the carousel. GoodsPromotion gives it its data and
 * paired tab through ResetPromotion, and later refreshes it by position. Entries with position 5
 * are activities: the price widgets are hidden and clicking opens the quest UI. Other entries show
 * a reward, price and discount, count down each frame to their end time, and are greyed out once
 * they cannot be bought. While GoodsPromotion.dragging is set, a cell selects its paired tab when
 * it comes within 20 units of its grandparent's centre. The buy and detail handlers pause the
 * carousel's auto-cycle for as long as the interaction lasts.
 */
using UnityEngine;
using Assets.Core.Helper;
using Assets.GameLogic.Data;
using CProto;
using System;

public class GoodsPromotionCell : MonoBehaviour
{

    public UITexture _goodsPromotionTexture;
    public UILabel _promotionPriceLabel;
    public UILabel _currencyLabel;
    public UILabel _discountLabel;
    public Transform _priceContainer;
    public UISprite _priceSprite;
    public UIWidget _promotionLimitWidget;
    public ItemCell _currencyItemCell;
    public UILabel _limitTimeLabel;
    public UIScrollView _scrollview;
    public Transform[] _leftContainers;
    public Vector3 _lblWithoutLimit;
    public Vector3 _lblWithLimit;
    public Transform _rightContainer;

    public GameObject _promotionWidgets;
    public UIGrayer _uigrayer;

    GoodsPromotionCliData _promotionClipData;
    /// <summary>
    /// The grandparent transform. It is the reference frame for deciding when this cell is centred.
    /// </summary>
    Transform parent;

    /// <summary>
    /// Promotion position number (m_nPos). It is the key used to find fresh data in the pay
    /// system's list.
    /// </summary>
    int pos;
    TabButton tabBtn;

    public GoodsPromotionCliData promotionClipData { get { return _promotionClipData; } }
    int rechargeInfoId { get { return promotionClipData.m_nRechargeID; } }
    int limitType { get { return promotionClipData.m_nLimitType; } }
    string promotionDescription { get { return promotionClipData.m_szDesc.ConvertToString(); } }
    int costType { get { return promotionClipData.m_nCostType; } }

    string _realPrice { get { return _promotionClipData.m_szRealPrice.ConvertToString(); } }
    /// <summary>
    /// True when the promotion's show type is 2, meaning it can still be bought.
    /// </summary>
    bool available;
    /// <summary>
    /// Records that the cell was last shown as buyable, so that DisableBtn resets the label only
    /// once per change to the greyed state.
    /// </summary>
    bool _discountAvailable;

    /// <summary>
    /// Set on the first frame past the end time, so the expiry call is made only once.
    /// </summary>
    bool _timeout;

    void Awake()
    {
        parent = this.transform.parent.parent;
    }

    void Start()
    {
        // Subscribing one frame later lets the scroll view's panel be set up before its clip-move
        // event is used.
        BootScript.Instance.DelayActionForFrames(delegate
        {
            _scrollview.panel.onClipMove += OnPanelMove;
        }, 1);
    }

    void OnDestroy()
    {
        _scrollview.panel.onClipMove -= OnPanelMove;
    }

    public void RefreshPromotionData()
    {
        // Looks up current data by the stored position instead of by list index, so reordering the
        // list does not mix up cells.
        GoodsPromotionCliData targetPromotionData = GameLayer.PaySystem.goodPromotionList.Find(promotion =>
        {
            return promotion.m_nPos == pos;
        });

        ResetPromotion(targetPromotionData, this.tabBtn, false);
    }

    /// <summary>
    /// Position 5 marks the activity slot. Update uses the same test to skip the countdown.
    /// </summary>
    bool _isActivity { get { return pos == 5; } }

    public void ResetPromotion(GoodsPromotionCliData promotionClipData, TabButton tabButton, bool refocus = true)
    {
        pos = promotionClipData.m_nPos;
        tabBtn = tabButton;

        _promotionClipData = promotionClipData;
        string promotionTexturePath = _promotionClipData.m_szIcon.ConvertToString();
        // The icon name from the data is loaded relative to the AssetsBundles/Textures folder.
        _goodsPromotionTexture.mainTexture = ResourceMgr.Load<Texture>("AssetsBundles/Textures/" + promotionTexturePath);
        _goodsPromotionTexture.MakePixelPerfect();
        _promotionWidgets.SetActive(!_isActivity);
        if (_isActivity)
        {
            ShowActivity();
        }
        else
        {
            ShowPromotion();
        }
    }

    void ShowActivity()
    {
        ResetAlign();
    }

    void ShowPromotion()
    {
        // Only the first gift entry is displayed, as the reward icon and amount.
        var reward = _promotionClipData.m_szGives[0];
        _currencyItemCell.Reset(GameLayer.ItemSystem.GetItemData(reward.m_nItemId));
        _currencyLabel.text = reward.m_nNum.ToString();
        _promotionPriceLabel.text = DRAVEVANHelper.ConvertToString(_promotionClipData.m_szRealPrice);
        bool hasLimit = limitType == 1;
        _promotionLimitWidget.enabled = false;
        // Limit type 1 uses the alternate label position.
        _discountLabel.transform.localPosition = hasLimit ? _lblWithLimit : _lblWithoutLimit;
        // m_nDiscount is the percentage paid, so the label shows the reduction. For example, 70
        // shows 30 off.
        _discountLabel.text = Localization.Format("percent_subfix_desc", 100 - _promotionClipData.m_nDiscount) + "\noff";
        // Cost type 1 is a real-money price: the sprite is hidden and the price is formatted with
        // the money unit instead.
        _priceSprite.enabled = (_promotionClipData.m_nCostType != 1);
        if (_priceSprite.enabled)
        {
            _priceSprite.ResetAndUpdateAnchors();
        }
        else
        {
            _promotionPriceLabel.text = Localization.Format("RechargeInfo_moneyunit_desc", _promotionClipData.m_szRealPrice.ConvertToString());
        }

        available = _promotionClipData.m_nShowType == 2;
        if (available)
        {
            _limitTimeLabel.text = Localization.Get("goods_promotion_timeout");
        }
        else
        {
            _limitTimeLabel.text = Localization.Get("goods_promotion_buyed");
        }
        ResetAlign();
    }

    void ResetAlign()
    {
        // Any non-zero m_nAlign puts the left containers on the left and the right container on
        // the right; zero mirrors both sides.
        bool innerAlign = _promotionClipData.m_nAlign != 0;
        int caret = 0;
        foreach (var container in _leftContainers)
        {
            var targetPos = container.localPosition;
            if (innerAlign)
            {
                if (caret == 0)
                {
                    // The first container keeps its distance from the centre and only its side
                    // changes. For example, x=120 becomes -120 with inner alignment and stays 120
                    // without it.
                    targetPos.x = -Mathf.Abs(targetPos.x);
                }
                else
                {
                    // The later containers use fixed offsets: -35 with inner alignment, 70
                    // without.
                    targetPos.x = -35;
                }
            }
            else if (caret == 0)
            {
                targetPos.x = Mathf.Abs(targetPos.x);
            }
            else
            {
                targetPos.x = 70;
            }
            container.localPosition = targetPos;
            caret++;
        }

        var rightPos = _rightContainer.localPosition;
        if (innerAlign)
        {
            rightPos.x = Mathf.Abs(rightPos.x);
        }
        else
        {
            rightPos.x = -Mathf.Abs(rightPos.x);
        }
        _rightContainer.localPosition = rightPos;
    }

    void RefocusTab()
    {
        if (Mathf.Abs(parent.transform.InverseTransformPoint(transform.position).x) <= 20f)
        {
            tabBtn.value = true;
        }
    }

    void OnPanelMove(UIPanel panel)
    {
        // Only reacts to movement that the carousel started or a user drag, not to programmatic
        // snaps.
        if (GoodsPromotion.dragging == false)
        {
            return;
        }
        // A cell counts as centred when its x in the grandparent's space is within 20 units of
        // zero. Setting the tab value marks that tab as selected.
        if (Mathf.Abs(parent.transform.InverseTransformPoint(transform.position).x) <= 20f)
        {
            tabBtn.value = true;
        }
    }

    void Update()
    {
        if (_promotionClipData == null || _promotionClipData.m_nPos == 5)
        {
            return;
        }

        // The end time is the pay system's start time plus m_uEndTime seconds.
        var endTime = GameLayer.PaySystem.goodsPromotionStartTime.AddSeconds(_promotionClipData.m_uEndTime);
        TimeSpan span = endTime - DateTime.Now;
        if (span.TotalSeconds > 0)
        {
            _timeout = false;
            // Hours come from TotalHours, so spans over a day show the full count. For example,
            // 26h 5m 3s is formatted as 26, 05, 03.
            int hours = (int)span.TotalHours;
            _limitTimeLabel.text = Localization.Format("goods_promotion_timeformat", hours.ToString("00"), span.Minutes.ToString("00"), span.Seconds.ToString("00"));
            if (available)
            {
                _discountAvailable = true;
                _uigrayer.Recover();
            }
            else
            {
                DisableBtn();
            }
        }
        else
        {
            if (!_timeout)
            {
                // Runs once when the countdown first reaches zero, guarded by _timeout. After that
                // the cell only stays greyed.
                GameLayer.PaySystem.BuyPromotionByCrystal(null,null);
                _timeout = true;
            }
            DisableBtn();
        }
    }

    void DisableBtn()
    {
        _uigrayer.Gray();
        // Replaces the countdown text with the timeout text once, when a buyable cell first turns
        // grey.
        if (_discountAvailable)
        {
            _discountAvailable = false;
            if (available)
            {
                _limitTimeLabel.text = Localization.Get("goods_promotion_timeout");
            }
        }
    }

    public void OnPromotionDetail()
    {
        if (_isActivity)
        {
            int activityId = _promotionClipData.m_nPromationId;
            // An activity missing from the activity system's dictionary shows a warning, and no UI
            // is opened.
            if (!GameLayer.ActivitySystem.ActivityInfoDict.ContainsKey((uint)activityId))
            {
                UIManager.ShowConfirmBox(Localization.Get("warning_no_activity"), UIConfirmBox.ButtonType.YES,null,UIConfirmBox.ResultID.All,false,null,null);
                return;
            }
            UIManager.ShowPopupUI<QuestUI>("UIPrefabs/QuestUI", 
                (ui) =>
                {
                    ui.TriggerOpenActivity(activityId);
                });
            // Closes the enclosing shop after opening the quest UI.
            GetComponentInParent<RMBShopController>().OnClose();
            return;
        }
        UIManager.ShowFrontMsgBox<PromotionDetailUI>("UIPrefabs/FrontUI/PromotionDetailUI", ui =>
            {
                ui.ResetPromotionData(promotionClipData);
            });

        // Keeps the carousel still while the detail popup is shown.
        GetComponentInParent<GoodsPromotion>().forbiddenAutoCircle = true;
    }

    public void OnBuyPromotion()
    {
        // Pauses the auto-cycle for the purchase. Each completion path below sets it back to
        // false.
        GoodsPromotion.Instance.forbiddenAutoCircle = true;

        if (costType == 1)
        {
            GameLayer.PaySystem.BuyPromotionByMoney(promotionClipData, () =>
            {
                GoodsPromotion.Instance.forbiddenAutoCircle = false;
            });
            return;
        }

        string tip = costType == 1 ? "goods_promotion_moneyBuy" : "goods_promotion_diamondBuy";
        UIManager.ShowConfirmBox(Localization.Format(tip, _realPrice, Localization.Get(promotionDescription)), UIConfirmBox.ButtonType.YESNO, result =>
            {
                if (result == UIConfirmBox.ResultID.YES)
                {
                    // The price string is parsed to an int and compared with the role's token
                    // coins before the purchase request is sent.
                    if (GameLayer.RoleSystem.tokenCoin < DRAVEVANHelper.ParseToInt(_realPrice))
                    {
                        UIManager.ShowConfirmBox(Localization.Get("warning_crystal_notenough"), UIConfirmBox.ButtonType.YES, null, UIConfirmBox.ResultID.All, false, null, null);
                        return;
                    }
                    GameLayer.PaySystem.BuyPromotionByCrystal(promotionClipData, () =>
                    {
                        GoodsPromotion.Instance.forbiddenAutoCircle = false;
                    });
                }
                else
                {
                    // Declining the confirm box resumes the carousel.
                    GoodsPromotion.Instance.forbiddenAutoCircle = false;
                }
            }, UIConfirmBox.ResultID.All, false, Localization.Get("btn_label_buy"), null);
    }
}
