/*
 * Switches the map system to this tile's mainland on click and asks the root controller to show
 * it.
 */
using UnityEngine;

public class MainlandTile : MonoBehaviour {

	public int mainlandID;

    void OnClick()
    {
        var mapSystem = GameLayer.MapSystem;
        mapSystem.currentMainlandID = mainlandID;
        mapSystem.mainlandShowing = true;

        MapRootController.Instance.ShowMainlandMap();
    }
}
