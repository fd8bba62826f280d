/*
 * When enabled, moves the progress bar right to clear its widest label and shrinks its x scale so
 * the bar's right end stays where it was.
 */
using UnityEngine;
using System.Linq;

public class AptitudeLayout : MonoBehaviour 
{
    public Transform _labelRoot;
    public Transform _progressBarRoot;
    public float _space = 10;
    void OnEnable()
    {
        if(!_labelRoot || !_progressBarRoot)
            return;

        var _progressPos = _progressBarRoot.localPosition;
        var _progressScale = _progressBarRoot.localScale;
        // Labels are relocalized first so printedSize measures the current text.
        _labelRoot.BroadcastMessage("OnLocalize", SendMessageOptions.DontRequireReceiver);
        var allLabelWidth = _labelRoot.GetComponentsInChildren<UILabel>().Max(l => l.printedSize.x);
        var progressWidth = _progressBarRoot.GetComponentsInChildren<UISprite>().Max(s => s.width);

        var newPaddingLeft = allLabelWidth + _space;
        var deltaWidth = newPaddingLeft - _progressPos.x;
        _progressPos.x = newPaddingLeft;
        // Example: width 200, scale 1, old x 50, label 100, space 10 gives x 110, delta 60, scale
        // 0.7.
        _progressScale.x = (progressWidth * _progressScale.x - deltaWidth) / progressWidth;
        _progressBarRoot.localPosition = _progressPos;
        _progressBarRoot.localScale = _progressScale;        
    }
}
