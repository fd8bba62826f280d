/*
 * Hosts a mercenary's function panels (info, skill, item use and runes) behind a row of tab
 * toggles and shows one panel at a time. Awake pairs each tab with its function, hides the skill
 * and item tabs when those features are closed, and lays out the rest. ResetContent then lazily
 * builds the panel list, stores the mercenary and controller, activates the chosen panel, and
 * syncs the tab and bottom frame. Role and mercenary refresh notifications are forwarded to active
 * panels, and while skills are open a coroutine checks every second whether skill points are full.
 */
using System.Collections.Generic;
using System.Collections;
using GLEnum;
using UnityEngine;
using Assets.GameLogic.Data;
using CProto;

public class MercenaryTabContent : MonoBehaviour, IMercenaryDataRefresher,IRoleInfoRefresher
{
    public List<UIToggledObjects> _funcToggleList;

    /// <summary>
    /// Filled once by Init. The refresh forwarders walk only this list, so they do nothing before
    /// the first ResetContent.
    /// </summary>
    List<KeyValuePair<MercenaryFuncEnum, MercenaryFuncBase>> _funcBehavrList = new List<KeyValuePair<MercenaryFuncEnum, MercenaryFuncBase>>();
    List<KeyValuePair<MercenaryFuncEnum, UIToggledObjects>> _funcTogglePair = new List<KeyValuePair<MercenaryFuncEnum, UIToggledObjects>>();
    Dictionary<Transform, MercenaryFuncEnum> _tabFuncDict = new Dictionary<Transform, MercenaryFuncEnum>();

    public MercenaryFuncBase _funcRune;
    public MercenaryFuncBase _funcSkill;   
    public MercenaryFuncBase _funcItem;
    public MercenaryFuncBase _funcInfo;

    

    bool _inited;
    IUIMercenaryController _uiController;
    MercenaryFuncEnum _curFunc;

    MercenaryData _merData;


    void Awake()
    {
        _skillFullWidget.enabled = false;

        // The pairs are built before any tab is removed, so they cover all four functions in list
        // slots 0 to 3. ResetContent indexes them by the function's integer value, which must
        // match this order.
        _funcTogglePair.Add(new KeyValuePair<MercenaryFuncEnum, UIToggledObjects>(MercenaryFuncEnum.Info, _funcToggleList[0]));
        _funcTogglePair.Add(new KeyValuePair<MercenaryFuncEnum, UIToggledObjects>(MercenaryFuncEnum.Skill, _funcToggleList[1]));
        _funcTogglePair.Add(new KeyValuePair<MercenaryFuncEnum, UIToggledObjects>(MercenaryFuncEnum.Item, _funcToggleList[2]));
        _funcTogglePair.Add(new KeyValuePair<MercenaryFuncEnum, UIToggledObjects>(MercenaryFuncEnum.Rune, _funcToggleList[3]));

        UIToggledObjects skillObj = _funcToggleList[1];
        UIToggledObjects expObj = _funcToggleList[2];

        _skillOpen = GameLayer.RoleSystem.skillUpOpen;
        if (!_skillOpen)
        {
            _funcToggleList.Remove(skillObj);
            skillObj.gameObject.SetActive(false);
        }

        if (!GameLayer.RoleSystem.expUseOpen)
        {
            _funcToggleList.Remove(expObj);
            expObj.gameObject.SetActive(false);
        }

        // Counts only the tabs left visible; PositionToggle and UpdateBottomFrame depend on this
        // count.
        _funcCnt = _funcToggleList.Count;

        PositionToggle();
    }

    void UpdateBottomFrame()
    {
        MercenaryData mData = GameLayer.MercenarySystem.GetMercenary(_merData.BaseId);

        bool showSkillTip = mData != null;

        int i = 0;
        // For a mercenary the player does not own, only the fourth bottom frame is shown.
        // Otherwise the frame at index 4 minus the visible tab count is shown, e.g. index 0 with
        // four tabs and index 2 with two.
        if (!showSkillTip)
        {
            foreach (GameObject bottom in _bottomFrameList)
            {
                bottom.SetActive(i == 3);
                i++;
            }
        }
        else
        {

            foreach (GameObject bottom in _bottomFrameList)
            {
                bottom.SetActive(4 - _funcCnt == i);
                i++;
            }
        }
        
    }

    void Start()
    {
        if (_skillOpen)
        {
            StartCoroutine(CalculateSkillPoint());
        }
    }

    void PositionToggle()
    {
        int index = 0;
        foreach (UIToggledObjects obj in _funcToggleList)
        {
            Vector3 pos = obj.transform.localPosition;
            // Right-aligns the visible tabs 128 apart with the last one at x 128, e.g. four tabs
            // land at -256, -128, 0 and 128.
            pos.x = 128 - (_funcCnt - index - 1) * 128;
            obj.transform.localPosition = pos;
            index++;
        }
    }


    public void OnToggleChange(UIToggledObjects toggleObject)
    {
        // The panel is the first object the toggle activates.
        MercenaryFuncBase funcBase = toggleObject.activate[0].GetComponent<MercenaryFuncBase>();        

        UIToggle toggle = toggleObject.GetComponent<UIToggle>();

        if (toggle.value)
        {
            toggle.GetComponent<UISprite>().spriteName = "btn_bg_green";
            toggle.GetComponent<UIButton>().normalSprite = "btn_bg_green";
            UILabelStyle labelStyle = toggle.GetComponentInChildren<UILabelStyle>();
            labelStyle.style = "ButtonGreenSmall";
        }
        else
        {
            toggle.GetComponent<UISprite>().spriteName = "btn_bg_blue";
            toggle.GetComponent<UIButton>().normalSprite = "btn_bg_blue";
            UILabelStyle labelStyle = toggle.GetComponentInChildren<UILabelStyle>();
            labelStyle.style = "ButtonBlueSmall";
        }

        // Refreshes only after ResetContent has supplied the mercenary and controller, and only
        // when the selected panel is the one being shown.
        if (_inited && toggle.value && funcBase.gameObject.activeInHierarchy)
        {
            funcBase.Refresh(_merData, _uiController);
        }
    }

    void IRoleInfoRefresher.Refresh()
    {
        foreach(KeyValuePair<MercenaryFuncEnum, MercenaryFuncBase> pair in _funcBehavrList)
        {
            // Only listed panels that implement the interface and are currently active are
            // refreshed.
            if (pair.Value is IRoleInfoRefresher && pair.Value.gameObject.activeInHierarchy)
            {
                (pair.Value as IRoleInfoRefresher).Refresh();
            }
        }
    }


    void IMercenaryDataRefresher.Refresh()
    {
        foreach (KeyValuePair<MercenaryFuncEnum, MercenaryFuncBase> pair in _funcBehavrList)
        {
            if (pair.Value is IMercenaryDataRefresher && pair.Value.gameObject.activeInHierarchy)
            {
                (pair.Value as IMercenaryDataRefresher).Refresh();
            }
        }
    }

    /// <summary>
    /// Runs once. Rune and Info panels are always listed, while Skill and Item are listed only when
    /// their features are open.
    /// </summary>
    void Init()
    {
        if (!_inited)
        {
            _funcBehavrList.Clear();
            _funcBehavrList.Add(new KeyValuePair<MercenaryFuncEnum, MercenaryFuncBase>(MercenaryFuncEnum.Rune, _funcRune));
            if (GameLayer.RoleSystem.skillUpOpen)
            {
                _funcBehavrList.Add(new KeyValuePair<MercenaryFuncEnum, MercenaryFuncBase>(MercenaryFuncEnum.Skill, _funcSkill));
            }

            if (GameLayer.RoleSystem.expUseOpen)
            {
                _funcBehavrList.Add(new KeyValuePair<MercenaryFuncEnum, MercenaryFuncBase>(MercenaryFuncEnum.Item, _funcItem));
            }
            _funcBehavrList.Add(new KeyValuePair<MercenaryFuncEnum, MercenaryFuncBase>(MercenaryFuncEnum.Info, _funcInfo));
            _inited = true;
        }
    }

    public void ResetContent(MercenaryFuncEnum func, MercenaryData merData, IUIMercenaryController uiController)
    {
        if (!_inited)
        {
            Init();
        }

        _curFunc = func;
        _uiController = uiController;
        _merData = merData;

        foreach (KeyValuePair<MercenaryFuncEnum, UIToggledObjects> pair in _funcTogglePair)
        {
            // Only the chosen function's panel stays active and is refreshed; SetActive is skipped
            // when the state already matches.
            bool changeActive = pair.Key == func;
            MercenaryFuncBase mer = pair.Value.activate[0].GetComponent<MercenaryFuncBase>();

            if (changeActive != mer.gameObject.activeInHierarchy)
            {
                mer.gameObject.SetActive(changeActive);
            }

            if (changeActive)
            {
                mer.Refresh(merData, uiController);
            }
        }

        _uiController.OnSetMercenaryFunc(_curFunc);
        // One frame later, a simulated click on the chosen tab's button brings the toggle state in
        // line with the panel just shown.
        BootScript.Instance.DelayActionForFrames( () =>
        {
            _funcTogglePair[(int)_curFunc].Value.GetComponent<UIButton>().SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        },1);
        UpdateBottomFrame();
    }

    public void ShowFunc(MercenaryFuncEnum func)
    {
        _curFunc = func;
        
        // One frame later, if a guide is at step 3 of the mercenary or mercenary-skill entry, the
        // item or skill panel shows its guide. The panels are cast to their concrete types to do
        // this.
        BootScript.Instance.DelayActionForFrames( () =>
        {
            if (GameLayer.GuideSystem.IsCurrentGuideStep(GLEnum.EntryPointEnum.ENTRY_2_Mercenary, 3))
            {
                (_funcItem as MercenaryFuncItem).ShowGuide();
            }
            else if (GameLayer.GuideSystem.IsCurrentGuideStep(GLEnum.EntryPointEnum.ENTRY_3_MercenarySkill, 3))
            {
                (_funcSkill as MercenaryFuncSkill).ShowGuide();
            }
        },1);
    }

    #region 处理技能溢满情况
    public UIWidget _skillFullWidget;
    /// <summary>
    /// Loops until Unity stops the coroutine, which happens when the object is disabled or
    /// destroyed. Each second it shows the full marker when current skill points equal the value
    /// configured under this constant key.
    /// </summary>
    System.Collections.IEnumerator CalculateSkillPoint()
    {
        bool full = GameLayer.RoleSystem.skillPoint == GlobalConf.GetValue(CONSTANT.LIFEATT_DODGE);
        while (true)
        {
            full = GameLayer.RoleSystem.skillPoint == GlobalConf.GetValue(CONSTANT.LIFEATT_DODGE);
            _skillFullWidget.enabled = full;
            yield return new WaitForSeconds(1.0f);
        }
    }
    #endregion

    private int _funcCnt;
    private bool _skillOpen = false;

    public List<GameObject> _bottomFrameList;
}
