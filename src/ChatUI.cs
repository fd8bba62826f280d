/*
 * Runs the corps chat panel. It shows a table of ChatTextItem rows for ChatSystem.chatMsgList,
 * with up to three join request rows above it. ResetTextList rebuilds both on message updates, on
 * corps member changes and when the panel is opened by a click. The panel's x position on click
 * sets _isVisiable, which the unread badge reads. After a rebuild, the scroll bar jumps to 1 only
 * when the content overflows the panel.
 */
using UnityEngine;
using CProto;
using Assets.Core.Helper;
using System;

public class ChatUI : UIBoxBase
{
	public GameObject _textListRoot;
	public UITable _textTable;
	public GameObject _prefab;
	public UISprite _corpsIcon;
	private bool _shouldUpdate;
	public UIScrollBar _scrollBar;
	public UIInputText _inputTxt;
	public Transform _applyTrans;
	int _joinMax;
	private GameObject _applyPrefab;
	private UIRect.AnchorPoint _topAnchor;
	private UIScrollView _scrollview;
	public bool _isVisiable;
	private int _lastFrame;

	void Awake()
	{
		// Cached so ResetTextList can move the table's top edge down for each visible join request
		// row.
		_topAnchor = _textTable.GetComponent<UIPanel>().topAnchor;
		_scrollview = _textTable.GetComponent<UIScrollView>();
		// The first child of _applyTrans is the template for join request rows.
		_applyPrefab = _applyTrans.GetChild(0).gameObject;
		_joinMax = 3;
		_inputTxt.characterLimit = 250;

		var sys = GameLayer.ChatSystem;
		sys.onMsgUpdateEvent += ResetTextList;

		var corpsSys = GameLayer.CorpsSystem;
		corpsSys.corpsMemberChangeEvent += ResetTextList;

		ResetTextList();
	}
	
	void OnDestroy()
	{
		var sys = GameLayer.ChatSystem;
		sys.onMsgUpdateEvent -= ResetTextList;

		var corpsSys = GameLayer.CorpsSystem;
		corpsSys.corpsMemberChangeEvent -= ResetTextList;
		_shouldUpdate = false;
	}

	void OnClick()
	{
		// An x of 200 or less is treated as hidden; anything greater is treated as shown.
		if (transform.localPosition.x <= 200)
		{
			_isVisiable = false;
			if (GameLayer.CorpsSystem.obtainCorps)
				GameLayer.ChatSystem.SetLastMsgTime();
		}
		else
		{
			_isVisiable = true;
			if (GameLayer.CorpsSystem.obtainCorps)
			{
				if (GameLayer.CorpsSystem.obtainCorps)
					GameLayer.ChatSystem.SetLastMsgTime();
				GameLayer.ChatSystem.GetChatList(null);
			}
			ResetTextList();
		}
	}

	void ResetTextList()
	{
		// Without a corps the lists are left untouched.
		if (GameLayer.CorpsSystem.obtainCorps)
		{
			_corpsIcon.spriteName = "" + GameLayer.CorpsSystem.currentCorps.corpsBaseData.m_uCorpsIconID;

		}
		else
		{
			return;
		}
		_textTable.sorting = UITable.Sorting.Custom;
		// Rows are sorted by ascending message time. Every table row must carry msgData, because
		// the comparer reads it without a null check.
		_textTable.onCustomSort = ((t1, t2)=> {
			var c2 = t2.GetComponent<ChatTextItem>();
			var c1 = t1.GetComponent<ChatTextItem>();
			return c1.msgData.m_uTimeUTC0.CompareTo(c2.msgData.m_uTimeUTC0);
		});
		var reqList = GameLayer.CorpsSystem.currentCorps.requestMemList;
		var joinCount = reqList.Count;
		joinCount = System.Math.Min(joinCount, _joinMax);
		
		var msgList = GameLayer.ChatSystem.chatMsgList;
		_applyTrans.gameObject.SetActive(joinCount != 0);
		int i = 0;
		if (joinCount != 0)
		{
			_applyTrans.ResetListCount(_applyPrefab, 120, joinCount, DRAVEVANHelper.ListDirection.DOWN, true);
			foreach (var item in reqList)
			{
				if (i >= joinCount)
					break;
				var txtItem = _applyTrans.GetChild(i++).GetComponent<ChatTextItem>();
				txtItem.Reset(item);
			}
		}
		
		// Each join row shifts the top anchor by 122. Two requests give -2 * 122 + 6 = -238, and
		// none gives 6.
		_topAnchor.absolute = -joinCount * 122 + 6;
		int count = msgList.Count;
		if (count == 0) _textListRoot.SetActive(false);
		else
		{
			_textListRoot.SetActive(true);
			var trans = _textTable.transform;
			// The table is sized to the message count, then filled in list order.
			trans.ResetListCount(_prefab, 0, count);
			i = 0;
			foreach (var itemData in msgList)
			{
				var txtItem = trans.GetChild(i++).GetComponent<ChatTextItem>();
				txtItem.Reset(itemData);
			}
			_textTable.Reposition();
			_scrollview.GetComponent<UIPanel>().ResetAndUpdateAnchors();
			_scrollview.ResetPosition();
			_shouldUpdate = true;
			_lastFrame = Time.frameCount;
		}
		_textTable.Reposition();
		if (_canMove)
		{
			_scrollBar.value = 1;
		}
		else
		{	
			_scrollBar.value = 0;
		}
	}

	bool _canMove
	{
		get
		{
			var panel = _textTable.GetComponent<UIPanel>();
			var b = NGUIMath.CalculateRelativeWidgetBounds(_textTable.transform);
			float y = b.size.y;
			y += panel.clipSoftness.y * 2f;
			// True when the content height plus soft clipping on both edges exceeds the panel
			// height. For example, content 500, softness 4 and panel 480 give 508 - 480 = 28 > 0.
			return Mathf.RoundToInt(y - panel.height) > 0;
		}
	}

	void RefreshTexItems()
	{
		foreach (Transform item in _textTable.transform)
		{
			var txtItem = item.GetComponent<ChatTextItem>();
			txtItem.Refresh();
		}
	}

	/// <summary>
	/// While the list is hidden, the first existing table child is reused, so the table must still
	/// hold at least one child; otherwise a new row is added from _prefab. Every row is then
	/// refreshed.
	/// </summary>
	void OnMsgReceived(CorpsChatData msgData)
	{
		GameObject go = null;
		if (!_textListRoot.activeSelf)
		{
			_textListRoot.SetActive(true);
			go = _textTable.transform.GetChild(0).gameObject;
			_shouldUpdate = true;
			_lastFrame = Time.frameCount;
		}
		else
		{
			go = NGUITools.AddChild(_textTable.gameObject, _prefab);
		}
		var txtItem = go.GetComponent<ChatTextItem>();
		txtItem.Reset(msgData);
		RefreshTexItems();
		_textTable.Reposition();
	}

	public void OnSubmit()
	{
		// Reads the input that fired the submit. The field is cleared only in the callback passed
		// to SendChatMsg.
		string text = UIInputText.current.value;
		if (string.IsNullOrEmpty(text))
		{
			UIManager.ShowBubbleWidget(Localization.Get("chat_text_empty"), Color.white, 20);
			return;
		}
		GameLayer.ChatSystem.SendChatMsg(text, 
			()=>{_inputTxt.value = string.Empty;});
	}
}
