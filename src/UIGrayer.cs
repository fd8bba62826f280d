/*
 * Switches a UI hierarchy to a grayed look and back. Init runs once and collects every sprite,
 * label, 2D sprite and texture below this object, inactive ones included, together with their
 * original atlases, colors and shaders. Gray swaps sprite atlases for their gray counterparts by
 * name, grays label colors and applies a shared gray shader. Recover puts the saved values back.
 * Widgets added after Init are not affected.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIGrayer : MonoBehaviour
{
	private UISprite[] _sprites;
	/// <summary>
	/// Gray atlases are matched by name: an atlas named X pairs with one named X plus the suffix
	/// Gray.
	/// </summary>
	public List<UIAtlas> _grayAtlases = new List<UIAtlas>();
	private List<UIAtlas> _originAtlases = new List<UIAtlas>();
	private IDictionary<UILabel, KeyValuePair<Color, Color>> _labelColors = new Dictionary<UILabel, KeyValuePair<Color, Color>>();
	private IDictionary<UI2DSprite, Shader> _2dSprites  = new Dictionary<UI2DSprite, Shader>();
	private IDictionary<UITexture, Shader> _textures = new Dictionary<UITexture, Shader>();

	/// <summary>
	/// Shared by all instances and looked up by name only once.
	/// </summary>
	private static Shader _grayShader;

	private bool _inited;
	
	private void Init()
	{
		if(!_inited)
		{
			_inited = true;
			_sprites = GetComponentsInChildren<UISprite>(true);
			foreach (UISprite sp in _sprites)
			{
				if(sp.atlas)
				{
					_originAtlases.Add(sp.atlas);
				}
			}
			UILabel[] labels = GetComponentsInChildren<UILabel>(true);
			foreach (UILabel label in labels)
			{
				// Stores the text color and the effect color as a pair so that Recover can restore
				// both.
				_labelColors.Add(label, new KeyValuePair<Color, Color>(label.color, label.effectColor));
			}

			UI2DSprite[] _sprite2ds = GetComponentsInChildren<UI2DSprite>(true);
			foreach (UI2DSprite _sprite2d in _sprite2ds)
			{
				_2dSprites.Add(_sprite2d, _sprite2d.shader);
			}
			
			UITexture[] _textureTargets = GetComponentsInChildren<UITexture>(true);
			foreach (UITexture _texture in _textureTargets)
			{
				_textures.Add(_texture, _texture.shader);
			}

			if(!_grayShader)
			{
				_grayShader = Shader.Find("DRAVEVAN/Grayed Texture");
			}
		}
	}

	void Awake()
	{
		if(!_inited)
			Init();
	}

	[ContextMenu("Gray")]
	public void Gray()
	{
		if(!_inited)
			Init();

		foreach(UISprite sp in _sprites)
		{
			if(sp && sp.atlas)
			{
				foreach (UIAtlas atlasG in _grayAtlases)
				{
					// A sprite already on a gray atlas is left alone. Example: a sprite on atlas
					// Common is moved to the entry named CommonGray.
					if(sp.atlas == atlasG)
					{
						break;
					}
					
					string grayName = (sp.atlas).name + "Gray";
					
					if(atlasG.name == grayName)
					{
						sp.atlas = atlasG;
						break;
					}
				}
			}
		}

		foreach (KeyValuePair<UILabel, KeyValuePair<Color, Color>> kvp in _labelColors)
		{
			if(kvp.Key)
			{
				kvp.Key.color = MakeColorGray(kvp.Value.Key);
				kvp.Key.effectColor = MakeColorGray(kvp.Value.Value);
			}
		}

		foreach (KeyValuePair<UI2DSprite, Shader> _kvp in _2dSprites)
		{
			_kvp.Key.shader = _grayShader;
		}
		
		foreach (KeyValuePair<UITexture, Shader> _kvp in _textures)
		{
			_kvp.Key.shader = _grayShader;
		}
	}

	private Color MakeColorGray(Color c)
	{
		// Weights red, green and blue by luminance and keeps alpha. Example: pure red (1,0,0)
		// becomes gray 0.3.
		float grey = c.r * 0.3f + c.g * 0.59f + c.b * 0.11f;
		c.r = c.g = c.b = grey;
		return c;
	}

	[ContextMenu("Recover")]
	public void Recover()
	{
		// If Gray was never called, nothing was saved, so there is nothing to restore.
		if(!_inited)
			return;

		foreach(UISprite sp in _sprites)
		{
			if(sp && sp.atlas)
			{
				foreach (UIAtlas atlasO in _originAtlases)
				{
					if(sp.atlas == atlasO)
					{
						break;
					}
					
					string grayName = sp.atlas.name;
					// Drops the four-character suffix, so CommonGray becomes Common, and the saved
					// atlas with that name is put back.
					string originName = grayName.Substring(0, grayName.Length - 4);
					if(atlasO.name == originName)
					{
						sp.atlas = atlasO;
						break;
					}
				}
			}
		}

		foreach (KeyValuePair<UILabel, KeyValuePair<Color, Color>> kvp in _labelColors)
		{
			if(kvp.Key)
			{
				kvp.Key.color = kvp.Value.Key;
				kvp.Key.effectColor = kvp.Value.Value;
			}
		}

		foreach (KeyValuePair<UI2DSprite, Shader> _kvp in _2dSprites)
		{
			_kvp.Key.shader = _kvp.Value;
		}
		
		foreach (KeyValuePair<UITexture, Shader> _kvp in _textures)
		{
			_kvp.Key.shader = _kvp.Value;
		}
	}
}
