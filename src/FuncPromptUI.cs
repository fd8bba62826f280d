/*
 * Popup box that shows a feature's localized name, description and icon, and keeps a callback to
 * run on close. ResetFuncPrompt stores the callback. Closing runs it before the base close logic.
 */
using UnityEngine;
using System;
using Assets.GameLogic.Data;

public class FuncPromptUI : UIBoxBase
{
    public UI2DSprite _funcIcon;
    public UILabel _funcNameLabel;
    public UILabel _funcDescLabel;

    private FuncPromptData _funcData;
    private Action _triggerFinish;

    public void ResetFuncPrompt(FuncPromptData funcData, Action triggerFinish)
    {
        _funcData = funcData;
        _triggerFinish = triggerFinish;
        _funcNameLabel.text = Localization.Get(_funcData.funcName);
        _funcDescLabel.text = Localization.Get(_funcData.funcDescription);
        _funcIcon.sprite2D = ResourceMgr.Load<Sprite>("Images/FuncPreviewIcon/" + funcData.promptIcon);
    }
    public override void OnClose()
    {
        // If no callback was stored, closing only runs the base close logic.
        if (_triggerFinish != null)
        {
            _triggerFinish();
        }

        base.OnClose();
    }
}
