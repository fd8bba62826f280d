/*
 * Keeps a rolling system-notice feed current by fetching notices on demand and whenever the server
 * pushes a change notice. Each fetch result goes to the UI callback if it holds notices.
 */
using System;
using CProto;
using static GameLayer;

namespace _RollingMessage
{
    public class RollingMessage : IRollMessage
    {
        private Action<SysNoticeData[]> _uiHandler;

        public RollingMessage()
        {
            // Registering in the constructor means each instance adds its own change listener.
            NetCmdSystem.RegisterOneSideMsg(command.CMD_SYS_NOTICE_CHANGE, onMessageChanged);
        }

        public void SetUIHandler(Action<SysNoticeData[]> action)
        {
            _uiHandler = action;
        }

        public void Request()
        {
            RequestMessage();
        }

        void onMessageChanged(PackSC pack)
        {
            RequestMessage();
        }

        void RequestMessage()
        {
            var param = new CProto.CMD_SYS_NOTICE_GETCS();
            param.Cmd = command.CMD_SYS_NOTICE_GET;
            param.Crypted = 1;
            NetCmdSystem.ExcuteCmd(param, MessageHandler, null, 1f);
        }

        void MessageHandler(PackSC pack)
        {
            CMD_SYS_NOTICE_GETSC sc = pack.scCMD_SYS_NOTICE_GET;
            SysNoticeData[] sysNoticeData = sc.m_stNotice;
            // Null or empty results are ignored, so the UI keeps whatever it showed last.
            if (sysNoticeData != null && sysNoticeData.Length > 0)
            {
                if (_uiHandler != null)
                {
                    _uiHandler(sysNoticeData);
                }
            }
        }
    }
}
