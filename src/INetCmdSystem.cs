/*
 * Disposable contract for the network command layer: account and endpoint setup, connection
 * control, an Update method, handler registration per command, and command execution with a lock
 * time.
 */
using System;
using CProto;

public interface INetCmdSystem : IDisposable {

	void InitAccountInfo(string ver);

	void InitNetwork(string ip, int port);

	void Update();

	void RegisterNetResponse(NetResponseHandler handler);

	void BeginConnect();

	void Reconnect();

	bool IsConnected();

	void Disconnect();

    string GetAccountUUID();

	bool RegisterOneSideMsg(command msg, NetMsgHandler msgHandler);

    bool RegisterPersistentMsg(command cmd, NetMsgHandler msgHandler);

    bool UnregisterPersistentMsg(command cmd);

	/// <summary>
	/// lockTime defaults to 1f here and in ExecuteAsync; ccHandler is optional.
	/// </summary>
	bool ExcuteCmd(ProtocolHead cmd, NetMsgHandler msgHandler, OnCmdComplete ccHandler = null, float lockTime = 1f);

    Async<PackSC> ExecuteAsync(ProtocolHead cmd,float lockTime = 1f);

	void Ping();
}
