/*
 * Shows the result box after a battle replay and handles its replay, quit and share buttons.
 * ShowResult creates a presentation child on first use, hands it one widget for both outcomes,
 * lays out the buttons depending on whether sharing is allowed, and plays the win or loss
 * presentation. Replay closes the box and restarts the battle through the realtime PvP system or
 * the normal battle system. Share sends a chat message, and confirming the success box then quits
 * the replay.
 */
using UnityEngine;

public class BattleReplayResultUI : UIBoxBase
{
    public BattleResultPresentation _presentationPrefab;
    public GameObject widget;
    public Transform _replayButton;
    public Transform _quitButton;
    public Transform _shareButton;


    BattleResultPresentation _presentation;

    public void ShowResult(bool win)
    {
        // The presentation is created only once; later calls reuse it.
        if (!_presentation)
        {
            GameObject obj = NGUITools.AddChild(this.gameObject, _presentationPrefab.gameObject);
            _presentation = obj.GetComponent<BattleResultPresentation>();
        }

        // Passing the same transform twice makes the presentation move that one widget under the
        // root of whichever outcome is shown.
        _presentation.SetWidgets(widget.transform, widget.transform);
        bool enableShare = GameLayer.CorpsSystem.obtainCorps && GameLayer.BattleSystem.CouldBeShare;

        _shareButton.gameObject.SetActive(enableShare);
        // Only x changes, so every button keeps the quit button's y and z and they stay on one
        // row.
        Vector3 position = _quitButton.localPosition;

        // Three buttons sit at -120, 0 and 120; two buttons sit at -80 and 80.
        if (enableShare)
        {
            position.x = 0;
            _quitButton.localPosition = position;
            position.x = -120;
            _replayButton.localPosition = position;
            position.x = 120;
            _shareButton.localPosition = position;
        }
        else
        {
            position.x = -80;
            _replayButton.localPosition = position;
            position.x = 80;
            _quitButton.localPosition = position;
        }

        // A win plays the short animation with its anchor raised, and a loss is also raised.
        if (win)
        {
            _presentation.ShowWin(false);
        }
        else
        {
            _presentation.ShowLost(true);
        }

    }

    public void OnReplayClick()
    {
        // The box is closed before the battle restarts.
        OnClose();

		if (BattleController.Instance.isRealtimePvp)
		{
			GameLayer.RealtimePVPSystem.ReplayBattle();
		}
		else
		{
			GameLayer.BattleSystem.ReplayBattle();
		}
        
    }

    public void OnQuitClick()
    {
        OnClose();
        BattleController.Instance.context.QuitReplay();
    }

    public void OnShareClick()
    {
        // For battle type 9 the share id is the corps battle point id; otherwise it is the
        // player's own guid.
        uint _guid = GameLayer.BattleSystem.battleContext.battleType == 9
            ? (uint)GameLayer.BattleSystem.battleContext.currentCorpsBattlePointId : GameLayer.RoleSystem.guid;
        string battleMsg = BattleSystemHelper.GenerateReplayMsgToShare(BattleController.Instance.context.battleType,
            GameLayer.RoleSystem.roleName, _guid,
            BattleController.Instance.context.replayContextId);

        // The callback runs once the message is sent, and confirming the success box quits the
        // replay.
        GameLayer.ChatSystem.SendChatMsg(battleMsg, () =>
        {
            UIManager.ShowConfirmBox(Localization.Get("share_warning_success"), UIConfirmBox.ButtonType.YES, (result) =>
            {
                OnQuitClick();
            });
        });
    }
}
