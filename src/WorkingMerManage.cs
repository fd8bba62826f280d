/*
 * WorkingMerManage is the scene-level manager, reached through the static Ins. It matches
 * CampSystem work data to WorkNpc workers and idle MerWorker units. RefreshMerWorks starts the NPC
 * for each building with work data. It then shows each MerWorker without work while the number
 * shown stays below the count of building ids, and refreshes that worker's bubble. Other
 * MerWorkers are hidden and their bubbles cleared. The refresh reruns when a resource building
 * reaches level 1.
 */
using UnityEngine;
using System.Collections.Generic;
using CProto;
using System;
using System.Linq;

public class WorkingMerManage : MonoBehaviour
{
	public MerWorker[] merWorks;
	public List<WorkNpc> workers;
	private List<int> ids;
	public static WorkingMerManage Ins;

	void Start()
	{
		foreach (var worker in workers)
		{
			worker.gameObject.SetActive(false);
		}

		Ins = this;
		ids = GameLayer.CampSystem.buildingIds;
		RefreshMerWorks();
		GameLayer.CampSystem.onBuildingUpgradeEvent += OnBuildingChane;
	}

	public void StartWorking(int buildId)
	{
		// Each building id in the work data needs a matching WorkNpc in workers, because Find
		// returns null when none matches.
		var worker = workers.Find(work => work.buildingId == buildId);
		worker.gameObject.SetActive(true);
		worker.StartWorking();
	}

	void OnDestroy()
	{
		Ins = null;
		GameLayer.CampSystem.onBuildingUpgradeEvent -= OnBuildingChane;
	}

	public void RefreshMerWorks()
	{
		ids = GameLayer.CampSystem.buildingIds;
		var datas = GameLayer.CampSystem.workDataList;
		foreach (var data in datas)
		{
			StartWorking(data.m_nBuildId);
		}
		var count = merWorks.Length;
		int resBuildCnt = 0;
		for (int i = 0; i < count; i++)
		{
			var workdata = datas.Find(data => data.m_nMerID == merWorks[i].merId);
			// For example, three idle workers and two building ids show the first two and hide the
			// third.
			bool isAvailable = (workdata == null && resBuildCnt < ids.Count);
			if (!isAvailable)
			{
				merWorks[i].ClearBubble();
			}
			merWorks[i].gameObject.SetActive(isAvailable);
			if (isAvailable) 
			{
				merWorks[i].RefreshWorkBubble();
				resBuildCnt++;
			}
		}
	}

	void OnBuildingChane(int id)
	{
		var baseData = GameLayer.CampSystem.GetCampBuildingBaseData(id);
		// Only a resource building reaching level 1 triggers a refresh; other upgrades do not.
		if (baseData.isResBuilding != 0 && GameLayer.CampSystem.GetBuildingLevel(id) == 1)
		{
			RefreshMerWorks();
		}
	}
}
