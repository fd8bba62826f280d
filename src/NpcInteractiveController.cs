/*
 * Places a static NPC at one of three anchors for a building id. The single instance is exposed
 * through _inst from Awake until OnDestroy. ShowNpc replaces the anchor's children with the prefab
 * named in the building data and removes its roaming components.
 */
using UnityEngine;
using Assets.GameLogic.Data;
using Assets.Core.Helper;

public class NpcInteractiveController : MonoBehaviour
{
    public Transform npcShopTrans;
    public Transform npcPvpTrans;
    public Transform npcMailTrans;
    public Transform[] shopNavTrans;
    public Transform[] pvpNavTrans;
    public Transform[] mailNavTrans;

    public static NpcInteractiveController _inst;

    void Awake()
    {
        _inst = this;
    }

    void OnDestroy()
    {
        _inst = null;
    }

    public void ShowNpc(int buldingId)
    {
        Transform pa = null;
        Transform[] navTrans = null;
        // Only ids 7, 2 and 5 have anchors; any other id returns without changing anything.
        if (buldingId == 7)
        {
            pa = npcPvpTrans;
            navTrans = pvpNavTrans;
        }
        else if (buldingId == 2)
        {
            pa = npcShopTrans;
            navTrans = shopNavTrans;
        }
        else if (buldingId == 5)
        {
            pa = npcMailTrans;
            navTrans = mailNavTrans;
        }
        else
        {
            return;
        }

        Vector3 pos = Vector3.zero;
        Quaternion rot = Quaternion.identity;
        if (pa.childCount > 0)
        {
            pa.ClearAllChildren(false);
        }
        CampBuildingBaseData baseData = GameLayer.CampSystem.GetCampBuildingBaseData(buldingId);
        var res = ResourceMgr.Load<GameObject>(baseData.npc);
        if (!res)
            return;

        GameObject npc = (GameObject)Instantiate(res);
        npc.transform.parent = pa;
        npc.transform.localPosition = Vector3.zero;
        npc.transform.localRotation = Quaternion.identity;
        // Removing the roaming script and agent keeps the NPC at its anchor, while its Npc
        // component stays to drive the bubble.
        Destroy(npc.GetComponent<NaviRoam>());
        Destroy(npc.GetComponent<NavMeshAgent>());
        npc.GetComponent<Npc>().SetID(buldingId);
    }
}
