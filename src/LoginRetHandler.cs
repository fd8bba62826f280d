using CProto;

/// <summary>
/// 用于处理登陆情况的任务处理句柄
/// </summary>
/// <param name="loginRet">登陆信息</param>
public delegate void LoginRetHandler(CMD_ALOGINSC loginRet);
