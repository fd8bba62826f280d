/*
 * Three static wrappers that pass a message to Unity's Debug log: two as errors and one as a plain
 * entry.
 */
using UnityEngine;

public static class Debugger
{
    public static void LogError(string message)
    {
        Debug.LogError(message);
    }
}

public static class DRAVEVANDebug
{
    public static void Log(string message)
    {
        Debug.Log(message);
    }
}

public static class MessageMgr
{
    public static void DebugError(string message)
    {
        Debug.LogError(message);
    }
}
