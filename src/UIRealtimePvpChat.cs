using UnityEngine;
using System.Collections.Generic;

public class UIRealtimePvpChat : MonoBehaviour
{
	public TweenPosition _chatPanelTween;
	public UIRealtimePvpChatBubble _enemyChatBubble;
	public UIRealtimePvpChatBubble _playerChatBubble;
	public GameObject _block;
	public UIRect _enemyBubbleRect;
	public UIRect _playerBubbleRect;
	public UIRect _chatPanelRect;
	public List<UIRealtimePvpChatItem> _chatItems = new List<UIRealtimePvpChatItem>();
	public List<string> _chatKeys = new List<string>();

	private int chatItemCount {
		get {
			return Mathf.Min(_chatItems.Count, _chatKeys.Count);
		}
	}

	private void Awake()
	{
		var count = chatItemCount;
		for (int i = 0; i < count; ++i) {
			_chatItems[i].SetItem(i, Localization.Get(_chatKeys[i]), OnChatItemClick);
		}
		EventManager.Instance.AddListener<RealtimePvpChatEvent>(OnShowChat);
	}

	private void OnDestroy()
	{
		EventManager.Instance.RemoveListener<RealtimePvpChatEvent>(OnShowChat);
	}

	public void ResetAnchor(Transform enemyBubbleAnchor, Transform playerBubbleAnchor, Transform panelAnchorbottom, Transform panelAnchorRight)
	{
		_enemyBubbleRect.topAnchor.target = enemyBubbleAnchor;
		_enemyBubbleRect.topAnchor.absolute = -10;
		_enemyBubbleRect.bottomAnchor.target = enemyBubbleAnchor;
		_enemyBubbleRect.bottomAnchor.absolute = -120;
		_enemyBubbleRect.ResetAndUpdateAnchors();
		
		_playerBubbleRect.topAnchor.target = playerBubbleAnchor;
		_playerBubbleRect.topAnchor.absolute = 90;
		_playerBubbleRect.bottomAnchor.target = playerBubbleAnchor;
		_playerBubbleRect.bottomAnchor.absolute = -20;
		_playerBubbleRect.ResetAndUpdateAnchors();
		
		_chatPanelRect.topAnchor.target = panelAnchorbottom;
		_chatPanelRect.topAnchor.absolute = 150;
		_chatPanelRect.bottomAnchor.target = panelAnchorbottom;
		_chatPanelRect.bottomAnchor.absolute = 148;
		_chatPanelRect.leftAnchor.target = panelAnchorRight;
		_chatPanelRect.leftAnchor.absolute = -230;
		_chatPanelRect.rightAnchor.target = panelAnchorRight;
		_chatPanelRect.rightAnchor.absolute = -228;
		_chatPanelRect.ResetAndUpdateAnchors();
	}

	public void ShowChatPanel()
	{
		ShowPanel(true);
	}

	public void ShowEnemyGiveUp()
	{
		_enemyChatBubble.ShowText(Localization.Get("text_realtimepvp_chat_7"));
	}

	private void OnShowChat(RealtimePvpChatEvent e)
	{
		var chatItemIndex = e.chatItemIndex;
		var playerSaid = e.playerSaid;

		if (chatItemIndex >= 0 && chatItemIndex < chatItemCount) {
			var chatBubble = playerSaid ? _playerChatBubble : _enemyChatBubble;
			chatBubble.ShowText(Localization.Get(_chatKeys[chatItemIndex]));
		} else {
#if UNITY_DEBUG
			Debug.LogErrorFormat("invalid chatItemIndex({0})", chatItemIndex);
#endif
		}
	}

	private void OnChatItemClick(UIRealtimePvpChatItem chatItem)
	{
		var chatItemIndex = chatItem.index;
		BattleController.Instance.context.SelectChatItem(chatItemIndex);
		
		ShowPanel(false);
	}

	public void OnBackgroundClick()
	{
		ShowPanel(false);
	}

	private void ShowPanel(bool show)
	{
		_chatPanelTween.Play(show);
		_block.SetActive(show);
	}
}
