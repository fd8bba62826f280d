/*
 * Lets the player pick a guild icon from the sprites of an atlas. RefreshIcon runs on each enable:
 * it grows the grid to one item per sprite, names and wires each item, and marks the icon the
 * parent CreateCorpsUI shows. The choice lives in the static selectedIconId, and OnClose asks the
 * parent to apply it.
 */
using Assets.Core.Helper;
using UnityEngine;

public class CorpsIconSetting : UIBoxBase
{
    public UIGrid grid;
    public GameObject corpsIconItem;
    public static int selectedIconId = 0;
    public GameObject SelectFlag;
    public UIScrollView scrView;

    private ICorpsSystem corpsSystem;

    void Awake()
    {
        corpsSystem = GameLayer.CorpsSystem;
    }

    public void RefreshIcon()
    {
        // The parent's sprite name is parsed as an integer and used as a child index below, so a
        // name of "3" selects the fourth item.
        selectedIconId = int.Parse(transform.GetComponentInParent<CreateCorpsUI>()._iconSprite.spriteName);
        BetterList<string> iconNameList = corpsIconItem.GetComponent<UISprite>().atlas.GetListOfSprites();
        int totalNum = iconNameList.size;
        int currentNum = grid.transform.childCount;
        // Only adds items; when the grid already has as many children or more, imax is zero or
        // negative and nothing changes.
        for (int i = 0, imax = totalNum - currentNum; i < imax; i++)
        {
            GameObject go = NGUITools.AddChild(grid.gameObject, corpsIconItem.gameObject);
        }
        System.Collections.Generic.List<Transform> childrenList = grid.GetChildList();
        for (int i = 0; i < totalNum; i++)
        {
            GameObject childGo = childrenList[i].gameObject;
            string spriteName = iconNameList[i];
            childGo.GetComponent<UISprite>().spriteName = spriteName;
            childGo.GetComponent<UISprite>().MakePixelPerfect();
            UIEventListener.Get(childGo).onClick = WhenSelected;

        }
        WhenSelected(childrenList[selectedIconId].gameObject);
        grid.Reposition();
    }

    void OnEnable()
    {
        RefreshIcon();
    }

    void WhenSelected(GameObject go)
    {
        selectedIconId = grid.GetIndex(go.transform);
        SelectFlag.SetActive(true);
        SelectFlag.transform.position = go.transform.position;
    }

    public override void OnClose()
    {
        transform.GetComponentInParent<CreateCorpsUI>().SetIconSprite();
        base.OnClose();
    }
    
}
