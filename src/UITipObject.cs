/*
 * Handles text tips. UITextTip sizes its background around the label text and shows at a screen
 * point derived from a target transform. It hides as soon as a touch moves, and it skips the edge
 * constraint when locatePosition is off. UITipObject shows a tip about its own transform on click
 * through UIManager.
 */
using UnityEngine;
using Assets.Core.Helper;
using Assets.GameLogic.Data;
using CProto;

public class UITextTip : UITipBase
{
    public UILabel textLabel;
    public UISprite backgroundSprite;
    public bool locatePosition = true;

    public void ShowText(Transform targetTran, string text, HideType _type, float _time)
    {
        hideType = _type;
        hideTimeOut = _time;

        Camera cacheCamera = NGUITools.FindCameraForLayer(targetTran.gameObject.layer);
        // The target's world position becomes a screen point, which LocatePosition later turns
        // into a viewport point.
        Vector3 pos = cacheCamera.WorldToScreenPoint(targetTran.position);

        ShowText(pos, text);
    }

    public void ShowText(Vector3 pos, string text)
    {
        // A missing label or empty text hides the tip instead of showing it.
        if (textLabel != null && !string.IsNullOrEmpty(text))
        {
            textLabel.text = text;
            _pos = pos;

            Transform label_tran = textLabel.transform;
            Vector3 label_pos = label_tran.localPosition;
            Vector3 label_scale = label_tran.localScale;
            Vector3 content_size = (Vector3)textLabel.printedSize;
            content_size.x *= label_scale.x;
            content_size.y *= label_scale.y;

            if (backgroundSprite != null)
            {
                var v = backgroundSprite.border;
                // Width adds both borders plus twice the label's offset past the left border. For
                // example, a printed width of 100, borders of 10 and 10, and a label x of 15 give
                // 130; the background is then 24 wider, at 154.
                content_size.x += v.x + v.z + (label_pos.x - v.x) * 2;
                content_size.y += v.y + v.w + (label_pos.y - v.y) * 2;

                backgroundSprite.width = Mathf.RoundToInt(content_size.x) + 24;
                backgroundSprite.height = Mathf.RoundToInt(content_size.y);
            }
            this.Show(true);
        }
        else
            this.Show(false);
    }

    protected override void OnTouchMove(ref InputEx.TouchEx touch)
    {
        Show(false);
    }

    protected override void LocatePosition()
    {
        if (locatePosition)
        {
            base.LocatePosition();
        }
        else
        {
            // Without the constraint, the tip is placed straight at the viewport point, even if it
            // runs past the screen edge.
            Camera cacheCamera = NGUITools.FindCameraForLayer(gameObject.layer);
            _pos.x = Mathf.Clamp01(_pos.x / Screen.width);
            _pos.y = Mathf.Clamp01(_pos.y / Screen.height);
            transform.position = cacheCamera.ViewportToWorldPoint(_pos);
        }
    }
}

public class UITipObject : MonoBehaviour
{
    public string text;
    public float time = 2f;
    public bool localized = true;

    void OnClick()
    {
        if (localized)
            UIManager.ShowTextTip(transform, Localization.Get(text), UITipBase.HideType.LoseFocus, 1f);
        else
            UIManager.ShowTextTip(transform, text, UITipBase.HideType.LoseFocus, 1f);
        // Overrides the values passed just above with this component's time and TimeOut only, so
        // touching elsewhere no longer hides the tip.
        UIManager.textTip.hideTimeOut = time;
        UIManager.textTip.hideType = UITipBase.HideType.TimeOut;
    }
}
