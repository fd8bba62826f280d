/*
 * Shows one mercenary slot in two modes. Reset binds an owned MercenaryData: full colour, a
 * notification prompt, and a subscription to item changes that refreshes the prompt. SetUnOwnedMer
 * binds a locked NotOwnerMerData: grey sprites, prompt off, and mercenaryData set to null. The
 * other methods read _merData, which both modes fill, so the cell must be bound before it is
 * clicked, named or exchanged.
 */
using System;
using UnityEngine;
using Assets.GameLogic.Data;

public class OwnedMerCell : MonoBehaviour
{
    public MercenaryData mercenaryData { get; private set; }

    public EventDelegate.Callback onClickEvent;

    public HeroCell cell;
    public UISprite hlightSprite;
    public NotOwnerDetailBox notOwnerDeatil;
    public MercenaryBaseData _merData;
    public UIPrompt prompt;

    public NotOwnerMerData lockedMercenary;


    public void Reset(MercenaryData merData)
    {
        SetMercenaryState(true);
        mercenaryData = merData;
        _merData = merData.BaseData;

        cell.Reset(mercenaryData);

        prompt.Enable(GameLayer.MercenarySystem.MercenaryNotification(_merData.ID));


        // Removing the handler before adding it keeps repeated Reset calls from stacking duplicate
        // subscriptions on ItemChangedEvent.
        GameLayer.ItemSystem.ItemChangedEvent -= RefreshMercenary;
        GameLayer.ItemSystem.ItemChangedEvent += RefreshMercenary;
    }

    void OnDisable()
    {
        GameLayer.ItemSystem.ItemChangedEvent -= RefreshMercenary;
    }

    void RefreshMercenary()
    {
        // A null mercenaryData marks the locked mode, so locked cells keep their prompt off when
        // items change.
        if (mercenaryData != null)
        {
            prompt.Enable(GameLayer.MercenarySystem.MercenaryNotification(_merData.ID));
        }
    }

    public string GetMercenaryName()
    {
        return Localization.Get(_merData.name).Replace('#', ' ');
    }

    public void Select(bool selcted)
    {
        hlightSprite.enabled = selcted;
        cell.SelectTag.enabled = selcted;
    }

    void OnClick() 
    {
        if(onClickEvent != null)
            onClickEvent();
    }

    void Show()
    {
        notOwnerDeatil.Show(_merData.medal, _merData.medalQuantity);
    }


    /// <summary>
    /// Clearing mercenaryData here switches the cell into locked mode. A null mer hides the cell
    /// instead of binding it.
    /// </summary>
    public void SetUnOwnedMer(NotOwnerMerData mer)
    { 
        prompt.Enable(false);
        mercenaryData = null;
        if (mer == null)
            gameObject.SetActive(false);
        else
        {
            if (!gameObject.activeInHierarchy)
            {
                gameObject.SetActive(true);
            }
            SetMercenaryState(false);

            lockedMercenary = mer;
            _merData = mer.merInfo;

            // The cell is filled from the base data alone, because a locked mercenary has no
            // MercenaryData.
            cell.Reset(_merData);
        }
    }

    public void SetMercenaryState(bool state)
    { 
        // The HeroCell's collider is turned off in both the owned and the locked state.
        cell.GetComponent<BoxCollider>().enabled = false;
        if (state)
        {
            Array.ForEach(GetComponentsInChildren<UISprite>(), delegate(UISprite widget)
                {
                    widget.color = Color.white;
                }
            );
        }
        else
        { 
            // HLightSprite is skipped so the selection highlight keeps its own colour on a greyed
            // cell.
            Array.ForEach(GetComponentsInChildren<UISprite>(), delegate(UISprite widget)
                {
                    if(widget.name != "HLightSprite")
                        widget.color = Color.grey; 
                }
            );
        }
    }

    public void OnMerReward()
    { 
        // Sends the exchange request for the bound base ID, with no completion callback.
        GameLayer.MercenarySystem.ReqMerExchange(_merData.ID,null);
    }


    public void OnDestroy()
    {
        if (mercenaryData != null)
        {
            mercenaryData.DataChangedEvent -= RefreshMercenary;
        }
    }
}
