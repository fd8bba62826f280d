/*
 * Lists resource levels the player has lost, limited to the current mainland while a mainland is
 * shown, with a new-marker on ones not yet inspected. The list rebuilds on open and on every map
 * info change while open. Clicking an entry on a mainland flies the camera to that level and
 * clicks it, and the box then closes.
 */
using Assets.Core.Helper;
using Assets.GameLogic.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Entry row that remembers its level id for the click handler.
/// </summary>
public class UIResLevelOccupiedItem : MonoBehaviour
{
    public UILabel textLabel;
    public UISprite newSprite;

    public int levelID
    {
        get;
        set;
    }
}

public class UIResLevelsOccupied : UIBoxBase
{
    public UILabel titleLabel;
    public Transform titleLSpriteTran;
    public Transform titleRSpriteTran;

    public GameObject prefabObject;
    public Transform resLevelRoot;

    protected override void OnUIToggle(bool open)
    {
        if (open)
        {
            GameLayer.MapSystem.onMapInfoChanged += Refresh;
            this.Refresh();
        }
        else
        {
            GameLayer.MapSystem.onMapInfoChanged -= Refresh;
        }
    }

    void Refresh()
    {
        IMapSystem mapSystem = GameLayer.MapSystem;

        List<LostResLevel> lostResLevelList = mapSystem.allLostResourceLevelList;
        // A copy, so removing inspected ids below leaves the map system's list unchanged.
        List<int> inspectedLevelList = new List<int>(mapSystem.lostResLevelsInspected);
        List<LostResLevel> showLevelList = null;

        if (mapSystem.mainlandShowing)
        {
            MapMainlandData mainlandData = mapSystem.GetMainlandDataByID(mapSystem.currentMainlandID);
            showLevelList = lostResLevelList.FindAll(level => mainlandData.level.Contains(level.levelID));
            this.titleLabel.text = Localization.Get(mainlandData.name);
        }
        else
        {
            showLevelList = lostResLevelList;
            this.titleLabel.text = "World Map";
        }

        float cachedX = this.titleLabel.transform.localPosition.x;
        // The side ornaments sit 10 units beyond each edge of the printed title: a title 200 wide
        // puts them 110 to the left and right of its center.
        float offset = this.titleLabel.printedSize.x / 2 + 10f;
        Vector3 pos = titleLSpriteTran.localPosition;
        pos.x = cachedX - offset;
        titleLSpriteTran.localPosition = pos;

        pos = titleRSpriteTran.localPosition;
        pos.x = cachedX + offset;
        titleRSpriteTran.localPosition = pos;

        int len = showLevelList.Count;

        if (len == 0)
        {
            resLevelRoot.gameObject.SetActive(false);
        }
        else
        {
            resLevelRoot.gameObject.SetActive(true);
            resLevelRoot.GetComponent<UIScrollView>().ResetPosition();
            DRAVEVANHelper.ResetListCount(this.resLevelRoot, this.prefabObject, 50, len, DRAVEVANHelper.ListDirection.DOWN, true);

            // Children are filled from the last one backward, so the first lost level lands in the
            // last row.
            int i = len - 1;
            foreach (var lostLevel in showLevelList)
            {
                MapLevelData data = mapSystem.GetLevelDataByID(lostLevel.levelID);

                UIResLevelOccupiedItem item = resLevelRoot.GetChild(i--).GetComponent<UIResLevelOccupiedItem>();
                item.levelID = lostLevel.levelID;

                string levelName = Localization.Get(data.name);
                string enemyName = mapSystem.QueryEnemyName(lostLevel.enemyGUID);

                item.textLabel.text = Localization.Format("desc_reslevel_ui_occupied", levelName, enemyName);
                // Remove takes out one match per call, so a level id listed twice needs two
                // inspected entries before both rows lose the marker.
                item.newSprite.enabled = !inspectedLevelList.Remove(lostLevel.levelID);
            }
        }
    }

    public void OnItemClick()
    {
        // Off the mainland there is nothing to travel to, and the box just closes.
        if (GameLayer.MapSystem.mainlandShowing)
        {
            MainlandController mainlandController = MapRootController.Instance.mainlandController;
            var item = UIEventTrigger.current.GetComponent<UIResLevelOccupiedItem>();
            LevelPoint levelPoint = mainlandController.GetLevelPointById(item.levelID);
            // The level point gets its click only after the camera arrives.
            mainlandController.cameraController.TravelTo(levelPoint.transform.position, () =>
            {
                levelPoint.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
            });
        }

        this.OnClose();
    }
}
