/*
 * One chat option button that holds its index and text; a click passes the item to the callback
 * given in SetItem, if there is one.
 */
using UnityEngine;
using System;

public class UIRealtimePvpChatItem : MonoBehaviour
{
	public UILabel _textLabel;

	private Action<UIRealtimePvpChatItem> _onItemClick;

	public int index {
		get;
		private set;
	}

	public void SetItem(int index, string text, Action<UIRealtimePvpChatItem> onItemClick)
	{
		this.index = index;
		this._textLabel.text = text;
		_onItemClick = onItemClick;
	}

	private void OnClick()
	{
		if (_onItemClick != null) {
			_onItemClick(this);
		}
	}
}
