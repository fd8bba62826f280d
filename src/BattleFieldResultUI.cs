/*
 * Shows the win or loss screen for a battlefield fight, creating the presentation child from its
 * prefab on first use and reusing it afterwards, and returns to the battlefield scene on request.
 */
using CProto;
using UnityEngine;

public class BattleFieldResultUI : UIBoxBase
{
    public BattleResultPresentation _presentationPrefab;
    public GameObject widget;

    BattleResultPresentation _presentation;

    public GameObject _ticketRoot;
    public UILabel _ticketLabel;

    public void ShowResult(bool win, CMD_BATTLE_FIELD_FIGHT_OVERSC result)
    {
        // A loss writes false here, a win true.
        GameLayer.BattleFieldSystem.availLevelChanged = win;

        if (!_presentation)
        {
            var presentationInstance = NGUITools.AddChild(gameObject, _presentationPrefab.gameObject);
            _presentation = presentationInstance.GetComponent<BattleResultPresentation>();
        }
        _presentation.SetWidgets(widget.transform, widget.transform);
        if (win)
        {
            // The ticket row appears only for a positive count, though the label is set anyway,
            // e.g. "x0".
            _ticketRoot.SetActive(result.m_nTicket > 0);
            _presentation.ShowWin(false);
            _ticketLabel.text = "x" + result.m_nTicket;
        }
        else
        {
            _ticketRoot.SetActive(false);
            _presentation.ShowLost();
        }
    }

    public void OnBackBattleZone()
    {
        SceneLoading.inst.LoadScene("BattleFieldScene");
    }

}
