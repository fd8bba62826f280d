/*
 * Gives the sign-in screen a parameterless Show that opens this box.
 */
using UnityEngine;
using Assets.GameLogic.Data;

public class SignInfoBox : UIBoxBase
{

    public void Show()
    {
        this.Show(true);
    }
}
