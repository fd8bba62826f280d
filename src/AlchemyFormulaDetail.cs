/*
 * Fills a formula detail box from alchemy, item and skill data, and handles the actions started
 * from it: decomposing the formula, unlocking the next alchemy grid and opening spell
 * investigation. ResetAlchemyFormulaDetail must run before the decompose and investigate actions,
 * which read FormulaData. The id it stores lets the box rebuild itself when it reopens. Two
 * one-shot callbacks leave the box: OnFormulaDecomposeEvent, cleared after it fires and on close,
 * and the action set by ResetCallBack, cleared after FireCallBack runs it.
 */
using Assets.Core.Helper;
using Assets.GameLogic.Data;
using System;
using UnityEngine;
public class AlchemyFormulaDetail : UIBoxBase
{
    private const float THOUSAND = 100.0f;

    public UILabel _formulaNameLabel;
    
    public UILabel _formulaQualityLabel;
    
    public UILabel _formulaDecomposeLabel;

    public UILabel _spellSucRateLabel;
    
    public UILabel _spellNameLabel;
    
    public UILabel _spellCntLabel;
    
    public UILabel _spellDescLabel;

    public UILabel _spellSpotCostLabel;

    public UILabel _spellMergeNeedLabel;


    private AlchemyFormulaData _formulaData;

    public Transform _needRes1;

    public Transform _needRes2;

    public Transform _resTrans;

    public GameObject _mergeButton;

    public GameObject _backButton;

    public UISprite _formulaShapeSprite;

    public UISprite _formulaRuneSprite;

    public UISprite _formulaQualitySprite;

    public ItemCell _spellItem;

    public AlchemyFormulaData FormulaData
    {
        get
        {
            return this._formulaData;
        }
        set
        {
            this._formulaData = value;
        }
    }

    private bool _isDetail;

    private int _formulaId;

    /// <summary>
    /// isDetail is only stored, so that a reopen passes the same value back in. The current alchemy
    /// level's data supplies the success-rate bonus.
    /// </summary>
    public void ResetAlchemyFormulaDetail(int formulaID, bool isDetail=true)
    {
        this._isDetail = isDetail;
        _formulaId = formulaID;
        var instance = GameLayer.AlchemySystem;
        this.FormulaData = instance.GetAlchemyFormulaDataById(formulaID);
        this._formulaNameLabel.text = Localization.Get(this.FormulaData.name);
        _formulaQualityLabel.text = Localization.Format("alchemy_formula_quality_desc", this.FormulaData.quality);
        int curGridLv = instance.alchemyLv;
        var gridAddData = instance.GetAlchemyLevelDataByLv(curGridLv);

        _formulaDecomposeLabel.text = Localization.Get("alchemy_resolve_desc");
        // The resource icon is positioned from the label while it holds only the description text.
        // The decompose count is appended afterwards, so reordering these lines changes where the
        // icon lands.
        DRAVEVANHelper.LocateTransPositionWithLabel(_formulaDecomposeLabel, _resTrans, Vector3.left * 6+Vector3.up * 10.5f);
        _formulaDecomposeLabel.text += "  " + this.FormulaData.decNum;

        var scrollData = GameLayer.ItemSystem.GetItemData(this.FormulaData.scrollID);
        _formulaShapeSprite.spriteName = Localization.Get(this.FormulaData.formulaShape);
        _formulaRuneSprite.spriteName = Localization.Get(this.FormulaData.formulaRune);
        _formulaShapeSprite.MakePixelPerfect();
        _formulaRuneSprite.MakePixelPerfect();
        _formulaQualitySprite.spriteName = DRAVEVANHelper.GetQualityIconName(this.FormulaData.quality);
        // Stored rates are divided by 100 before formatting: sucRate 5000 and rateAdd 500 give the
        // values 50 and 5. The "(+...)" bonus part is added only when the level's rateAdd is
        // positive.
        if (gridAddData.rateAdd > 0)
        {
            _spellSucRateLabel.text = Localization.Format("alchemy_suc_rate_desc",
                Localization.Format("percent_subfix_desc", this.FormulaData.sucRate / 100f) + "(+" + Localization.Format("percent_subfix_desc", gridAddData.rateAdd / 100f) + ")");
        }
        else
        {
            _spellSucRateLabel.text = Localization.Format("alchemy_suc_rate_desc", Localization.Format("percent_subfix_desc", this.FormulaData.sucRate / 100f));
        }
         _spellNameLabel.text = Localization.Get(scrollData.name);
        int cnt = GameLayer.ItemSystem.GetItemObjNum(this.FormulaData.scrollID);
        _spellCntLabel.text = Localization.Format("alchemy_spellNum_desc", cnt);
        
        SpellData spellData = instance.GetSpellDataById(this.FormulaData.spellID);
        _spellDescLabel.text = Localization.Get(GameLayer.SkillSystem.GetSkillDataByID(spellData.skillId).desc);
        _spellSpotCostLabel.text = Localization.Format("alchemy_detail_spell_spot_unit", spellData.spot);

        _spellMergeNeedLabel.text = Localization.Get("alchemy_spell_merge_need_desc");


        // Same pattern as the decompose line: the first cost icon is positioned before its count,
        // costNum[0], is appended.
        DRAVEVANHelper.LocateTransPositionWithLabel(_spellMergeNeedLabel, _needRes1,  Vector3.up * 10 + Vector3.right * 15);
        _spellMergeNeedLabel.text += "      " + this.FormulaData.costNum[0];

        // A second cost is shown only when costNum[1] is positive. Its icon is positioned after
        // the first count was appended, so it is placed against the longer text.
        bool isTowRes = (this.FormulaData.costNum[1] > 0);
        _needRes2.gameObject.SetActive(isTowRes);
        if (isTowRes)
        {
            Vector3 offset = Vector3.up * 11;
            offset.x = 20;
            DRAVEVANHelper.LocateTransPositionWithLabel(_spellMergeNeedLabel, _needRes2, offset);

            _spellMergeNeedLabel.text += "       " + this.FormulaData.costNum[1];
        }

        // _spellItem is optional. When present, it shows the scroll item as a display-only cell
        // with no clicks, selection, tips or count label.
        if (_spellItem != null)
        {
            ItemData itemData = GameLayer.ItemSystem.GetItemData(this.FormulaData.scrollID);
            _spellItem.Reset(itemData);
            _spellItem.clickable = false;
            _spellItem.selectable = false;
            _spellItem.showTips = false;
            _spellItem.CountLabel.enabled = false;
        }

        GameLayer.GuideSystem.ShowGuide(31, 1, _mergeButton);
        GameLayer.GuideSystem.ShowGuide(33, 1, _backButton);
    }

    /// <summary>
    /// One-shot listener for the result of OnFormulaDecompose. FireFormulaDecomposeEvent clears it
    /// after invoking it, and OnClose clears it as well.
    /// </summary>
    public Action<bool> OnFormulaDecomposeEvent { get; set; }

    /// <summary>
    /// Decomposes after confirmation and reports through OnFormulaDecomposeEvent on both success
    /// and failure, closing the box either way. The last request argument is true only when the
    /// alchemy UI is not investigating.
    /// </summary>
    public void OnFormulaDecompose()
    {
        this.DecomposeConfirm((bool confirm) =>
        {
            if (!confirm)
            {
                return;
            }
            GameLayer.AlchemySystem.DecomposeAlchemyFormula(this.FormulaData.ID, delegate(bool suc, int resId, int resNum)
            {
                if (suc)
                {
                    UIAlchemy.Instance.Deal = ExceedDeal.DecomposeOther;
                    UIManager.ShowBubbleWidget(GetDecomposeResult(resId, resNum), Color.white, 20, null);
                }
                else
                {
                    UIManager.ShowConfirmBox(Localization.Get("alchemy_resolve_failed"));
                }
                // The event fires before OnClose, which would otherwise clear it before it could
                // run.
                FireFormulaDecomposeEvent(suc);
                OnClose();
            }, !UIAlchemy.Instance.IsBeingInvestigate);
        });
    }

    private void FireFormulaDecomposeEvent(bool suc)
    {
        if (OnFormulaDecomposeEvent != null)
        {
            OnFormulaDecomposeEvent(suc);
            OnFormulaDecomposeEvent = null;
        }
    }

    private string GetDecomposeResult(int resId, int resNum)
    {
        string result = String.Empty;
        ItemData item = GameLayer.ItemSystem.GetItemData(resId);
        string resName = Localization.Get(item.name);
        result = Localization.Format("alchemy_resolve_get_desc", Localization.Get(this.FormulaData.name), resName, resNum);
        return result;
    }

    /// <summary>
    /// Offers to unlock the grid after the current count: with gridNum 3 and gridNumMax 5 it asks
    /// about grid 4, while at gridNum 5 it shows the not-exist message. The cost is checked against
    /// buildingResCnt locally before the upgrade request is sent.
    /// </summary>
    public void ReleaseNewGrid()
    {
        int gridId = GameLayer.AlchemySystem.gridNum + 1;
        if (gridId <= GameLayer.AlchemySystem.gridNumMax)
        {
            var gridData = GameLayer.AlchemySystem.GetAlchemyGridDataById(gridId);
            ItemData item = GameLayer.ItemSystem.GetItemData(gridData.costItem);
            string ask = Localization.Format("alchemy_open_grid_ask", gridData.costNum, Localization.Get(item.name), gridId);
            UIManager.ShowConfirmBox(ask, UIConfirmBox.ButtonType.YESNO, delegate(UIConfirmBox.ResultID result)
            {
                if (result == UIConfirmBox.ResultID.YES)
                {
                    if (gridData.costNum > GameLayer.RoleSystem.buildingResCnt) 
                    {
                        UIManager.ShowConfirmBox(Localization.Get("alchemy_open_grid_res_notenough_desc"));
                        return;
                    }
                    GameLayer.AlchemySystem.UpgradeAlchemyGrid(delegate(bool suc)
                    {
                        if (suc)
                        {
                            UIAlchemy.Instance.Deal = ExceedDeal.OpenNewGrid;
                            OnClose();
                            // The grid cell is the child of _alchemyGridTrans at index gridNum,
                            // read after the upgrade succeeded. Its OnGridRelease callback then
                            // fires the stored action.
                            Transform trans = UIAlchemy.Instance._alchemyGridTrans.GetChild(GameLayer.AlchemySystem.gridNum);
                            FormulaCell cell = trans.GetComponent<FormulaCell>();
                            cell.OnGridRelease(delegate()
                                {
                                    FireCallBack();
                                });
                        }
                        else
                        {
                            UIManager.ShowConfirmBox(Localization.Get("alchemy_formula_release_failed"));
                        }
                    });
                }
            }, UIConfirmBox.ResultID.All, false, Localization.Get("btn_label_open"));
        }
        else
        {
            UIManager.ShowConfirmBox(Localization.Get("alchemy_formula_release_notExist"));
        }
    }

    /// <summary>
    /// Unlike OnFormulaDecompose, this closes and fires the stored action only on success. On
    /// failure the box stays open with an error message. The request always passes true.
    /// </summary>
    public void DecomposeFormula() 
    {
        DecomposeConfirm((bool confirm) =>
        {
            if (!confirm)
            {
                return;
            }
            GameLayer.AlchemySystem.DecomposeAlchemyFormula(this.FormulaData.ID, delegate(bool suc, int resId, int resNum)
            {
                if (suc)
                {
                    UIAlchemy.Instance.Deal = ExceedDeal.DecomposeCurrent;
                    UIManager.ShowBubbleWidget(GetDecomposeResult(resId, resNum), Color.white, 20, null);
                    OnClose();
                    FireCallBack();
                }
                else
                {
                    UIManager.ShowConfirmBox(Localization.Get("alchemy_resolve_failed"));
                }
            }, true);
        });
    }

    /// <summary>
    /// Closes this box and hands the stored action to the alchemy UI's investigate view without
    /// clearing it here.
    /// </summary>
    public void DecomposeOtherFormula() 
    {
        OnClose();
        UIAlchemy.Instance.SwitchToFormulaInvestigate(this.action);
    }

    private System.Action action;
    
    public void ResetCallBack(System.Action action) 
    {
        this.action = action;
    }

    /// <summary>
    /// Runs the stored action at most once per ResetCallBack, and clears it afterwards even when it
    /// was null.
    /// </summary>
    private void FireCallBack() 
    {
        if (action != null)
            action();
        action = null;
    }

    /// <summary>
    /// Asks for confirmation, naming the formula, the item it breaks into and decNum. The callback
    /// gets true only for YES, so any other result counts as declining.
    /// </summary>
    private void DecomposeConfirm(Action<bool> action)
    {
        ItemData item = GameLayer.ItemSystem.GetItemData(this.FormulaData.decItem);
        string ask = Localization.Format("alchemy_reslove_desc", 
            Localization.Get(this.FormulaData.name), Localization.Get(item.name),this.FormulaData.decNum);

        UIManager.ShowConfirmBox(ask, UIConfirmBox.ButtonType.YESNO, delegate(UIConfirmBox.ResultID result)
        {
            action(result == UIConfirmBox.ResultID.YES);
        }, UIConfirmBox.ResultID.All, false, Localization.Get("alchemy_btn_decompose"));
    }

    /// <summary>
    /// Drops the decompose listener so that a later open does not report to an earlier subscriber.
    /// </summary>
    public override void OnClose()
    {
        if(OnFormulaDecomposeEvent != null)
        {
            this.OnFormulaDecomposeEvent = null;
        }
        base.OnClose();
    }

    public void OnSpellInvestigate()
    {
        UIManager.ShowFrontMsgBox<AlchemySpellInvestigate>("UIPrefabs/FrontUI/AlchemySpellInvestigate", delegate (AlchemySpellInvestigate ui)
        {
            ui.ResetInvestigateSpell(this.FormulaData);
        });
    }

    /// <summary>
    /// On open, rebuilds from the stored id so the box shows current data; an id of 0 means it was
    /// never filled, and the rebuild is skipped. On close, raises onBoxClosed.
    /// </summary>
    protected override void OnUIToggle(bool open)
    {
        if (open)
        {
            if (this._formulaId != 0)
            {
                ResetAlchemyFormulaDetail(this._formulaId, this._isDetail);
            }
        }
        else
        {
            if (onBoxClosed != null)
            {
                onBoxClosed();
            }
        }
    }

    /// <summary>
    /// Static, so it is shared by all instances and raised when any of them closes.
    /// </summary>
    public static event System.Action onBoxClosed;

    /// <summary>
    /// Because the event is static, destroying any instance removes every subscriber, including
    /// those meant for other instances.
    /// </summary>
    void OnDestroy()
    {
        onBoxClosed = null;
    }
}
