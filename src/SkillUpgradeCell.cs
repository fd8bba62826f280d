/*
 * Shows one mercenary skill in an upgrade list. Reset binds a mercenary and skill index, runs
 * Refresh, and on the next frame applies grey state, deselection and tween reset. Refresh builds
 * the icon, level, cost and description from skill data and the mercenary's skill level; level 0
 * means locked. A static selectedCell keeps at most one cell selected, and selecting expands the
 * description through a UIPlayTween. UpgradeSkill checks the limits and resources, then sends at
 * most one request until the _requestBack gate reopens.
 */
using Assets.GameLogic.Data;
using Assets.Core.Helper;
using UnityEngine;

public class SkillUpgradeCell : MonoBehaviour
{

    /// <summary>
    /// Shared by every cell: selecting one deselects the one stored here.
    /// </summary>
    public static SkillUpgradeCell selectedCell { get; private set; }

    public SimpleSkillData simpleSkillData { get; private set; }

    public bool selected { get; private set; }

    public UILabel Level;
    public UILabel SkillName;
    public UILabel Coin;

    public GameObject UpgradeBtn;
    public UI2DSprite skillSprite;
    public UISprite lockSkillSprite;
    public GameObject _highlightSprite;
    public GameObject _coinRoot;
    public UILabel _unlockLabel;
    public GameObject _descRoot;
    public UILabel _descLabel;

    public UIWidget _lineWidget;

    private MercenaryData _merData;
    private SkillData _skillData;
    private int _skillIdx;
    public UIWidget bgWidget;
    private UIPlayTween _playTween;
    private Transform _transform;
    /// <summary>
    /// Gate for upgrade requests: cleared when a request is sent, set again by OnSkillChange or
    /// OnDisable.
    /// </summary>
    private bool _requestBack = true;
    void Awake()
    {
        _playTween = GetComponent<UIPlayTween>();
        // One placeholder delegate is installed so Select can overwrite index 0 of onFinished each
        // time rather than add to the list.
        _playTween.onFinished.Clear();
        _playTween.onFinished.Add(new EventDelegate());
        _transform = transform;
    }

    public void Reset(MercenaryData merData, int skillIdx)
    { 
        _merData = merData;

        // Removing before adding keeps repeated Reset calls from subscribing OnSkillChange twice.
        _merData.SkillChangeEvent -= OnSkillChange;
        _merData.SkillChangeEvent += OnSkillChange;

        _skillIdx = skillIdx;

        simpleSkillData = _merData.SkillList[skillIdx];
        _skillData = GameLayer.SkillSystem.GetSkillDataByID(simpleSkillData.id);

        Refresh();
        // This work is put off one frame after Refresh. A level of 0 greys the cell, and every
        // cell starts deselected with its description hidden.
        BootScript.Instance.DelayActionForFrames(()=>
        {
            SetCellActive(simpleSkillData.level == 0 ? false : true);
            Select(false);
            ResetTweener();
            _descRoot.SetActive(false);
        },1);
    }


    public void OnLabelTweenFinish()
    {
        // The description shows only once its parent has reached full horizontal scale, so it
        // stays hidden while collapsed or shrinking.
        if (_descLabel.transform.parent.localScale.x < 1)
        {
            _descLabel.enabled = false;
        }
        else
        {
            _descLabel.enabled = true;
        }
    }


    void ResetTweener()
    {
        UIPlayTween playTween = GetComponent<UIPlayTween>();
        UITweener[] tweeners = playTween.tweenTarget.GetComponentsInChildren<UITweener>();
        foreach(var t in tweeners)
        {
            // Each tweener's direction is set forward and then reset to its beginning values.
            t.PlayForward();
            t.ResetToBeginning();
        }
    }

    void Update()
    {
    }
    void Refresh()
    {
        string iconName = _skillData.spirit;
        skillSprite.sprite2D = ResourceMgr.Load<Sprite>("Images/IconSkill/" + iconName);
        SkillName.text = Localization.Get(_skillData.name);
        // Locked skills still read "Lv:1" here, but the label is disabled just below.
        Level.text = "Lv:" + Mathf.Max(simpleSkillData.level,1);
        bool isLock = simpleSkillData.level == 0;
        _lineWidget.enabled = !isLock;
        Level.enabled = !isLock;
        if (!isLock)
        { 
            SkillUpgradeData upgradeData = GameLayer.SkillSystem.GetSkillUpgradeData(simpleSkillData.level);
            // The upgrade button and cost appear only when upgrade data exists for the current
            // level and the skill is marked upgradable.
            bool showUpgradeBtn = upgradeData != null && _skillData.canUpgrade != 0;
            UpgradeBtn.SetActive(showUpgradeBtn);
            _coinRoot.SetActive(showUpgradeBtn);
            _unlockLabel.enabled = false;
            lockSkillSprite.enabled = false;
          
            if (showUpgradeBtn)
            { 
                Coin.text = upgradeData.coin.ToString();
            }
        }
        else
        {
            if (UpgradeBtn.activeSelf)
                UpgradeBtn.SetActive(false);
            lockSkillSprite.enabled = true;
            _coinRoot.SetActive(false);
            _unlockLabel.enabled = true;
            // Locked cells show an unlock hint formatted with this skill index's entry in the base
            // data's skillcon list.
            _unlockLabel.text = Localization.Format("mercenary_skill_unlock", _merData.BaseData.skillcon[_skillIdx]);
        }

        int skillLevel = Mathf.Max(1, _merData.SkillList[_skillIdx].level);
       
        // An upgradable skill below the global config limit shows its plain description, and the
        // background's bottom anchor is set to -10. Otherwise the trigger condition, when present,
        // is added in orange NGUI colour markup.
        if (_skillData.canUpgrade != 0 && _merData.SkillList[_skillIdx].level < GlobalConf.GetValue(CProto.CONSTANT.GLOBAL_CONFIG_GAMELEVEL_UP))
        {
            _descLabel.text = GameLayer.SkillSystem.GetSkillDesc(_skillData.ID, skillLevel);
            bgWidget.bottomAnchor.absolute = -10;
        }
        else
        {
            string skillDesc = GameLayer.SkillSystem.GetSkillDesc(_skillData.ID, skillLevel);
            string triggerCon = GameLayer.SkillSystem.GetSkillTriggerrCon(_skillData.ID);
            if (!string.IsNullOrEmpty(triggerCon))
            {
                skillDesc += "\n\n[FF8C00]" + triggerCon + "[-]";
            }
            _descLabel.text = skillDesc;
        }

            

       
        string str = string.Empty;
        // A note is appended when an upgradable skill has reached the limit, or when the skill
        // cannot be upgraded at all. An upgradable skill below the limit gets no note.
        if (_skillData.canUpgrade != 0)
        {
            if (_merData.SkillList[_skillIdx].level >= GlobalConf.GetValue(CProto.CONSTANT.GLOBAL_CONFIG_GAMELEVEL_UP))
            {

                str = "[B3FE00]" + Localization.Get("skill_description_up_limit") + "[-]";  
            }
        }
        else
        {
            str = "[B3FE00]" + Localization.Get("skill_description_cannotup") + "[-]";
        }
        if(!string.IsNullOrEmpty(str))
        { 
            string s = _descLabel.text;
            s += "\n\n" + str;
            _descLabel.text = s;
        }

        // Anchors are updated last, so the background fits the final description text.
        bgWidget.ResetAndUpdateAnchors();
    }

    void SetCellActive(bool active)
    { 
      
        UIGrayer grayer = GetComponent<UIGrayer>();
        if (active)
        {
            grayer.Recover();
        }
        else
        { 
            grayer.Gray();
        }
    }

    void OnDisable()
    { 
        if(_merData != null)
            _merData.DataChangedEvent -= OnSkillChange;

        _requestBack = true;
    }

    /// <summary>
    /// A skill change reopens the upgrade gate. If the description is open, the parent UITable is
    /// told to reposition so the changed cell's height is laid out.
    /// </summary>
    void OnSkillChange()
    {
        _requestBack = true;
        if (_descRoot != null && _descRoot.activeInHierarchy)
        {
            UITable table = NGUITools.FindInParents<UITable>(gameObject);
            if (table != null)
            {
                table.repositionNow = true;
            }
        }
      
    }

    public void UpgradeSkill()
    {
        // Locked skills, and skills already at or above the mercenary's level, get a limit message
        // and no request.
        if (simpleSkillData.level == 0 || simpleSkillData.level >= _merData.Level)
        { 
            UIManager.ShowConfirmBox(Localization.Get("mercenary_skilllevellimit_desc"), UIConfirmBox.ButtonType.YES, null, UIConfirmBox.ResultID.All, false, null, null);
        }
        else
        {
            SkillUpgradeData upgradeData = GameLayer.SkillSystem.GetSkillUpgradeData(simpleSkillData.level);

            // Skill points are checked before coins, so a player short of both sees the skill
            // point message.
            if (upgradeData.skillpoint > GameLayer.RoleSystem.skillPoint)
            {
                UIManager.ShowConfirmBox(Localization.Get("mercenary_lacksp_desc"), UIConfirmBox.ButtonType.YES, null, UIConfirmBox.ResultID.All, false, null, null);
            }
            else if (upgradeData.coin > GameLayer.RoleSystem.coin)
            {
                UIManager.ShowLackCoinBox(Localization.Get("warning_coin_notenough"));
            }
            else
            {
                // While a request is outstanding, further taps return here without sending
                // anything.
                if (_requestBack)
                {
                    _requestBack = false;
                }
                else
                {
                    return;
                }
                GameLayer.MercenarySystem.RequestUpgradeSkill(_merData.BaseId, simpleSkillData.id, UpSkillSuc);
            }
        }  
    }

    void UpSkillSuc()
    {
        // After a successful upgrade the cell refreshes. If the description is hidden, a simulated
        // click toggles the selection through OnClick.
        Refresh();
        if (!_descLabel.enabled)
        {
            gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        }
    }
    
    public void Select(bool select)
    {
        if (select)
        {
            // The previously selected cell is deselected first, so only one cell stays selected.
            if (selectedCell)
                selectedCell.Select(false);
            selectedCell = this;
        }
        else if (selectedCell == this)
            selectedCell = null;

        selected = select;
        _highlightSprite.SetActive(select);
        UIPlayTween playTween = GetComponent<UIPlayTween>();


        playTween.Play(selected);
        // The description is hidden during the tween. The finish delegate shows it again only when
        // this call was a selection.
        _descLabel.enabled = false;
        playTween.onFinished[0] = new EventDelegate(() =>
        {
            if (select)
                _descLabel.enabled = true;
        });
    }



    void OnClick()
    { 
        Select(!selected);
        if (selected)
        {
            // One frame later the scroll view's panel is marked dirty, after the expanded layout
            // has settled.
            BootScript.Instance.DelayActionForFrames(() =>
                {
                    UIDragScrollView dragScrollView = GetComponent<UIDragScrollView>();
                    UIScrollView sView = dragScrollView.scrollView;
                    dragScrollView.scrollView.panel.SetDirty();
                }, 1);
        }
    }
}
