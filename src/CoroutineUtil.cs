/*
 * Coroutine helpers: one waits on unscaled real time, so it still ends while Time.timeScale is
 * zero; the other waits until the given action invokes the callback it was handed.
 */
using System;
using System.Collections;
using UnityEngine;

public static class CoroutineUtil
{
    public static IEnumerator WaitForRealSeconds(float seconds) {
        float startTime = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup < startTime + seconds) {
            yield return null;
        }
    }

    public static IEnumerator WaitUntilActionFinish(Action<Action> action) {
        bool finish = false;
        action(() => { finish = true; });
        while (!finish) {
            yield return null;
        }
    }
}
