/*
 * Shows the popup after a mercenary levels up, rises in quality or rises in rune rank.
 * ShowUpgradePerformance picks the section for the upgrade type, fills the before and after
 * headers, and adds one MercenaryUpgradeCell row per changed attribute. It then sizes the
 * background to fit the rows. OnClose trims the table back to one row and runs OnCloseAction.
 * Awake publishes the instance statically, and the rows read the upgrade type back through it.
 */
using System.Collections.Generic;
using CProto;

using Assets.GameLogic.Data;
using Assets.Core.Helper;
using UnityEngine;
public class MercenaryUpgradePerformance : UIBoxBase 
{
    UpgradeType _upgradeType;
    public UpgradeType upgradeType
    {
        get
        {
            return _upgradeType;
        }
    }
    GameObject _childPrefab;
    public float cellHeight = 50f;

    public Transform _tableTrans;
    public UILabel _preLevelLevel;
    public UILabel _upLevelLabel;
    public HeroCell _preHead;
    public HeroCell _upHead;
    public HeroCell _curHerocell;
    public UISprite _preQualitySprite;
    public UISprite _upQualitySprite;
    public List<GameObject> _UpgradeList = new List<GameObject>();

    MercenaryData _merData;
    public UIWidget BGWidget;
    public GameObject _closeBtn;
    public GameObject _nextBtn;
    public Transform _buttonContainer;


    public SkillPreviewCell _skillPreviewCell;
    public Transform _uiRoot;
    void Awake()
    {
        // The table's first child serves as the template for all later rows.
        _childPrefab = _tableTrans.GetChild(0).gameObject;
        Instance = this;
    }

    public static MercenaryUpgradePerformance Instance;
    public System.Action OnCloseAction;
    //等级提升，升品，升阶
    public void ShowUpgradePerformance(MercenaryData data, UpgradeType upgradeType, List<string> attrList, int preLevel)
    {
        _nextBtn.SetActive(false);
        _closeBtn.SetActive(false);
        _merData = data;

        _preHead.Reset(_merData);
        _upHead.Reset(_merData);
        _upgradeType = upgradeType;
        foreach (GameObject g in _UpgradeList)
        {
            g.SetActive(false);
        }
        // _UpgradeList is indexed by the upgrade type's integer value, so its order must follow
        // the enum.
        _UpgradeList[(int)_upgradeType].SetActive(true);

        bool isLevelUp = _upgradeType == UpgradeType.LevelUp;
        if (isLevelUp)
        {
            _buttonContainer.localPosition = Vector3.down * 130;
            
        }
        else
        {
            _buttonContainer.localPosition = Vector3.zero;
        }

        if (_upgradeType == UpgradeType.LevelUp)
        {
            _preLevelLevel.text = "Lv." + preLevel.ToString();
            _upLevelLabel.text = "Lv." + _merData.Level;


       
            _nextBtn.SetActive(true);
            _curHerocell.Reset(data);
            SimpleSkillData skillData = null;
                int skilllastIndex = 0;
                // Picks the first skill still at level 0, or else the last skill, e.g. levels 3,
                // 2, 0, 0 give index 2. That index also selects the preview's max level from the
                // base data's skillcon.
                for (int i = 0; i < _merData.SkillList.Count; i++)
                {
                    if (_merData.SkillList[i].level == 0)
                    {
                        skilllastIndex = i;
                        break;
                    }
                    skilllastIndex = i;
                }
                skillData = _merData.SkillList[skilllastIndex];


            MercenaryBaseData baseData = GameLayer.MercenarySystem.GetBaseData(_merData.BaseId);

            int skillMaxLevel = baseData.skillcon[skilllastIndex];
            _skillPreviewCell.ResetSkillPreview(skillData, skillMaxLevel);
        }
        else if (_upgradeType == UpgradeType.QualityUp)
        {
            _closeBtn.SetActive(true);
            _preQualitySprite.spriteName =DRAVEVANHelper.GetMercenaryQualityIconName(preLevel);
            _upQualitySprite.spriteName =DRAVEVANHelper.GetMercenaryQualityIconName(data.Quality);
        }
        else if (_upgradeType == UpgradeType.RuneUp)
        {
            _closeBtn.SetActive(true);
            // For a rune upgrade, the old rank's icon replaces the quality sprite on the before
            // head.
            _preHead.QualitySprite.spriteName = DRAVEVANHelper.GetHonorIconName(preLevel);
        }


        int cnt = 0;
        attrList.ForEach((string attrStr) =>
        {
            // Each entry has the form old+new, and entries with equal halves are skipped. Quality
            // values are divided by 100 with integer division, e.g. 1250+1500 becomes 12 and 15,
            // which the row shows as percentages.
            string[] arr = attrStr.Split(new char[] { '+' });
            if (!arr[0].Equals(arr[1]))
            {
                if (_upgradeType == UpgradeType.QualityUp)
                {
                    arr[0] = string.Empty+arr[0].ParseToInt()/100;
                    arr[1] = string.Empty+arr[1].ParseToInt()/100;
                }
                // The table grows by one row per changed attribute, so cnt - 1 is the row just
                // added.
                DRAVEVANHelper.ResetListCount(_tableTrans, _childPrefab, cellHeight, ++cnt, DRAVEVANHelper.ListDirection.DOWN, true);
                _tableTrans.GetChild(cnt - 1).GetComponent<MercenaryUpgradeCell>().SetAttrUpgradeTxt(arr);
            }
        });
        Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(_tableTrans);
        float height = bounds.size.y;

        // The background is the rows' height plus 28 units of padding.
        BGWidget.height =(int)height+28;

        if (_upgradeType == UpgradeType.LevelUp)
        {
            _uiRoot.transform.localPosition = Vector3.up * 30;

        }
        else
        {
            _uiRoot.transform.localPosition = Vector3.up * 45;

        }
    }

    public override void OnClose()
    {
        // Shrinking to one row keeps the template child that Awake captured.
        DRAVEVANHelper.ResetListCount(_tableTrans, _childPrefab, cellHeight, 1, DRAVEVANHelper.ListDirection.DOWN, true);
        base.OnClose();
        if (OnCloseAction != null)
            OnCloseAction();
    }

    void OnDestroy()
    {
        // Clears the static reference so it no longer points at a destroyed popup.
        Instance = null;
    }
}
