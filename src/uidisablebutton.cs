/*
 * Shows a button as disabled by swapping its sprite and foreground to a grayed atlas, graying its
 * label colors and turning off the UIButton component. Init also runs in edit mode and stores the
 * original atlas and label colors once, so Enable(true) can restore them.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UIDisableButton : MonoBehaviour
{
	public UIButton button;
	public UISprite foreground;
	[HideInInspector]
	public bool isEnabled = true;
	public UILabel foregroundLabel;

	[HideInInspector]
	public UIAtlas _grayedAtlas;

	private UISprite _buttonSprite;
	private UIAtlas _buttonAtlas;
	
	private Color _foreLabelColor;
	private Color _foreLaelOutlineColor;

	private bool _inited;

	private void Init()
	{
		// Set first so the Enable call at the end of Init does not re-enter Init.
		_inited = true;

		if(!button)
			button = GetComponent<UIButton>();
		// In edit mode, setup runs only when a button was found; in play mode it always runs.
		if(!Application.isPlaying && button || Application.isPlaying)
		{
			_buttonSprite = button.tweenTarget.GetComponent<UISprite>();
			if(_buttonSprite)
			{
				_buttonAtlas = _buttonSprite.atlas;
			}

			if(foregroundLabel)
			{
				_foreLabelColor = foregroundLabel.color;
				_foreLaelOutlineColor = foregroundLabel.effectColor;
			}
			
			Enable(isEnabled);
		}
	}

	void Awake()
	{
		if(!_inited)
			Init();
	}

	public void Enable(bool enable)
	{
		if(!_inited)
			Init();
		
		isEnabled = enable;
		if(isEnabled)
		{
			if(_buttonSprite)
			{
				_buttonSprite.atlas = _buttonAtlas;
			}
			if(foreground)
			{
				// The foreground is given the button sprite's original atlas, not an atlas of its
				// own.
				foreground.atlas = _buttonAtlas;
			}

			if(foregroundLabel)
			{
				foregroundLabel.color = _foreLabelColor;
				foregroundLabel.effectColor = _foreLaelOutlineColor;
			}
		}
		else
		{
			if(_buttonSprite)
			{
				_buttonSprite.atlas = _grayedAtlas;
			}
			if(foreground)
			{
				foreground.atlas = _grayedAtlas;
			}
			
			if(foregroundLabel)
			{
				foregroundLabel.color = MakeColorGray(_foreLabelColor);
				foregroundLabel.effectColor = MakeColorGray(_foreLaelOutlineColor);
			}
		}
		button.enabled = isEnabled;
	}

	private Color MakeColorGray(Color c)
	{
		// Uses the same luminance weights as the gray label colors elsewhere: mid gray
		// (0.5,0.5,0.5) stays 0.5, and alpha is unchanged.
		float _grey = c.r * 0.3f + c.g * 0.59f + c.b * 0.11f;
		c.r = c.g = c.b = _grey;
		return c;
	}
}
