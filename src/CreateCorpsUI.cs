/*
 * Drives a form that creates a new corps or edits the current one's icon, join type, join limit
 * and description. Set mode before InitUI: InitUI loads the join-type dictionary and the limit
 * values, then fills the fields for that mode and ends with RefreshCondition. The arrow handlers
 * cycle the shown type and limit, each type change re-running RefreshCondition. OnCreateOrEdit
 * sends the form either to CreateCorps, after a cost confirmation, or to UpdateCorpsBaseInfo. In
 * both cases GetJoinLimit turns the shown limit text back into its index.
 */
using UnityEngine;
using System.Collections.Generic;
using CProto;
using Assets.Core.Helper;
using Assets.GameLogic.Data;

public class CreateCorpsUI : CorpsBase
{
    public enum UIMODE
    {
        CREATE,
        EDIT
    }

    public KeyLabel _typeLabel;
    public UILabel _conLabel;
    public UIInputText _corpsDescLabel;
    public UIInputText _corpsNameLabel;
    public GameObject _createCostSprite;
    public UILabel _createCostLabel;
    public UISprite _iconSprite;
    public GameObject costWidget;
    public CorpsIconSetting iconSettingUI;
    public UIMODE mode=UIMODE.CREATE;
    /// <summary>
    /// Limit values from the first join-condition entry, kept as display strings; the condition
    /// arrows find their position by matching the label text against this list.
    /// </summary>
    private List<string> _corpsConStr = new List<string>();
    public List<UIButton> _conBtns;

    private IDictionary<CONSTANT, string> _corpsTypeDic;
    private string noneStr;
    void Awake()
    {
        noneStr = Localization.Get("corps_joinlimitnone_desc");
        _corpsNameLabel.characterLimit = 23;
        _corpsDescLabel.characterLimit = 394;
    }
	
    public void InitUI()
	{
        // With a CorpsManageUI instance its dictionary is shared. Otherwise a local one is built
        // with the same four keys. The type arrows cast positions 0..Count-1 back to CONSTANT, so
        // every key must have one of those integer values.
        if (CorpsManageUI.Instance)
        {
            _corpsTypeDic = CorpsManageUI._corpsTypeDic;
        }
        else
        {
            _corpsTypeDic = new Dictionary<CONSTANT, string>();
            _corpsTypeDic.Add(CONSTANT.OBJNONE, Localization.Get("corps_joincon_free_desc"));
            _corpsTypeDic.Add(CONSTANT.Version, Localization.Get("corps_joincon_score_desc"));
            _corpsTypeDic.Add(CONSTANT.OBJMERCENARY, Localization.Get("corps_joincon_ask_desc"));
            _corpsTypeDic.Add(CONSTANT.OBJMONSTER, Localization.Get("corps_joincon_forbidden_desc"));
        }

        if (GameLayer.CorpsSystem.obtainCorps)
        {
            // The sprite name is the icon ID as text, or "0" without a corps; create and modify
            // later parse it back to an int.
            _iconSprite.spriteName = GameLayer.CorpsSystem.currentCorps.corpsBaseData.m_uCorpsIconID.ToString();
        }
        else
        {
            _iconSprite.spriteName = "0";
        }

        _iconSprite.MakePixelPerfect();
        List<CorpsJoinCondData> joinCond = GameLayer.CorpsSystem.GetCorpsJoinCons();
        // Only the first join-condition entry is read, so GetCorpsJoinCons must return at least
        // one.
        int[] limitNums = joinCond[0].limitNum;
        foreach (int lv in limitNums)
        {
            _corpsConStr.Add(lv.ToString());
        }
        
        costWidget.SetActive(mode == UIMODE.CREATE);

        if (mode == UIMODE.CREATE)
        {
            _typeLabel.Set(CONSTANT.OBJNONE, _corpsTypeDic[CONSTANT.OBJNONE]);
            _conLabel.text = _corpsConStr[0];
            if (_createCostSprite)
            {
                _createCostSprite.SetActive(true);
            }

            _corpsNameLabel.GetComponent<BoxCollider>().enabled = true;

            _createCostLabel.enabled = true;
            // The displayed cost is the same config value that OnCreateCorps compares against the
            // player's tokenCoin.
            _createCostLabel.text = GlobalConf.GetValue(CONSTANT.MAX_CORPS_SOTRLIST_NUM).ToString();
            _corpsNameLabel.enabled = true;
        }
        else
        {
            CorpsBaseData baseInfo = GameLayer.CorpsSystem.currentCorps.corpsBaseData;
            _corpsNameLabel.value = baseInfo.m_szCorpsName.ConvertToString();
            _corpsDescLabel.value = baseInfo.m_szCorpsDes.ConvertToString();
            // The stored join condition is cast to CONSTANT and must be a dictionary key. The name
            // field is then disabled, collider and component, so edit mode cannot rename.
            _typeLabel.Set((CONSTANT)baseInfo.m_nJoinCond, _corpsTypeDic[(CONSTANT)baseInfo.m_nJoinCond]);

            if (_createCostSprite)
            {
                _createCostSprite.SetActive(false);
            }

            _corpsNameLabel.GetComponent<BoxCollider>().enabled = false;
            _createCostLabel.enabled = false;
            _corpsNameLabel.enabled = false;
        }
        // This overrides the limit text set above. In create mode the type is OBJNONE, so the
        // label ends up as the none text. In edit mode the stored limit is not restored.
        RefreshCondition();

        if (UIManager.Inst.interactionBlock.activeInHierarchy)
        {
            UIManager.ShowInteractionBlock(false);
        }
	}

    public void OnTypeMoveLeft()
    {
        // Wraps left, e.g. with 4 types key 0 becomes -1 + 4 = 3, and key 2 becomes 1.
        int order = (int)_typeLabel.key;
        order = order > 0 ? (--order) : (--order + _corpsTypeDic.Count);
        _typeLabel.Set((CONSTANT)order, _corpsTypeDic[(CONSTANT)order]);
        RefreshCondition();

    }

    public void OnTypeMoveRight()
    {
        int order = (int)_typeLabel.key;
        // Wraps right, e.g. with 4 types key 3 becomes 4 % 4 = 0.
        order = ++order % _corpsTypeDic.Count;
        _typeLabel.Set((CONSTANT)order, _corpsTypeDic[(CONSTANT)order]);
        RefreshCondition();
    }

    public void OnConditionMoveLeft()
    {
        // The condition buttons are enabled only for the Version type, when the label holds a list
        // value. Example with 3 values: index 0 wraps to -1 + 3 = 2.
        int order = _corpsConStr.IndexOf(_conLabel.text);
        order = order > 0 ? (--order) : (--order + _corpsConStr.Count);
        _conLabel.text = _corpsConStr[order];

    }

    private void RefreshCondition()
    {
        _conBtns.ForEach((UIButton btn) =>
        {
            // Limit arrows work only for the Version type. Any other type shows the none text, and
            // switching to Version starts at the first limit.
            btn.isEnabled = _typeLabel.key == CONSTANT.Version;
        });
        if (_typeLabel.key != CONSTANT.Version)
        {
            _conLabel.text = noneStr;
        }
        else
        {
            _conLabel.text = _corpsConStr[0];
        }
    }

    public void OnConditionMoveRight()
    {
        int order = _corpsConStr.IndexOf(_conLabel.text);
        // Example with 3 values: index 2 becomes 3 % 3 = 0.
        order = ++order % _corpsConStr.Count;
        _conLabel.text = _corpsConStr[order];
    }

    private void OnModifyCorpsInfo()
    {
        int joinLimit = GetJoinLimit();

        // The limit index is passed cast to CONSTANT. The success box's close runs only from the
        // update callback.
        GameLayer.CorpsSystem.UpdateCorpsBaseInfo(_iconSprite.spriteName.ParseToInt(), _typeLabel.key, (CONSTANT)joinLimit, _corpsDescLabel.value, delegate
        {
            UIManager.ShowConfirmBox(Localization.Get("corps_modifysuccess_desc"),
            UIConfirmBox.ButtonType.YES, delegate(UIConfirmBox.ResultID result)
            {
                OnClose();
            }, 
            UIConfirmBox.ResultID.All, false, null);
        });
    }

    public void OnCreateOrEdit()
    {
        if (mode == UIMODE.EDIT)
        {
            OnModifyCorpsInfo();
        }
        else
        {
            OnCreateCorps();
        }
    }
    /// <summary>
    /// Maps the shown limit back to its index in limitNum, e.g. limitNum {10, 20, 30} with label
    /// "20" gives 1. If the value is not found, the parsed number itself is returned. Non-Version
    /// types give 0.
    /// </summary>
    private int GetJoinLimit()
    {
        int joinLimit;
        if (_typeLabel.key == CONSTANT.Version)
        {
            joinLimit = _conLabel.text.ParseToInt();

            List<CorpsJoinCondData> joinCond = GameLayer.CorpsSystem.GetCorpsJoinCons();
            int[] limitNums = joinCond[0].limitNum;
            for (int i = 0, length = limitNums.Length; i < length; ++i)
            {
                if (limitNums[i] == joinLimit)
                {
                    joinLimit = i;
                    break;
                }
            }
        }
        else
        {
            joinLimit = 0;
        }
        return joinLimit;
    }

    private void OnCreateCorps()
    {
        // Only an exactly empty name or description is rejected; the name is trimmed only when
        // sent.
        if (_corpsNameLabel.value == string.Empty)
        {
            UIManager.ShowConfirmBox(Localization.Get("corps_namenull_desc"),
                UIConfirmBox.ButtonType.YES, null, UIConfirmBox.ResultID.All, false, null);
            return;
        }
        if (_corpsDescLabel.value == string.Empty)
        {
            UIManager.ShowConfirmBox(Localization.Get("corps_descnull_desc"),
                UIConfirmBox.ButtonType.YES, null, UIConfirmBox.ResultID.All, false, null);
            return;
        }

        // The limit is read before the confirmation box, so it reflects the form when the player
        // pressed create.
        int joinLimit = GetJoinLimit();

        UIManager.ShowConfirmBox(Localization.Format("corps_createconfirm_desc", _createCostLabel.text),
            UIConfirmBox.ButtonType.YESNO, delegate(UIConfirmBox.ResultID resultID)
            {
                if (resultID == UIConfirmBox.ResultID.YES)
                {
                    // Affordability is checked only after the player confirms, comparing the cost
                    // value with tokenCoin.
                    bool enough = GlobalConf.GetValue(CONSTANT.MAX_CORPS_SOTRLIST_NUM) <= GameLayer.RoleSystem.tokenCoin;
                    if (!enough)
                    {
                        UIManager.ShowConfirmBox(Localization.Get("warning_crystal_notenough"),
                            UIConfirmBox.ButtonType.YES, null, UIConfirmBox.ResultID.All, false, null);
                        return;
                    }
                    GameLayer.CorpsSystem.CreateCorps(int.Parse(_iconSprite.spriteName), _typeLabel.key, joinLimit,
                        _corpsNameLabel.value.Trim(), _corpsDescLabel.value, () =>
                        {
                            // The success box appears only if the corps was obtained. Accepting it
                            // opens the manage UI, refreshes it and clears the UI stack.
                            if (GameLayer.CorpsSystem.obtainCorps)
                            {
                                UIManager.ShowConfirmBox(Localization.Get("corps_createsuccess_desc"),
                                    UIConfirmBox.ButtonType.YES,
                                    delegate(UIConfirmBox.ResultID result)
                                    {
                                        UIManager.TogglePopupUI<CorpsManageUI>("UIPrefabs/CorpsManangeUI",
                                            delegate(CorpsManageUI manageUI)
                                            {
                                                manageUI.Refresh();
                                            });
                                        UIManager.ClearStack();
                                    },UIConfirmBox.ResultID.All, false, null);
                            }
                        });
                }
            }, UIConfirmBox.ResultID.All, false, Localization.Get("btn_label_corps_create"));
    }

    public void OnIconSetting()
    {
        iconSettingUI.Show(true);
        iconSettingUI.RefreshIcon();
    }

    public void SetIconSprite()
    {
        // Copies CorpsIconSetting's static selection into the preview, whose sprite name later
        // becomes the icon ID sent on create or modify.
        _iconSprite.spriteName = CorpsIconSetting.selectedIconId.ToString();
        _iconSprite.MakePixelPerfect();
    }
}
