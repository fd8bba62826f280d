// Stand-in for NGUI: UIBasicSprite, UISprite, UIAtlas, UITexture, UI2DSprite and UI2DSpriteAnimation.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UIBasicSprite : UIWidget
{
	public enum Type { Simple, Sliced, Tiled, Filled, Advanced }

	[SerializeField] protected Type mType = Type.Simple;
	[SerializeField] protected float mFillAmount = 1f;

	public Type type { get { return mType; } set { mType = value; } }

	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}

[Serializable]
public class UISpriteData
{
	public string name = "Sprite";
	public int width = 0;
	public int height = 0;
	public int borderLeft = 0;
	public int borderRight = 0;
	public int borderTop = 0;
	public int borderBottom = 0;
}

public class UIAtlas : MonoBehaviour
{
	public List<UISpriteData> spriteList = new List<UISpriteData>();

	public UISpriteData GetSprite(string name) { return spriteList.Find(s => s.name == name); }

	public BetterList<string> GetListOfSprites()
	{
		BetterList<string> list = new BetterList<string>();
		foreach (UISpriteData s in spriteList) list.Add(s.name);
		return list;
	}
}

public class UISprite : UIBasicSprite
{
	[SerializeField, HideInInspector] UIAtlas mAtlas;
	[SerializeField] string mSpriteName;

	static UIAtlas sBlankAtlas;

	/// <summary>A sprite set up by no prefab shares one empty atlas.</summary>
	public UIAtlas atlas
	{
		get
		{
			// With no atlas set, this stub stores and returns one shared empty atlas that survives
			// scene loads, so the getter never gives null; NGUI returns the unset atlas as null.
			if (mAtlas == null)
			{
				if (sBlankAtlas == null)
				{
					GameObject go = new GameObject("BlankAtlas");
					DontDestroyOnLoad(go);
					sBlankAtlas = go.AddComponent<UIAtlas>();
				}
				mAtlas = sBlankAtlas;
			}
			return mAtlas;
		}
		set { mAtlas = value; }
	}

	public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }

	UISpriteData sprite { get { return mAtlas == null || string.IsNullOrEmpty(mSpriteName) ? null : mAtlas.GetSprite(mSpriteName); } }

	public Vector4 border
	{
		get
		{
			UISpriteData sp = sprite;
			return sp == null ? Vector4.zero : new Vector4(sp.borderLeft, sp.borderBottom, sp.borderRight, sp.borderTop);
		}
	}

	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		UISpriteData sp = sprite;
		if (sp != null && (mType == Type.Simple || mType == Type.Filled)) SetDimensions(sp.width, sp.height);
	}
}

public class UITexture : UIBasicSprite
{
	[SerializeField] Texture mTexture;
	[SerializeField] Shader mShader;
	[SerializeField] Material mMat;
	[SerializeField] Rect mRect = new Rect(0f, 0f, 1f, 1f);

	public Texture mainTexture { get { return mTexture; } set { mTexture = value; } }
	public Shader shader { get { return mShader; } set { mShader = value; } }
	public Material material { get { return mMat; } set { mMat = value; } }
	public Rect uvRect { get { return mRect; } set { mRect = value; } }

	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		if (mTexture != null && mType == Type.Simple)
			SetDimensions(Mathf.RoundToInt(mTexture.width * mRect.width), Mathf.RoundToInt(mTexture.height * mRect.height));
	}
}

public class UI2DSprite : UIBasicSprite
{
	[SerializeField] Sprite mSprite;
	[SerializeField] Shader mShader;
	[SerializeField] Material mMat;

	public Sprite sprite2D { get { return mSprite; } set { mSprite = value; } }
	public Shader shader { get { return mShader; } set { mShader = value; } }
	public Material material { get { return mMat; } set { mMat = value; } }

	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		// This stub sizes the widget to the whole texture behind the sprite, where NGUI uses the
		// sprite's own rect, so a sprite packed into a larger texture takes the texture's size
		// here.
		if (mSprite != null && mSprite.texture != null && mType == Type.Simple)
			SetDimensions(mSprite.texture.width, mSprite.texture.height);
	}
}

public class UI2DSpriteAnimation : MonoBehaviour
{
	[SerializeField] protected int framerate = 20;
	public bool ignoreTimeScale = true;
	public bool loop = true;
	public Sprite[] frames;

	UI2DSprite mNguiSprite;
	int mIndex = 0;
	float mUpdate = 0f;
	bool mActive = true;

	public bool isPlaying { get { return enabled && mActive && frames != null && frames.Length > 1; } }

	public int framesPerSecond { get { return framerate; } set { framerate = value; } }

	protected virtual void Start() { Play(); }

	protected virtual void Update()
	{
		if (!isPlaying || framerate == 0) return;
		mUpdate += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		float rate = 1f / Mathf.Abs(framerate);
		while (mActive && mUpdate >= rate)
		{
			mUpdate -= rate;
			mIndex += framerate > 0 ? 1 : -1;
			if (mIndex >= frames.Length || mIndex < 0)
			{
				mIndex = framerate > 0 ? 0 : frames.Length - 1;
				mActive = loop;
			}
			if (mActive) UpdateSprite();
		}
	}

	public void Play()
	{
		if (frames == null || frames.Length == 0) return;
		mActive = true;
		UpdateSprite();
	}

	public void Pause() { mActive = false; }

	public void ResetToBeginning()
	{
		mActive = true;
		mIndex = 0;
		mUpdate = 0f;
		UpdateSprite();
	}

	void UpdateSprite()
	{
		if (mNguiSprite == null) mNguiSprite = GetComponent<UI2DSprite>();
		if (mNguiSprite != null && frames != null && mIndex < frames.Length) mNguiSprite.sprite2D = frames[mIndex];
	}
}
