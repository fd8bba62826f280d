using CProto;
using Assets.Core.Network;

/// <summary>
/// 基本网络协议处理对象
/// </summary>
/// <param name="pack">返回的数据包</param>
public delegate void NetMsgHandler(PackSC pack);
/// <summary>
/// 服务器网络处理结果包
/// </summary>
/// <param name="code">状态码</param>
/// <param name="errCode">错误码</param>
/// <param name="cmd">协议</param>
public delegate void NetResponseHandler(NetResCode code, ushort errCode = 0, command cmd = 0);
/// <summary>
/// 网络命令完成回调
/// </summary>
public delegate void OnCmdComplete();
/// <summary>
/// 网络状态处理结果
/// </summary>
public enum NetResCode {
    /// <summary>
    /// 全部成功
    /// </summary>
    allSuc = 0,
    /// <summary>
    /// 连接失败
    /// </summary>
    connFail = 1,
    /// <summary>
    /// 登陆失败
    /// </summary>
    loginFail = 2,
    /// <summary>
    /// 消息超时
    /// </summary>
    timeout = 3,
    /// <summary>
    /// 消息错误
    /// </summary>
    srvErr = 4,
    /// <summary>
    /// 消息缺失
    /// </summary>
    missMsg = 5,
    /// <summary>
    /// 重连成功
    /// </summary>
    reConnSuc = 6,
    /// <summary>
    /// 网络空闲超时
    /// </summary>
    idletimeout = 7,
};
