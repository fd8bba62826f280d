/*
 * Opens a game session in two hops: the gate connection is opened first, and on success it sends a
 * server-address request carrying the account type, UUID and client version. The gate's reply
 * supplies the game server IP and port, after which the gate is closed and the game connection is
 * opened. The result reaches the registered handler as a (success, retry) pair. Message
 * registration and sending go through the game connection only, and Update must be called
 * regularly so both connections make progress.
 */
using System;
using Assets.Core.Network;
using Assets.Core.Helper;
using UnityEngine;

public class ConnectMananger: IDisposable
{
    private TcpInstance _gateConnect;
    private TcpInstance _gameConnect;
    private ConnectCompleteHandler _connectHandler;
    private int _addrType;

    /// <summary>
    /// Each read allocates a new 16-byte array; key and IV serve both connections until a login
    /// supplies a session key through SetCryptKey.
    /// </summary>
    private static byte[] DefaultCryptKey
    {
        get { return new byte[16]; }
    }

    private static byte[] DefaultCryptIV
    {
        get { return new byte[16]; }
    }

    public ConnectMananger()
    {
        _gateConnect = new TcpInstance();
        _gameConnect = new TcpInstance();
        _gateConnect.RegisterConnect(OnGateConnectResponse);
        _gameConnect.RegisterConnect(OnGameConnectResponse);
    }

    public Int64 IdleInterval
    {
        get
        {
            return _gameConnect.IdleInterval;
        }
    }

    public void Dispose()
    {
        _gateConnect.UnregisterConnect(OnGateConnectResponse);
        _gateConnect.Disconnect();
        _gateConnect.Dispose();

        _gameConnect.UnregisterConnect(OnGameConnectResponse);
        _gameConnect.Disconnect();
        _gameConnect.Dispose();
    }

    public void Initialize(string ip, int port)
    {
        _gateConnect.IP = ip;
        _gateConnect.Port = port;
		_gateConnect.SetCryptKey(DefaultCryptKey, DefaultCryptIV);
		_gameConnect.SetCryptKey(DefaultCryptKey, DefaultCryptIV);
    }

    public void RegisterConnect(ConnectCompleteHandler handler)
    {
        _connectHandler = handler;
    }

    public void BeginConnect()
    {
        _gateConnect.ResetConnection();
        _gateConnect.AsyncConnect();
    }

    /// <summary>
    /// Both connections are reset and the game connection gets the default key back, so a session
    /// key from an earlier login is not carried into the new handshake.
    /// </summary>
    public void Reconnect()
    {
        _gameConnect.ResetConnection();
        _gameConnect.SetCryptKey(DefaultCryptKey, DefaultCryptIV);
        _gateConnect.ResetConnection();
        BeginConnect();
    }

    public void Disconnect()
    {
        _gameConnect.Disconnect();
        _gateConnect.Disconnect();
		_gameConnect.SetCryptKey(DefaultCryptKey, DefaultCryptIV);
    }

    public bool IsConnected()
    {
        return _gameConnect.Connected();
    }

    public void RegisterMsg(CProto.command msgId, PkgMsgEventHandler eventHandler)
    {
        _gameConnect.RegisterMsg(msgId, eventHandler);
    }

    public void UnregisterMsg(CProto.command msgId, PkgMsgEventHandler eventHandler)
    {
        _gameConnect.UnregisterMsg(msgId, eventHandler);
    }

    /// <summary>
    /// Returns false without sending when the game connection is down; true only means the message
    /// was handed to the connection.
    /// </summary>
    public bool SendCmd(CProto.ProtocolHead cmd)
    {
        if (!IsConnected())
            return false;

        _gameConnect.SendMsg(cmd);
        return true;
    }

    public void SetCryptKey(byte[] key, byte[] IV)
    {
        _gameConnect.SetCryptKey(key, IV);
    }

    public void Update()
    {
        if (_gateConnect != null)
        {
            _gateConnect.Update();
        }

        if (_gameConnect != null)
        {
            _gameConnect.Update();
        }
    }

    private void OnGateConnectResponse(NetworkConnectResult result)
    {
        if (result != NetworkConnectResult.Succeed)
        {
            _connectHandler(false, true);
        }
        else
        {
            CProto.CMD_SERVER_ADDR_EXCS scs = new CProto.CMD_SERVER_ADDR_EXCS();
            scs.Cmd = CProto.command.CMD_SERVER_ADDR_EX;
            scs.Crypted = 1;
            scs.m_nAccountType = LoginManager.AccountType;
            scs.m_szUUID = System.Text.Encoding.UTF8.GetBytes(GameLayer.NetCmdSystem.GetAccountUUID());
            // The length fields are bytes, so each cast keeps only the low 8 bits of the array
            // length.
            scs.m_szUUID_arraylen = (byte)scs.m_szUUID.Length;
            scs.m_szVer = System.Text.Encoding.UTF8.GetBytes(ResourceMgr.Instance.localGameCfg.version.ToString());
            scs.m_szVer_arraylen = (byte)scs.m_szVer.Length;

            // The reply handler is attached before the request is sent, so the reply finds a
            // handler.
            _gateConnect.RegisterMsg(CProto.command.CMD_SERVER_ADDR_EX, OnServerAddr);
            _gateConnect.SendMsg(scs);
        }
    }

    private void OnServerAddr(CProto.command cmdID, CProto.PackSC pack)
    {
        // The gate is needed for this one exchange only, so its handler is detached and it is
        // disconnected before the reply is checked, on both the error and the success path.
        _gateConnect.UnregisterMsg(CProto.command.CMD_SERVER_ADDR_EX, OnServerAddr);
        _gateConnect.Disconnect();

        CProto.CMD_SERVER_ADDR_EXSC cmd = pack.scCMD_SERVER_ADDR_EX;
		// A nonzero error code is reported as a non-retryable failure (false, false). When the
		// user answers the confirm box, the stored account type is reset to 0, the device
		// identifier becomes the login ID and login restarts.
		if(pack.errCode != 0)
		{
            _connectHandler(false,false);    
            int accountType = LoginManager.AccountType;   
            UIManager.ShowConfirmBox(Localization.Format("role_accountinvailedlogindevice",new object[]{Localization.Get("role_account_type_"+accountType)}),UIConfirmBox.ButtonType.YES,delegate(UIConfirmBox.ResultID resultID) {
                PlayerPrefs.SetInt("AccountType",0);
                PlayerPrefs.SetString("LoginID", DRAVEVANHelper.deviceUniqueIdentifier);
                AccountManager.GameReLogin();
                },UIConfirmBox.ResultID.All,false,null,null);
			return;
		}
        _addrType = cmd.m_nType;
        _gameConnect.IP = System.Text.Encoding.UTF8.GetString(cmd.m_szServerIp);
        _gameConnect.Port = cmd.m_nPort;
        ConnectGameServer();
    }

    private void ConnectGameServer()
    {
        _gameConnect.ResetConnection();
        _gameConnect.AsyncConnect();
    }

    private void OnGameConnectResponse(NetworkConnectResult result)
    {
        // Game connection failures are retryable (false, true); success is (true, false), which is
        // what lets NetCmdSystem start login.
        if (result != NetworkConnectResult.Succeed)
        {
            _connectHandler(false, true);
        }
        else
        {
            _connectHandler(true, false);
        }
    }
}
