/*
 * Converts mail records from the CProto packets into client objects: MailTitle is one list row,
 * and MailInfo is the full opened mail, which MailSystem keeps as a single reused instance. Title
 * and content bytes are decoded as UTF-8 and then looked up as localization keys, and numeric
 * flags become bools where any non-zero value means true.
 */
using System.Collections.Generic;
using Assets.GameLogic.Data;
using CProto;
using System.Text;

public class MailTitle
{
    public uint Id;
    public int SendTime;
    public string SenderName;
    public string Title;
    public bool HasAttachment;
    public bool HasRead;

    public MailTitle(CProto.MailSimpleInfo sInfo)
    {
        Id = sInfo.m_nId;
        SendTime = (int)sInfo.m_nSendTime;
        // SenderName holds a localization key, not display text; senders other than 0, 1 and 2 get
        // an empty string.
        SenderName = SenderIntConvertString((int)sInfo.m_nSender);
        HasAttachment = sInfo.m_nHasAttachment == 0 ? false : true;
        Title = Localization.Get(Encoding.UTF8.GetString(sInfo.m_szTitle));
        HasRead = sInfo.m_nReaded == 0 ? false : true;
    }

    public string SenderIntConvertString(int sender)
    {
        //0 = GM, 1 = ladder battle, 2 = PVE
        if (sender == 0)
        {
            return "mail_sender_GM";
        }
        else if (sender == 1)
        {
            return "mail_sender_LADDERBATTLE";
        }
        else if (sender == 2)
        {
            return "mail_sender_PVE";
        }
        else
        {
            return string.Empty;
        }
    }
}

public class MailInfo
{
    public uint Id;
    public string Title;
    public string Content;
    public List<CProto.Attachment> AttachmentList = new List<CProto.Attachment>();

    public void Clear()
    {
        Id = 0;
        Title = string.Empty;
        Content = string.Empty;
        AttachmentList.Clear();
    }

    /// <summary>
    /// Clears the old attachments first so a reused MailInfo never mixes the attachments of two
    /// mails.
    /// </summary>
    public void SetInfo(CProto.Mail mail)
    {
        Id = mail.m_nId;
        Title = Localization.Get(Encoding.UTF8.GetString(mail.m_szTitle));
        Content = Localization.Get(Encoding.UTF8.GetString(mail.m_szContent));

        AttachmentList.Clear();
        // The count comes from m_attachment_arraylen, and each attachment is copied into a new
        // object instead of keeping the packet's instances.
        for (int i = 0; i < mail.m_attachment_arraylen; i++)
        {
            Attachment attach = new Attachment();
            attach.m_nItemId = mail.m_attachment[i].m_nItemId;
            attach.m_nItemNum = mail.m_attachment[i].m_nItemNum;
            AttachmentList.Add(attach);
        }
    }
}
