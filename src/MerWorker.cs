/*
 * Sends a camp worker from free roaming to a building and hands it to the camp system once it is
 * close enough. GoingToWork turns roaming off, records the building id, points the NavMeshAgent at
 * the building and starts Moving. Moving checks each frame until the worker is within the
 * building's radius, then runs the stored workAction. That action reports the job through
 * CampSystem.MerWorking. Its callback re-enables roaming, hides the worker, moves it back to its
 * start position and starts the building's work in WorkingMerManage.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MerWorker : MonoBehaviour {
    private Animator _animator;
    private NaviRoam _naviRoam;
    private NavMeshAgent nma;

    public WorkMerBubble workBubble;

    private int workBuildingId;
    public int merId;
    private Vector3 destPosition;
    private Vector3 originalPos;
    public Npc npc;
    private System.Action workAction;
    /// <summary>
    /// Shared by every worker. Each GoingToWork adds its building id and MerStartWorking removes
    /// one matching entry. Any worker's OnDestroy empties the whole list.
    /// </summary>
    public static List<int> ids = new List<int>();

    public bool isAvailable {
        get {
            return _naviRoam.enabled;
        }
    }

    /// <summary>
    /// Arrival radius compared with remainDistance. Building 10 stops at 14 units, building 8 at 18
    /// and every other building at 10.
    /// </summary>
    private float distance {
        get {
            if(workBuildingId == 10)
            {
                return 14;
            }
            if(workBuildingId == 8)
            {
                return 18;
            }
            return 10;
        }
    }

    void Awake() {
        npc = GetComponent<Npc>();
        originalPos = transform.position;
        _naviRoam = GetComponent<NaviRoam>();
        _animator = GetComponent<Animator>();
        nma = gameObject.GetComponent<NavMeshAgent>();
        _naviRoam.enabled = true;
    }

    public void ClearBubble() {
        if(workBubble != null) {
            DestroyImmediate(workBubble.gameObject);
        }
    }

    public void RefreshWorkBubble() {
        if(workBubble == null) {
            workBubble = WorkMerBubble.CreateWorkBubble(this);
        }
        workBubble.RefreshBubble();
    }

    public void GoingToWork(int buildingId) {
        ids.Add(buildingId);
        workAction = () => {
            MerStartWorking();
        };
        workBuildingId = buildingId;
        // The roaming component's coroutines are stopped as well as disabling it, because
        // disabling a MonoBehaviour does not stop coroutines it started.
        _naviRoam.StopAllCoroutines();
        _naviRoam.enabled = false;
        var building = CampController.Instance.GetBuildingUnit(buildingId).transform;
        nma.SetDestination(building.position);
        destPosition = building.position;
        // Expects workBubble to be set, since its object is destroyed without a null check.
        DestroyImmediate(workBubble.gameObject);
        workBubble = null;
        WorkMerBubble.RefreshBubbles();
        StartCoroutine(Moving());
    }

    private float remainDistance {
        get { return Vector3.Distance(transform.position, destPosition); }
    }

    IEnumerator Moving() {
        while(true) {
            yield return null;
            if(remainDistance <= distance) {
                nma.Stop();
                if(workAction != null) {
                    workAction();
                }
                break;
            }
        }
    }

    void MerStartWorking() {
        StopCoroutine(Moving());
        ids.Remove(workBuildingId);
        // The callback runs only when the camp system answers. Until then workAction stays set,
        // and OnDestroy treats that as unreported work and sends it with no callback.
        GameLayer.CampSystem.MerWorking(merId, workBuildingId, () => {
            workAction = null;
            _naviRoam.enabled = true;
            if(gameObject != null) {
                gameObject.SetActive(false);
            }
            transform.position = originalPos;
            WorkingMerManage.Ins.StartWorking(workBuildingId);
        });
    }

    void Update() {
        // Only the horizontal x and z velocity feeds the Speed parameter, so vertical movement
        // does not change the walk animation.
        var velocity = nma.velocity;
        var speed = new Vector2(velocity.x,velocity.z).magnitude;
        _animator.SetFloat("Speed", speed);
    }

    void OnClick() {
        if(isAvailable) {
            if(workBubble != null && !workBubble.gameObject.activeInHierarchy) {
                workBubble.gameObject.SetActive(true);
            }
            if(npc.dialogShowing)
            {
                npc.StopDialog();
            }
        }
    }

    void OnDestroy() {
        if(workAction != null) {
            GameLayer.CampSystem.MerWorking(merId, workBuildingId, null);
            workAction = null;
        }
        StopCoroutine(Moving());
        transform.position = originalPos;
        ids.Clear();
    }
}
