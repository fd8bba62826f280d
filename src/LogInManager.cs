/*
 * Drives account login over the game connection. Static Login or SwitchAccount pick the account
 * type and id, set up the network through GameLayer.NetCmdSystem and start connecting. Instance
 * BeginLogin sends the login command, and OnAccountLogin stores the session id and server time
 * before handing the reply to the registered handler. Network outcomes reach OnNetResHandler,
 * which turns each result code into a prompt, a reconnect, a relogin or a quit. The static LoginID
 * and AccountType are shared state that Login and SwitchAccount write and BeginLogin reads.
 */
using System;
using Assets.Core.Network;
using Assets.GameLogic.Data;
using UnityEngine;
using static GameLayer;
using Assets.Core.Helper;
using CProto;
using System.Text;


public class LoginManager
{
    private ConnectMananger _connectMgr;
    private VersionDRAVEVAN _ver;

    /// <summary>
    /// Session id from the last successful login, sent back in the next login command; reset to 0
    /// when a login fails.
    /// </summary>
    private ulong _sessionId;

    private bool _loginSuc;

    /// <summary>
    /// Receives every login reply, success or failure; set through RegisterLoginHandler.
    /// </summary>
    private LoginRetHandler _loginHandler;

    /// <summary>
    /// Server time from the last successful login reply, read as seconds after the Unix epoch.
    /// </summary>
    public uint LoginTime
    {
        get; private set;
    }

    /// <summary>
    /// Set by Login and copied into each login command as a 0 or 1 byte.
    /// </summary>
    public static bool loginAsTopLevel
    {
        get; private set;
    }

    /// <summary>
    /// Must run before BeginLogin, which serializes this version into the login command.
    /// </summary>
    public void Initialize(string ver)
    {
        _ver = new VersionDRAVEVAN(ver);
    }

    /// <summary>
    /// Both must be set before BeginLogin, which registers its reply handler on this connection
    /// manager.
    /// </summary>
    public void RegisterLoginHandler(ConnectMananger connectMgr, LoginRetHandler handler)
    {
        _connectMgr = connectMgr;
        _loginHandler = handler;
    }

    public void BeginLogin()
    {

        // Built from the shared static LoginID and AccountType, so Login or SwitchAccount must
        // have set them; a null LoginID would make UTF8.GetBytes throw.
        CProto.CMD_ALOGINCS cmd = new CProto.CMD_ALOGINCS();
        cmd.Cmd = CProto.command.CMD_ALOGIN;
        cmd.Crypted = 1;
        cmd.m_nAccountType = AccountType;
        string uuid = LoginID;
        cmd.m_szUUID = System.Text.Encoding.UTF8.GetBytes(uuid);
        // Each byte field is paired with its length, cast to short.
        cmd.m_szUUID_arraylen = (short)cmd.m_szUUID.Length;
        // The ticket is derived from the same id rather than supplied separately; see
        // GenerateTempTicket.
        cmd.m_szTicket = System.Text.Encoding.UTF8.GetBytes(GenerateTempTicket(uuid));
        cmd.m_szTicket_arraylen = (short)cmd.m_szTicket.Length;
        cmd.m_szVerion = System.Text.Encoding.UTF8.GetBytes(_ver.ToString());
        cmd.m_szVerion_arraylen = (short)cmd.m_szVerion.Length;
        // Zero on the first attempt or after a failed login; otherwise the session id from the
        // previous successful reply.
        cmd.m_uSessionID = _sessionId;

        cmd.m_nTimeZone = DRAVEVANHelper.GetCurTimeZone();
        cmd.m_bTopLevel = (byte)(loginAsTopLevel ? 1 : 0);

        // The reply handler is registered before sending so a fast reply is not missed;
        // OnAccountLogin removes it again.
        _connectMgr.RegisterMsg(CProto.command.CMD_ALOGIN, OnAccountLogin);
        _connectMgr.SendCmd(cmd);
    }

    /// <summary>
    /// Mixes each byte of the UTF-8 id with the byte after it, leaving the last byte as it is, then
    /// passes the result to Md5Sum. For "abc", bytes 0x61 0x62 0x63 become 0x03 0x01 0x63. An empty
    /// or one-byte id is hashed unchanged, since the loop needs at least two bytes.
    /// </summary>
    private string GenerateTempTicket(string name)
    {
        byte[] rowData = System.Text.Encoding.UTF8.GetBytes(name);
        for (int index = 0; index < rowData.Length - 1; ++index)
        {
            rowData[index] = (byte)(rowData[index] ^ rowData[index + 1]);
        }

        return DRAVEVANHelper.Md5Sum(rowData);
    }

    private void OnAccountLogin(CProto.command cmdID, CProto.PackSC pack)
    {
        // Unregistering first makes this handler fire once per BeginLogin call.
        _connectMgr.UnregisterMsg(CProto.command.CMD_ALOGIN, OnAccountLogin);

        CProto.CMD_ALOGINSC cmd = pack.scCMD_ALOGIN;
        // A result of 0 is the success path; any other value clears the session id.
        if (cmd.m_nResult == 0)
        {
            _sessionId = cmd.m_uSessionID;
            LoginTime = cmd.m_nTime;

            // Converts the server's seconds-after-epoch time to a DateTime and stores its offset
            // from the local clock; if the server time reads 30 seconds ahead of DateTime.Now,
            // timeSpanServer is +30 seconds.
            System.DateTime GMTDate = new DateTime(1970, 1, 1);
            GMTDate = GMTDate.AddSeconds(LoginTime);
            RoleSystem.timeSpanServer = GMTDate - DateTime.Now;

            // Slot 2 of the third-party account array is read as the Facebook binding, the same
            // value BindFacebook sends as its account type; an empty slot leaves facebookUserID
            // unchanged.
            if (cmd.m_stThirdAccount[2] != null)
            {
                facebookUserID = Encoding.UTF8.GetString(cmd.m_stThirdAccount[2].m_szUID);
            }
            RoleSystem.ResetRoleAccountData(cmd.m_stThirdAccount);
        }
        else
        {
            _sessionId = 0;
        }

        // Called on both success and failure, with the raw reply.
        _loginHandler(cmd);
    }

    public static string LoginID;
    /// <summary>
    /// Type 0 combined with no id means a login with the device identifier.
    /// </summary>
    public static byte AccountType = 0;
    public static string facebookUserID;//Facebook登陆的id

    /// <summary>
    /// Signs in through FacebookAccountManager, then asks the server to bind that Facebook user id
    /// as account type 2, with the account name as the account id; onBindSucceeded runs when the
    /// bind reply arrives. On sign-in failure a dialog offers a retry, which calls this method
    /// again, or quitting the application.
    /// </summary>
    private static void BindFacebook(System.Action onBindSucceeded)
    {
        FacebookAccountManager.FBLogin((suc, msg, accountName) =>
        {
            if (suc)
            {
                // On success msg carries the Facebook user id, not message text.
                facebookUserID = msg;
                CMD_BIND_THIRD_ACCOUNTCS cmdBD = new CMD_BIND_THIRD_ACCOUNTCS();
                cmdBD.Cmd = command.CMD_BIND_THIRD_ACCOUNT;
                cmdBD.m_nAccontType = 2;
                cmdBD.m_szUUID = System.Text.Encoding.UTF8.GetBytes(msg);
                cmdBD.m_szUUID_arraylen = (short)cmdBD.m_szUUID.Length;
                cmdBD.m_szAccountID = DRAVEVANHelper.ConvertToBytes(accountName);
                cmdBD.m_szAccountID_arraylen = (short)cmdBD.m_szAccountID.Length;

                GameLayer.NetCmdSystem.ExcuteCmd(cmdBD, (PackSC pack) => { onBindSucceeded(); });
            }
            else
            {
                UIManager.ShowConfirmBox(Localization.Get("warning_facebook_login_error"), UIConfirmBox.ButtonType.YESNO, boxResult =>
                {
                    if (boxResult == UIConfirmBox.ResultID.YES)
                    {
                        BindFacebook(onBindSucceeded);
                    }
                    else
                    {
                        Application.Quit();
                    }
                }, UIConfirmBox.ResultID.All, false, Localization.Get("btn_label_relogin"), Localization.Get("btn_label_quit"));

            }
        });
    }


    /// <summary>
    /// Sets up the connection from the boot config, then chooses the login id: type 0 with no id
    /// uses the device identifier, and any other call uses idStr as given, which may be null for
    /// non-zero types.
    /// </summary>
    public static void Login(byte logInType, string idStr = null, bool loginAsTopLevel = false)
    {
        // The parameter shadows the static property, hence the class-qualified assignment.
        LoginManager.loginAsTopLevel = loginAsTopLevel;

        if (loginAsTopLevel)
        {
            // Top-level logins turn off the guide and first-battle screens.
            UIManager.Inst._showGuide = false;
            UIManager.Inst._showFirstBattle = false;
        }

        // 登录
        string serverIP = string.Empty;
        // Joins the configured address parts with dots; parts a, b, c build ".a.b.c", and
        // TrimStart then drops the leading dot.
        foreach (var item in BootScript.Instance.bootConfig.serverIP)
        {
            serverIP += "." + item.ToString();
        }
        string ip = serverIP.TrimStart('.');
        int port = BootScript.Instance.bootConfig.serverPort;

        VersionDRAVEVAN clientVersion = ResourceMgr.Instance.localGameCfg.version;
        GameLayer.NetCmdSystem.InitAccountInfo(clientVersion.ToString());
        GameLayer.NetCmdSystem.InitNetwork(ip, port);
        GameLayer.NetCmdSystem.RegisterNetResponse(OnNetResHandler);

        AccountType = logInType;
        if (logInType == 0 && idStr == null)
        {
            LoginID = DRAVEVANHelper.deviceUniqueIdentifier;
        }
        else
        {
            LoginID = idStr;
        }
        // Connecting starts only after AccountType and LoginID are set, since BeginLogin reads
        // them when it builds the login command.
        GameLayer.NetCmdSystem.BeginConnect();

    }
    /// <summary>
    /// Returns early only when the type matches and a non-null idStr equals the current LoginID, so
    /// a null idStr always forces a reconnect. Unlike Login it keeps the existing network setup and
    /// only disconnects, resets the account and connects again.
    /// </summary>
    public static void SwitchAccount(byte logInType, string idStr = null)
    {
        if (logInType == AccountType && idStr != null && idStr == LoginID)
        {
            return;
        }

        GameLayer.NetCmdSystem.Disconnect();

        AccountType = logInType;

        if (logInType == 0 && idStr == null)
        {
            LoginID = DRAVEVANHelper.deviceUniqueIdentifier;
        }
        else
        {
            LoginID = idStr;
        }

        GameLayer.NetCmdSystem.BeginConnect();
    }


    /// <summary>
    /// Maps each network result to a reaction for the player; connFail does nothing here.
    /// </summary>
    private static void OnNetResHandler(NetResCode code, ushort errCode = 0, command cmd = 0)
    {
        switch (code)
        {
            case NetResCode.allSuc:
                AccountManager.AccessTokenVerify();
                break;
            case NetResCode.connFail:
                break;
            case NetResCode.loginFail:
                // Once role info is loaded, any login failure is shown as going offline, whatever
                // the error code.
                if (GameLayer.roleInfoInited)
                {
                    NotifyOffline();
                }
                else if (errCode == (ushort)ErrorCodeDef.CONSTANT.ERROR_ACCOUNT_ATK_FORBIDDEN)
                {
                    UIManager.ShowCmdError(cmd, (ErrorCodeDef.CONSTANT)errCode, () => { AccountManager.GameReLogin(); });
                }
                else if (errCode == 5)
                {
                    // Error code 5 shows a single-button notice, stores account type 0 and the
                    // device identifier in PlayerPrefs, and logs in again as a device account.
                    UIManager.ShowConfirmBox(Localization.Format("role_accountinvailedlogindevice", Localization.Get("role_account_type_" + AccountType)), UIConfirmBox.ButtonType.YES, resultID =>
                    {
                        PlayerPrefs.SetInt("AccountType", 0);
                        PlayerPrefs.SetString("LoginID", DRAVEVANHelper.deviceUniqueIdentifier);
                        LoginManager.Login(0, DRAVEVANHelper.deviceUniqueIdentifier);
                    });

                }else if (errCode == 1 
                          || errCode == 2
                          || errCode == 4
                          || errCode == 7
                          || errCode == 8
                          || errCode == 9
                          || errCode == 12)
                {
                    
                    // The listed codes show their own error text and relogin once it is dismissed,
                    // like the forbidden-account case above.
                    UIManager.ShowCmdError(cmd, (ErrorCodeDef.CONSTANT)errCode, () => { AccountManager.GameReLogin(); });

                }
                else if (errCode == 14)
                {
                    // Error code 14 looks up its warning text and sends the player to the store
                    // page through UpdateGameVersion.
                    Assets.GameLogic.Data.ErrorCodeData data = GameLayer.ErrorDisplaySystem.GetErrorData(errCode);
                    string warning = Localization.Get(data.errorWarning);
                    UIManager.ShowConfirmBox(warning, UIConfirmBox.ButtonType.YES, result =>
                    {
                        UpdateGameVersion();
                    }, UIConfirmBox.ResultID.All, false, Localization.Get("btn_label_update"),null);
                }
                else
                {
                    // Any other code is shown as ERROR_UNKNOWN rather than as its own value.
                    UIManager.ShowCmdError(cmd, ErrorCodeDef.CONSTANT.ERROR_UNKNOWN, () => { AccountManager.GameReLogin(); });
                }
                break;
            case NetResCode.timeout:
                // Only YES reconnects; any other result quits the application.
                UIManager.ShowConfirmBox(Localization.Get("retry_connect_confirm"), UIConfirmBox.ButtonType.YES, result =>
                {
                    if (result == UIConfirmBox.ResultID.YES)
                    {
                        GameLayer.NetCmdSystem.Reconnect();
                    }
                    else
                    {
                        Application.Quit();
                    }
                });
                break;
            case NetResCode.srvErr:
                GameLayer.ErrorDisplaySystem.ShowServerError(errCode, cmd);
                break;
            case NetResCode.missMsg:
                // After missed messages the role info is fetched again; GAME_RECONNECT is also the
                // code MailSystem.ErrorDispatcher reacts to.
                GameLayer.RoleSystem.RequestRoleInfo();
                GameLayer.ErrorDisplaySystem.ShowError(command.CMD_CAMP_SYNC, ErrorCodeDef.CONSTANT.GAME_RECONNECT);
                break;
            case NetResCode.reConnSuc:
                // A non-zero code on reconnect success still raises the offline notice, and the
                // connection message is shown either way.
                if (errCode != 0)
                {
                    NotifyOffline();
                }
                GameLayer.ErrorDisplaySystem.ShowError(command.CMD_CAMP_SYNC, ErrorCodeDef.CONSTANT.GAME_NETCONNECT);
                break;
            case NetResCode.idletimeout:
                // When focus has come back, an idle timeout logs in again at once instead of
                // showing the offline box.
                if (BootScript.LoseFocusBack)
                {
                    AccountManager.GameReLogin();
                }
                else
                {
                    NotifyOffline();
                }
                break;
        }
    }

    /// <summary>
    /// Opens a fixed store page address with Application.OpenURL.
    /// </summary>
    private static void UpdateGameVersion()
    {
        string url = null;

        url = "https://play.google.com/store/apps/details?id=cn.lordabex.hnr";

        if (!string.IsNullOrEmpty(url))
        {
            Application.OpenURL(url);
        }
    }


    private static void NotifyOffline()
    {
        // The relogin runs three frames after the dialog is answered, through BootScript's
        // DelayActionForFrames.
        var ui = UIManager.ShowConfirmBox(Localization.Get("notify_offline"), UIConfirmBox.ButtonType.YES, result => {
            BootScript.Instance.DelayActionForFrames(() => { AccountManager.GameReLogin(); }, 3);
        }, UIConfirmBox.ResultID.All, false, Localization.Get("btn_label_reconnect"), null);

        // Turns off the dialog's fade-out animation.
        ui.FadeAwayAniType = UIBoxAnimator.AniType.NONE;
    }
}
