/*
 * Builds the list of levels an item drops from. It keeps the positions in the item's mapLevel
 * array whose level data has subtype 5, resizes the child rows to that count, and fills each row
 * with that level and the matching entry of the item's diff array. With no such level, the whole
 * object is hidden.
 */
using System.Collections.Generic;
using Assets.Core.Helper;
using Assets.GameLogic.Data;
using UnityEngine;

public class LevelListItemDrop : MonoBehaviour
{
    public LevelListItemDropPrefab _prefab;

    public void Reset(ItemData itemData)
    {
        // Positions are stored rather than level IDs, so one index reads mapLevel and diff in
        // step. For example, mapLevel {101, 205}, where only 205 has subtype 5, gives dropIndexes
        // {1}.
        List<int> dropIndexes = new List<int>();
        for (int i = 0; i < itemData.mapLevel.Length; i++)
        {
            MapLevelData levelData = GameLayer.MapSystem.GetLevelDataByID(itemData.mapLevel[i]);
            if (levelData != null && levelData.subtype == 5)
            {
                dropIndexes.Add(i);
            }
        }
        if (dropIndexes.Count == 0)
        {
            gameObject.SetActive(false);
        }
        else
        {
            if (!gameObject.activeInHierarchy)
            {
                gameObject.SetActive(true);
            }
            DRAVEVANHelper.ResetListCount(transform, _prefab.gameObject, 50f, dropIndexes.Count, DRAVEVANHelper.ListDirection.DOWN, true);
            IMapSystem mapSystem = GameLayer.MapSystem;
            Transform root = transform;
            for (int i = 0; i < dropIndexes.Count; i++)
            {
                int index = dropIndexes[i];
                MapLevelData levelData = mapSystem.GetLevelDataByID(itemData.mapLevel[index]);
                // Child i of the resized list shows the i-th kept position, so the rows follow
                // mapLevel order.
                root.GetChild(i).GetComponent<LevelListItemDropPrefab>().Reset(levelData, itemData.diff[index]);
            }
            GetComponent<UIScrollView>().ResetPosition();
        }
    }
}
