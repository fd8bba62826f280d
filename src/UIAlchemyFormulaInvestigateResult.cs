/*
 * Shows the result of a formula research. Entries of develop type 0 are listed as new formulas; a
 * type-2 entry is listed too when UIAlchemy.Instance.openNewGrid is true and otherwise counts as
 * one more failure, next to the type-1 entries. Failures are summed into one row with the total
 * decompose amount. The list panel is then sized to its content up to 500 units. A prefab variant
 * without a panel shows only that failure row.
 */
using System;
using System.Collections.Generic;
using Assets.GameLogic.Data;
using CProto;
using Assets.Core.Helper;
using UnityEngine;

public class UIAlchemyFormulaInvestigateResult : UIBoxBase
{
    private const float maxHeight = 500f;

    /// <summary>
    /// Raised whenever the box is toggled closed.
    /// </summary>
    public static event Action onBoxClosed;

    public UILabel _investigateResultLabel;

    public UILabel _numLabel;

    public UIPanel _mPanel;

    private UIScrollView _scrollview;

    private UIGrid _grid;

    public GameObject _failure;

    public GameObject _button;

    public UIWidget _backgroundFrame;

    void Awake()
    {
        // Without a panel the box works in failure-only mode and never looks up the scroll view or
        // grid.
        if (_mPanel == null)
            return;

        _scrollview = _mPanel.GetComponent<UIScrollView>();
        _grid = _mPanel.GetComponentInChildren<UIGrid>();
    }

    protected override void OnUIToggle(bool open)
    {
        if (open)
        {
            ShowInvestigateResult();
            GameLayer.GuideSystem.ShowGuide(40, 0, _button);
        }
        else if (onBoxClosed != null)
        {
            onBoxClosed();
        }
    }

    private void ShowFailureOnly()
    {
        var list = GameLayer.AlchemySystem.curFormulaDevelopList;
        // Expects at least one type-1 entry or a type-2 entry, since formulaID is read from one of
        // them.
        var suc = list.Find(data => data.m_nDevelopType == 2);
        var fail = list.FindAll(data => data.m_nDevelopType == 1);

        var failSuc = suc != null && !UIAlchemy.Instance.openNewGrid;
        // A type-2 entry counts as a failure only when no new grid is opened, e.g. 2 failures plus
        // it give 3.
        var num = failSuc ? fail.Count + 1 : fail.Count;
        _investigateResultLabel.text = Localization.Format("alchemy_investigate_decompose_auto", num);
        var formulaID = fail.Count > 0 ? fail[0].m_nFormulaID : suc.m_nFormulaID;
        var data1 = GameLayer.AlchemySystem.GetAlchemyFormulaDataById(formulaID);
        // The decompose yield uses the first failure's formula (or the type-2 one) times the
        // count, e.g. decNum 10 × 3 = 30.
        _numLabel.text = (data1.decNum*num).ToString();
    }

    private void ShowInvestigateResult()
    {
        if (_mPanel == null)//仅失败
        {
            ShowFailureOnly();
            return;
        }

        var list = GameLayer.AlchemySystem.curFormulaDevelopList;

        var success = list.FindAll(data => data.m_nDevelopType == 0);
        var suc = list.Find(data => data.m_nDevelopType == 2);
        var list1 = new List<AlchemyFormulaData>();//显示的成功配方数据

        if (success.Count > 0)
        {
            foreach (var data in success)
            {
                list1.Add(GameLayer.AlchemySystem.GetAlchemyFormulaDataById(data.m_nFormulaID));
            }
        }

        if (UIAlchemy.Instance.openNewGrid && suc != null)
        {
            list1.Add(GameLayer.AlchemySystem.GetAlchemyFormulaDataById(suc.m_nFormulaID));
        }

        var count = list1.Count;
        // The grid's first child is the template cell; the helper adjusts the children to count
        // before each is filled.
        GameObject gridCellPrefab = _grid.GetChild(0).gameObject;
        DRAVEVANHelper.ResetListCount(_grid.transform, gridCellPrefab, 0, count, DRAVEVANHelper.ListDirection.DOWN, true);

        for (int i = 0; i < count; i++)
        {
            FormulaCell cell = _grid.GetChild(i).GetComponent<FormulaCell>();
            cell.ResetForluma(list1[i]);
        }
        var fail = list.FindAll(data => data.m_nDevelopType == 1);
        var failSuc = suc != null && !UIAlchemy.Instance.openNewGrid;
        var failureActive = fail.Count > 0 || failSuc;
        _failure.SetActive(failureActive);   //失败项显示

        _grid.Reposition();//调整大小
        Bounds b = NGUIMath.CalculateRelativeWidgetBounds(_grid.transform, true);//计算大小
        // The 2 and the 12 added below are spacing on top of the measured bounds.
        float height = b.size.y + 2;

        if (failureActive)//如果有失败项，计算失败总行数
        {
            var num = failSuc ? fail.Count + 1 : fail.Count;
            _investigateResultLabel.text = Localization.Format("alchemy_investigate_decompose_auto", num);
            var formulaID = fail.Count > 0 ? fail[0].m_nFormulaID : suc.m_nFormulaID;
            var data = GameLayer.AlchemySystem.GetAlchemyFormulaDataById(formulaID);
            _numLabel.text = (data.decNum*num).ToString();

            height += (NGUIMath.CalculateRelativeWidgetBounds(_failure.transform, true)).size.y + 12;
        }

        // E.g. grid 420 + 2 plus failure row 100 + 12 = 534, capped to 500, so the list scrolls.
        var _height = Mathf.Min(maxHeight, height);//成功项和失败项总高度，大于最大高度则设置为最大高度

        Vector4 _rect = _mPanel.finalClipRegion;
        _mPanel.SetRect(_rect.x, 0, _rect.z, _height);//调整_mPanel大小

        // Scroll view and background anchors are reset after the resize so both follow the new
        // panel height.
        _scrollview.ResetPosition();

        _backgroundFrame.ResetAndUpdateAnchors();
    }
}
