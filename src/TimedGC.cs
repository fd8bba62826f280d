/*
 * Every 200 seconds, after a 200-second delay, runs the helper's unload-and-collect unless
 * fLastGCTime lies within the last 100 real seconds.
 */
using System;
using UnityEngine;

public class TimedGC : MonoBehaviour
{
    private void GC()
    {
        if (Time.realtimeSinceStartup - Assets.Core.Helper.DRAVEVANHelper.fLastGCTime > 100f)
        {
            Assets.Core.Helper.DRAVEVANHelper.UnloadUnuseAndGC(true);
        }
    }

    private void Start()
    {
        // The method is found by its name string, so renaming GC breaks the timer.
        base.InvokeRepeating("GC", 200f, 200f);
    }
}
