/*
 * Shows one shared tactic entry from CProto.HeroGuideData: author, text, like count and send time.
 * An entry is highlighted as top three when it has at least one like and sits among the first
 * three items of the mercenary system's guide list. The like state comes from the system's
 * likeList: liked entries show a yellow count and full colour, the others a white count and grey.
 * Clicking like on an unliked entry hands this object to OnTacticLike, and RefreshLikeNum redraws
 * the count afterwards.
 */
using System;
using UnityEngine;
using Assets.Core.Helper;

public class TacticBehaviour : MonoBehaviour
{
    public Action<TacticBehaviour> OnTacticLike;

    public UIWidget _top3HighlightWidget;
    public UIGrayer _grayer;
    public UIWidget _recommandWidget;
    public UIWidget _bestWidget;
    public UIWidget _likeWidget;
    public UILabel _roleNameLabel;
    public UILabel _likeNumLabel;
    public UILabel _tacticLabel;
    public UILabel _sendTimeLabel;
    public UIWidget _backgroundWidget;

    private CProto.HeroGuideData _guideData;

    public uint guideID
    {
        get { return guideData.m_uGuideId; }
    }

    private CProto.HeroGuideData guideData
    {
        get { return _guideData; }
    }

    private bool isTop3
    {
        // The list positions 0 to 2 count as top three, compared by the guide data reference
        // stored in _guideData.
        get { return GameLayer.MercenarySystem.heroGuideDataList.IndexOf(guideData) <= 2; }
    }

    private bool beLike
    {
        get { return GameLayer.MercenarySystem.likeList.Contains(guideID); }
    }

    public void ResetTacticData(CProto.HeroGuideData _guideData, bool recommand = false)
    {
        this._guideData = _guideData;
        _roleNameLabel.text = DRAVEVANHelper.ConvertToString(guideData.m_szName);
        _tacticLabel.text = DRAVEVANHelper.ConvertToString(guideData.m_guideDesc);
        _likeNumLabel.text = guideData.m_nLikeNum.ToString();
        _sendTimeLabel.text = DRAVEVANHelper.NormalizedTacticSendTime(guideData.m_uTime.ToString());

        // Zero-like entries never get the top-three highlight, whatever their position.
        bool top3 = guideData.m_nLikeNum > 0 && isTop3;
        IsTop3(top3);
        UpdateAnchor();
        UpdateCollider();
        MakeLike();
    }

    void IsTop3(bool enable)
    {
        _recommandWidget.enabled = enable;
        _bestWidget.gameObject.SetActive(enable);
        _top3HighlightWidget.enabled = enable;
    }

    void UpdateAnchor()
    {
        _sendTimeLabel.ResetAndUpdateAnchors();
        _backgroundWidget.ResetAndUpdateAnchors();
        // The highlight is re-anchored only while it is active in the hierarchy.
        if (_top3HighlightWidget.gameObject.activeInHierarchy)
        {
            _top3HighlightWidget.ResetAndUpdateAnchors();
        }
    }

    void UpdateCollider()
    {
    }

    public void OnLikeClick()
    {
        // An entry that is already liked shows a warning bubble and does not invoke the callback.
        if (beLike)
        {
            UIManager.ShowBubbleWidget(Localization.Get("warning_tactic_repeat_like"), Color.white, 20, null);
            return;
        }
        if (OnTacticLike != null)
        {
            OnTacticLike(this);
        }
    }

    public void RefreshLikeNum()
    {
        _likeNumLabel.text = guideData.m_nLikeNum.ToString();
        MakeLike();
    }

    /// <summary>
    /// Liked entries get a yellow count and recovered colour, unliked ones a white count and grey.
    /// </summary>
    void MakeLike()
    {
        if (beLike)
        {
            _likeNumLabel.color = Color.yellow;
            _grayer.Recover();
        }
        else
        {
            _likeNumLabel.color = Color.white;
            _grayer.Gray();
        }
    }
}
