/*
 * Shows a post box with a background texture and the title and description of the activity that
 * the activity system holds as its post activity. The content is filled in when the box opens. The
 * detail button closes the box and opens the quest popup on that activity. The close button raises
 * a close event, then closes the box.
 */
using UnityEngine;

public class GamePostUI : UIBoxBase
{
    public UITexture _texture;

    public UILabel _title;
    public UILabel _detail;

    protected override void OnUIToggle(bool open)
    {
        if (open)
        {
            // The texture is loaded first, so the background is set even when ShowActivity returns
            // early because the activity is not found.
            LoadPostBackground();
            ShowActivity();
        }
    }

    void LoadPostBackground()
    {
        _texture.mainTexture = ResourceMgr.Load<Texture>("AssetsBundles/Textures/gamepost");
        _texture.MakePixelPerfect();
    }

    void ShowActivity()
    {
        int activityID = GameLayer.ActivitySystem.PostActivityID;
        // Nothing is shown if the post activity ID is not in the dictionary.
        CProto.ActivityInfo ai;
        if (!GameLayer.ActivitySystem.ActivityInfoDict.TryGetValue((uint)activityID, out ai))
            return;
        _title.text = Assets.Core.Helper.DRAVEVANHelper.ConvertToString(ai.m_szPostTitle);
        _detail.text = Assets.Core.Helper.DRAVEVANHelper.ConvertToString(ai.m_szPostDesc);
        // Marked as shown once the content has loaded.
        GameLayer.ActivitySystem.GamePostShown = true;
    }

    public void OnPostDetail()
    {
        int activityId = GameLayer.ActivitySystem.PostActivityID;
        OnClose();

        // A post ID of zero or less is replaced with a random ID from 1 to 4, because the integer
        // Random.Range excludes its upper bound of 5.
        if (activityId <= 0)
            activityId = Random.Range(1, 5);

        // The lambda captures activityId and runs with the QuestUI instance once the popup is
        // shown.
        UIManager.ShowPopupUI<QuestUI>("UIPrefabs/QuestUI",
            ui => ui.TriggerOpenActivity(activityId));
    }

    /// <summary>
    /// Post点击关闭按钮
    /// </summary>
    public void CloseGamePost()
    {
        // Only this close path raises GamePostCloseEvent; OnPostDetail closes without it.
        EventManager.Instance.TriggerEvent(new GamePostCloseEvent());
        OnClose();
    }

    public override void OnClose()
    {
        base.OnClose();
    }
}
