/*
 * Renders one row of the corps chat list. The row is either a pending join request
 * (CorpsMembersData) or a chat message (CorpsChatData); each Reset stores one, clears the other
 * and calls Refresh. For messages, Refresh first detects battle shares, then fills name, position
 * and elapsed time, and picks one of three branches for the body text and style. Afterwards it
 * moves the time label below the content and resizes the background and box collider to fit.
 * OnShareReplay starts a replay from a share row, and the agree and reject handlers act on a
 * request row.
 */
using UnityEngine;
using CProto;
using Assets.Core.Helper;

public class ChatTextItem : MonoBehaviour 
{
	public UILabel _nameLabel;
	public UILabel _contentLabel;
	public UILabel _posLabel;
	public UILabel _timeLabel;
	public UILabel _levelLabel;
	public UILabel _joinTimeLabel;
	public Transform _contentTransform;
	public UIWidget _chatBgWidget;
	public GameObject corpsJoinContainer;
	public UILabelStyle _labelStyle;
	public GameObject _joinBtns;
	private bool _battleShare;
	public GameObject _shareReplayBtn;
	/// <summary>
	/// Style names assigned to _labelStyle.style to colour the body text for each kind of row.
	/// </summary>
	private static string _labelStyleText30px 	= "Text30px";
	private static string _labelStyleTextRed	= "TextRed";
	private static string _labelStyleTextOrange = "TextOrange";
	private static string _labelStyleTextBlue 	= "NumberCrystalLight";
	private static string _labelStyleTextGreen 	= "NumberGreenLight";
	private static string _labelStyleTextYellow = "TextLightYellow";

	public CorpsChatData msgData
	{
		get;
		private set;
	}

	public CorpsMembersData memData
	{
		get;
		private set;
	}

	public void Reset (CorpsMembersData data)
	{
		memData = data;
		msgData = null;
		Refresh();
	}

	public void Reset(CorpsChatData data)
	{
		msgData = data;
		// memData must be null here, because Refresh checks it first and would otherwise draw this
		// message as a join request.
		memData = null;
		Refresh();
	}

	void RefreshMemeberTxt()
	{
		_nameLabel.text = memData.m_szRoleName.ConvertToString();
		// The key is built from the position ChatSystem reports for this member's GUID, so
		// position 2 gives "corps_pos_2".
		_posLabel.text = Localization.Get("corps_pos_" + GameLayer.ChatSystem.GetCorpsPos((int)memData.m_dwGUID)) ;
		var localTime = GameLayer.RoleSystem.serverTime;
        // The subtraction is unsigned, so the elapsed time is only meaningful when the join time
        // is not after serverTime.
        ulong t = localTime - memData.m_nJoinTime;
		_joinTimeLabel.text = DRAVEVANHelper.LocalTimeString(t);
		string n = memData.m_szRoleName.ConvertToString();
		_labelStyle.style = _labelStyleTextYellow;
		_contentLabel.text = Localization.Format("corps_joinask_desc", n);
	}

	void CheckBattleShare()
	{
		// A battle share is content with exactly five '|'-separated fields whose first field
		// parses to 9, 5, 10 or 11. For example, "11|100|200|Name|Text" is a share of type 11 that
		// displays "Text".
		var contents = msgData.m_szContent.ConvertToString();
		var strs = contents.Split('|');
		// Split never returns null, so the length test decides the result.
		_battleShare = strs != null && strs.Length == 5;
		int type = 0;
		if (_battleShare)
		{
			_battleShare = int.TryParse(strs[0], out type);
			if (_battleShare)
			{
				_battleShare = type == 9 || type == 5 || type == 10 || type == 11;
			}
		}
		if (_battleShare)
		{
			_contentLabel.text = strs[4];
			_contentLabel.SetDimensions(370, 20);
			_labelStyle.style = _labelStyleText30px;
		}
	}

	public void Refresh()
	{
		// The width is reset to 438 on every refresh because CheckBattleShare narrows it to 370
		// for share rows, and an item can be Reset with a different message.
		_contentLabel.SetDimensions(438, 20);
		if (memData != null)
		{
			RefreshMemeberTxt();
			return;
		}
		CheckBattleShare();
		_nameLabel.text = msgData.m_szName.ConvertToString();
		_posLabel.text = Localization.Get("corps_pos_" + msgData.m_nPos);
		var localTime = GameLayer.RoleSystem.serverTime;
        // The message time goes through GetTimeByTimeZone and becomes seconds since the Unix
        // epoch, so it can be subtracted from serverTime.
        System.TimeSpan tspan = DRAVEVANHelper.GetTimeByTimeZone(msgData.m_uTimeUTC0) - new System.DateTime(1970, 1, 1);
        ulong utime = (ulong) tspan.TotalSeconds;
		ulong t = localTime - utime;
		_joinTimeLabel.text = _timeLabel.text = DRAVEVANHelper.LocalTimeString(t);
		int type = msgData.m_nType;
		if (_shareReplayBtn != null)
		{
			_shareReplayBtn.SetActive(_battleShare);
		}
		// A battle share takes priority over the message type. Type 0 is plain chat, and any other
		// type is drawn as a corps affair event.
		if (_battleShare)
		{
			OnBattleShareMsg();
		}
		else if (type == 0)
		{
			OnCommonChatMsg();
		}
		else
		{
			OnCorpsAffairEvent();
		}
		// The time label sits 10 units below the drawn content. For example, content at y = -30
		// with height 40 gives pos.y = -80. Share rows are clamped to -75 or lower, so a computed
		// -60 becomes -75.
		var height = Mathf.Abs(_contentLabel.drawingDimensions.y);
		
		var pos = _timeLabel.transform.localPosition;
		pos.y = _contentLabel.transform.localPosition.y - (height + 10);
		if (_battleShare)
		{
			pos.y = Mathf.Min(-75, pos.y);
		}
		_timeLabel.transform.localPosition = pos;
		
		// The background is 18 taller than the content bounds. The collider copies the whole row's
		// bounds so taps cover the resized row.
		var bounds = NGUIMath.CalculateRelativeWidgetBounds(_contentTransform);
		_chatBgWidget.height = (int)bounds.size.y + 18;

		bounds = NGUIMath.CalculateRelativeWidgetBounds(transform);
		var collider = GetComponent<BoxCollider>();
		collider.center = bounds.center;
		collider.size = bounds.size;		
	}

	void OnBattleShareMsg()
	{
		_timeLabel.gameObject.SetActive(true);
		corpsJoinContainer.SetActive(false);
	}

	/// <summary>
	/// Expects a battle share row: it re-splits the content without checking the field count. It
	/// reads type, attacker id, defend id and name in the order CheckBattleShare validated.
	/// </summary>
	public void OnShareReplay()
	{
		var contents = msgData.m_szContent.ConvertToString().Split('|');
		int type = ((int)contents[0].ParseToInt());
		uint attackerId = (uint)contents[1].ParseToInt();
		uint defendId = (uint)contents[2].ParseToInt();
		string name = contents[3];
		GameLayer.BattleSystem.CouldBeShare = false;
		// Type 11 replays through RealtimePVPSystem by record ids. It returns to CampScene when a
		// CampController exists, otherwise to MapScene.
		if (type == 11)//Realtime pvp
		{
			if (CampController.Instance)
			{
				GameLayer.BattleSystem.campFocus = CampFocusType.Chat;
				GameLayer.BattleSystem.BackScene = "CampScene";
			}
			else
			{
				GameLayer.BattleSystem.mapFocus = MapFocusType.Chat;
				GameLayer.BattleSystem.BackScene = "MapScene";
			}
			GameLayer.RealtimePVPSystem.ReplayBattleWithRecordId(attackerId, defendId);
			return;
		}
		// Other types always set campFocus to Chat; only the return scene differs: CampScene when
		// MainUI exists, else CorpsBattleScene.
		if (MainUI.Instance != null)
		{
			GameLayer.BattleSystem.campFocus = CampFocusType.Chat;
			GameLayer.BattleSystem.BackScene = "CampScene";
		}
		else
			{
				GameLayer.BattleSystem.campFocus = CampFocusType.Chat;
				GameLayer.BattleSystem.BackScene = "CorpsBattleScene";
			}
		// Type 9 passes 0 first and the defend id second; other types pass the defend id first and
		// the type second. For example, "9|1|42|x|y" calls ReplayBattleWithContextId(0, 42, 1,
		// true, true).
		bool isminingareachallenge = type == 9;
		if (isminingareachallenge)
		{
			GameLayer.BattleSystem.ReplayBattleWithContextId(0, (int)defendId, attackerId, isminingareachallenge, true);
		}
		else
		{
			GameLayer.BattleSystem.ReplayBattleWithContextId(defendId, type, attackerId, isminingareachallenge, true);
		}
	}

	void OnCommonChatMsg()
	{
		_timeLabel.gameObject.SetActive(true);
		corpsJoinContainer.SetActive(false);
		_contentLabel.text = msgData.m_szContent.ConvertToString();
		_labelStyle.style = _labelStyleText30px;
	}

	void OnCorpsAffairEvent()
	{
		// The affair target is the default text. The five listed affair types replace it with a
		// localized line and a colour; any other type keeps the raw target and the previous style.
		_contentLabel.text = msgData.m_stAffair.m_nAffairsTarget.ConvertToString();
		string name = msgData.m_szName.ConvertToString();
		_timeLabel.gameObject.SetActive(true);
		corpsJoinContainer.SetActive(false);
		if (msgData.m_stAffair.m_nAffairsType == (int)CORPSAFFTAIRSTYPE.CORPSAFFTAIRSTYPE_JOIN)
		{
			var pos = GameLayer.ChatSystem.GetCorpsPos(msgData.m_uGUID);
			_contentLabel.text = Localization.Format("corps_join_desc", name);
			_labelStyle.style = _labelStyleTextGreen;
		}
		else if (msgData.m_stAffair.m_nAffairsType == (int)CORPSAFFTAIRSTYPE.CORPSAFFTAIRSTYPE_DROP)
		{
			_contentLabel.text = Localization.Format("corps_quitmsg_desc", name);
			_labelStyle.style = _labelStyleTextRed;
        }
		else if (msgData.m_stAffair.m_nAffairsType == (int)CORPSAFFTAIRSTYPE.CORPSAFFTAIRSTYPE_FIGHTSTART)
        {
            _contentLabel.text = Localization.Get("corps_battlestart_desc");
			_labelStyle.style = _labelStyleTextBlue;
        }
		else if (msgData.m_stAffair.m_nAffairsType == (int)CORPSAFFTAIRSTYPE.CORPSAFFTAIRSTYPE_FIGHTEND)
        {
            _contentLabel.text = Localization.Get("corps_battleend_desc");
			_labelStyle.style = _labelStyleTextBlue;
        }
		else if (msgData.m_stAffair.m_nAffairsType == (int)CORPSAFFTAIRSTYPE.CORPSAFFTAIRSTYPE_POSCHANGE)
        {
            _contentLabel.text = Localization.Format("corps_postchange_desc", name);
			_labelStyle.style = _labelStyleTextGreen;
        }
	}

	public void OnCorpsJoinReject()
	{
		// Both join handlers send the requester's GUID with the same second argument. Reject
		// passes OBJNONE and agree passes OBJMERCENARY as the third.
		GameLayer.CorpsSystem.UpdateCorpsPos(
			(int)memData.m_dwGUID,
			CONSTANT.PLAYERATT_TOKENCOIN,
			CONSTANT.OBJNONE,
			null);
	}

	public void OnCorpsJoinAgree()
	{
		GameLayer.CorpsSystem.UpdateCorpsPos(
			(int)memData.m_dwGUID,
			CONSTANT.PLAYERATT_TOKENCOIN,
			CONSTANT.OBJMERCENARY,
			null);
	}
}
