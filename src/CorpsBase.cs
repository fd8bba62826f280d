/*
 * Base for corps popups. While shown, it listens for join approval, join rejection and full corps
 * info changes, and it unsubscribes when hidden. On approval, it clears the UI stack, closes
 * itself and opens the corps screen from whichever main UI exists. It does the same on an info
 * change, but only once the player has a corps and the corps navigation UI is open. A rejection
 * only shows a message.
 */
using CProto;
using UnityEngine;

public class CorpsBase : UIBoxBase
{
    /// <summary>
    /// Subscribe on show and unsubscribe on hide must stay paired; two shows without a hide would
    /// add each handler twice and run it twice per event.
    /// </summary>
    protected override void OnUIToggle(bool show)
    {
        if(show)
        {
            var corpsSystem0 = GameLayer.CorpsSystem;
            corpsSystem0.corpsJoinAgreeEvent += OnJoinAgree;
            var corpsSystem1 = GameLayer.CorpsSystem;
            corpsSystem1.corpsJoinRejectEvent += OnJoinReject;

            var corpsSystem2 = GameLayer.CorpsSystem;
            corpsSystem2.corpsAllChangeEvent += CorpsInfoChange;
        }
        else
        {
            var corpsSystem0 = GameLayer.CorpsSystem;
            corpsSystem0.corpsJoinAgreeEvent -= OnJoinAgree;
            var corpsSystem1 = GameLayer.CorpsSystem;
            corpsSystem1.corpsJoinRejectEvent -= OnJoinReject;

            var corpsSystem2 = GameLayer.CorpsSystem;
            corpsSystem2.corpsAllChangeEvent -= CorpsInfoChange;
        }

    }

    void CorpsInfoChange()
    {
        if (GameLayer.CorpsSystem.obtainCorps)
        {
            if (UIManager.ContainsUI("UIPrefabs/CorpsNavigationUI"))
            {
                // The stack is cleared and this box closed before the corps screen opens, so it
                // opens on an emptied stack.
                UIManager.ClearStack();
                OnClose();
                ShowCorpsScreen();
            }
        }
    }

    /// <summary>
    /// Opens the corps screen from whichever main UI exists, the camp's or the map's.
    /// </summary>
    protected static void ShowCorpsScreen()
    {
        if (MainUI.Instance)
        {
            MainUI.Instance.ShowCorps();
        }
        else if(MapUI.Instance)
        {
            MapUI.Instance.ShowCorps();
        }
    }

    void OnJoinAgree()
    {
        UIManager.ShowConfirmBox(Localization.Get("corps_joinsuccess_desc"), UIConfirmBox.ButtonType.YES, result =>
        {
            UIManager.ClearStack();
            OnClose();
            ShowCorpsScreen();
        });
    }
    void OnJoinReject()
    {
        UIManager.ShowConfirmBox(Localization.Get("corps_corpsjoinreject_desc"), UIConfirmBox.ButtonType.YES, null);
    }

}
