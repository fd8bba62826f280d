/*
 * Plays the win or loss panel and, after a delay, reveals the result widgets and fires the proxy's
 * matching event. A win first sets up star sprites and particles from the star count. If a proxy
 * is set, the win path moves the proxy's widgets under the win root and hides that root. It then
 * positions the animation anchor and starts a coroutine that re-enables the root and invokes
 * onWinPresented. A loss follows the same pattern with its own root, a fixed anchor offset and a
 * two-stage delay. Without a proxy, no widgets move and no event fires.
 */
using UnityEngine;
using System.Collections;

public class BattleResultPresentationImp : MonoBehaviour
{
    public GameObject _winPanel;
    public GameObject _lostPanel;
    public Animator _winAnimator;
    public Transform _winAnimAnchor;
    public Transform _lostAnimAnchor;

    public Transform _winWidgetsRoot;
    public Transform _lostWidgetsRoot;

    /// <summary>
    /// Height by which the win animation anchor is raised for the short animation.
    /// </summary>
    public float _winOffset = 100;
    public float _lostOffset = 50;

    /// <summary>
    /// Delays before the win root reappears and onWinPresented fires, for the full and short
    /// animations.
    /// </summary>
    public float _winFullAnimEventTime = 3.0f;
    public float _winShortAnimEventTime = 2.5f;
    /// <summary>
    /// On a loss the widgets reappear after _lostWidgetsTime, and the event fires at
    /// _lostEventTime, or at the same moment if that is not later.
    /// </summary>
    public float _lostWidgetsTime = 2f;
    public float _lostEventTime = 2.2f;

    public UISprite[] starSprites;

    public GameObject[] starParticlesFlash;

    public GameObject[] starParticles;

    public GameObject starRoot;

    public BattleResultPresentation proxy
    {
        get;
        set;
    }

    public void ShowWin(bool fullAnimation, int starCnt, bool normalStar)
    {
        if (starCnt > 0)
        {
            starRoot.SetActive(true);

            // Stars with an index below starCnt are shown; for example, starCnt 2 with three
            // sprites shows the first two. starParticlesFlash and starParticles must be at least
            // as long as starSprites.
            for (int i = 0; i < starSprites.Length; i++)
            {
                bool showStar = i < starCnt;
                starSprites[i].cachedGameObject.SetActive(showStar);
                starParticlesFlash[i].SetActive(showStar);
                starParticles[i].SetActive(showStar);
                if (showStar)
                {
                    if (!normalStar)
                    {
                        starSprites[i].spriteName = "star";
                    }
                    else
                    {
                        starSprites[i].spriteName = "star_pink";
                    }
                }
            }
        }
        else
        {
            starRoot.SetActive(false);
            foreach (var p in starParticles)
            {
                p.SetActive(false);
            }
        }

        if (proxy)
        {
            SetParent(true);

            // The win root stays hidden until WinTimeCoroutine re-enables it after the delay.
            _winWidgetsRoot.gameObject.SetActive(false);

            Vector3 v3 = Vector3.zero;
            float time = _winFullAnimEventTime;
            // With the defaults, the short animation raises the anchor by 100 and waits 2.5 s
            // instead of 3 s.
            if (!fullAnimation)
            {
                v3 = new Vector3(0, _winOffset); //动画位置向上
                time = _winShortAnimEventTime;
            }
            _winAnimAnchor.localPosition = v3; //动画位置向上

            StartCoroutine(WinTimeCoroutine(time, proxy.onWinPresented));
        }

        _winPanel.SetActive(true);
        _lostPanel.SetActive(false);

        _winAnimator.SetBool("moveUp", fullAnimation);
    }

    public void ShowLost(bool moveUp)
    {
        _winPanel.SetActive(false);
        _lostPanel.SetActive(true);

        // Without a proxy there are no widgets to move and no event to fire, so only the panels
        // change.
        if (!proxy)
        {
            return;
        }

        SetParent(false);

        _lostWidgetsRoot.gameObject.SetActive(false);

        Vector3 v3 = Vector3.zero;
        if (moveUp)
        {
            v3 = new Vector3(0, 50); //动画位置向上
        }
        _lostAnimAnchor.localPosition = v3; //动画位置向上

        StartCoroutine(LostTimeCoroutine(proxy.onLostPresented));

    }

    void SetParent(bool win)
    {
        // When both outcomes share one transform, it goes under the root of the shown outcome;
        // otherwise each non-null transform goes under its own root.
        if (proxy.winWidgets == proxy.lostWidgets && proxy.winWidgets)
        {
            proxy.winWidgets.parent = win ? _winWidgetsRoot : _lostWidgetsRoot;
        }
        else
        {
            if (proxy.winWidgets)
            {
                proxy.winWidgets.parent = _winWidgetsRoot;
            }
            if (proxy.lostWidgets)
            {
                proxy.lostWidgets.parent = _lostWidgetsRoot;
            }
        }
    }

    IEnumerator WinTimeCoroutine(float time, UnityEngine.Events.UnityEvent untiyEvent)
    {
        yield return new WaitForSeconds(time);
        _winWidgetsRoot.gameObject.SetActive(true);

        if (untiyEvent != null)
        {
            untiyEvent.Invoke();
        }
    }

    IEnumerator LostTimeCoroutine(UnityEngine.Events.UnityEvent untiyEvent)
    {
        yield return new WaitForSeconds(_lostWidgetsTime);
        _lostWidgetsRoot.gameObject.SetActive(true);
        // With the defaults, the widgets appear at 2 s and the event fires at 2.2 s; if
        // _lostEventTime were 1.5, the event would fire at 2 s.
        if (_lostEventTime > _lostWidgetsTime)
        {
            yield return new WaitForSeconds(_lostEventTime - _lostWidgetsTime);
        }

        if (untiyEvent != null)
        {
            untiyEvent.Invoke();
        }
    }
}
