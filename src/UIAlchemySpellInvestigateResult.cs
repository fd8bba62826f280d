/*
 * Shows the result of a spell scroll research: a success row with the scroll count, a critical row
 * with the bonus count, and a failure row with failures and the recovered amount.
 * ResetInvestigateResult hides the rows that are empty and shifts the rest and the background
 * height to close the gaps, then centres the content horizontally one frame later. A context-menu
 * command cycles six built-in results through the same method using the last formula data.
 */
using System.Collections.Generic;
using Assets.Core.Helper;
using CProto;
using UnityEngine;
using Assets.GameLogic.Data;

public class UIAlchemySpellInvestigateResult : UIBoxBase
{
    public UIWidget _bgWidget;
    public Transform _recenterTrans;
    public UILabel _sucNumLabel;
    public UILabel _reactiveNumLabel;
    public UILabel _failureLabel;
    public UILabel _recoveryLabel;

    public ItemCell _sucItem;
    public ItemCell _reactiveItem;
    public Transform _resTrans;

    public GameObject _sucContainer;
    public GameObject _reactiveContainer;
    public GameObject _failureContainer;

    public GameObject _confirmBtn;

    public List<Transform> _listTrans;
    public List<Vector3> _listPos;

    Vector3 _startPosition;

    /// <summary>
    /// Background height read once in Awake, so each layout starts from it and offsets never add up
    /// over calls.
    /// </summary>
    int _bgHeight;

    int offset = 47;

    IEnumerator<CMD_ALCHEMY_SCROLL_DEVELOPSC> itr;

    CMD_ALCHEMY_SCROLL_DEVELOPSC sc;

    AlchemyFormulaData formulaData;

    /// <summary>
    /// Iterator of six fixed results covering success only, crit, fail, and their combinations.
    /// </summary>
    IEnumerable<CMD_ALCHEMY_SCROLL_DEVELOPSC> scItr
    {
        get
        {
            yield return new CMD_ALCHEMY_SCROLL_DEVELOPSC
            {
                m_bScrollNum = 1
            };

            yield return new CMD_ALCHEMY_SCROLL_DEVELOPSC
            {
                m_bScrollNum = 2,
                m_bCritNum = 1
            };

            yield return new CMD_ALCHEMY_SCROLL_DEVELOPSC
            {
                m_bFailNum = 1,
                m_bReturnItem = 1080002,
                m_bReturnNum = 300
            };

            yield return new CMD_ALCHEMY_SCROLL_DEVELOPSC
            {
                m_bScrollNum = 5,
                m_bFailNum = 5,
                m_bReturnItem = 1080002,
                m_bReturnNum = 300
            };

            yield return new CMD_ALCHEMY_SCROLL_DEVELOPSC
            {
                m_bScrollNum = 5,
                m_bCritNum = 3,
                m_bReturnItem = 1080002,
                m_bReturnNum = 300
            };

            yield return new CMD_ALCHEMY_SCROLL_DEVELOPSC
            {
                m_bScrollNum = 5,
                m_bCritNum = 3,
                m_bFailNum = 6,
                m_bReturnItem = 1080002,
                m_bReturnNum = 300
            };
        }
    }

    void Awake()
    {
        _startPosition = _recenterTrans.localPosition;
        _bgHeight = _bgWidget.height;
    }

    [ContextMenu("show result")]
    void ShowResult()
    {
        if (itr == null)
        {
            itr = scItr.GetEnumerator();
        }
        // When the six results are used up, the enumerator restarts and this call shows nothing;
        // the next call begins with the first result again.
        if(itr.MoveNext())
        {
            sc = itr.Current;
        }
        else
        {
            itr = scItr.GetEnumerator();
            return;
        }

        ResetInvestigateResult(sc, formulaData);
    }

    public void ResetInvestigateResult(CMD_ALCHEMY_SCROLL_DEVELOPSC sc, AlchemyFormulaData formulaData)
    {
        this.sc = sc;
        this.formulaData = formulaData;

        string failureDescKey = "alchemy_spell_result_failed_desc";
        string recoveryDescKey = "alchemy_spell_resule_recovery_desc";

        bool hasNum = sc.m_bScrollNum > 0;
        _sucContainer.SetActive(hasNum);

        var type = GameLayer.ItemSystem.GetItemData(formulaData.scrollID);

        if (hasNum)
        {
            _sucItem.Reset(type);
            _sucItem.selectable = false;
            _sucItem.clickable = false;
            _sucNumLabel.text = "x" + sc.m_bScrollNum;
        }

        // A critical row appears only together with the success row, even if m_bCritNum is set.
        bool hasCrit = hasNum && sc.m_bCritNum > 0;
        _reactiveContainer.SetActive(hasCrit);
        if (hasCrit)
        {
            _reactiveItem.Reset(type);
            _reactiveItem.selectable = false;
            _reactiveItem.clickable = false;
            _reactiveNumLabel.text = "x" + sc.m_bCritNum;
        }

        bool haveFail = sc.m_bFailNum > 0;
        _failureLabel.enabled = haveFail;
        if (haveFail)
        {
            _failureLabel.text = Localization.Format(failureDescKey, sc.m_bFailNum);
        }

        _recoveryLabel.enabled = haveFail;
        _resTrans.gameObject.SetActive(haveFail);
        if (haveFail)
        {
            // The icon is placed after the base text before the count is appended, so the spaces
            // leave room for the icon between text and count.
            _recoveryLabel.text = Localization.Get(recoveryDescKey);
            DRAVEVANHelper.LocateTransPositionWithLabel(_recoveryLabel, _resTrans, Vector3.right * 12.5f);
            // Recovered amount is failures × the formula's failNum, e.g. 6 × 50 = 300.
            _recoveryLabel.text += "      x" + sc.m_bFailNum * formulaData.failNum;
        }

        var suc = NGUIMath.CalculateRelativeWidgetBounds(_sucContainer.transform, true);
        var crit = NGUIMath.CalculateRelativeWidgetBounds(_reactiveContainer.transform, true);
        var fail = NGUIMath.CalculateRelativeWidgetBounds(_failureContainer.transform, true);

        // Local offset, distinct from the field: how much each hidden row shrinks the layout, made
        // smaller by each hidden row's height.
        int offset = 0;
        int childNum = 0;
        if (!hasNum)
        {
            offset -= (int)suc.size.y;
            childNum++;
        }
        if (!hasCrit)
        {
            offset -= (int)crit.size.y;
            childNum++;
        }
        if (!haveFail)
        {
            offset -= (int)fail.size.y;
            childNum++;
        }
        // Each hidden row gives back 15 units of spacing, and only if some row is hidden.
        if (offset != 0)
            offset += childNum * 15;

        if (hasCrit && !haveFail)
        {
            offset -= 50;
            _sucContainer.transform.localPosition = Vector3.up * offset / 2;
        }
        else if (!hasCrit && !haveFail)
        {
            // Success only, e.g. crit 60 and fail 80 hidden: -140 + 30 = -110, then -86 gives
            // -196; the success row goes to y = -98 + 6 = -92.
            offset -= 86;
            _sucContainer.transform.localPosition = Vector3.up * (int)(offset / 2 + 6);
        }
        else if (hasNum && !hasCrit && haveFail)
        {
            offset -= 20;
            _sucContainer.transform.localPosition = Vector3.up * offset / 2;
        }
        else
        {
            _sucContainer.transform.localPosition = Vector3.up * offset / 2;
        }

        Vector3 critPosition = Vector3.up * offset / 2;
        _reactiveContainer.transform.localPosition = critPosition;

        if (!hasNum)
        {
            // With no success row the failure row moves 50 units further up than in the other
            // cases.
            _failureContainer.transform.localPosition = Vector3.down * (offset / 2 - 50);
        }
        else if (hasNum && !hasCrit)
        {
            _failureContainer.transform.localPosition = Vector3.down * (offset / 2);
        }
        else
        {
            _failureContainer.transform.localPosition = Vector3.down * (offset / 2);
        }

        // After one frame, shifts the content so its bounds centre on x = 0.
        BootScript.Instance.DelayActionForFrames(() =>
        {
            var v = _recenterTrans.localPosition;
            v.x = -NGUIMath.CalculateRelativeWidgetBounds(_recenterTrans, false).center.x;
            _recenterTrans.localPosition = v;
        }, 1);

        // With offset -196 and a stored height of 400, the background becomes 204.
        var height = _bgHeight + offset;
        _bgWidget.height = height;

		GameLayer.GuideSystem.ShowGuide(33, 0, _confirmBtn);
    }

}
