/*
 * Keeps the client's mail list and the currently opened mail in step with the server. A list
 * request asks for mail starting from the highest id already held, then appends the reply, sorts
 * the list and raises MailChangeEvent. Reading a mail fills CurMail and marks or removes its row
 * before the same sort and event. Setting HasNewMail to true triggers a list request, and a
 * GAME_RECONNECT error while the mailbox UI is open refetches the whole list from id 0.
 */
using CProto;
using Assets.Core.Network;
using System.Collections.Generic;
using System;
using Assets.GameLogic.Data;

namespace _mail
{
    class MailSystem : _ErrorDispatcher.IErrorDispatcher, IMailSystem
    {
        public System.Action MailChangeEvent { get; set; }

        /// <summary>
        /// Row of the mail last opened through ReadMail; kept even if that row was removed from the
        /// list.
        /// </summary>
        private MailTitle _curMailTitle;

        public MailTitle CurMailTiel
        {
            get { return _curMailTitle; }
        }

        private List<MailTitle> _listMails = new List<MailTitle>();
        public List<MailTitle> MailList
        {
            get { return _listMails; }
        }


        private MailInfo _curMail = new MailInfo();
        public MailInfo CurMail
        {
            get { return _curMail; }
        }

        private bool _hasNewMail = false;
        public bool HasNewMail
        {
            get
            {

                return _hasNewMail;
            }
            set
            {
                // Setting true sends a list request straight away, and the reply's handler sets
                // this back to false.
                if (value == true)
                {
                    ReqMailList();
                }
                _hasNewMail = value;
            }
        }

        /// <summary>
        /// Registers with the error display system so ErrorDispatcher receives error notices.
        /// </summary>
        public MailSystem()
        {
            GameLayer.ErrorDisplaySystem.RegisterErrorLister(this);
        }

        public void ReqMailList()
        {
            CMD_GET_MAILLISTCS cmdGetML = new CMD_GET_MAILLISTCS();
            cmdGetML.Cmd = command.CMD_GET_MAILLIST;
            // Starts from the highest id held, or from 0 when the list is empty.
            cmdGetML.m_uBeginID = GetMaxMailId();
            GameLayer.NetCmdSystem.ExcuteCmd(cmdGetML, OnGetmailList);
        }

        private void ReqAllMail()
        {
            // Clearing first makes the full reply replace the list instead of being appended to
            // it.
            _listMails.Clear();
            CMD_GET_MAILLISTCS cmdGetML = new CMD_GET_MAILLISTCS();
            cmdGetML.Cmd = command.CMD_GET_MAILLIST;
            cmdGetML.m_uBeginID = 0;
            GameLayer.NetCmdSystem.ExcuteCmd(cmdGetML, OnGetmailList);
        }

        private uint GetMaxMailId()
        {
            uint maxId = 0;
            foreach (var mail in _listMails)
            {
                if (mail.Id > maxId)
                {
                    maxId = mail.Id;
                }
            }

            return maxId;
        }

        public void ReadMail(uint id, OnCmdComplete handler)
        {
            // Id 0 is ignored and CurMail is left as it was.
            if (id == 0)
            {
                return;
            }

            // CurMail is emptied before the request so stale content is not shown while waiting;
            // the caller's handler is passed along with the command.
            _curMail.Clear();
            CMD_READ_MAILCS readML = new CMD_READ_MAILCS();
            readML.Cmd = command.CMD_READ_MAIL;
            readML.m_uId = id;
            GameLayer.NetCmdSystem.ExcuteCmd(readML, OnReadMail, handler);
        }

        private void OnGetmailList(CProto.PackSC pack)
        {
            CProto.CMD_GET_MAILLISTSC cmd = pack.scCMD_GET_MAILLIST;
            // Walks the reply from last to first, so rows are appended in reverse packet order;
            // the sort below settles the final order.
            for (int i = cmd.m_mails_arraylen; i > 0; i--)
            {
                MailTitle mailInfo = new MailTitle(cmd.m_mails[i - 1]);
                _listMails.Add(mailInfo);
            }

            HasNewMail = false;
            // Clears the daily-change flag for mail requests once a list has arrived.
            GameLayer.RoleSystem.ReleaseDailyChangeFlag((int)ManualDailyTaskUpdateType.RequestMail);
            SortMailList();

            if (MailChangeEvent != null)
            {
                MailChangeEvent();
            }
        }

        private void OnReadMail(CProto.PackSC pack)
        {
            CProto.CMD_READ_MAILSC cmd = pack.scCMD_READ_MAIL;
            _curMail.SetInfo(cmd.m_mail);

            for (int i = 0; i < _listMails.Count; i++)
            {
                // Only the first row with the mail's id is touched; if none matches, CurMailTiel
                // keeps its earlier value.
                if (_listMails[i].Id == cmd.m_mail.m_nId)
                {
                    _curMailTitle = _listMails[i];
                    // Auto-deleting mail leaves the list once read; other mail stays, marked read
                    // with its attachment flag cleared.
                    if (cmd.m_mail.m_bDelAuto > 0)
                    {
                        _listMails.RemoveAt(i);
                    }
                    else
                    {
                        _listMails[i].HasAttachment = false;
                        _listMails[i].HasRead = true;
                    }
                    break;
                }
            }

            SortMailList();

            if (MailChangeEvent != null)
            {
                MailChangeEvent();
            }
        }

        private void SortMailList()
        {
            // Puts unread mail before read mail and orders each group by descending id; unread 5,
            // read 9 and unread 7 sort as 7, 5, 9.
            _listMails.Sort((mail1, mail2) =>
            {
                if (mail1.HasRead && mail2.HasRead)
                {
                    return mail2.Id.CompareTo(mail1.Id);
                }
                else if (mail1.HasRead)
                {
                    return 1;
                }
                else if (mail2.HasRead)
                {
                    return -1;
                }
                else
                {
                    return mail2.Id.CompareTo(mail1.Id);
                }
            });
        }

        /// <summary>
        /// Linear search that returns the first match, or null.
        /// </summary>
        public MailTitle GetMailById(uint id)
        {
            MailTitle tmpMail = null;
            for (int i = 0, count = MailList.Count; i < count; i++)
            {
                if (id == MailList[i].Id)
                {
                    tmpMail = MailList[i];
                    break;
                }
            }

            return tmpMail;
        }

        public bool HasUnreadMail()
        {
            bool result = false;
            for (int i = 0, count = MailList.Count; i < count; i++)
            {
                if (!MailList[i].HasRead)
                {
                    result = true;
                    break;
                }
            }
            return result;
        }

        public void ErrorDispatcher(command cmd, ErrorCodeDef.CONSTANT errorCode)
        {
            // Only a reconnect notice while the mailbox prefab is open triggers a full reload;
            // other errors are ignored.
            if (errorCode == ErrorCodeDef.CONSTANT.GAME_RECONNECT && UIManager.ContainsUI("UIPrefabs/MailBox"))
            {
                ReqAllMail();
            }
        }

    }
}
