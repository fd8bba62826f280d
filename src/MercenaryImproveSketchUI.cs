/*
 * Drives a two-tab sketch view of mercenary improvement. Start fills 7 quality icons from sketch
 * entry 1 and 15 honor icons from entry 2, with the quality tab selected. OnQuality and OnHonor
 * swap which tab button is enlarged and disabled, and spring the panel to x 0 or x -420.
 */
using UnityEngine;
using Assets.GameLogic.Data;
using Assets.Core.Helper;
using GLEnum;
using CProto;

public class MercenaryImproveSketchUI:UIBoxBase
{
    public UISprite[] _qualitySprites;
    public UISprite[] _honorSprites;
    public UISprite[] _headSprites;
    int _qualityCount = 0;
    int _honorCount = 0;
    public GameObject btn1;
    public GameObject btn2;
    public UIDisableButton _qualityBtn;
    public UIDisableButton _honorBtn;
    public UIScrollView _scrollview;
    public GameObject _mPanel;
    void Start()
    {
        _qualityBtn.Enable(false);
        // The sprite arrays and each entry's Icon list must hold at least these counts, or the
        // loops below go out of range.
        _qualityCount = 7;
        _honorCount = 15;
        MercenaryImproveSketchData qualityData = GameLayer.MercenarySystem.GetMercenaryImproveSketchData(1);
        MercenaryImproveSketchData honorData = GameLayer.MercenarySystem.GetMercenaryImproveSketchData(2);
        for (int i = 0; i < _qualityCount; i++)
        {
            _qualitySprites[i].spriteName = qualityData.Icon[i];
        }
        for (int i = 0; i < _honorCount; i++)
        {
            _honorSprites[i].spriteName = honorData.Icon[i];
        }
    }
    public void ResetHeadIcon(string spriteName)
    {
        foreach (UISprite sprite in _headSprites)
        {
            sprite.spriteName = spriteName;
        }
    }
    public void OnQuality()
    {
        SetScale(false);
        // Switching to quality also resets the scroll view to its start; switching to honor does
        // not.
        _scrollview.ResetPosition();
        _honorBtn.Enable(true);
        _qualityBtn.Enable(false);
        SpringPanel.Begin(_mPanel, Vector3.zero, 12);
    }
    public void OnHonor()
    {
        SetScale(true);
        
        _honorBtn.Enable(false);
        _qualityBtn.Enable(true);
        SpringPanel.Begin(_mPanel, Vector3.left*420, 12);
    }
    void SetScale(bool _honor=false)
    {
        

        Vector3 normalScale = Vector3.one;
        Vector3 activeScale = Vector3.one * 1.3f;
        // The selected tab's button is drawn at 1.3 scale and the other at 1.
        btn1.transform.localScale = _honor ?normalScale: activeScale;
        btn2.transform.localScale =_honor?activeScale: normalScale;
    }
    public override void OnClose()
    {
        base.OnClose();
        _scrollview.ResetPosition();
        // btn1 is at scale 1 only while the honor tab is selected, so closing from that tab
        // switches back to the quality tab for the next opening.
        if (btn1.transform.localScale.x == 1f)
        {
            OnQuality();
        }
    }
}
