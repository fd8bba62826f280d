/*
 * Shows a speech bubble above a character in one of two modes. In NPC mode a click starts
 * NpcBrain, which shows the bubble for the data's interval in seconds and then hides it; npcBrain
 * blocks overlapping runs, and SetID must have loaded the data first. In WORKMER mode, enabling
 * the object creates the bubble and runs MerBrain, which hides it after the interval, waits the
 * miss time and shows it again half the time. The bubble is created lazily by StartDialog and
 * destroyed along with this object.
 */
using Assets.GameLogic.Data;
using UnityEngine;
using System;
using System.Collections;

public class Npc : MonoBehaviour
{
    private int buildingId;
    private NpcInteractionData npcData;
    private int _missInterval;
    private int _interval;
    private string[] chatTxt;

    public NpcPattern pattern = NpcPattern.NPC;

    private NpcInteractionDialog dialog;
    private float time;

    public bool dialogShowing { get { return dialog != null && dialog.gameObject.activeInHierarchy; } }

    private void OnClick()
    {
        if (!dialogShowing && pattern == NpcPattern.NPC && !npcBrain)
        {
            StartCoroutine(NpcBrain());
        }
    }

    private bool npcBrain;
    private IEnumerator NpcBrain()
    {
        npcBrain = true;

        StartDialog();
        yield return new WaitForSeconds(_interval);
        StopDialog();

        StopNpcBrain();
    }

    private void StopNpcBrain()
    {
        npcBrain = false;
        StopCoroutine(NpcBrain());
    }

    private void OnEnable()
    {
        if (pattern == NpcPattern.WORKMER)
        {
            StartDialog();
            StartCoroutine(MerBrain());
        }
    }

    private void OnDisable()
    {
        if (pattern == NpcPattern.WORKMER)
        {
            StopDialog();
            StopCoroutine(MerBrain());
        }
    }

    /// <summary>
    /// Example with intervaTime 5 and missTime 3: the bubble shows for about 5 seconds, hides, and
    /// after 3 seconds Random.Range(0, 2) yields 0 or 1. Only 0 shows it again; otherwise the next
    /// cycle hides an already hidden bubble. An interval of 0 turns the cycle off.
    /// </summary>
    private IEnumerator MerBrain()
    {
        time = Time.realtimeSinceStartup;
        bool waiting = false;
        while (true)
        {
            if (_interval != 0)
            {
                float t = Time.realtimeSinceStartup - time;
                if (t > _interval)
                    if (!waiting)
                    {
                        StopDialog();
                        waiting = true;
                        yield return new WaitForSeconds(_missInterval);
                        waiting = false;
                        time = Time.realtimeSinceStartup;
                        int i = UnityEngine.Random.Range(0, 2);
                        if (i == 0)
                        {
                            StartDialog();
                        }
                    }
            }

            yield return new WaitForEndOfFrame();
        }
    }

    private void StartDialog()
    {
        // For a WORKMER bubble created in this call, mute leaves it inactive, so the first call
        // only builds it and a later call shows it.
        var mute = false;

        if (dialog == null)
        {
            if (pattern == NpcPattern.WORKMER)
            {
                mute = true;
                npcData = GameLayer.CampSystem.GetNpcInteractionData(GetComponent<MerWorker>().merId);
                dialog = NpcInteractionDialog.Show(npcData);
            }
            else
            {
                dialog = NpcInteractionDialog.Show(npcData);
            }
            _missInterval = npcData.missTime;
            // The intervals are read only when the bubble is first created.
            _interval = npcData.intervaTime;
            UIFollowTarget follow = dialog.gameObject.GetComponentInChildren<UIFollowTarget>();

            if (pattern == NpcPattern.WORKMER)
            {
                var offset = follow.offset;
                // WORKMER bubbles use a fixed vertical offset of 70 in place of the data's
                // offsetY.
                offset.y = 70f;
                follow.offset = offset;
            }

            follow.target = this.transform;
            follow.ResetCamera();
            follow.Update();
            // 多次点击后MerBrain第一次开启时会起反作用
            // 此处用于覆盖MerBrain第一次的行为
            dialog.gameObject.SetActive(!mute);
        }

        if (pattern == NpcPattern.WORKMER)
        {
            var workingBubble = GetComponent<MerWorker>().workBubble;
            dialog.follow.enabled = !mute;
            // A visible work bubble, or a worker that is not available, keeps the speech bubble
            // hidden.
            if (workingBubble != null && (workingBubble.gameObject.activeInHierarchy || (workingBubble.worker != null && !workingBubble.worker.isAvailable)))
                return;
        }

        dialog.follow.enabled = true;
        dialog.gameObject.SetActive(!mute);
        dialog.ShowDialog();
    }

    public void StopDialog()
    {
        if (dialog != null && dialog.gameObject.activeInHierarchy)
        {
            dialog.follow.enabled = false;
            dialog.gameObject.SetActive(false);
        }
    }

    public void SetID(int id)
    {
        buildingId = id;
        npcData = GameLayer.CampSystem.GetNpcInteractionData(id);
        _missInterval = npcData.missTime;
    }

    private void OnDestroy()
    {
        if (dialog != null)
        {
            DestroyImmediate(dialog.gameObject);
        }
    }
}
