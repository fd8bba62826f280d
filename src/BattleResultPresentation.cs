/*
 * Acts as the public entry point for battle result visuals. It holds the widget transforms and the
 * events raised when a win or loss finishes presenting, and forwards ShowWin and ShowLost to a
 * BattleResultPresentationImp among its children. The implementation is looked up on first use and
 * given this object as its proxy. If none is found, the calls do nothing.
 */
using UnityEngine;

public class BattleResultPresentation : MonoBehaviour
{
    public Transform winWidgets;
    public Transform lostWidgets;

    public UnityEngine.Events.UnityEvent onWinPresented;
    public UnityEngine.Events.UnityEvent onLostPresented;


    BattleResultPresentationImp _impl;

    public void SetWidgets(Transform winWidgets, Transform lostWidgets)
    {
        this.winWidgets = winWidgets;
        this.lostWidgets = lostWidgets;
    }

    public void ShowWin(bool fullAnimation, int starCnt = 0, bool normalStar = false)
    {
        if (!_impl)
        {
            _impl = GetComponentInChildren<BattleResultPresentationImp>();
            if (_impl)
            {
                _impl.proxy = this;
            }
        }

        if (_impl)
        {
            _impl.ShowWin(fullAnimation, starCnt, normalStar);
        }
    }

    public void ShowLost(bool moveUp = false)
    {
        if (!_impl)
        {
            _impl = GetComponentInChildren<BattleResultPresentationImp>();
            if (_impl)
            {
                _impl.proxy = this;
            }
        }

        if (_impl)
        {
            _impl.ShowLost(moveUp);
        }
    }

}
