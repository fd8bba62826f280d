/*
 * Shows the current mail from the mail system: sender, date, title, content and its attachments as
 * item cells. Refresh rebuilds everything when the UI opens, and OnClose launches a fly effect for
 * each attachment before closing.
 */
using UnityEngine;
using System;
using Assets.Core.Helper;
using Assets.GameLogic.Data;
using CProto ;

public class MailUI : UIBoxBase {
    private MailInfo _data;
    public UIScrollText _mailContent;
    public UILabel _mailSenderLabel;
    public UILabel _mailSendSystemLabel;
    public UILabel _mailSendTime;
    public CellTable _celltable;
    public GameObject _itemCell;
    public GameObject rewardBtn;
    public GameObject btns;
    public GameObject backBtn;

    private float _offset;
    private MailTitle _mailTitle;

    /// <summary>
    /// Shifts the button group by the negative of its bounds center so its contents sit centered on
    /// x; a center at 40 moves it to -40. y is reset to 0.
    /// </summary>
    private void LocateBtnPosition()
    {
        Vector3 center = NGUIMath.CalculateRelativeWidgetBounds(btns.transform).center;
        btns.transform.localPosition = new Vector3(-center.x, 0, 0);
    }

    protected override void OnUIToggle(bool show) {
        if(show) {
            Refresh();
        }
    }

    public override void OnClose()
    {
        _data = GameLayer.MailSystem.CurMail;
        System.Collections.Generic.List<Attachment> Attachmentlist = _data.AttachmentList;
        int imax = Attachmentlist.Count;

        // notifyDelay is set only when some attachment's item type is 101, 103 or 104.
        GameLayer.RoleSystem.notifyDelay = imax > 0 && Attachmentlist.Find((reward)=> {
            ItemData data = GameLayer.ItemSystem.GetItemData(reward.m_nItemId) ;
            return data.type == 101
                || data.type == 103
                || data.type == 104;
        }) != null;

        for (int i = 0; i < imax; i++)
        {
            ItemData item = GameLayer.ItemSystem.GetItemData(Attachmentlist[i].m_nItemId);
            DRAVEVANHelper.AddFly(gameObject, item, Attachmentlist[i].m_nItemNum);
        }

        base.OnClose();
    }

    private void Refresh()
    {
        // Cleared before the null check, so a missing mail leaves no cells from the previous one.
        _celltable.SetCellCount(0);
        _data = GameLayer.MailSystem.CurMail;
        _mailTitle = GameLayer.MailSystem.CurMailTiel;

        if (_data == null || _mailTitle == null) 
				{
						return;
				}

        System.Collections.Generic.List<Attachment> Attachmentlist = _data.AttachmentList;
        int imax = Attachmentlist.Count;

        _celltable.CellObject = _itemCell;

        for (int i = 0; i < imax; ++i)
        { 
            Attachment temp = Attachmentlist[i];
            ItemData item = GameLayer.ItemSystem.GetItemData(temp.m_nItemId);

            // The table grows by one cell per attachment, so cell i exists before GetCell(i).
            _celltable.SetCellCount (i + 1);
            ItemCell cell = _celltable.GetCell (i).GetComponent<ItemCell> ();
            cell.Reset(item);
            cell.CountLabel.text = "x" + temp.m_nItemNum;
            cell.CountLabel.enabled = true;

            DRAVEVANHelper.ResetItemLabelStyle(item, cell.CountLabel);

            cell.showTips = true;
            cell.selectable = false;
        }      
        _mailSenderLabel.text = Localization.Get(_mailTitle.SenderName);
        // Uses the same date conversion as the mail list row.
        _mailSendTime.text = new DateTime(1970, 1, 1).AddSeconds(_mailTitle.SendTime - GameLayer.RoleSystem.timeSpanServer.TotalSeconds).ToShortDateString();
        _mailSendSystemLabel.text = _data.Title;
        _mailContent.text = _data.Content;


        rewardBtn.SetActive(_data.AttachmentList.Count>0);
        // Uses activeInHierarchy, so the back button also shows when rewardBtn is active itself
        // but sits under an inactive parent.
        backBtn.SetActive(!rewardBtn.activeInHierarchy);
        // Runs after the buttons are toggled, so the measured bounds follow the new active set.
        LocateBtnPosition();
    }
}
