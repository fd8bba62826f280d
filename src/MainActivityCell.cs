/*
 * Shows one activity's title and short description in a list row, and opens ActivityDetailUI for
 * it on request. The button switches to another sprite, and shows the finish label instead of the
 * detail label, when the activity system reports a finished part of this activity.
 */
using Assets.Core.Helper;
using CProto;
using UnityEngine;

public class MainActivityCell : MonoBehaviour
{
    public UILabel _titleLabel;

    public UILabel _descriptionLabel;
    
    public UILabel _processingLabel;
	
    public UILabel _finishLabel;
    
    public UILabel _detailLabel;

    public UISprite _btnBackgroundSprite;

    public UIButton _button;

    private ActivityInfo _activityInfo { get; set; }

    public int ActivityID
    {
        get { return (int)_activityInfo.m_uId; }
    }

    public void ResetActivityData(ActivityInfo activityInfo)
    {
        this._activityInfo = activityInfo;
        this._titleLabel.text = DRAVEVANHelper.ConvertToString(this._activityInfo.m_szTitle);
        this._descriptionLabel.text = DRAVEVANHelper.ConvertToString(this._activityInfo.m_szSimpleInfo);
        CheckButtonStatus();
    }

    /// <summary>
    /// normalSprite gets the same name so that the button's idle state matches the sprite just
    /// chosen.
    /// </summary>
    private void CheckButtonStatus()
    {
        bool acheived = GameLayer.ActivitySystem.RequestActivityExistFinish(this.ActivityID);
        if (acheived)
        {
            this._btnBackgroundSprite.spriteName = "mer_rune_btn";
        }
        else
        {
            this._btnBackgroundSprite.spriteName = "rune_btn_blue";
        }
        _button.normalSprite = _btnBackgroundSprite.spriteName;
        this._finishLabel.enabled = acheived;
        this._detailLabel.enabled = !acheived;
    }

    /// <summary>
    /// The popup callback passes this row's ActivityInfo, which ResetActivityData must already have
    /// set.
    /// </summary>
    public void OnActivityDetail()
    {
        this.OnClick();
        UIManager.ShowPopupUI<ActivityDetailUI>("UIPrefabs/ActivityDetailUI", ui =>
        {
            ui.DisplayActivityData(this._activityInfo);
        });
    }

    private void OnClick()
    {
        QuestUI.FollowTransform(this.transform);
        AudioManager.Instance.PlayEffect(AudioGame.Instance.effectClickQuest);
    }
}
