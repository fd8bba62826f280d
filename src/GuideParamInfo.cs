/*
 * Holds one guide step request so GuideSystem can show it now or keep it for later. The short
 * constructor leaves the target, callback and directing object null.
 */
using UnityEngine;
using System;

public class GuideParamInfo
{
    public GuideParamInfo(int id, int step)
    {
        guideID = id;
        this.step = step;
    }

    public GuideParamInfo(int guideID, int step, GameObject targetGo, Action onShowFinished = null, GameObject directingGo = null)
    {
        this.guideID = guideID;
        this.step = step;
        this.targetGo = targetGo;
        this.onShowFinished = onShowFinished;
        this.directingGo = directingGo;
    }

    public int guideID { get; set; }
    public int step { get; set; }
    public GameObject targetGo { get; set; }
    public Action onShowFinished { get; set; }
    public GameObject directingGo { get; set; }
}
