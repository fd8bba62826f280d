/*
 * Lists the player's mail titles in a paged cell view and rebuilds the list whenever it is shown
 * or the mail system reports a change.
 */
using UnityEngine ;
using UnityEngine.SocialPlatforms;
using System ;
using System.Collections.Generic;

public class MailBox : UIBoxBase {
    public CellPages MailPage;

    public UIWidget _emptylabel;

    private bool firstOpen = true;

    protected override void OnUIToggle(bool show) {
        if(show) {
            // Both branches refresh; the check only clears firstOpen.
            if(GameLayer.MailSystem.HasNewMail || firstOpen) {
                firstOpen = false;
            }
            Refresh();
        }
    }

    void OnEnable() {
        IMailSystem mailSys = GameLayer.MailSystem;
        // Subscribed while enabled and removed in OnDisable, so enable cycles never stack
        // handlers.
        mailSys.MailChangeEvent += Refresh;
    }

    void OnDisable() {
        IMailSystem mailSys = GameLayer.MailSystem;
        mailSys.MailChangeEvent -= Refresh;
    }

    void Refresh() {
        List<MailTitle> mailList = GameLayer.MailSystem.MailList;
        _emptylabel.enabled = mailList.Count == 0;
        MailPage.SetCellCount(mailList.Count);
        for(int i = 0, imax = mailList.Count; i < imax; i++) {
            MailCell cell = MailPage.GetCell(i).GetComponent<MailCell>();
            cell.Reset(mailList[i]);
        }
    }
}
