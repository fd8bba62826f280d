//聚宝屋相关的
using System;
using Assets.Core.Helper;
using UnityEngine;
using CProto;

/// <summary>
/// Drives the lottery screen: it shows costs, free-draw counts and countdowns, and routes button
/// presses and dropped DragButton tokens through Summon. Summon checks affordability, blocks input,
/// plays the summon tween and particle, then sends the buy request; results come back through
/// ShowResultEvent into ResultBox.
/// </summary>
public class TravellerBarController : MonoBehaviour
{
    [Obsolete("不要用UI的单例")]
    public static TravellerBarController Instance;

    public UILabel coinFreeLable;
    public UILabel tcoinFreeLaeble;
    public UILabel coinFreeTimeLable;
    public UILabel tcoinFreeTimeLable;
    public GameObject OneCoin;
    public GameObject OneTcoin;

    public TravellerBarResultBox ResultBox;
    public LotteryType CurrentType;

    public UILabel Coin1;
    public UILabel Coin10;
    public UILabel Tcoin1;
    public UILabel Tcoin10;

    public GameObject _coinBtnGo;
    public GameObject _tCoinBtnGo;

    public GameObject SceneRoot;

    GameObject _coinGambleGo;
    GameObject _crystalGambleGo;

    public UILabel _coinLabel;
    public UILabel _crystalLabel;

    /// <summary>
    /// Evaluated on every access, so each comparison in CoinFree and CrystalFree uses the current
    /// local time.
    /// </summary>
    private System.DateTime _dateTimeNow
    {
        get
        {
            return System.DateTime.Now;
        }
    }

    /// <summary>
    /// Next free-draw times and remaining free counts, copied from the travel system by
    /// RequireTravelSystemData; the per-frame label logic reads only these copies.
    /// </summary>
    private System.DateTime _coinFreeTime;
    private System.DateTime _crystalFreeTime;

    private int _coinLeft;
    private int _crystalLeft;

    public UIFollowTarget coin1Follow;
    public UIFollowTarget tcoin1Follow;

    /// <summary>
    /// travelBarSystem must be set here because Start and the role-info handler use it; the role
    /// event subscription is undone in OnDestroy.
    /// </summary>
    void Awake()
    {
        Instance = this;
        travelBarSystem = GameLayer.TravellerSystem;
        IRoleSystem role = GameLayer.RoleSystem;
        role.roleInfoChangeEvent += RefreshRoleInfo;
    }

    public  void OnAddCoin()
    {
        RMBShopController.chargeType = RMBShopController.RechargeType.Coin;
        UIManager.ShowRechargeShopBox();
    }

    public  void OnAddCrystal()
    {
        RMBShopController.chargeType = RMBShopController.RechargeType.Crystal;
        UIManager.ShowRechargeShopBox();
    }

    

    void RefreshRoleInfo()
    {
        _coinLabel.text = GameLayer.RoleSystem.coin.ToString();
        _crystalLabel.text = GameLayer.RoleSystem.tokenCoin.ToString();
    }

    void Start()
    {
        travelBarSystem.ShowResultEvent += ShowResultBox;
        // The daily release event only re-copies counts and times; the labels catch up on the next
        // Update.
        travelBarSystem.DialyReleaseEvent += RequireTravelSystemData;
        Init();
        RefreshRoleInfo();
        // Guide steps are anchored on the single gold and single gem buttons; DragButton dismisses
        // the same steps when a drop starts a draw.
        GuideParamInfo coinGuide = new GuideParamInfo(3, 1);
        coinGuide.targetGo = buttonGoldOne;
        GameLayer.GuideSystem.ShowGuide(coinGuide);
        GuideParamInfo gemsGuide = new GuideParamInfo(10, 1);
        gemsGuide.targetGo = buttonGemsOne;
        GameLayer.GuideSystem.ShowGuide(gemsGuide);
    }
    void OnDestroy()
    {
        travelBarSystem.ShowResultEvent -= ShowResultBox;
        travelBarSystem.DialyReleaseEvent -= RequireTravelSystemData;

        IRoleSystem role = GameLayer.RoleSystem;
        role.roleInfoChangeEvent -= RefreshRoleInfo;

        Instance = null;
    }

    /// <summary>
    /// Returns the btnRoot array and stores the scene root; OnClose destroys that root when no
    /// summon is pending.
    /// </summary>
    public void SetTravllerGameObject(GameObject root,GameObject coinGambleGo, GameObject crystalGambleGo, Transform trans, out GameObject[] objs)
    {
        objs = btnRoot;
        SceneRoot = root;
        _coinGambleGo = coinGambleGo;
        _crystalGambleGo = crystalGambleGo;
    }

    void Init()
    {
        Coin1.text = travelBarSystem.GetCostOfType(LotteryType.CoinOne).ToString();
        Coin10.text = travelBarSystem.GetCostOfType(LotteryType.CoinTen).ToString();
        Tcoin1.text = travelBarSystem.GetCostOfType(LotteryType.CrystalOne).ToString();
        Tcoin10.text = travelBarSystem.GetCostOfType(LotteryType.CrystalTen).ToString();
        // The quick-summon labels mirror the main cost labels; if GetCostOfType(CoinOne) returns
        // 100, both Coin1 and quickGoldOne read "100".
        quickGoldOne.text = Coin1.text;
        quickGoldTen.text = Coin10.text;
        quickGemsOne.text = Tcoin1.text;
        quickGemsTen.text = Tcoin10.text;

        RequireTravelSystemData();
    }

    public UIButton backBtn;

    public GameObject buttonGoldOne;
    public GameObject buttonGoldTen;
    public GameObject buttonGemsOne;
    public GameObject buttonGemsTen;

    public UILabel quickGoldOne;
    public UILabel quickGoldTen;
    public UILabel quickGemsOne;
    public UILabel quickGemsTen;

    public UILabel quickFreeLabelGold;
    public UILabel quickFreeLabelGems;

    public GameObject[] btnRoot;
    private  ITravellerBarSystem travelBarSystem;
    enum ESummonType
    {
        Gold,
        Gems,
        NULL,
    }

    //0. 最后一次抽奖是哪一种
    ESummonType _lastSummonType  = ESummonType.NULL;

    /// <summary>
    /// Uses the TweenPlayer on this object: forward when a summon starts, reverse when the result
    /// view closes.
    /// </summary>
    void ShowSummonUI(bool on)
    {
        TweenPlayer tp = GetComponent<TweenPlayer>();
        if (on)
            tp.PlayForward();
        else
            tp.PlayReverse();
    }
    
    /// <summary>
    /// Order matters: quick panels hide, the currency kind is recorded and input is blocked before
    /// the tween and particle. The buy request is sent only in the particle callback, and true
    /// means a draw was started.
    /// </summary>
    private bool Summon(LotteryType type, bool isFree = false)
    {
        if (Instance.CheckAvailable(type))
        {
            DisableQuickCoinSummon();
            DisableQuickTCoinSummon();
            // CoinOne and CoinTen map to Gold; every other type maps to Gems.
            _lastSummonType = type == LotteryType.CoinOne || type == LotteryType.CoinTen
                ? ESummonType.Gold
                : ESummonType.Gems;
            UIManager.ShowInteractionBlock(true);
            ShowSummonUI(true);
            AltarScene.Instance.EnableParticle(true, () =>
            {
                OnBuyThing(type, isFree);
            });
            return true;
        }
        else
        {
            if (type == LotteryType.CoinOne || type == LotteryType.CoinTen)
            {
                UIManager.ShowLackCoinBox(Localization.Get("warning_coin_notenough"));
            }
            else
            {
                UIManager.ShowLackDiamondBox();
            }
        }
        return false;
    }

    void DisableQuickCoinSummon()
    {
        if (QuickSummonCoin.activeInHierarchy)
        {
            QuickSummonCoin.SetActive(false);
        }
    }

    void DisableQuickTCoinSummon()
    {
        if (QuickSummonGems.activeInHierarchy)
        {
            QuickSummonGems.SetActive(false);
        }
    }

    public GameObject QuickSummonCoin;
    public GameObject QuickSummonGems;

    public void OnCoinOne()
    {
        // The free label's enabled state is set each frame by CoinFree from the count and the
        // time, so it already reflects whether the free draw is ready.
        if (coinFreeLable.enabled &&( _coinLeft > 0))
        {
            DisableQuickCoinSummon();
            Summon(LotteryType.CoinOne, true);
        }
        else
        {
            Summon(LotteryType.CoinOne);
        }
    }

    public void OnCoinTen()
    {
        Summon(LotteryType.CoinTen);
    }

    /// <summary>
    /// Ten-draws only check the balance. Single draws pass on a ready free draw, otherwise on the
    /// balance; an unknown type returns false.
    /// </summary>
    public bool CheckAvailable(LotteryType type)
    {
        if (type == LotteryType.CoinTen || type == LotteryType.CrystalTen)
        {
            return IsCoinEnough(type);
        }
        if (type == LotteryType.CoinOne)
        {
            if (coinFreeLable.enabled && _coinLeft > 0)
            {
                return true;
            }
            return IsCoinEnough(type);
        }

        if (type == LotteryType.CrystalOne)
        {
            if (tcoinFreeLaeble.enabled && _crystalLeft > 0)
            {
                return true;
            }
            return IsCoinEnough(type);
        }
        return false;
    }

    public void OnTokenCoinOne()
    {
        if (tcoinFreeLaeble.enabled && _crystalLeft > 0)
        {
            DisableQuickTCoinSummon();
            Summon(LotteryType.CrystalOne,true);
        }
        else
        {
            Summon(LotteryType.CrystalOne);
        }
    }

    public void OnTokenCoinTen()
    {
        Summon(LotteryType.CrystalTen);
    }

    /// <summary>
    /// Called from Init, on daily release and in each buy callback, so counts and times follow the
    /// server after every draw.
    /// </summary>
    void RequireTravelSystemData()
    {
        _coinLeft = travelBarSystem._coinFreeLeftNum;
        _crystalLeft = travelBarSystem._crystalFreeLeftNum;
        _coinFreeTime = travelBarSystem._coinFreeTime;
        _crystalFreeTime = travelBarSystem._crystalFreeTime;
    }

    /// <summary>
    /// CurrentType is recorded right after the request is issued; the result box's OnBuyBtn reuses
    /// it for a repeat paid draw.
    /// </summary>
    public void OnBuyThing(LotteryType type, bool free = false)
    {
        travelBarSystem.OnBuy(type, free, () =>
        {
            RequireTravelSystemData();
        });
        CurrentType = type;
    }

    /// <summary>
    /// Example: _coinLeft 2 with the free time 90 seconds ahead hides the free label, shows the
    /// countdown built from Time2String(90) and shows the cost. With the time passed, the free
    /// label reads the count and the cost is hidden. With _coinLeft 0 and the time passed, only the
    /// cost shows.
    /// </summary>
    void CoinFree()
    {
        coinFreeLable.enabled = _coinLeft > 0 && _coinFreeTime <= _dateTimeNow;
        quickFreeLabelGold.enabled = coinFreeLable.enabled;
        coinFreeTimeLable.enabled = _coinFreeTime> _dateTimeNow;
        Coin1.transform.parent.gameObject.SetActive(_coinLeft == 0 || _coinFreeTime > _dateTimeNow);
        quickGoldOne.transform.parent.gameObject.SetActive(_coinLeft == 0 || _coinFreeTime > _dateTimeNow);
        if (_coinFreeTime < _dateTimeNow)
        {
            coinFreeLable.text = Localization.Format("atlar_free_desc", _coinLeft);
            quickFreeLabelGold.text = coinFreeLable.text;
        }
        else
        {
            coinFreeTimeLable.text = Localization.Format("altar_tickers_free", DRAVEVANHelper.Time2String((int)(_coinFreeTime - _dateTimeNow).TotalSeconds));
        }   
    }

    /// <summary>
    /// Same rules as CoinFree, applied to the crystal labels, count and time.
    /// </summary>
    void CrystalFree()
    {
        tcoinFreeLaeble.enabled = _crystalLeft > 0 && _crystalFreeTime <= _dateTimeNow;
        tcoinFreeTimeLable.enabled = _crystalFreeTime > _dateTimeNow;
        quickFreeLabelGems.enabled = tcoinFreeLaeble.enabled;
        Tcoin1.transform.parent.gameObject.SetActive(_crystalLeft == 0 || _crystalFreeTime > _dateTimeNow);
        quickGemsOne.transform.parent.gameObject.SetActive(_crystalLeft == 0 || _crystalFreeTime > _dateTimeNow);
        if (_crystalFreeTime <_dateTimeNow)
        {
            tcoinFreeLaeble.text = Localization.Format("atlar_free_desc", _crystalLeft);
            quickFreeLabelGems.text = tcoinFreeLaeble.text;
         
        }
        else
        {
            tcoinFreeTimeLable.text = Localization.Format("altar_tickers_free",DRAVEVANHelper.Time2String((int)(_crystalFreeTime- _dateTimeNow).TotalSeconds));
        }   
    }

    void Update()
    {
        CoinFree();
        CrystalFree();
    }

    void ShowResultBox(CProto.TrBarRewardItem[] items)
    {
        ResultBox.Show(items);
    }

    /// <summary>
    /// Coin types compare against RoleSystem.coin and crystal types against tokenCoin; an equal
    /// balance is enough, and any other type returns false.
    /// </summary>
    public bool IsCoinEnough(LotteryType type)
    {
        if (type == LotteryType.CoinOne || type == LotteryType.CoinTen)
        {
            if (GameLayer.RoleSystem.coin >= travelBarSystem.GetCostOfType(type))
            {
                return true;
            }
            else
                return false;
        }
        if (type == LotteryType.CrystalOne || type == LotteryType.CrystalTen)
        {
            if (GameLayer.RoleSystem.tokenCoin >= travelBarSystem.GetCostOfType(type))
            {
                return true;
            }
            else
                return false;
        }
        return false;
    }

    /// <summary>
    /// Closing is two-staged. After a summon, the first call clears the result items, reverses the
    /// tween, hides quick panels, resets the type and shows the back-button guides. Only a close
    /// with no summon pending destroys SceneRoot at once.
    /// </summary>
    public void OnClose()
    {
        if (_lastSummonType != ESummonType.NULL)
        {
            if (ResultBox != null && ResultBox.gameObject.activeSelf)
            {
                // Items play their disappear animations before ClearAllItems removes them.
                ResultBox.OnDisappearItems(ResultBox.ClearAllItems);
            }
            TweenPlayer tp = GetComponent<TweenPlayer>();
            if (tp != null)
            {
                tp.PlayReverse();
            }
            QuickSummonCoin.SetActive(false);
            QuickSummonGems.SetActive(false);
            _lastSummonType = ESummonType.NULL;
            GameLayer.GuideSystem.ShowGuide(4, 1, backBtn.gameObject);
            GameLayer.GuideSystem.ShowGuide(11, 1, backBtn.gameObject);
        }
        else if (SceneRoot != null)
        {
            DestroyImmediate(SceneRoot);
        }
    }

    /// <summary>
    /// Lifts the input block raised by Summon and offers the quick-summon panel for the currency
    /// last used; with no summon recorded, neither panel is shown.
    /// </summary>
    public void OnFinishSummon()
    {
        UIManager.ShowInteractionBlock(false);
        if (_lastSummonType == ESummonType.Gold)
        {
            QuickSummonCoin.SetActive(true);
        }
        else if (_lastSummonType == ESummonType.Gems)
        {
            QuickSummonGems.SetActive(true);
        }
    }
}
