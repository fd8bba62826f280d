/*
 * One quantity button for using experience items: it labels itself with a count or a "max" text
 * and reports its stored count to whoever subscribed to OnClickEvent.
 */
using System;
using UnityEngine;

public class ItemExpCell : MonoBehaviour
{
    public System.Action<int> OnClickEvent;
    public GameObject itemRoot;
    public UILabel btnLabel;


    int _itemUseCnt;

    public void ResetItemExpCell(int itemUseCnt = 1, bool max = false)
    {
        if (max)
        {
            btnLabel.text = Localization.Get("item_exp_use_max");
        }
        else
        {
            btnLabel.text = Localization.Format("item_exp_use_cnt", itemUseCnt);
        }

        // Stored even when the label shows max, so a click still reports the count passed in,
        // which defaults to 1.
        _itemUseCnt = itemUseCnt;
    }

    public void OnUseItem()
    {
        if (OnClickEvent != null)
        {
            OnClickEvent(_itemUseCnt);
        }
    }
}
