/*
 * Presents a mercenary reveal in two stages. ShowMercenary clears the previous model, particle and
 * UI, stores the finish callback and item, and loads the appearance asynchronously.
 * OnMercenaryLoadFinish adds the model and a particle copy, then fills the name, quality and job
 * UI after a 0.3 second delay. CloseAppearance either swaps the model for an item cell once, when
 * showPieces is set, or hides the object and runs the finish callback.
 */
using System;
using UnityEngine;
using Assets.GameLogic.Data;
using Assets.Core.Helper;

public class ShowMercenary3D : MonoBehaviour
{ 
    public Transform mercenaryRoot;

    public GameObject itemRoot;
    public ItemCell itemcell;

    public GameObject particle;

    public UILabel mercenaryNameLabel;
    public UISprite mercenaryQualitySprite;
    public UISprite mercenaryJobSprite;

    public GameObject uiRoot;

    public GameObject bg;

    private GameObject model;

    private GameObject _particle;
    
    private MercenaryData _mercenaryData;
    private MercenaryBaseData _mercenaryBaseData;

    private System.Action _showFinishEvent;


    public Light[] lights;
    bool showPieces = false;
    ItemObj itemobj;

    /// <summary>
    /// The object is deactivated before Destroy, which only takes effect at frame end, so the
    /// particle disappears at once.
    /// </summary>
    void DestroyParticle()
    {
        if (_particle != null)
        {
            _particle.SetActive(false);
            Destroy(_particle);
            _particle = null;
        }
    }

    public void EnableLight(bool enabled)
    {
        foreach (var light in lights)
        {
            light.enabled = enabled;
        }
    }
      
    public void ShowMercenary(int mercenaryId, float duration, System.Action finishEvent, bool showPieces, ItemObj itemobj)
    {
        // Clearing and detaching the root's children keeps earlier models from staying alongside
        // the new one.
        DRAVEVANHelper.ClearAllChildren(mercenaryRoot, false);
        mercenaryRoot.DetachChildren();
        uiRoot.SetActive(false);
        itemRoot.SetActive(false);
        DestroyParticle();

        _showFinishEvent = finishEvent;
        this.showPieces = showPieces;
        this.itemobj = itemobj;
        _mercenaryData = GameLayer.MercenarySystem.GetMercenary(mercenaryId);
        _mercenaryBaseData = GameLayer.MercenarySystem.GetBaseData(mercenaryId);
        // The model is built in the load callback, so the object is already active, with its UI
        // hidden, while the asset loads.
        ResourceMgr.LoadAsync<GameObject>(_mercenaryData.BaseData.appearance, (asset) =>
            { OnMercenaryLoadFinish(asset); });
        gameObject.SetActive(true);
    }


    void OnMercenaryLoadFinish(GameObject asset)
     {
        bg.SetActive(false);

        //1. mercenary
        NGUITools.SetLayer(mercenaryRoot.gameObject, 20);
        GameObject go = NGUITools.AddChild(mercenaryRoot.gameObject, asset);
        model = go;

        NGUITools.SetLayer(go, mercenaryRoot.gameObject.layer);
        // The model gets a higher renderQ value (5810) than the particle (5800).
        NGUITools.AddMissingComponent<MaterialRenderQ>(go).renderQ = 5810;


        //2. particle
        _particle = NGUITools.AddChild(gameObject,particle);
        NGUITools.SetLayer(_particle, gameObject.layer);
        NGUITools.AddMissingComponent<MaterialRenderQ>(_particle).renderQ = 5800;


        //3. text
        BootScript.Instance.DelayAction(() => 
        {
            uiRoot.SetActive(true);
            mercenaryNameLabel.text = Localization.Get(_mercenaryData.name);
            mercenaryQualitySprite.spriteName = DRAVEVANHelper.GetMercenaryQualityIconName(_mercenaryBaseData.quality);
            mercenaryJobSprite.spriteName = DRAVEVANHelper.GetJobIconName(_mercenaryData.Job);
            mercenaryJobSprite.MakePixelPerfect();
            // The job icon is resized to its pixel size and then scaled to 80 percent of it.
            mercenaryJobSprite.transform.localScale = Vector3.one * 0.8f;
            bg.SetActive(true);
        }, 0.3f);

     }

    public void CloseAppearance()
    {
        DestroyParticle();
        // The first close with showPieces set swaps the model for the item cell and clears the
        // flag. A second close then hides everything and fires the finish callback.
        if (showPieces == true)
        {
            uiRoot.SetActive(false);
            model.SetActive(false);
            itemRoot.SetActive(true);
            itemcell.Reset(itemobj);
            showPieces = false;
        }
        else
        {
            gameObject.SetActive(false);
            if (_showFinishEvent != null)
            {
                _showFinishEvent();
            }
        }
    }
}
