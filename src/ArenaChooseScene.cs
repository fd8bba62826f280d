/*
 * Displays the arena team in a Unity scene. Each mercenary in ArenaSystem's roleArena.chooseMers
 * is loaded asynchronously and parented under the matching resIndicator slot, either all at once
 * or one by one with a particle when ArenaSystem.showParticle is set. Start clears the slots and,
 * if SceneLoading is still busy, waits for it to finish before showing the UI and models.
 * RefreshMercenary adds or removes a model in _cachedList and then re-lays out every cached model
 * across the slots in list order. The static Instance lets ArenaSystem tell whether this scene is
 * open.
 */
using Assets.Core.Helper;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ArenaChooseScene : MonoBehaviour
{
    /// <summary>
    /// Slot anchors: mercenary i of chooseMers goes under slot i, so the array needs at least as
    /// many entries as there are mercenaries.
    /// </summary>
    public GameObject[] resIndicator;
    public Camera mercenaryCamera;
    public GameObject mercenaryRoot;
    public GameObject displayParticle;
    /// <summary>
    /// Set in Awake and cleared in OnDestroy; while it is non-null, ArenaSystem.ShowArenaDropResult
    /// opens a popup instead of loading this scene.
    /// </summary>
    public static ArenaChooseScene Instance;

    /// <summary>
    /// Set by RefreshMercenary before ChangeMercenary runs, because the add path loads this value's
    /// appearance.
    /// </summary>
    private MercenaryData _changeData;
    /// <summary>
    /// Models added through ChangeMercenary; their order in the list decides which slot each one
    /// sits in.
    /// </summary>
    private List<GameObject> _cachedList = new List<GameObject>();

    void Awake()
    {
        Instance = this;
    }

	void Start()
	{
        // Clears any models left under the slots before new ones are loaded.
        RemoveMercenary();

        // While a scene load is in progress, the UI and models are deferred until it finishes.
        if(SceneLoading.inst.isLoading)
        {
            SceneLoading.inst.AddOnLoadingFinished(LoadUIAndScene);
        }
        else
        {
            LoadUIAndScene();
        }
	}


    private void LoadUIAndScene()
    {
        UIManager.ShowFullScreenUI("UIPrefabs/FullScreenUI/ArenaNormalUI");

        // showParticle is set by ArenaSystem when a join succeeds; the interaction block keeps the
        // player from acting during the staged reveal.
        if(GameLayer.ArenaSystem.showParticle)
        {
            UIManager.ShowInteractionBlock(true);
            StartCoroutine(LoadMercenaryOneByOne());
        }
        else
        {
            LoadMercenary();
        }
    }

    IEnumerator LoadMercenaryOneByOne()
    {
        int index = 0;
        MercenaryData[] mercenaries = GameLayer.ArenaSystem.roleArena.chooseMers;
        // Each step waits about 1.6 seconds (0.9 before the load starts, 0.7 after), so three
        // mercenaries take roughly 4.8 seconds; index always equals i.
        for (int i = 0; i < mercenaries.Length; i++)
        {
            MercenaryData mer = mercenaries[i];
            GameObject resPoint = resIndicator[index];

            // show particle
            PlayShowParticle(resPoint.transform.position);

            yield return new WaitForSeconds(0.9f);

            // The lambda captures mer and resPoint, which are declared inside the loop, so each
            // callback attaches its model to its own slot.
            ResourceMgr.LoadAsync<GameObject>(mer.BaseData.appearance
                , (asset) => {
                    NGUITools.AddChild(resPoint, asset)
                        .GetComponent<Character>().merData = mer;
                }
            );

            ArenaNormalUI.ShowMercenaryActive(index);
            yield return new WaitForSeconds(0.7f);
            index++;
        }

        // Cleared so that later visits load the team at once without the reveal; the interaction
        // block is lifted only after the last step.
        GameLayer.ArenaSystem.showParticle = false;

        UIManager.ShowInteractionBlock(false);
    }


    void PlayShowParticle(Vector3 pos)
    {
        GameObject part = Instantiate(displayParticle) as GameObject;
        part.SetActive(true);

        if (part == null) {
            return;
        }

        // Places the particle 0.3 units above the slot.
        pos.y += 0.3f;
        part.transform.position = pos;
    }

    void LoadMercenary()
    {
        int index = 0;
        foreach (MercenaryData mer in GameLayer.ArenaSystem.roleArena.chooseMers)
        {
            GameObject parent = resIndicator[index]; 

            ResourceMgr.LoadAsync<GameObject>(mer.BaseData.appearance
                , (asset) => {
                    NGUITools.AddChild(parent, asset)
                        .GetComponent<Character>().merData = mer;
                }
            );
            index++;
        }
    }

    void RemoveMercenary()
    {
        Array.ForEach(resIndicator, (mer) => { 
            // Unity's GetComponentInChildren checks the object itself first, so this clears each
            // slot's own children.
            DRAVEVANHelper.ClearAllChildren(mer.GetComponentInChildren<Transform>());
        });
    }

    void ChangeMercenary(bool add, MercenaryData data)
    {
        // Re-lays out every cached model: model k moves under slot k with its local transform
        // reset, so removing one model shifts each later model down a slot.
        Action action = () => {
            int index = 0;
            foreach (GameObject obj in _cachedList)
            {
                // change parent
                obj.transform.parent = resIndicator[index].transform;

                obj.transform.localPosition = Vector3.zero;
                obj.transform.localRotation = Quaternion.identity;
                obj.transform.localScale = Vector3.one;

                index++;
            }
        };

        if (add)
        {
            UIManager.ShowInteractionBlock(true);
            // The interaction block is lifted inside the callback, after the new model is appended
            // and the layout is redone.
            ResourceMgr.LoadAsync<GameObject>(_changeData.BaseData.appearance
                , (asset) => {
                    GameObject obj = NGUITools.AddChild(gameObject, asset);
                    obj.GetComponent<Character>().merData = data;
                    _cachedList.Add(obj);

                    action();
                    UIManager.ShowInteractionBlock(false);
                }
                );
        }
        else
        {
            // Finds the model by comparing each model's merData with data using ==.
            GameObject obj = RemoveCachedGameObject(data);
            _cachedList.Remove(obj);
            DestroyImmediate(obj);

            action();
        }
    }

    GameObject GetCachedGameObject(MercenaryData data)
    {
        foreach (GameObject obj in _cachedList)
        {
            if (obj.GetComponent<Character>().merData == data)
            {
                return obj;
            }
        }
        return null;
    }

    GameObject RemoveCachedGameObject(MercenaryData data)
    {
        foreach (GameObject obj in _cachedList)
        {
            if (obj.GetComponent<Character>().merData == data)
            {
                return obj;
            }
        }
        return null;
    }

    public void RefreshMercenary(MercenaryData merData, bool add)
    {
        // Must be set before ChangeMercenary, which reads it on the add path.
        _changeData = merData;

        ChangeMercenary(add, merData);
    }


	void OnDestroy()
	{
        // Nulling Instance makes ArenaSystem load the scene again instead of opening a popup over
        // a destroyed scene.
        Instance = null;

        _cachedList.Clear();
	}

    private void MoveMercenary()
    {
    }
}
