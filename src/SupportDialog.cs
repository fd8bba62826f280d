/*
 * Opens the link found at the last click point on a label.
 */
using UnityEngine;

public class SupportDialog : UIBoxBase
{
    public void OnSupport(UILabel label)
    {
        string url = label.GetUrlAtPosition(UICamera.lastWorldPosition);
        Application.OpenURL(url);
    }
}
