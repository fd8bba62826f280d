/*
 * Shows one clickable resource ball in the drop area. ShowDropItem places it at the ball's
 * position and picks the sprite name from the ball type: 101 is coin, 103 is ap and anything else
 * is diamond. It also scales the particle start sizes by the parent drop area's x scale. Clicks
 * are passed on to onClickEvent.
 */
using UnityEngine;
using System;

public class RandomDropItem : MonoBehaviour {
    public ResBall resBall;
    public string spriteName;
    public UIPlayTween tween;
    public Action<RandomDropItem> onClickEvent {
        get;
        set;
    }

    private Transform parent;
    private Collider collider;

    void Awake() {
        // Requires a RandomResDrop on this object or an ancestor, because its lossyScale later
        // scales the particles.
        parent = GetComponentInParent<RandomResDrop>().transform;
        var tweens = GetComponents<UIPlayTween>();
        foreach(var item in tweens) {
            // If several tweens are in group 2, the last one found wins. If none are, tween keeps
            // its inspector value.
            if(item.tweenGroup == 2) {
                tween = item;
            }
        }
        collider = GetComponent<Collider>();
    }

    public void PlayTween(Action action) {
        tween.Play(true);
        tween.onFinished.Add(new EventDelegate(() => {
            gameObject.SetActive(false);
            action();
            NGUITools.DestroyImmediate(gameObject);
        }));
    }

    public void ShowDropItem(ResBall ball) {
        resBall = ball;
        transform.position = ball.pos;
        if(ball.ball.m_nType == 101) {
            spriteName = "icon_coin";
        }
        else if(ball.ball.m_nType == 103) {
            spriteName = "icon_ap";
        }
        else {
            spriteName = "icon_diamond";
        }

        var vfxs = GetComponentsInChildren<ParticleSystem>();
        foreach(var vfx in vfxs) {
            vfx.startSize *= parent.lossyScale.x;
        }
    }

    public void DisableItem() {
        collider.enabled = false;
    }

    void OnClick() {
        if(onClickEvent != null) {
            onClickEvent(this);
        }
    }
}
