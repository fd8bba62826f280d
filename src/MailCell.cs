/*
 * One row of the mail list: Reset shows a MailTitle and keeps it, so ReadMail can ask the mail
 * system to open it and then pop up MailReadUI.
 */
using UnityEngine;
using System;
using CProto;
using Assets.GameLogic.Data;

public class MailCell : MonoBehaviour {
    public UISprite StateIcon;
    public UILabel Sender;
    public UILabel SendTime;
    public UILabel Title;
    public UISprite HasAttachIcon;

    private MailTitle _data;
   

    public void Reset(MailTitle titleInfo) {
        _data = titleInfo;
        StateIcon.enabled = true;
        StateIcon.spriteName = _data.HasRead ? "mail_state_open_icon" : "mail_state_close_icon";
        Sender.text = Localization.Get(_data.SenderName);
        // SendTime is seconds since 1970, shifted back by the server time offset; for example,
        // 86400 with a zero offset gives 2 January 1970.
        SendTime.text = new DateTime(1970, 1, 1).AddSeconds(_data.SendTime - GameLayer.RoleSystem.timeSpanServer.TotalSeconds).ToShortDateString();
        Title.text = Localization.Get(_data.Title);
        HasAttachIcon.enabled = _data.HasAttachment;
    }

    void OnClick() {
    }

    public void ReadMail() {
        // Guards against clicks before Reset has run.
        if(_data == null) {
            return;
        }

        GameLayer.RoleSystem.notifyDelay = true;
        GameLayer.MailSystem.ReadMail(_data.Id, () => {
            UIManager.TogglePopupUI("UIPrefabs/MailReadUI", (Action)null);
        });
    }

    private void OnReadComplete() {
    }
}
