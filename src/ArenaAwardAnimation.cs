/*
 * A clicked reward box fires the Animator's "Open" trigger, stops its BoxRotating spin and plays
 * any set clip; at animation end it passes its reward to the parent ArenaDropResultUI, then hides.
 */
using UnityEngine;
using CProto;

using P = CProto;

public class ArenaAwardAnimation : MonoBehaviour
{
    public P.ArenaRewardItem rewardItem;

    private Animator _animator = null;
    public AudioClip audioClip;
	
	void Awake()
	{
        // Cached once here so OnClick can set the trigger without another lookup.
        _animator = GetComponent<Animator>();
	}

    void OnAnimationEnd()
    {
        GetComponentInParent<ArenaDropResultUI>().OnAnimationEnd(transform, rewardItem);
        this.gameObject.SetActive(false);
    }

    void OnClick()
    {
        _animator.SetTrigger("Open");
        GetComponent<BoxRotating>().enabled = false;
       
        if (audioClip)
        {
          
            AudioManager.Instance.PlayEffect(audioClip);
        }
    }
}
