using UnityEngine;
using Assets.GameLogic.Data;
using System;

public class BubbleItem : MonoBehaviour
{
	/// <summary>
	/// Click event for the bubble.
	/// 
	/// 弹窗的点击事件
	/// </summary>
	public Action<BubbleItem> onClickEvent;

	/// <summary>
	/// The bubble sprite.
	/// 
	/// 弹窗上面的图标
	/// </summary>
	public UISprite bubbleSprite;

	/// <summary>
	/// Building ID, which building the bubble is on top
	/// 
	/// 弹窗在哪个建筑物之上
	/// </summary>
	public int buildingId;

	/// <summary>
	/// Init the bubble.
	/// </summary>
	/// <param name="id"> The building's ID. </param>
	public void ShowBubble(int id)
	{
		buildingId = id;
		// Product is read for the current level; the icon changes only when this runs again.
		CampResourceBuildingData resData= GameLayer.CampSystem.GetResBuildingData(id,GameLayer.CampSystem.GetBuildingLevel(id));
		ItemData item = GameLayer.ItemSystem.GetItemData(resData.productID);
		bubbleSprite.spriteName = item.icon;
		transform.localScale = Vector3.one * 0.7f;
		// Potions shift 2 units left; other icons reset to zero so an earlier nudge never
		// persists.
		if (bubbleSprite.spriteName.StartsWith("potion"))
			bubbleSprite.transform.localPosition = Vector3.left * 2f;
		else
			bubbleSprite.transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// OnClick event for this bubble.
    /// </summary>
	void OnClick()
	{
        // Clicks with no listener are ignored.
        if(onClickEvent!=null)
            onClickEvent(this);
	}
}
