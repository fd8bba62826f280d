/*
 * Keeps the corps chat history received from the server and counts messages newer than a timestamp
 * mark stored for the role. GetChatList sends the largest message count held so far, appends
 * whatever the reply returns, and then notifies onMsgUpdateEvent listeners. Fetches run at role
 * sync when the role is in a corps, on the first InitChatMsg call, and after a network connect
 * error. The mark is stored through LocalConfig under the role key chatLastTime.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace _Chat
{
    public class ChatSystem : IChatSystem, _ErrorDispatcher.IErrorDispatcher
    {
        private List<CProto.CorpsChatData> _chatMsgList = new List<CProto.CorpsChatData>();
        private bool _shouldRequestChatMsg = true;

        public Action onMsgUpdateEvent { get; set; }

        public List<CProto.CorpsChatData> chatMsgList { get { return _chatMsgList; } }

        public int msgCnt
        {
            get
            {
                // With no stored mark every message counts, e.g. 5 messages give 5; with a mark of
                // 100, only messages stamped above 100 count.
                if (lastMsgTime == 0) return chatMsgList.Count;
                return chatMsgList.Where(msg => msg.m_uTimeUTC0 > lastMsgTime).Count();
            }
        }

        private uint lastMsgTime
        {
            get
            {
                // Returns 0 when no mark is stored or role info is not ready; TryParse also leaves
                // 0 for text that does not parse.
                if (string.IsNullOrEmpty(LocalConfig.GetStringForRole("chatLastTime", string.Empty)))
                    return 0;
                uint result = 0;
                uint.TryParse(LocalConfig.GetStringForRole("chatLastTime", string.Empty), out result);
                return result;
            }
        }

        public void SetLastMsgTime()
        {
            if (_chatMsgList.Count == 0) return;
            uint maxValue = _chatMsgList.Max(chat => chat.m_uTimeUTC0);
            // Keeps the stored mark from moving backwards; an equal value is written again.
            if(maxValue < lastMsgTime) return;
            LocalConfig.SetStringForRole("chatLastTime", maxValue.ToString());
        }

		public ChatSystem() { GameLayer.ErrorDisplaySystem.RegisterErrorLister(this); }

        public void InitSystem(CProto.RoleSyncData data)
        {
            if(GameLayer.CorpsSystem.obtainCorps)    GetChatList();
        }

        public void InitChatMsg()
        {
            // The flag makes only the first call fetch; later fetches come from role sync, errors
            // or direct GetChatList calls.
            if (_shouldRequestChatMsg)
            {
                GetChatList();
                _shouldRequestChatMsg = false;
            }
        }

        public void GetChatList(OnCmdComplete handler = null)
        {
            CProto.CMD_CORPS_GET_CHAT_LISTCS msg = new CProto.CMD_CORPS_GET_CHAT_LISTCS();
            msg.Cmd = CProto.command.CMD_CORPS_GET_CHAT_LIST;
            // The highest m_nCount held, or 0 when the list is empty, is sent to the server, and
            // the messages in the reply are appended as received.
            int cnt = GetCurCnt();
			
            msg.m_nCurCount = cnt;
            GameLayer.NetCmdSystem.ExcuteCmd(msg, new NetMsgHandler(
                (CProto.PackSC packSc) =>
                {
                    CProto.CMD_CORPS_GET_CHAT_LISTSC scMsg = packSc.scCMD_CORPS_GET_CHAT_LIST;
                    foreach (var chat in scMsg.m_chatList)
                    {
                        _chatMsgList.Add(chat);
                    }
                    FireMsgUpdateEvent();
                }), handler, 1);
			
        }

        private int GetCurCnt()
        {
            int result = 0;
            foreach (var chat in _chatMsgList)
            {
                if (chat.m_nCount > result)
                    result = chat.m_nCount;
            }
            return result;
        }

        public void SendChatMsg(String msg, OnCmdComplete handler)
        {
            CProto.CMD_CORPS_CHATCS chatMsg = new CProto.CMD_CORPS_CHATCS();
            chatMsg.Cmd = CProto.command.CMD_CORPS_CHAT;
            chatMsg.m_szContent = Assets.Core.Helper.DRAVEVANHelper.ConvertToBytes(msg);
            chatMsg.m_szContent_arraylen = (short)chatMsg.m_szContent.Length;

            GameLayer.NetCmdSystem.ExcuteCmd(chatMsg, new NetMsgHandler(
                (CProto.PackSC packSc) =>
                {
                    CProto.CMD_CORPS_CHATSC scMsg = packSc.scCMD_CORPS_CHAT;
                }), handler, 1);
        }

        public int GetCorpsPos(int guid)
        {
            // Returns 0 when there is no current corps or no member with this guid; otherwise it
            // returns the member's m_nRolePos.
            int result = 0;
            CorpsData corpsData = GameLayer.CorpsSystem.currentCorps;
            CProto.CorpsMembersData memData = null;
            if (corpsData == null)
            {
                Debug.LogWarning("has not found corps ");
                return result;
            }
            memData = corpsData.allCorpsMemberList.Find(mem => mem.m_dwGUID == guid);
            if(memData == null)
                return result;
            return memData.m_nRolePos;
        }

        private void FireMsgUpdateEvent()
        {
            if(onMsgUpdateEvent != null)
                onMsgUpdateEvent();
        }

        public void ErrorDispatcher(CProto.command cmd, ErrorCodeDef.CONSTANT errorCode)
        {
            // After a network connect error the history is fetched again from the current count,
            // but only for roles in a corps.
            if(errorCode == ErrorCodeDef.CONSTANT.GAME_NETCONNECT && GameLayer.CorpsSystem.obtainCorps)
                GetChatList();
        }
    }
}
