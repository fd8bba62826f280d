/*
 * Drives the unread chat count badge. It is hidden at start and refreshed on each ChatSystem
 * message update while enabled. While the chat panel is visible, the badge stays hidden and the
 * last message time is marked instead.
 */
using UnityEngine;

public class ChatMsgCntListener : MonoBehaviour
{
	public UILabel _msgCntLabel;
	public ChatUI _chatUI;

	void Awake()
	{
		_msgCntLabel.enabled = false;
		if (GameLayer.CorpsSystem.obtainCorps)
			OnChatMsgGet();
	}

	void OnEnable()
	{
		var sys = GameLayer.ChatSystem;
		sys.onMsgUpdateEvent += OnChatMsgGet;
	}

	void OnChatMsgGet()
	{
		if (_chatUI._isVisiable)
		{
			if (_msgCntLabel.enabled)
				_msgCntLabel.enabled = false;
			GameLayer.ChatSystem.SetLastMsgTime();
			return;
		}
		_msgCntLabel.enabled = GameLayer.ChatSystem.msgCnt > 0;
		_msgCntLabel.text = GameLayer.ChatSystem.msgCnt.ToString();
	}

	void OnDisable()
	{
		var sys = GameLayer.ChatSystem;
		sys.onMsgUpdateEvent -= OnChatMsgGet;
	}
}
