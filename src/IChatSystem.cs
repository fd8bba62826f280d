/*
 * Defines corps chat: a message list and count, an update callback, and requests to fetch and send
 * messages.
 */
using CProto;
using System;
using System.Collections.Generic;

public interface IChatSystem
{
	int msgCnt
	{
		get;
	}

	Action onMsgUpdateEvent
	{
		get;
		set;
	}

	List<CorpsChatData> chatMsgList
	{
		get;
	}

	void InitChatMsg();

	void SetLastMsgTime();

	void InitSystem(RoleSyncData data);

	void GetChatList(OnCmdComplete handler = null);

	void SendChatMsg(string msg, OnCmdComplete handler);

	int GetCorpsPos(int guid);
}
