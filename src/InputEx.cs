/*
 * Copies Unity's touch count, and each touch's finger id, phase and position, into its own struct.
 * The camera drag reads touches through it.
 */
using UnityEngine;

/// <summary>
/// 触摸输入的封装
/// </summary>
public static class InputEx
{
    public struct TouchEx
    {
        public int fingerId;
        public TouchPhase phase;
        public Vector2 position;
    }

    public static int exTouchCount
    {
        get { return Input.touchCount; }
    }

    public static TouchEx exGetTouch(int index)
    {
        Touch touch = Input.GetTouch(index);
        return new TouchEx { fingerId = touch.fingerId, phase = touch.phase, position = touch.position };
    }
}
