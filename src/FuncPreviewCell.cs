/*
 * Fills one preview row for a game feature from its data record and shows whether the feature is
 * unlocked at the given leader level. The lock label switches between two named label styles and
 * two localized texts. The icon is loaded from a resource folder by name, sized to its native
 * pixel size and then scaled to 60%.
 */
using UnityEngine;
using Assets.GameLogic.Data;

public class FuncPreviewCell : MonoBehaviour
{
    public UI2DSprite _funcIcon = null;
    public UILabel _funcDescLabel = null;
    public UILabel _funcLockDescLabel = null;
    public UILabel _funcNameLabel = null;

    private string _unlockLabelStyle = "NumberGreenLight";
    private string _lockLabelStyle = "TextRed";

    public void ResetFuncPreview(FuncPreviewData funcPreviewData,int leaderLevel)
    {
        // The feature stays locked only while the level is strictly below openLevel. With
        // openLevel 20, level 19 is locked and level 20 is open.
        bool isLock = (leaderLevel < funcPreviewData.openLevel);
        if (isLock)
        {
            _funcLockDescLabel.GetComponent<UILabelStyle>().style = _lockLabelStyle;
            _funcLockDescLabel.text =  Localization.Format("func_lock_desc", funcPreviewData.openLevel);
        }
        else
        {
            _funcLockDescLabel.GetComponent<UILabelStyle>().style = _unlockLabelStyle;
            _funcLockDescLabel.text =  Localization.Format("func_open_desc");
        }
        _funcIcon.sprite2D = ResourceMgr.Load<Sprite>("Images/FuncPreviewIcon/" + funcPreviewData.previewIcon);
        // MakePixelPerfect resets the sprite to its native pixel size, so the 0.6 scale that
        // follows is applied to the same base on every reset.
        _funcIcon.MakePixelPerfect();
        _funcIcon.transform.localScale = Vector3.one * 0.6f;
        _funcNameLabel.text = Localization.Get(funcPreviewData.funName);
        _funcDescLabel.text = Localization.Get(funcPreviewData.funDescription);
    }
}
