/*
 * Drives the alchemy screens: choosing how many spell scrolls to research against two building
 * resources, previewing and confirming the next alchemy level, and listing the formulas each level
 * produces. The research dialog derives a slider range from resource holdings and scroll caps,
 * colours cost labels on each slider move, and sends the chosen count to the alchemy system before
 * opening a result box. The upgrade panel registers itself as a static instance, fills its level
 * table across frames, then springs the scroll panel toward the current level. Each level row
 * fills a grid of formula cells whose clicks reach back through that static instance to open a
 * formula preview.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using Assets.GameLogic.Data;
using Assets.Core.Helper;
using Assets.Core;
using CProto;

/// <summary>
/// 组装法术炼金研究对话框
/// </summary>
public class AlchemySpellInvestigate : UIBoxBase
{
    /// <summary>
    /// Its integer value is the research count, and its step count is set from
    /// CalculateSpellINvestigateMax.
    /// </summary>
    public UISliderWithButton _slider;

    public UILabel _resConsume1Label;

    public UILabel _resConsume2Label;

    public UILabel _spellInvestigateCntLabel;

    public UIDisableButton _button;

    public GameObject _addBtn;

    public Transform _lblTrans;

    public Transform _res2Trans;

    AlchemyFormulaData _formulaData;

    public AlchemyFormulaData FormulaData
    {
        get { return _formulaData; }
        set { _formulaData = value; }
    }

    SpellData _spellData;

    /// <summary>
    /// Style names applied through UILabelStyle: the first when a cost is affordable, the second
    /// when it exceeds holdings.
    /// </summary>
    string _normalLabelStyle = "NumberGoldLight";

    string _notEnoughLabelStyle = "TextRed";

    /// <summary>
    /// Stores the formula, sizes the slider to the maximum count, then hooks and immediately runs
    /// OnValueChange so the labels match the starting value before the player touches the slider.
    /// The second cost row is hidden when costNum[1] is zero or less. ShowBounds is deferred one
    /// frame, and the guide steps 2, 3 and 4 of guide 31 are chained so each opens from the
    /// previous step's callback.
    /// </summary>
    public void ResetInvestigateSpell(AlchemyFormulaData formulaData)
    {
        FormulaData = formulaData;
        _spellData = GameLayer.AlchemySystem.GetSpellDataById(formulaData.spellID);
        _slider.steps = CalculateSpellINvestigateMax();
        // With a single step the slider is pushed to its full position.
        if (_slider.steps == 1)
        {
            _slider.slider.value = 1;
        }
        _slider.onValueChange = OnValueChange;
        OnValueChange();
        _res2Trans.gameObject.SetActive(FormulaData.costNum[1] > 0);

        BootScript.Instance.DelayActionForFrames(() =>
        {
            ShowBounds();
        }, 1);

        GameLayer.GuideSystem.ShowGuide(31, 2, _addBtn, () =>
        {
            GameLayer.GuideSystem.ShowGuide(31, 3, _addBtn, () =>
            {
                GameLayer.GuideSystem.ShowGuide(31, 4, _button.button.gameObject);
            });
        });
    }

    // 资源是否充足，返回true则表示资源足够
    bool ResEnough()
    {
        int buildingRes1 = GameLayer.RoleSystem.buildingResCnt;
        int buildingRes2 = GameLayer.RoleSystem.buildingRes2Cnt;

        bool res1Enough = buildingRes1 >= _slider.value * FormulaData.costNum[0];
        // Same as buildingRes2 >= total; both checks scale the per-unit cost by the slider count,
        // e.g. count 3 at cost 20 needs 60.
        bool res2Enough = !(buildingRes2 < _slider.value * FormulaData.costNum[1]);

        return res1Enough && res2Enough;
    }

    [ContextMenu("Show Bounds")]
    void ShowBounds()
    {
        // Centres the label horizontally by setting its x to the negated centre of its widget
        // bounds, e.g. a bounds centre at 15 gives x = -15.
        var propertyNameBound = NGUIMath.CalculateRelativeWidgetBounds(_lblTrans,false);
        var pos = _lblTrans.localPosition;
        pos.x = -propertyNameBound.center.x;
        _lblTrans.localPosition = pos;
    }

    void OnValueChange()
    {
        int value = _slider.value;
        if (value == 0)// 如果拉到做面，设置其位置为第一个步进的位置
        {
            // A zero count is never kept: 1/(numberOfSteps-1) is the first step's normalized
            // position, e.g. 6 steps gives 0.2 and a count of 1, after which the count is reread.
            _slider.slider.value = 1.0f / (_slider.slider.numberOfSteps - 1);
            value = _slider.value;
        }
        // Steps include the zero position, so numberOfSteps-1 is the maximum count shown, e.g.
        // "4/5".
        _spellInvestigateCntLabel.text = value + "/" + (_slider.slider.numberOfSteps - 1);
        _resConsume1Label.text = (value*FormulaData.costNum[0]).ToString();
        _resConsume2Label.text = (value*FormulaData.costNum[1]).ToString();

        var lblStyle1 = _resConsume1Label.GetComponent<UILabelStyle>();
        var lblStyle2 = _resConsume2Label.GetComponent<UILabelStyle>();
        // Totals are recomputed for colouring; a label turns red only when its total exceeds
        // current holdings.
        int roleRes1 = value * FormulaData.costNum[0];
        int roleRes2 = value * FormulaData.costNum[1];
        bool enough1 = roleRes1 <= GameLayer.RoleSystem.buildingResCnt;
        bool enough2 = roleRes2 <= GameLayer.RoleSystem.buildingRes2Cnt;

        lblStyle1.style = enough1 ? _normalLabelStyle : _notEnoughLabelStyle;
        lblStyle2.style = enough2 ? _normalLabelStyle : _notEnoughLabelStyle;
    }

    /// <summary>
    /// Example: cost1 10, cost2 5, res1 95, res2 12 gives min(9, 2) = 2, then capped by maxNum
    /// minus scrolls held, then by 99, then raised to at least 1. When both costs are 0 it returns
    /// 0 straight away without those caps.
    /// </summary>
    int CalculateSpellINvestigateMax()
    {
        int cost1 = FormulaData.costNum[0];
        int cost2 = FormulaData.costNum[1];
        int res1 = GameLayer.RoleSystem.buildingResCnt;
        int res2 = GameLayer.RoleSystem.buildingRes2Cnt;
        // 计算可购买的最大数量
        int cnt = 0;
        // 如果两个资源消耗的数量至少有一个为0
        // 则只按不为0的那种资源计算
        if (cost1 == 0 || cost2 == 0)
        {
            if (cost1 == 0 && cost2 == 0)
                return cnt;
            if (cost1 == 0)
            {
                cnt = res2 / cost2;
            }
            else
            {
                cnt = res1 / cost1;
            }
        }// 如果两个消耗的资源都不为零则取较小值
        else
        {
            cnt = (Mathf.Min(res1/cost1, res2/cost2));
        }

        // Number of this formula's scroll items already owned.
        int curItemCnt = GameLayer.ItemSystem.GetItemObjNum(FormulaData.scrollID);
        // 最大研究数不能导致研究得到的法术数量超过该公式满级时的法术个数
        cnt = Mathf.Min(cnt, FormulaData.maxNum - curItemCnt);
        // 最多只能换99个,此处可配置
        int maxAcess = 99;
        cnt = Mathf.Min(cnt, maxAcess);
        // 可研究的数量至少为1
        return Mathf.Max(1, cnt); 
    }

    /// <summary>
    /// Because the maximum is never below 1, the slider can offer an unaffordable count; this
    /// handler rechecks resources and the scroll cap before sending the count, and the callback
    /// opens the result box with the server result and this formula.
    /// </summary>
    public void OnSpellInvestigate()
    {

        if (!ResEnough())
        {
            UIManager.ShowConfirmBox(Localization.Get("alchemy_spell_investigate_res_notenough"));
            return;
        }

        // 如果该图纸的卷轴已满级，不允许再研究
        var curItemCnt = GameLayer.ItemSystem.GetItemObjNum(FormulaData.scrollID);
        if (curItemCnt >= FormulaData.maxNum)
        {
            UIManager.ShowConfirmBox(Localization.Get("alchemy_spell_max"));
            return;
        }

        GameLayer.AlchemySystem.InvestigateAlchemySpell(FormulaData.spellID, _slider.value, (result) =>
        {
            UIManager.ShowFrontMsgBox<UIAlchemySpellInvestigateResult>("UIPrefabs/FrontUI/UIAlchemySpellInvestigateResult", (ui) =>
            {
                ui.ResetInvestigateResult(result, FormulaData);
            });
        });
    }
}

/// <summary>
/// 炼金升级提示
/// </summary>
public class AlchemyUpgradeMention : UIBoxBase
{
    public UILabel _upgradeDescLabel;

    public UILabel _roleRes1Label;

    public UILabel _roleRes2Label;

    public UITable _table;

    public UIScrollView _scrollview;

    public UIPanel _mPanel;

    public UIDisableButton _btn;

    public GameObject _upgradeCost;
    public GameObject _upgradeMax;

    public GameObject _upgradeCost1;
    public GameObject _upgradeCost2;

    public UILabel _res1Label;
    public UILabel _res11Label;
    public UILabel _res2Label;

    /// <summary>
    /// Set in Awake and cleared in OnDestroy; LevelProduceItem click handlers go through it, so
    /// previews only open while this panel exists.
    /// </summary>
    public static AlchemyUpgradeMention Instance;

    public AlchemyFormulaDetail _formulaDetailDialog;

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        Instance = null;
    }

    /// <summary>
    /// Costs shown come from the current level's row, which holds the price of reaching the next
    /// level. With no next level the cost block is hidden, the max notice shown and the button
    /// disabled.
    /// </summary>
    [ContextMenu("ResetAlchemyUpgrade")]
    void ResetAlchemyUpgrade()
    {
        var alchemySystem = GameLayer.AlchemySystem;
        // 根据当前炼金术等级设置提示升级内容
        int curLv = alchemySystem.alchemyLv;
        int nextLv = curLv + 1;

        var curLevelData = GameLayer.AlchemySystem.GetAlchemyLevelDataByLv(curLv);
        var nextLevelData = GameLayer.AlchemySystem.GetAlchemyLevelDataByLv(nextLv);

        _upgradeDescLabel.text = Localization.Format("alchemy_lv_mention_desc", nextLv);
        bool hasNextLv = nextLevelData != null;
        // 如果存在下一等级的炼金术则将消耗资源并提示文字显示否则直接干掉
        _upgradeCost.SetActive(hasNextLv);
        _upgradeMax.SetActive(!hasNextLv);
        _btn.Enable(hasNextLv);

        if (hasNextLv)
        {
            var item1Name = Localization.Get(GameLayer.ItemSystem.GetItemData(curLevelData.costItem[0]).name);
            var item2Name = Localization.Get(GameLayer.ItemSystem.GetItemData(curLevelData.costItem[1]).name);

            var cost1 = curLevelData.costNum[0];
            var cost2 = curLevelData.costNum[1];

            // A zero second cost switches to the single-resource layout; cost1 is written to both
            // first-cost labels because either layout may be the visible one.
            _upgradeCost1.SetActive(cost2 == 0);
            _upgradeCost2.SetActive(cost2 > 0);

            _res1Label.text = cost1.ToString();
            _res11Label.text = cost1.ToString();
            _res2Label.text = cost2.ToString();
        }

        StartCoroutine(ResetCouldGainFormula());

        _roleRes1Label.text = GameLayer.RoleSystem.buildingResCnt.ToString();
        _roleRes2Label.text = GameLayer.RoleSystem.buildingRes2Cnt.ToString();
    }

    /// <summary>
    /// Repeats the cost check shown on the panel. The callback closes the panel whatever the
    /// outcome and plays the building particle only on success.
    /// </summary>
    public void OnUpgradeAlchemy()
    {
        int curLv = GameLayer.AlchemySystem.alchemyLv;
        var curLevelData = GameLayer.AlchemySystem.GetAlchemyLevelDataByLv(curLv);
        bool resEnough = GameLayer.RoleSystem.buildingResCnt >= curLevelData.costNum[0] && !(GameLayer.RoleSystem.buildingRes2Cnt < curLevelData.costNum[1]);

        if (!resEnough)
        {
            UIManager.ShowConfirmBox(Localization.Get("alchemy_upgrade_res_notenough_desc"));
            return;
        }

        GameLayer.AlchemySystem.UpgradeAlchemy((suc) =>
        {
            OnClose();
            if (suc)
            {
                CampController.Instance.PlayAlchemyBuildingUpgradeParticle();
            }
        });
            
    }

    public void ShowFormulaPreview(int formulaId)
    {
        // The dialog is shown before being filled.
        _formulaDetailDialog.Show();
        _formulaDetailDialog.ResetAlchemyFormulaDetail(formulaId, false);
    }

    /// <summary>
    /// Coroutine that uses the table's first child as the template for every level row. When the
    /// row count differs from the level count it calls ResetListCount with curCnt from the current
    /// count up to levelCnt, waiting a frame between calls; e.g. 1 child and 3 levels makes calls
    /// with 1, 2 and 3.
    /// </summary>
    IEnumerator ResetCouldGainFormula()
    {
        var alchemySystem = GameLayer.AlchemySystem;

        LevelProduceItem curLevelItem = null;

        int curLv = alchemySystem.alchemyLv;
        // 首先重构Grid个数
        var firstItem = _table.transform.GetChild(0).GetComponent<LevelProduceItem>();
        var alchemyLevelList = alchemySystem.alchemyLevelList;
        int levelCnt = alchemyLevelList.Count;
        int curCnt = _table.transform.childCount;
        if (levelCnt != curCnt)
        {
            while (curCnt <= levelCnt)// 表格中本身有1个，因此只需再添加levelCnt个即可
            {
                DRAVEVANHelper.ResetListCount(_table.transform, firstItem.gameObject, 0, curCnt, DRAVEVANHelper.ListDirection.DOWN);
                yield return new WaitForEndOfFrame();
                curCnt++;
            }
        }

        // 重构List中Cell内容
        int idx = 0;
        // Rows are filled in list order; rows whose level ID is above the current level are
        // grayed, and the current level's row is kept for scrolling.
        foreach (var lvData in alchemyLevelList)
        {
            var produceItem = _table.transform.GetChild(idx++).GetComponent<LevelProduceItem>();
            produceItem.ResetAlchemProduce(lvData, lvData.ID > curLv);
            if (lvData.ID == curLv)
            {
                curLevelItem = produceItem;
            }
        }

        // Layout and scroll position are reset first so the bounds measured below reflect the
        // rebuilt rows.
        _table.repositionNow = true;
        _table.Reposition();
        _scrollview.ResetPosition();

        // 将当前等级的炼金公式放到滚动区的中间位置
        if (curLevelItem.AlchemyLv != 1)
        {
            // 获得滚动区可以向下滚动的边界点
            var limitPosition = CalculateBottomPosition();

            // 获取当前等级条目相对滚动区的位置
            var bound = NGUIMath.CalculateRelativeWidgetBounds(curLevelItem.transform);
            // Shifts the row's position by the top of its bounds, then converts it to world space
            // through the table.
            var pos = curLevelItem.transform.localPosition;
            pos.y -= bound.max.y;
            var levelItemPosition = curLevelItem.transform.parent.TransformPoint(pos);
            // 为实现在x方向上无移动
            limitPosition.x = levelItemPosition.x;
            // 设置目标位置为等级item位置和滚动区边界的最大值
            Vector3 targetPosition = Vector3.Max(limitPosition, levelItemPosition);
            // Vector3.Max keeps the larger y, so the target never goes past the bottom limit; x
            // was copied so the spring moves only vertically. Level 1 skips this scrolling.
            DRAVEVANHelper.SpringPanelToTarget(this._mPanel,targetPosition, 10);
        }
    }

    [ContextMenu("CalculateBottomPosition")]
    Vector3 CalculateBottomPosition()
    {
        // Bottom limit in world space: table height downward, lifted by three quarters of the clip
        // height minus one row, e.g. height 600 and clip 400 give y = -600 + 300 - 54 = -354
        // before conversion through the panel's parent.
        var bound = NGUIMath.CalculateRelativeWidgetBounds(_table.transform);
        var hardtop = Vector3.down * bound.size.y;
        var t = _scrollview.panel.cachedTransform;
        hardtop.y += _scrollview.panel.finalClipRegion.w*3/4 - 54;// 54表示一行的高度
        hardtop.x = 0;
        hardtop = t.parent.TransformPoint(hardtop);
        return hardtop;
    }

    /// <summary>
    /// The panel is rebuilt each time it opens; closing does nothing.
    /// </summary>
    protected override void OnUIToggle(bool open)
    {
        if (open)
        {
            ResetAlchemyUpgrade();
        }
    }
}

/// <summary>
/// 公式格子元素
/// </summary>
public class FormulaCell : MonoBehaviour
{
    public System.Action<FormulaCell> OnReleaseGridEvent;
    public System.Action<FormulaCell> OnClickEvent;


    public GameObject _formulaContainer;// 显示rune纹理和shape纹理的容器GameObject

    public UIWidget _formulaNormalWidget;// 用于公式蒙版的Widget

    public UISprite _formulaShapeSprite;

    public UISprite _formulaRuneSprite;

    public UISprite _formulaQyalitySprite;

    public UILabel _formulaNameLabel;

    public UIPlayTween _tweener;

    public UIGrayer _uigrayer;

    private AlchemyFormulaData _formulaData;
    private AlchemyGridAddData _gridData;

    private int _gridIdx;

    public AlchemyFormulaData formulaData { get { return _formulaData; } }
    public AlchemyGridAddData gridData { get { return _gridData; } }
    public int gridIdx { get { return _gridIdx; } }

    /// <summary>
    /// With gridNum 4, grids 1-4 are unlocked, grid 5 is the temporary grid, grid 6 is the one
    /// whose click raises OnReleaseGridEvent, and grids 7 and up do nothing when clicked.
    /// </summary>
    public bool isTmpGrid { get { return this.gridIdx == GameLayer.AlchemySystem.gridNum + 1; } }
    public bool isAvailable { get { return this.gridIdx <= GameLayer.AlchemySystem.gridNum + 1; } }
    public bool isEmpty
    {
        get
        {
            // The temporary grid is empty without a pending formula (id 0), or when showOneGrid is
            // set and the limit is not one more than the formula array length. Other grids are
            // empty past FormulaNumLimit.
            if (isTmpGrid)
            {
                return GameLayer.AlchemySystem.tmpFormula == 0
                        || (GameLayer.AlchemySystem.tmpFormula != 0 && _showOneGrid && !(FormulaNumLimit == GameLayer.AlchemySystem.formula.Length + 1));
            }
            else
            {
                return gridIdx > FormulaNumLimit;
            }
        }
    }

    private int _formulaNumLimit;
    public int FormulaNumLimit
    {
        get { return _formulaNumLimit; }
        set { _formulaNumLimit = value; }
    }

    /// <summary>
    /// 重置公式，设置公式根数据源，用来在公式grid内部重置公式内容
    /// </summary>
    /// <param name="formulaData"></param>
    public void ResetForluma(AlchemyFormulaData formulaData)
    {
        // Sprite names are used as stored here, while the grid-index overload passes them through
        // Localization.Get first.
        _formulaData = formulaData;
        _formulaRuneSprite.spriteName = formulaData.formulaRune;
        _formulaShapeSprite.spriteName = formulaData.formulaShape;
        _formulaQyalitySprite.spriteName = DRAVEVANHelper.GetQualityIconName(formulaData.quality);
        _formulaRuneSprite.MakePixelPerfect();
        _formulaShapeSprite.MakePixelPerfect();
        _formulaNameLabel.text = Localization.Get(formulaData.name);
    }

    /// <summary>
    /// 重构公式，公式可用于由临时格消失的过程时调用
    /// </summary>
    /// <param name="gridIdx"></param>
    /// <param name="formulaNumLimit"></param>
    /// <param name="showOneGrid">该参数是是否有一个要显示的公式格，不用于非临时镜格子</param>
    /// <param name="fmData">该参数是用来当当前格子为临时格时需要显示的公式控制晚间格子的表达</param>
    public void ResetForluma(int gridIdx, int formulaNumLimit, bool showOneGrid, AlchemyFormulaData fmData = null)
    {
        // Index-based fill: stores limit and flags, resolves grid data by index, grays the
        // temporary grid, and shows the formula only when the grid is available and not empty.
        FormulaNumLimit = formulaNumLimit;

        _showOneGrid = showOneGrid;
        _gridIdx = gridIdx;
        _formulaData = fmData;
        // Indices past the temporary slot are shifted down one, e.g. limit 3 and index 5 give id
        // 4, while index 3 stays 3.
        int id = (_gridIdx > this.FormulaNumLimit+1 ? _gridIdx -1: _gridIdx);
        if (isTmpGrid)
        {
            int tmpFormulaId = GameLayer.AlchemySystem.tmpFormula;
            this._gridData = null;// 对于临时格，不存在GridData
            // The temporary grid ignores fmData and shows the pending formula.
            _formulaData = GameLayer.AlchemySystem.GetAlchemyFormulaDataById(tmpFormulaId);
        }
        else
        {
            this._gridData = GameLayer.AlchemySystem.GetAlchemyGridDataById(id);
        }

        if (isTmpGrid)
        {
            _uigrayer.Gray();
        }
        else
        {
            _uigrayer.Recover();
        }

        // The container is reset to y = 1 each fill.
        _formulaContainer.transform.localPosition = Vector3.up * 1;
        _formulaContainer.SetActive(isAvailable && !isEmpty);

        // 重置公式
        if (isAvailable && !isEmpty)
        {
            _formulaRuneSprite.spriteName = Localization.Get(formulaData.formulaRune);
            _formulaShapeSprite.spriteName = Localization.Get(formulaData.formulaShape);
            _formulaQyalitySprite.spriteName = DRAVEVANHelper.GetQualityIconName(formulaData.quality);
            _formulaRuneSprite.MakePixelPerfect();
            _formulaShapeSprite.MakePixelPerfect();
            _formulaNameLabel.text = Localization.Get(formulaData.name);
        }

        // The tween object is active only on locked grids; OnGridRelease plays it.
        _tweener.gameObject.SetActive(!isAvailable);

        // A leftover frame panel is destroyed once this cell becomes the temporary grid.
        if (_tmpFramePanel != null && this.isTmpGrid)
        {
            Destroy(_tmpFramePanel);
            _tmpFramePanel = null;
        }
    }
    
    /// <summary>
    /// Available, non-empty grids raise OnClickEvent; only the first locked grid raises
    /// OnReleaseGridEvent; other clicks are ignored.
    /// </summary>
    void OnClick()
    {
        if (this.isAvailable && !this.isEmpty)
        {
            if (OnClickEvent != null)
            {
                OnClickEvent(this);
            }
        }
        else if (!this.isAvailable && this.gridIdx == GameLayer.AlchemySystem.gridNum + 2)
        {
            if (OnReleaseGridEvent != null)
            {
                OnReleaseGridEvent(this);
            }
        }
    }

    public UIPanel _tmpFramePanel;

    /// <summary>
    /// Blocks input, springs the enclosing panel to this cell at strength 50, then plays the tween;
    /// its finish handler unblocks input and calls animationFinish, which must not be null.
    /// onFinished is cleared first so repeated releases do not stack handlers.
    /// </summary>
    public void OnGridRelease(System.Action animationFinish)
    {
        UIManager.ShowInteractionBlock(true);
        var panel = this.GetComponentInParent<UIPanel>();

        // 将公式卡片面板移动到制造公式格子的下方，并移动到滑动区域下部
        DRAVEVANHelper.SpringPanelToTarget(panel, this.transform, 50, () =>
        {
            _tweener.onFinished.Clear();
            _tweener.onFinished.Add(new EventDelegate(() =>
            {
                UIManager.ShowInteractionBlock(false);
                animationFinish();
            }));
            _tweener.Play(true);
        });
    }

    public void Appear(bool show)
    {
        _formulaContainer.SetActive(show);
    }

    bool _showOneGrid;
}

/// <summary>
/// 等级生产条目
/// </summary>
public class LevelProduceItem : MonoBehaviour
{
    public UILabel _titleLabel;

    public UIGrid _grid;

    public int AlchemyLv;

    static System.Action<FormulaCell> als;

    /// <summary>
    /// Uses the grid's first child as template, sizes the grid to the number of formulas of the
    /// level's quality, fills each cell in order, grays them when showGray is set, and repositions
    /// the grid last. Each cell's click opens the preview through AlchemyUpgradeMention.Instance,
    /// which must exist at click time.
    /// </summary>
    public void ResetAlchemProduce(AlchemyLevelData levelData, bool showGray = false)
    {
        this.AlchemyLv = levelData.ID;
        _titleLabel.text = Localization.Format("alchemy_produce_title", levelData.ID);
        var formulaList = GameLayer.AlchemySystem.GetAllFormulaDataByQuality(levelData.highQuailty);
        int cntCnt = (formulaList.Count);
        var gridObj = _grid.GetChild(0).gameObject;
        DRAVEVANHelper.ResetListCount(_grid.transform, gridObj, 0, cntCnt, DRAVEVANHelper.ListDirection.DOWN);
        // 重构每一个Cell，包括BG图标，公式图标，公式文字
        int idx = 0;
        foreach (var formula in formulaList)
        {
            var formulaCell = _grid.GetChild(idx++).GetComponent<FormulaCell>();
            formulaCell.ResetForluma(formula);
            UIGrayer grayer = formulaCell.GetComponent<UIGrayer>();
            if (showGray)
            {
                grayer.Gray();
            }
            else
            {
                grayer.Recover();
            }

            formulaCell.OnClickEvent = (cell) => {
                AlchemyUpgradeMention.Instance.ShowFormulaPreview(cell.formulaData.ID);
            };
        }
        _grid.repositionNow = true;
        _grid.Reposition();
    }
}
