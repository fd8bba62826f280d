/*
 * Sits above ConnectMananger and LoginManager: BeginConnect opens the connection, a successful
 * connect starts login, and OnLoginRet decides whether commands may flow and what happens to
 * requests cached earlier. ExcuteCmd allows one outstanding request per command id and caches it
 * with its handler until OnNetMsgHander gets the reply; each such request is counted in a wait
 * counter. Update must run every frame: it shows the waiting UI and retries the connection when
 * that counter stays nonzero too long. Push messages go to one-side or persistent handlers, and
 * the last nonzero msgCount seen on any packet is stamped on outgoing commands.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Core.Network;
using UnityEngine;
using CProto;

namespace _netcmd
{
    /// <summary>
    /// Pairs a sent command with the handler for its reply and an optional completion callback;
    /// one-side and persistent entries use MsgHandler only.
    /// </summary>
    class CmdCacheInfo
    {
        public ProtocolHead Cmd { get; set; }

        public NetMsgHandler MsgHandler { get; set; }

        public OnCmdComplete MsgComHandler { get; set; }
    }

    public class NetCmdSystem : IDisposable, INetCmdSystem
    {
        private ConnectMananger _connectMgr;
        private LoginManager _loginMgr;
        private NetResponseHandler _netResHandler;
        private bool _connecting;
        private bool _loginSuc;
        private int _reconnectTimes;
        private Dictionary<command, CmdCacheInfo> _dicCmds;
        private ProtocolHead _cmdCache;
        private PkgMsgEventHandler _msgHandler;
        private OnCmdComplete _msgComHandler;
        private Dictionary<command, CmdCacheInfo> _dicOneSideMsg;
        private Dictionary<command, CmdCacheInfo> _persistentMsgs;
        private UInt32 _waitingCount;
        private float _waitTime;
        private float _lockTime;
        private UInt32 _msgCount;
        private GameObject _networkObj;
        private NetworkManager _netInst;
        private bool _resending;
        private Action _onResendFinished;
        private bool _logined;

        public NetCmdSystem()
        {
            _connectMgr = new ConnectMananger();
            _loginMgr = new LoginManager();
            _dicCmds = new Dictionary<command, CmdCacheInfo>();
            _dicOneSideMsg = new Dictionary<command, CmdCacheInfo>();
            _persistentMsgs = new Dictionary<command, CmdCacheInfo>();

            _loginMgr.RegisterLoginHandler(_connectMgr, OnLoginRet);
            _connectMgr.RegisterConnect(OnConnectRet);
        }

        public void InitAccountInfo(string ver)
        {
            _loginMgr.Initialize(ver);
        }

        public void InitNetwork(string ip, int port)
        {
            _connectMgr.Initialize(ip, port);
        }

        public void Update()
        {
            _connectMgr.Update();

            // After login, an IdleInterval of 600 or more clears the login flag, so idletimeout is
            // reported once per login.
            if (_loginSuc && _connectMgr.IdleInterval >= 600)
            {
                _loginSuc = false;
                _netResHandler(NetResCode.idletimeout, 0, 0);
            }

            if (!IsWaiting())
            {
                return;
            }

            _waitTime += Time.deltaTime;
            // Waiting time grows only while the counter is nonzero. With lockTime 1 the waiting UI
            // appears after 1 second, and at 20 seconds a connection retry starts.
            if (_waitTime > _lockTime && _waitTime < 20f)
            {
                UIManager.ShowNetWaitingUI(true);
            }
            else if (_waitTime >= 20f) // 超时
            {
                ConnectRetry(NetResCode.timeout);
            }
        }

        public void BeginConnect()
        {
            // Ignored while a connect is in progress or after login has succeeded.
            if (_connecting || _loginSuc)
                return;

            _connectMgr.BeginConnect();
            _connecting = true;
            _reconnectTimes = 0;
            BeginWait();
        }

        public void Reconnect()
        {
            // Only a connect already in progress blocks this; a logged-in session is dropped and
            // done again.
            if (_connecting)
                return;

            _connectMgr.Reconnect();
            _connecting = true;
            _loginSuc = false;
            _reconnectTimes = 0;
            BeginWait();
        }

        public void Disconnect()
        {
            _connectMgr.Disconnect();
            _loginSuc = false;
            _connecting = false;
        }

        public bool IsConnected()
        {
            return _connectMgr.IsConnected() && _loginSuc;
        }

        public void RegisterNetResponse(NetResponseHandler handler)
        {
            _netResHandler = handler;
        }

        public string GetAccountUUID()
        {
            return LoginManager.LoginID;
        }

        public bool RegisterOneSideMsg(command msg, NetMsgHandler msgHandler)
        {
            if (_dicOneSideMsg.ContainsKey(msg))
                return false;

			var info = new CmdCacheInfo();
            info.MsgHandler = msgHandler;
            _dicOneSideMsg[msg] = info;
            _connectMgr.RegisterMsg(msg, OnOneSideMsgHandler);
            return true;
        }

        public bool RegisterPersistentMsg(command cmd, NetMsgHandler msgHandler)
        {
            // A command id that already has a one-side handler cannot also be persistent.
            if (_dicOneSideMsg.ContainsKey(cmd))
                return false;

            if (_persistentMsgs.ContainsKey(cmd))
                return false;

            var info = new CmdCacheInfo();
            info.MsgHandler = msgHandler;
            _persistentMsgs[cmd] = info;
            _connectMgr.RegisterMsg(cmd, OnPersistentMsgHandler);
            return true;
        }

        /// <summary>
        /// Only the dictionary entry is removed; later packets for the id still reach
        /// OnPersistentMsgHandler, which reports their errors but no longer calls a handler.
        /// </summary>
        public bool UnregisterPersistentMsg(command cmd)
        {
            return _persistentMsgs.Remove(cmd);
        }

        /// <summary>
        /// Returns false without sending while connecting, when the id has a one-side handler, or
        /// when a request with the same id is still pending.
        /// </summary>
        public bool ExcuteCmd(ProtocolHead cmd, NetMsgHandler msgHandler, OnCmdComplete ccHandler = null, float lockTime = 1f)
        {
            if (_connecting)
            {
                return false;
            }

            if (_dicOneSideMsg.ContainsKey(cmd.Cmd))
            {
                return false;
            }

            if (_dicCmds.ContainsKey(cmd.Cmd))
            {
                return false;
            }

            cmd.MsgCount = _msgCount;

            // The request is cached before the connection check, so if the session is down it is
            // kept and resent after re-login. Without a handler it is neither cached nor waited
            // on.
            if (msgHandler != null)
            {
                CmdCacheInfo ci = new CmdCacheInfo();
                ci.Cmd = cmd;
                ci.MsgHandler = msgHandler;
                ci.MsgComHandler = ccHandler;

                _dicCmds.Add(cmd.Cmd, ci);
            }

            if (!IsConnected())
            {
                Reconnect();
                return false;
            }

            _connectMgr.SendCmd(cmd);

            // Only requests that expect a reply register for it and add to the wait counter;
            // lockTime is the delay before the waiting UI shows.
            if (msgHandler != null)
            {
                _connectMgr.RegisterMsg(cmd.Cmd, OnNetMsgHander);
                _lockTime = lockTime;
                BeginWait();
            }

            return true;
        }

        public void Dispose()
        {
            _connectMgr.Dispose();
        }

        private void BeginWait()
        {
            _waitingCount++;
        }

        /// <summary>
        /// bEndAll zeroes the counter; otherwise it drops by one and never goes below zero. At zero
        /// the timers reset and the waiting UI is hidden.
        /// </summary>
        private void EndWait(bool bEndAll = false)
        {
            if (bEndAll)
                _waitingCount = 0;
            else if (_waitingCount > 0)
                _waitingCount -= 1;

            if (_waitingCount == 0)
            {
                _waitTime = 0f;
                _lockTime = 0f;
                UIManager.ShowNetWaitingUI(false);
            }
        }

        /// <summary>
        /// Collapses all outstanding waits into one with a fresh 20-second window, used for the
        /// pending connect or login step.
        /// </summary>
        private void ResetWait()
        {
            _waitTime = 0f;
            _waitingCount = 1;
        }

        private bool IsWaiting()
        {
            return _waitingCount != 0;
        }

        private void OnConnectRet(bool bSuc, bool bRetry)
        {
            if (!bSuc)
            {
                // Retryable failures go through ConnectRetry; otherwise the wait ends without a
                // report and connecting stops.
                if (bRetry)
                {
                    ConnectRetry(NetResCode.connFail);
                }
                else
                {
                    EndWait(true);
                    _connecting = false;
                }
                return;
            }

            // The connect's wait becomes the login's wait: the count drops to 1, and OnLoginRet's
            // EndWait clears it.
            _loginMgr.BeginLogin();
            ResetWait();
        }

        private void OnLoginRet(CMD_ALOGINSC loginRet)
        {
            EndWait();
            _connecting = false;

            if (loginRet.m_nResult == 0)
            {
                // The session key replaces the default only when the server sends both a key and
                // an IV.
                if (loginRet.m_szKey.Length != 0 && loginRet.m_szIV.Length != 0)
                {
                    _connectMgr.SetCryptKey(loginRet.m_szKey, loginRet.m_szIV);
                }

                _loginSuc = true;
                _reconnectTimes = 0;

                // Pushes were missed when our last msgCount differs from the server's one-side
                // count and no reload is flagged. Then requests outside
                // ResponseRequiredCmdCollection are dropped and the rest are resent, and missMsg
                // is reported once all of them are answered, or at once if none remain.
                if (_msgCount != 0 && _msgCount != loginRet.m_nOneSideCount && (loginRet.m_nReload == 0))
                {
                    ClearCacheCmd(()=>{
                        _netResHandler(NetResCode.missMsg, 0, 0);
                    });
                }
                else
                {
                    // The first successful login reports allSuc, and later ones count as
                    // reconnects. With a reload flag the cache is discarded, otherwise every
                    // cached request is resent, and reConnSuc carries the reload value.
                    if (!_logined)
                    {
                        _logined = true;
                        _netResHandler(NetResCode.allSuc, 0, 0);
                    }
                    else
                    {
                        if (loginRet.m_nReload != 0)
                        {
                            _dicCmds.Clear();
                        }
                        else
                        {
                            ResendCacheCmd();
                        }
                        _netResHandler(NetResCode.reConnSuc, (ushort)loginRet.m_nReload, 0);
                    }
                }
            }
            else
            {
                // A failed login clears the counter and every cached request before it reports the
                // result code.
                _msgCount = 0;
                _dicCmds.Clear();
                _netResHandler(NetResCode.loginFail, (ushort)loginRet.m_nResult, 0);
            }
        }

        private void ResendCacheCmd(Action onResendFinished = null)
        {
            _resending = true;
            _onResendFinished = onResendFinished;

            // Each resent request re-registers for its reply and adds to the wait counter; the
            // finish callback runs from CheckResendingFinished once the cache is empty.
            foreach (var kv in _dicCmds)
            {
                _connectMgr.RegisterMsg(kv.Value.Cmd.Cmd, OnNetMsgHander);
                _connectMgr.SendCmd(kv.Value.Cmd);
                BeginWait();
            }

            CheckResendingFinished();
        }

        private void ClearCacheCmd(Action onClearDone = null)
        {
            foreach (var cmdId in _dicCmds.Keys.ToList())
            {   
                if (!ResponseRequiredCmdCollection.Contains(cmdId))
                {
                    _dicCmds.Remove(cmdId);
                }
            }

            ResendCacheCmd(onClearDone);
        }

        private void OnOneSideMsgHandler(command cmdID, PackSC pack)
        {
            CmdCacheInfo cmdInfo = null;

            if (!_dicOneSideMsg.TryGetValue(cmdID, out cmdInfo))
            {
                return;
            }

            if (pack.msgCount != 0)
            {
                _msgCount = pack.msgCount;
            }

            cmdInfo.MsgHandler(pack);
        }


        private void OnPersistentMsgHandler(command cmdId, PackSC pack)
        {
            if (pack.msgCount != 0)
            {
                _msgCount = pack.msgCount;
            }

            if (pack.errCode > 0)
            {
                // When a request with this id is pending, its error is left to OnNetMsgHander so
                // it is reported once.
                if (!_dicCmds.ContainsKey(cmdId))
                    _netResHandler(NetResCode.srvErr, pack.errCode, cmdId);
            }
            else if (_persistentMsgs.ContainsKey(cmdId))
            {
                _persistentMsgs[cmdId].MsgHandler(pack);
            }
        }

        private void OnNetMsgHander(command cmdID, PackSC pack)
        {
            _connectMgr.UnregisterMsg(cmdID, OnNetMsgHander);

            if (!_dicCmds.ContainsKey(cmdID))
            {
                return;
            }

            if (pack.msgCount != 0)
            {
                _msgCount = pack.msgCount;
            }

            EndWait();

            var info = _dicCmds[cmdID];

            // The entry is removed before the callbacks run, so a handler may issue the same
            // command again without ExcuteCmd rejecting it.
            _dicCmds.Remove(cmdID);

            // A positive error code reports srvErr and skips both callbacks.
            if (pack.errCode > 0)
            {
                _netResHandler(NetResCode.srvErr, pack.errCode, cmdID);
            }
            else
            {
                info.MsgHandler(pack);

                if (info.MsgComHandler != null)
                {
                    info.MsgComHandler();
                }
            }

            CheckResendingFinished();
        }

        private void ConnectRetry(NetResCode code)
        {
            // Two retries are allowed: with _reconnectTimes at 0 or 1 it reconnects, and at 2 it
            // ends all waits and reports the code.
            if (_reconnectTimes >= 2)
            {
                EndWait(true);
                _connecting = false;
                _netResHandler(code, 0, 0);
                return;
            }

            _reconnectTimes++;
            _connecting = true;
            _loginSuc = false;
            _connectMgr.Reconnect();
            ResetWait();
        }

        private void CheckResendingFinished()
        {
            if (_resending && _dicCmds.Count == 0)
            {
                _resending = false;
                if (_onResendFinished != null)
                {
                    _onResendFinished();
                    _onResendFinished = null;
                }
            }
        }

        /// <summary>
        /// The callback from AsyncPrimitive becomes the reply handler, so it runs with the reply
        /// pack.
        /// </summary>
        public Async<CProto.PackSC> ExecuteAsync(CProto.ProtocolHead cmd, float lockTime = 1f)
        {
            return new AsyncPrimitive<PackSC>( act => 
            {
                ExcuteCmd(cmd, new NetMsgHandler(act), null, lockTime);
            });
        }
        
        /// <summary>
        /// 心跳包
        /// </summary>
        public void Ping()
        {
            CProto.CMD_PINGCS cs = new CMD_PINGCS();
            cs.Cmd = CProto.command.CMD_PING;
            cs.m_nSeq = 0;
            // The empty handler still makes the ping a tracked request, so it counts toward the
            // wait counter, and an unanswered ping leads to the 20-second retry.
            ExcuteCmd(cs, (pack) =>
            {
            }, null, 1f);
        }
    }
}
