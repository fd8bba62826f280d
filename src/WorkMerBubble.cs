/*
 * Shows a floating HUD bubble for an idle MerWorker, listing buildings it can be sent to.
 * CreateWorkBubble instantiates the prefab under the HUD root. Each instance joins the static
 * bubbles list on Start and leaves it on OnDestroy, so RefreshBubbles can redraw all of them.
 * Every enable schedules a hide after a configured number of seconds. Tapping an item sends the
 * worker to that building if the worker is available.
 */
using UnityEngine;
using System.Collections.Generic;
using CProto;
using Assets.Core.Helper;

public class WorkMerBubble : MonoBehaviour
{
	public CellTable cellTable;
	public MerWorker worker;
	public static List<WorkMerBubble> bubbles = new List<WorkMerBubble>();

	private UIFollowTarget followTarget;
	private int missTime;

	public static WorkMerBubble CreateWorkBubble(MerWorker merWorker)
	{
		GameObject go = NGUITools.AddChild(UIManager.Inst.hudRoot, ResourceMgr.Load<GameObject>("UIPrefabs/FrontUI/MercenaryBubble"));
		NGUITools.SetLayer(go, UIManager.Inst.hudRoot.layer);
		var component = go.GetComponent<WorkMerBubble>();
		component.worker = merWorker;
		return component;
	}

	void Awake()
	{
		// Read in Awake, which runs before OnEnable schedules the hide.
		missTime = GlobalConf.GetValue(CONSTANT.GLOBAL_CONFIG_WORKBUBBLE_EXIST_TIME);
	}

	void Start()
	{
		bubbles.Add(this);
	}

	void OnEnable()
	{
		Invoke("HideBubble", missTime);
	}

	void OnDisable()
	{
		CancelInvoke("HideBubble");
	}

	void HideBubble()
	{
		gameObject.SetActive(false);
	}

	void OnDestroy()
	{
		bubbles.Remove(this);
	}
	
	void SetFollowTarget()
	{
		followTarget = gameObject.GetComponent<UIFollowTarget>();
		followTarget.target = worker.transform;
		followTarget.ResetCamera();
		followTarget.Update();
		// After the first placement the bubble is hidden one frame later, so it starts out hidden.
		BootScript.Instance.DelayActionForFrames((()=>{
			gameObject.SetActive(false);
		}), 1);
	}

	public void RefreshBubble()
	{
		if (followTarget == null)
		{
			SetFollowTarget();
		}
		// buildingIds is a new list on each read, so the removal only affects this bubble.
		var buildingIds = GameLayer.CampSystem.buildingIds;
		// Building ids found in MerWorker.ids are dropped from this bubble's list.
		foreach (var id in MerWorker.ids)
		{
			buildingIds.Remove(id);
		}
		var count = buildingIds.Count;
		cellTable.SetCellCount(count);
		for (int i = 0; i < count; i++)
		{
			var bubbleItem = cellTable.GetCell(i).GetComponent<BubbleItem>();
			bubbleItem.ShowBubble(buildingIds[i]);
			// bubbleItem is declared inside the loop body, so each closure sends the worker to its
			// own cell's building.
			bubbleItem.onClickEvent = (item => {
				if (worker.isAvailable)
					worker.GoingToWork(bubbleItem.buildingId);
			});
			var localPos = bubbleItem.transform.localPosition;
			localPos.y = 0;
			bubbleItem.transform.localPosition = localPos;
		}
		SetBubbleItemPos(count);

		var tablePos = cellTable.transform.localPosition;
		var cellX = cellTable.CellSizeX;
		// Centres the row: three cells of width 100 shift the table left by 100.
		var posX = (count - 1) / 2f * cellX;
		tablePos.x = -posX;
		cellTable.transform.localPosition = tablePos;
	}

	void SetBubbleItemPos(int count)
	{
		// With exactly three items, the outer two sit 10 lower than the middle one.
		if (count == 3)
		{
			Transform item1 = cellTable.GetCell(0);
			var t1pos = item1.localPosition;
			t1pos.y -= 10;
			item1.localPosition = t1pos;

			Transform item2 = cellTable.GetCell(2);
			var t2pos = item2.localPosition;
			t2pos.y -= 10;
			item2.localPosition = t2pos;
		}
	}

	public static void RefreshBubbles()
	{
		foreach (var bubble in bubbles)
		{
			bubble.RefreshBubble();
		}
	}
}
