/*
 * Bundles a guide ID, a step, a target object, an optional pointing object and an optional
 * callback for when the guide has been shown; only the constructor sets them.
 */
using UnityEngine;
using System;

public class GuideParamPair
{
    //引导ID
    public int guideID { get; private set; }

    //步骤
    public int step { get; private set; }

    //目标和引用对象
    public GameObject targetGo { get; private set; }

    //指向对象
    public GameObject directingGo { get; private set; }

    //引导出来之后
    public Action onShowFinished { get; private set; }

    /// <summary>
    /// The callback and the pointing object default to null when they are left out.
    /// </summary>
    public GuideParamPair(int guideID, int step, GameObject targetGo, Action onShowFinished = null, GameObject directingGo=null)
    {
        this.guideID = guideID;

        this.step = step;

        this.targetGo = targetGo;

        this.onShowFinished = onShowFinished;

        this.directingGo = directingGo;
    }
}
