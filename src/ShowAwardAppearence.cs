/*
 * Shows one reward in a box. Item rewards fill an ItemCell and rune rewards fill a RuneItem, both
 * inside the rune panel. Any other reward is treated as a hero: the old model is cleared and the
 * mercenary's appearance is loaded asynchronously. The model is then added and tweened from the
 * first root to the second over `time`. The caller's action is stored and runs at most once, from
 * the hero tween's end or from OnClose, whichever comes first; for item and rune rewards only
 * OnClose runs it.
 */
using System;
using UnityEngine;
using Assets.GameLogic.Data;
using Assets.Core.Helper;
using CProto;

public class ShowAwardAppearence : UIBoxBase
{
    public GameObject _runeitem;
    public GameObject _hero;
    public ItemCell itemCell;
    public RuneItem _runeItem;
    private Action _action;

    public GameObject MerAppearance;
    public GameObject MerAppearanceRoot1,MerAppearanceRoot2;
    public float time;

    public void Show(REWARD reward,Action action,CProto.TrBarRewardItem item)
    {
        _action = action;
        if (reward == REWARD.ITEM)
        {
            ItemObj itemObj = new ItemObj();
            itemObj.itemID = item.m_nItemId;
            itemObj.itemNum = item.m_nNum;
            itemObj.Reset();
            itemCell.Reset(itemObj);
            _runeitem.SetActive(true);
            _hero.SetActive(false);
            _runeItem.gameObject.SetActive(false);
            itemCell.gameObject.SetActive(true);
           
        }
        else if(reward == REWARD.RUNE)
        {
            ItemData data = GameLayer.ItemSystem.GetItemData(item.m_nItemId);
            _runeItem.SetRuneData(data);
            _runeitem.SetActive(true);
            _hero.SetActive(false);
            _runeItem.gameObject.SetActive(true);
            itemCell.gameObject.SetActive(false);
        }
        else
        {
            // Hero path: the rune panel is hidden and the hero panel shown before the model is
            // loaded, so the panel is visible while the asset is still arriving.
            _runeitem.SetActive(false);           
            _hero.SetActive(true);
            // Clearing first keeps repeated Show calls from stacking models under the same root.
            DRAVEVANHelper.ClearAllChildren(MerAppearanceRoot1.transform, false);
            MercenaryData mercenaryData = GameLayer.MercenarySystem.GetMercenary(item.m_nMerId);
            ResourceMgr.LoadAsync<GameObject>(mercenaryData.BaseData.appearance, delegate(GameObject asset)
            {
                MerAppearance.SetActive(true);
                // NGUITools.SetLayer applies recursively, so the added model and all its children
                // end up on the root's layer.
                NGUITools.SetLayer(MerAppearanceRoot1, 1);
                var go = NGUITools.AddChild(MerAppearanceRoot1, asset);
                NGUITools.SetLayer(go, MerAppearanceRoot1.layer);
            
                TweenPosition tp = go.AddComponent<TweenPosition>();
                tp.from = MerAppearanceRoot1.transform.position;
                tp.to = MerAppearanceRoot2.transform.position;
                tp.duration = time;
                tp.worldSpace = true;
                // Starting the value at `from` places the model on the first root immediately
                // instead of at its prefab position until the tween's first update.
                tp.value = tp.from;
                tp.SetOnFinished(new EventDelegate.Callback(() =>
                {
                    // Cleared after running so a later OnClose finds nothing to call.
                    if (_action != null)
                    {
                        _action();
                        _action = null;
                    }
                }));
            });
        }
    }

    public override void OnClose()
    {
        // Cleared before running so a later close or the hero tween does not run it again.
        if (_action != null)
        {
            Action action = _action;
            _action = null;
            action();
        }
        base.OnClose();
    }
}
