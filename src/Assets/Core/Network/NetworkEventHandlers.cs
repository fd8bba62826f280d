using CProto;

namespace Assets.Core.Network
{
    /// <summary>
    /// 连接结果处理
    /// </summary>
    public delegate void ConnectEventHandler(NetworkConnectResult result);
    /// <summary>
    /// 断开连接处理
    /// </summary>
    public delegate void DisconnectEventHandler();
    /// <summary>
    /// 收到协议包处理
    /// </summary>
    public delegate void PkgMsgEventHandler(command cmdID, PackSC pack);
    /// <summary>
    /// 连接完成处理(bRetry: 失败后是否重试)
    /// </summary>
    public delegate void ConnectCompleteHandler(bool bSuc, bool bRetry);
}
