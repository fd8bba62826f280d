/*
 * Plays every tweener in tweenArray forward or in reverse with one call, in array order.
 */
using UnityEngine;

public class TweenPlayer : MonoBehaviour
{
    public UITweener[] tweenArray;
    public void PlayForward()
    {
        foreach(UITweener tweener in tweenArray)
        {
            tweener.PlayForward();
        }
    }

    public void PlayReverse()
    {
        foreach(UITweener tweener in tweenArray)
        {
            tweener.PlayReverse();
        }
    }

}
