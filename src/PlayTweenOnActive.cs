/*
 * On every enable, rewinds each active UITweener under this object whose tweenGroup equals Group,
 * then plays it forward.
 */
using UnityEngine;

public class PlayTweenOnActive : MonoBehaviour {

    public int Group = 0;

    void OnEnable()
    {
        UITweener[] tweens = gameObject.GetComponentsInChildren<UITweener>();
        foreach (var tween in tweens)
        {
            if (tween.tweenGroup == Group)
            {
                tween.ResetToBeginning();
                tween.PlayForward();
            }
        }
    }
    

}
