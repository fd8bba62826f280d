/*
 * Remembers which layer-0 animator state was playing when an animation starts and, if the object
 * is re-enabled before the finish callback clears the flag, plays that state again.
 */
using UnityEngine;

public class AnimationRestorer : MonoBehaviour
{
    bool _animationNotFinished;
    int _animationStateNameHash;

    void OnAnimationStart()
    {
        Animator animator = GetComponent<Animator>();

        if (animator)
        {
            AnimatorStateInfo animState = animator.GetCurrentAnimatorStateInfo(0);

            // Only layer 0 is recorded, so states running on other layers are not restored.
            _animationStateNameHash = animState.nameHash;

            _animationNotFinished = true;
        }
    }

    void OnAnimationFinished()
    {
        _animationNotFinished = false;
    }

    void OnEnable()
    {
        if (_animationNotFinished)
        {
            Animator animator = GetComponent<Animator>();

            if (animator)
            {
                animator.Play(_animationStateNameHash);
            }
        }
    }
}
