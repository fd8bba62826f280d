/*
 * Lets the player pick an avatar icon from every sprite in the template icon's atlas, then asks
 * the role system to store the choice. OnEnable fills the grid, preselects the index stored in
 * baseID and fits the grid collider around the items. WhenSelected tracks the chosen index, which
 * OnOK compares against baseID before sending.
 */
using UnityEngine;

public class IconSettingUI : UIBoxBase {
    public UIGrid grid;
    public UISprite Icon;
    public GameObject SelectFlag;
    public UIScrollView scrView;

    int selectedNum;

    void OnEnable() {
        selectedNum = GameLayer.RoleSystem.baseID;
        BetterList<string> spriteNameList = Icon.atlas.GetListOfSprites();

        int spriteCount = spriteNameList.size;
        int childCount = grid.transform.childCount;
        // Adds clones only for the shortfall: 20 sprites with 5 children adds 15, and with enough
        // children nothing is added.
        for (int i = 0, imax = spriteCount - childCount; i < imax; i++) {
            GameObject item = NGUITools.AddChild(grid.gameObject, Icon.gameObject);
        }

        System.Collections.Generic.List<Transform> childList = grid.GetChildList();

        for (int i = 0; i < spriteCount; i++) {
            GameObject itemGO = childList[i].gameObject;
            string spriteName = spriteNameList[i];
            itemGO.GetComponent<UISprite>().spriteName = spriteName;
            UIEventListener.Get(itemGO).onClick = WhenSelected;
        }

        // Layout must run first, because the selection flag copies the item's position.
        Reposition();
        WhenSelected(childList[selectedNum].gameObject);

        // The grid collider is resized to the union of all child collider bounds; cols[0] needs at
        // least one child collider.
        BoxCollider[] cols = grid.GetComponentsInChildren<BoxCollider>();
        Bounds bounds = cols[0].bounds;
        for(int i = 1, imax = cols.Length; i < imax; i++) {
            bounds.Encapsulate(cols[i].bounds);
        }

        BoxCollider gridcol = grid.collider as BoxCollider;
        gridcol.center = bounds.center;
        gridcol.size = bounds.size;
    }

    void WhenSelected(GameObject go) {
        selectedNum = grid.GetIndex(go.transform);
        SelectFlag.SetActive(true);
        SelectFlag.transform.position = go.transform.position;
    }

    public void OnOK() {
        if (selectedNum == GameLayer.RoleSystem.baseID) {
            OnClose();
        } else {
            AsyncExtensions.Start(GameLayer.RoleSystem.SetIconID(selectedNum, Result));
        }
    }

    void Result(bool success) {
        string msgId = success ? "set_iconID_success": "set_iconID_fail";
        UIManager.ShowConfirmBox(Localization.Get(msgId), UIConfirmBox.ButtonType.YES, (UIConfirmBox.ResultID Result) => {
            OnClose();
        }, UIConfirmBox.ResultID.All, false, null, null);
    }

    public void Reposition() {
        grid.Reposition();
        scrView.ResetPosition();
    }
}
