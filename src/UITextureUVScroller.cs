/*
 * Scrolls a UITexture's UV rectangle at speedX and speedY units per second of unscaled time, so it
 * keeps moving while the game is paused.
 */
using UnityEngine;

public class UITextureUVScroller : MonoBehaviour
{
    public float speedX = -1.0f;
    public float speedY = 0.0f;
    /// <summary>
    /// The offsets accumulate without wrapping and are written straight into uvRect.
    /// </summary>
    private float _uvX;
    private float _uvY;

    private UITexture _tex;

    protected void Start()
    {
        _tex = GetComponent<UITexture>();
    }

    protected void Update()
    {
        if (_tex)
        {
            _uvX += Time.unscaledDeltaTime * speedX;
            _uvY += Time.unscaledDeltaTime * speedY;

            Rect r = _tex.uvRect;
            r.x = _uvX;
            r.y = _uvY;

            _tex.uvRect = r;
        }
    }
}
