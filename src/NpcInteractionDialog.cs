/*
 * HUD speech bubble that follows a target. Show instantiates the prefab under the HUD root,
 * applies the data's vertical offset and localizes every chat key; ShowDialog then picks one line
 * at random. Update re-layers the bubble every frame from the target's z.
 */
using Assets.GameLogic.Data;
using System;
using System.Collections.Generic;
using UnityEngine;

public class NpcInteractionDialog : MonoBehaviour
{
    private NpcInteractionData interactionData;
    private int _interval;
    private int _missInterval;
    private string[] chatTxt;
    public UILabel msg;
    public Transform constrainTrans;
    public UIFollowTarget follow;

    public float z
    {
        get
        {
            return this.follow.target == null ? 0f : this.follow.target.position.z;
        }
    }

    public static NpcInteractionDialog Show(NpcInteractionData npcData)
    {
        GameObject obj = NGUITools.AddChild(UIManager.Inst.hudRoot, ResourceMgr.Load<GameObject>("UIPrefabs/FrontUI/NpcInteractionDialog"));
        NpcInteractionDialog component = obj.GetComponent<NpcInteractionDialog>();
        var offset = obj.GetComponent<UIFollowTarget>().offset;
        offset.y = npcData.offsetY;
        obj.GetComponent<UIFollowTarget>().offset = offset;

        component.interactionData = npcData;
        component._interval = npcData.intervaTime;
        component._missInterval = npcData.missTime;

        component.chatTxt = new string[npcData.chatTxt.Length];
        for (int i = 0, imax = component.chatTxt.Length; i < imax; ++i)
        {
            component.chatTxt[i] = Localization.Get(npcData.chatTxt[i]);
        }

        return component;
    }

    void Awake()
    {
        widgets = new List<UIWidget>(GetComponentsInChildren<UIWidget>(true));
        // Widgets are sorted by depth, highest first, so Update can renumber them and still keep
        // their relative order.
        widgets.Sort(delegate(UIWidget a, UIWidget b)
        {
            if (a.depth > b.depth)
                return -1;
            if (a.depth < b.depth)
                return 1;
            return 0;
        }
        );
    }

    private List<UIWidget> widgets;
    private int _yOffset;

    void Update()
    {
        // At z = 2.5 the widgets get -250, -251, -252 and so on in sorted order. The int cast
        // truncates, so z = 2.567 gives -256, and a missing target gives 0.
        int pDepth = -(int)(z * 100);
        int offset = 0;
        foreach (UIWidget w in widgets)
        {
            w.depth = pDepth - offset;
            offset += 1;
        }

        this.constrainTrans.localPosition = Vector3.zero;
    }

    public void ShowDialog()
    {
        // Range's upper bound is exclusive, so every line can be picked; at least one line is
        // required.
        msg.text = chatTxt[UnityEngine.Random.Range(0, chatTxt.Length)];
    }
}
