/*
 * Drives the mercenary detail screen. Start reads the inspected id from the mercenary system and
 * RefreshMercenary picks one of two layouts: owned (function tabs, level row and left/right
 * browsing) or not owned (recruit panel). Both layouts fill the name, level, experience bar, honor
 * icon and characteristic labels from the shared data property. Upgrade notifications store a
 * deferred popup, which FireUpgradePerformanceEvent runs later, either after the honor-rank
 * animation or at once. The static lastMerLevel lets the experience bar animate from an earlier
 * level, and merIdList, filled in Awake and again after a recruit, sets the browsing order.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.GameLogic.Data;
using Assets.Core.Helper;

public class UIMercenaryInfo : MonoBehaviour, IUIMercenaryController
{
    public HUDText _hudText;
// Title Info
    public UILabel lvLabel;
    public UILabel firstNameLabel;
    public UILabel secondNameLabel;
    public UISprite jobSprite;
    public UISprite honorSprite;
    public ProgressEffect expProgress;
// Left Info
    public UILabel _jobLabel;
    public UILabel _speedLabel;
    public UILabel _jobTypeLabel;
    public UILabel _featureLabel;
// Move Btns
    public GameObject _funcBtnRoot;
    public GameObject _itemBtn;
    public GameObject _skillBtn;
// Recruit
    public GameObject _recruitRoot;
    public UIDisableButton _recruitBtn;
    public UILabel _recruitMedalLabel;
    public UILabel _recruitBtnLabel;
// Tab info
    public MercenaryTabContent _tabRoot;
    
    public GameObject _titleRoot;
    public GameObject _titleAnimPrefab;
    /// <summary>
    /// Remembers the chosen tab. It is passed to ResetContent on each owned refresh, so the tab
    /// stays the same when browsing to another mercenary.
    /// </summary>
    private MercenaryFuncEnum _curFunc = MercenaryFuncEnum.Rune;
    public GameObject _tabBtnRoot;
    public GameObject _tabBtnLeft;
    public GameObject _tabBtnRight;

    /// <summary>
    /// Built by BindFuncBtnAnims with one entry per function tab, each paired with a null
    /// GameObject.
    /// </summary>
    private List<KeyValuePair<MercenaryFuncEnum,GameObject>> _funcBtnAnims;
    private bool _funcBtnAnimBound;
    private int job = (int)MercenaryDefine.MercenaryJobEnum.None;

    /// <summary>
    /// Holds the upgrade popup until FireUpgradePerformanceEvent runs it. A later upgrade replaces
    /// any popup that has not yet run.
    /// </summary>
    private System.Action _upgradePerformanceAction;
    /// <summary>
    /// Mercenary ids in the order TurnLeft and TurnRight walk through them.
    /// </summary>
    private List<int> merIdList = new List<int>();
    public GameObject _roleLvRoot;
    
    void IUIMercenaryController.OnChangeHonorRank()
    {
        // The animation only plays if the icon now shown differs from the icon for the current
        // honor value. In both branches the stored upgrade popup fires and the interaction block
        // is lifted.
        string honorRankSpriteName = DRAVEVANHelper.GetHonorRankIconName(data.Honor);
        if (honorSprite.spriteName != honorRankSpriteName)
        {
            GameObject titleAnimObj = Instantiate(_titleAnimPrefab) as GameObject;
            Transform at = titleAnimObj.transform;
            Vector3 pos = at.localPosition;
            Vector3 cale = at.localScale;
            // Setting a parent keeps the world transform, so the prefab's own local position,
            // scale and rotation are saved here and put back after reparenting.
            Quaternion rot = at.localRotation;

            at.parent = _titleRoot.transform;
            at.localPosition = pos;
            at.localScale = cale;
            at.localRotation = rot;

            Animator titleAnim = titleAnimObj.GetComponent<Animator>();
            AnimationEvents events = titleAnim.GetComponent<AnimationEvents>();
            // The sprite is swapped by an event partway through the animation. When it ends, the
            // effect is hidden before the deferred popup is shown.
            events.onAnimationFunc = RefreshHonorSprite;
            events.onAnimationFinished = () =>
            {
                titleAnim.gameObject.SetActive(false);
                FireUpgradePerformanceEvent();
                UIManager.ShowInteractionBlock(false);
            };
        }
        else
        {
            FireUpgradePerformanceEvent();
            UIManager.ShowInteractionBlock(false);
        }
    }

    void IUIMercenaryController.OnSetMercenaryFunc(MercenaryFuncEnum func)
    {
        // Only records the tab. Nothing is shown until the next ResetContent.
        _curFunc = func;
    }

    public MercenaryData data { get; private set; }
    /// <summary>
    /// When nonzero at the next RefreshMerData, the bar animates from this level to the current
    /// one. RefreshMerData then resets it to 0, so the animation plays only once.
    /// </summary>
    static public int lastMerLevel = 0;
    void Awake()
    {
        CatchMercenaryIds();
    }

    void CatchMercenaryIds()
    {
        merIdList.Clear();
        merIdList.AddRange(GameLayer.MercenarySystem.GetMercenaryKeyList());
    }

    int GetIndexOfMercenaryList()
    {
        return merIdList.IndexOf(data.BaseId);
    }

    void OnMercenaryUpgrage(UpgradeType upgradeType, List<string> attrList, int preLevel, MercenaryData merData)
    {
        // Captures the arguments so the popup can be shown later, after any honor-rank animation.
        // For RuneUp, attrList must hold at least one entry, because its first element is shown as
        // floating text.
        _upgradePerformanceAction = () => {
            UIManager.ShowFrontMsgBox<MercenaryUpgradePerformance>("UIPrefabs/FrontUI/UpgradePerformance",
                    (MercenaryUpgradePerformance box) =>
                    {
                        box.ShowUpgradePerformance(data, upgradeType, attrList, preLevel);
                    });
        };
		if(upgradeType == UpgradeType.RuneUp)
		{
            _hudText.gameObject.SetActive(true);
            _hudText.Add(attrList[0]);
            UILabel[] labels = _hudText.GetComponentsInChildren<UILabel>();
            foreach (UILabel hudTextLabel in labels)
            {
                // Applied to every label under the HUD text, so earlier floating entries are
                // resized too.
                hudTextLabel.fontSize = 30;
            }
		}
    }
    
    public void FireUpgradePerformanceEvent()
    {
        if(_upgradePerformanceAction != null)
        {
            _upgradePerformanceAction();
            // Cleared after running, so further calls do nothing until another upgrade stores a
            // new popup.
            _upgradePerformanceAction = null;
        }
    }

    void OnDestroy()
    {
        // Removes the handlers added in Start and RefreshOwned.
        GameLayer.RoleSystem.roleInfoSyncEvent -= OnRoleInfoSyncEvent;
        GameLayer.MercenarySystem.MerUpgradePerformanceEvent -= OnMercenaryUpgrage;
        GameLayer.RoleSystem.roleInfoChangeEvent -= OnRoleDataChanged;
        if(data != null)
        {
            data.DataChangedEvent -= OnMerDataChanged;
        }

        if(MercenaryHall.Instance != null)
        {
            MercenaryHall.Instance.inUiMercenaryInfo = false;
        }
    }

    void Start()
    {
        MercenaryHall.Instance.inUiMercenaryInfo = true;
        int merID = GameLayer.MercenarySystem.inspectingMercenary;
        // Must run before the event subscriptions below.
        RefreshMercenary(merID);

        GameLayer.RoleSystem.roleInfoSyncEvent += OnRoleInfoSyncEvent;
        GameLayer.RoleSystem.roleInfoChangeEvent += OnRoleDataChanged;
        GameLayer.MercenarySystem.MerUpgradePerformanceEvent += OnMercenaryUpgrage;
        
        GameLayer.GamePreviewSystem.TriggerPromptScene(PreviewTriggerScene.BarMerActionUI, null);
    }

    void RefreshMercenary(int merID)
    {
        // Cancels any guide showing for this screen before the layout changes. The owned or
        // not-owned guide is then chosen again.
        GameLayer.GuideSystem.CancelGuideUI((int)UIManager.State.MercenaryInfo);
        MercenaryData merData = GameLayer.MercenarySystem.GetMercenary(merID);
        if(merData != null)
        {
            RefreshOwned(merData);
        }
        else
        {
            // A mercenary the player does not have gets locally built data, so the screen can
            // still show its stats and its recruit cost.
            merData = GameLayer.MercenarySystem.GetOrCreateLocalMercenary(merID);
            RefreshNotOwn(merData);
        }
    }

    void RefreshOwned(MercenaryData merData)
    {
        if(data != null)
        {
            // Detaches from the previous mercenary, so only the one on display triggers
            // OnMerDataChanged.
            data.DataChangedEvent -= OnMerDataChanged;
        }
        _tabBtnRoot.SetActive(true);
		_roleLvRoot.SetActive(true);
        data = merData;
        data.DataChangedEvent += OnMerDataChanged;

        if(_funcBtnAnimBound == false)
        {
            BindFuncBtnAnims();
        }
        
        RefreshMerData();
        RefreshHonorSprite();
        RefreshCharacteristic();
        _funcBtnRoot.SetActive(true);
        _recruitRoot.SetActive(false);
        _tabRoot.ResetContent(_curFunc, data, this);
        MercenaryHall.Instance.ShowMercenary(data.BaseData, false);
        ShowOwnedGuide();
        ManageTabBtn();
    }

    void ManageTabBtn()
    {
        int index = GetIndexOfMercenaryList();
        // Example: with 4 ids and the current one at index 3, the left button shows and the right
        // one hides. If the id is missing from the list, IndexOf gives -1 and both buttons stay
        // visible while the list is not empty.
        int length = merIdList.Count; 
        _tabBtnLeft.SetActive(index != 0);
        _tabBtnRight.SetActive(index != length - 1);
    }

    public void TurnLeft()
    {
        // ManageTabBtn hides the left button when the current id is first in merIdList.
        int index = GetIndexOfMercenaryList() - 1;
        RefreshMercenary(merIdList[index]);
    }

    public void TurnRight()
    {
        // ManageTabBtn hides the right button when the current id is last in merIdList.
        int index = GetIndexOfMercenaryList() + 1;
        RefreshMercenary(merIdList[index]);
    }

    void RefreshNotOwn(MercenaryData merData)
    {
        data = merData;
        _tabBtnRoot.SetActive(false);
		_roleLvRoot.SetActive(false);

        RefreshMerData();
        RefreshHonorSprite();
        RefreshCharacteristic();
        _tabRoot.ResetContent(MercenaryFuncEnum.Info, data, this);
        SetRecruitInfo();
        _funcBtnRoot.SetActive(false);
        _recruitRoot.SetActive(true);
        MercenaryHall.Instance.ShowMercenary(data.BaseData, true);
        ShowNotownedGuide();
    }

    System.Collections.IEnumerator ShowMercenaryLevel()
    {
        yield return null;
    }

    void RefreshMerData()
    {
        string name = Localization.Get(data.BaseData.name);
        // A localized name with one '#' splits across the two labels, for example "A#B" gives "A"
        // and "B". Any other form goes whole into secondNameLabel.
        string[] strs = name.Split('#');
        bool sp = (strs != null && strs.Length == 2);
        if (sp)
        {
            firstNameLabel.text = strs[0];
            secondNameLabel.text = strs[1];
        }
        else
        {
            secondNameLabel.text = name;
        }


        jobSprite.spriteName = DRAVEVANHelper.GetJobIconName(data.Job);

        bool checkOldFunc = lastMerLevel != 0 ? true : false;

        if (checkOldFunc == false)
        {
            // With no earlier level to animate from, the label shows the real level, never less
            // than 1.
            lvLabel.text = Mathf.Max(data.Level, 1).ToString();
        }
        else
        {
            lvLabel.text = Mathf.Max(lastMerLevel, 1).ToString();
        }

        RoleLvlExpData data_cur = GameLayer.MercenarySystem.GetRoleLvlExpData(data.Level);

        // Whole levels gained plus the fraction of the current level filled. Example: lastMerLevel
        // 3, Level 5, Exp 40 and 100 exp needed for this level give 2 + 0.4 = 2.4. With
        // lastMerLevel 0 the result is 0.4, and because source equals target the bar jumps
        // straight there.
        float target = ((lastMerLevel == 0) ? 0 : data.Level - lastMerLevel) + (float)data.Exp / (float)data_cur.exp;
        float source = checkOldFunc ? expProgress.value : target;
        expProgress.SetProgressData(source, target);

        if (checkOldFunc == true)
        {
            if (target > 1f)
            {
                // A target above 1 means the bar passes at least one level boundary.
                // FullLevelEvent then raises the shown level by one each time it is called.
                expProgress.FullEvent = FullLevelEvent;
            }
        }
        expProgress.onFinished = () =>
        {
            // Once the bar settles, the label is set to the real level, whatever FullLevelEvent
            // counted.
            lvLabel.text = Mathf.Max(data.Level, 1).ToString();
        };
        lastMerLevel = 0;
    }

    void FullLevelEvent()
    {
        // Reads back the level currently shown, so each call adds one to the animated value
        // instead of to data.Level.
        int lastLvl = DRAVEVANHelper.ParseToInt(lvLabel.text);
        lvLabel.text = (++lastLvl).ToString();
    }

    void RefreshHonorSprite()
    {
        string honorRankSpriteName = DRAVEVANHelper.GetHonorRankIconName(data.Honor);
        honorSprite.spriteName = data.honorIcon;
    }

    void RefreshCharacteristic()
    {
        MercenaryBaseData baseData = data.BaseData;
        // Attack speed is looked up for the mercenary's current level. Job and feature come from
        // its base data.
        MercenaryAttributeData attributeData = GameLayer.MercenarySystem.GetAttrData(data.BaseId, data.Level);

        _speedLabel.text = MercenaryCharacteristic.GetSpeedDesc(attributeData.atkspd);
        _jobLabel.text = DRAVEVANHelper.GetJobName(baseData.job);
        _jobTypeLabel.text = MercenaryCharacteristic.GetJobTypeDesc(baseData.job);
        _featureLabel.text = Localization.Get(baseData.feature);
    }

    void SetRecruitInfo()
    {
        int medalNum = GameLayer.ItemSystem.GetItemObjNum(data.BaseData.medal);
        // Example: holding 3 of 10 required medals shows "3/10" and the acquire label. At 10 or
        // more the label switches to recruit.
        _recruitMedalLabel.text = medalNum + "/" + data.BaseData.medalQuantity;
        _recruitBtnLabel.text = Localization.Get(medalNum >= data.BaseData.medalQuantity ? "mercenary_info_btn_recruit" : "mercenary_info_medal_acquire");
    }

    void BindFuncBtnAnims()
    {
        if(_funcBtnAnims == null)
        {
            _funcBtnAnims = new List<KeyValuePair<MercenaryFuncEnum, GameObject>>{
                new KeyValuePair<MercenaryFuncEnum, GameObject>(MercenaryFuncEnum.Info, null),
                new KeyValuePair<MercenaryFuncEnum, GameObject>(MercenaryFuncEnum.Skill, null),
                new KeyValuePair<MercenaryFuncEnum, GameObject>(MercenaryFuncEnum.Item, null),
                new KeyValuePair<MercenaryFuncEnum, GameObject>(MercenaryFuncEnum.Rune, null),
            }; 
            // Set only when the list is first built, which keeps RefreshOwned from building it
            // again.
            _funcBtnAnimBound = true;
        }
    }
    
    void ShowOwnedGuide()
    {
        // Only one guide is checked per refresh. The equipment tip takes priority over the skill
        // tip, and each appears only at step 2 with its condition met.
        if(GameLayer.GuideSystem.IsCurrentGuideStep((int)GuideSystemEnum.MercenaryInfoUI_EquipmentTip, 2))
        {
            if(GameLayer.GuideSystem.ConditionSatisfied((int)GuideSystemEnum.MercenaryInfoUI_EquipmentTip, data))
            {
                GameLayer.GuideSystem.ShowGuide((int)GuideSystemEnum.MercenaryInfoUI_EquipmentTip, 2, _itemBtn, null, null);
            }
        }
        else if(GameLayer.GuideSystem.IsCurrentGuideStep((int)GuideSystemEnum.MercenaryInfoUI_SkillTip, 2))
        {
            if(GameLayer.GuideSystem.ConditionSatisfied((int)GuideSystemEnum.MercenaryInfoUI_SkillTip, data))
            {
                GameLayer.GuideSystem.ShowGuide((int)GuideSystemEnum.MercenaryInfoUI_SkillTip, 2, _skillBtn, null, null);
            }
        }
    }

    void ShowNotownedGuide()
    {
        if(GameLayer.GuideSystem.IsCurrentGuideStep((int)GuideSystemEnum.NotOwnedMercenaryInfoUI, 2))
        {
            if(GameLayer.GuideSystem.ConditionSatisfied((int)GuideSystemEnum.NotOwnedMercenaryInfoUI, data))
            {
                GameLayer.GuideSystem.ShowGuide((int)GuideSystemEnum.NotOwnedMercenaryInfoUI, 2, _recruitBtn.button.gameObject, null, null);
            }
        }
    }
    
    public void OnInfoFuncClick()
    {
        OnFuncClick(MercenaryFuncEnum.Info);
    }

    public void OnSkillFuncClick()
    {
        OnFuncClick(MercenaryFuncEnum.Skill);
    }

    public void OnItemFuncClick()
    {
        OnFuncClick(MercenaryFuncEnum.Item);
    }

    public void OnRuneFuncClick()
    {
        OnFuncClick(MercenaryFuncEnum.Rune);
    }

    void OnFuncClick(MercenaryFuncEnum func)
    {

        // Clicking the tab already shown does nothing, so its content is not rebuilt.
        if(_curFunc == func)
        {
            return;
        }
        _curFunc = func;
        _tabRoot.ShowFunc(func);
    }

    /// <summary>
    /// Returns the neighbour one step inward from an end child, or null. Example: with 5 siblings,
    /// index 0 gives child 1, and index 4 gives (5+4-1)%5 = 3. Middle indices give null. With 2
    /// siblings only index 0 gets a result (child 1), and a single child or a missing parent gives
    /// null.
    /// </summary>
    Transform GetHeroTableRecenterTarget(Transform tran)
    {
        Transform baseTran = tran.parent;
        if (baseTran != null)
        {
            int length = baseTran.childCount;
            if (length > 2)
            {
                int index = tran.GetSiblingIndex();
                if(index == 0 || index == length - 1)
                {
                    if(index == 0)
                        index++;
                    else if(index == length - 1)
                        index = length + index - 1;
                    return baseTran.GetChild(index % length);
                } 
            }
            else if(length == 2)
            {
                int index = tran.GetSiblingIndex();
                if (index != 1)       
                    return baseTran.GetChild(1);
            }
        }
        return null;
    }

    public void OnImproveSketch()
    {
        UIManager.ShowFrontMsgBox<MercenaryImproveSketchUI>("UIPrefabs/FrontUI/MercenaryImproveSketch",
            (MercenaryImproveSketchUI ui) =>
            {
                ui.ResetHeadIcon(data.headIcon);
            });
    }

    public void OnClose()
    {
        MercenaryHall.Instance.ClearAppearence();
        UIManager.ShowFullScreenUI("UIPrefabs/FullScreenUI/UIMercenaryPortal");
    }

    public void OnRecruit()
    {
        // Recruiting applies only to a mercenary the player does not have yet. With too few medals
        // the medal box opens instead.
        if (GameLayer.MercenarySystem.GetMercenary(data.BaseId) == null)
        {
            MercenaryBaseData baseData = data.BaseData;
            int medalNum = GameLayer.ItemSystem.GetItemObjNum(baseData.medal);
            if (medalNum >= baseData.medalQuantity)
            {
                GameLayer.GuideSystem.SetChainingGuide((int)GuideSystemEnum.NotOwnedMercenaryInfoUI, true);
                UIManager.ShowCostCoinBox(Localization.Format("showmercenary_dlg_exchange", baseData.exchangeCoin), baseData.exchangeCoin,
                    () => 
                    {

                        GameLayer.MercenarySystem.ReqMerExchange(data.BaseId, 
                            (OnCmdComplete)(() => 
                            {
                                MercenaryHall.Instance.AnimAppearing(() =>
                                {
                                    // Unity's overloaded bool check, which stops the refresh if
                                    // this screen was destroyed while the request or animation was
                                    // running.
                                    if (this)
                                    {
                                        _curFunc = MercenaryFuncEnum.Rune;
                                        // The id list is read again before the refresh, so
                                        // browsing and ManageTabBtn use the list that includes the
                                        // new mercenary. RefreshMercenary then takes the owned
                                        // path.
                                        CatchMercenaryIds();
                                        RefreshMercenary(data.BaseId);
                                        _tabRoot.ResetContent(MercenaryFuncEnum.Rune, data, this);
                                    }
                                });
                            }));
                    }, null, null);
            }
            else
            {
                UIManager.ShowMedalMsgBox(data.BaseId, 0);
            }
        }
    }

    public void OnMedalLabelClick()
    {
        UIManager.ShowMedalMsgBox(data.BaseId, 0);
    }

    void OnRoleInfoSyncEvent()
    {
        // A role sync may change which mercenaries are owned, so the full owned or not-owned
        // choice is made again.
        RefreshMercenary(data.BaseId);
    }

    void OnRoleDataChanged()
    {
        (_tabRoot as IRoleInfoRefresher).Refresh();
    }

    void OnMerDataChanged()
    {
        // Only the header and the tab content are updated. The characteristic labels and honor
        // icon are left as they are.
        RefreshMerData();
        (_tabRoot as IMercenaryDataRefresher).Refresh();
    }
    
    public void OnTacticViewClick()
    {
        UIManager.ShowPopupUI<UIMercenaryTactic>("UIPrefabs/UIMercenaryTactic",
            (UIMercenaryTactic ui) =>
                {
                    ui.ShowtMercenaryTactic(data.BaseId);
                });
    }
}
