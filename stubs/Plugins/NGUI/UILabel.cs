// Stand-in for NGUI: UILabel and NGUIText (text held and measured plainly: no glyphs are drawn).
using System.Text.RegularExpressions;
using UnityEngine;

public class UILabel : UIWidget
{
	public enum Effect { None, Shadow, Outline, Outline8 }
	public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }

	[SerializeField] string mText = "";
	[SerializeField] Font mTrueTypeFont;
	[SerializeField] int mFontSize = 16;
	[SerializeField] Effect mEffectStyle = Effect.None;
	[SerializeField] Color mEffectColor = Color.black;
	[SerializeField] Vector2 mEffectDistance = Vector2.one;
	[SerializeField] Overflow mOverflow = Overflow.ShrinkContent;
	[SerializeField] NGUIText.Alignment mAlignment = NGUIText.Alignment.Automatic;
	[SerializeField] int mSpacingX = 0;
	[SerializeField] int mSpacingY = 0;
	[SerializeField] bool mUseFloatSpacing = false;
	[SerializeField] float mFloatSpacingX = 0f;
	[SerializeField] float mFloatSpacingY = 0f;
	[SerializeField] bool mApplyGradient = false;
	[SerializeField] Color mGradientTop = Color.white;
	[SerializeField] Color mGradientBottom = new Color(0.7f, 0.7f, 0.7f);

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; ProcessText(); }
	}

	public Font trueTypeFont { get { return mTrueTypeFont; } set { mTrueTypeFont = value; } }
	public int fontSize { get { return mFontSize; } set { mFontSize = value; ProcessText(); } }
	public Effect effectStyle { get { return mEffectStyle; } set { mEffectStyle = value; } }
	public Color effectColor { get { return mEffectColor; } set { mEffectColor = value; } }
	public Vector2 effectDistance { get { return mEffectDistance; } set { mEffectDistance = value; } }
	public Overflow overflowMethod { get { return mOverflow; } set { mOverflow = value; ProcessText(); } }
	public NGUIText.Alignment alignment { get { return mAlignment; } set { mAlignment = value; } }
	public bool useFloatSpacing { get { return mUseFloatSpacing; } set { mUseFloatSpacing = value; ProcessText(); } }
	public float floatSpacingX { get { return mFloatSpacingX; } set { mFloatSpacingX = value; ProcessText(); } }
	public float floatSpacingY { get { return mFloatSpacingY; } set { mFloatSpacingY = value; ProcessText(); } }
	public bool applyGradient { get { return mApplyGradient; } set { mApplyGradient = value; } }
	public Color gradientTop { get { return mGradientTop; } set { mGradientTop = value; } }
	public Color gradientBottom { get { return mGradientBottom; } set { mGradientBottom = value; } }

	public Vector2 printedSize
	{
		get
		{
			UpdateNGUIText();
			return NGUIText.CalculatePrintedSize(mText);
		}
	}

	public void UpdateNGUIText()
	{
		NGUIText.fontSize = mFontSize;
		NGUIText.spacingX = mUseFloatSpacing ? mFloatSpacingX : mSpacingX;
		NGUIText.spacingY = mUseFloatSpacing ? mFloatSpacingY : mSpacingY;
		NGUIText.regionWidth = mOverflow == Overflow.ResizeFreely ? 1000000 : mWidth;
		NGUIText.Update();
	}

	/// <summary>A label that resizes to its text takes the printed size.</summary>
	void ProcessText()
	{
		// ShrinkContent and ClampContent do nothing in this stub. In NGUI, ShrinkContent shrinks
		// the font to fit and ClampContent cuts text that does not fit.
		if (mOverflow != Overflow.ResizeFreely && mOverflow != Overflow.ResizeHeight) return;
		Vector2 size = printedSize;
		int w = mOverflow == Overflow.ResizeFreely ? Mathf.CeilToInt(size.x) : mWidth;
		SetDimensions(w, Mathf.CeilToInt(size.y));
	}

	/// <summary>The first link of the text when the point lies on the label.</summary>
	public string GetUrlAtPosition(Vector3 worldPos)
	{
		Vector3[] c = worldCorners;
		if (worldPos.x < c[0].x || worldPos.x > c[2].x || worldPos.y < c[0].y || worldPos.y > c[2].y) return null;
		// Returns the first link anywhere in the text once the point is inside the label. NGUI
		// returns only the link under the character at that point.
		Match m = Regex.Match(mText, @"\[url=([^\]]*)\]");
		return m.Success ? m.Groups[1].Value : null;
	}
}

public static class NGUIText
{
	public enum Alignment { Automatic, Left, Center, Right, Justified }

	public static int fontSize = 16;
	public static float spacingX = 0f;
	public static float spacingY = 0f;
	public static int regionWidth = 1000000;
	public static float finalLineHeight = 16f;

	static readonly Regex mSymbols = new Regex(@"\[(?:[0-9a-fA-F]{6}|[0-9a-fA-F]{8}|-|/?[bisuc]|/?su[bp]|url=[^\]]*|/url)\]");

	public static void Update() { finalLineHeight = fontSize + spacingY; }

	/// <summary>Width and height of the text without its markup: half a line height for a Latin
	/// character, a full one for any other, lines wrapped at the region width.</summary>
	public static Vector2 CalculatePrintedSize(string text)
	{
		if (string.IsNullOrEmpty(text)) return Vector2.zero;
		Update();
		float maxX = 0f;
		int lines = 0;
		foreach (string line in mSymbols.Replace(text, "").Split('\n'))
		{
			float x = 0f;
			++lines;
			foreach (char ch in line)
			{
				if (ch == '\r') continue;
				// A fixed width per character stands in for glyph metrics. NGUI measures the
				// advance of each glyph in the label's font.
				float w = (ch < 128 ? 0.5f : 1f) * fontSize;
				if (x > 0f && x + w > regionWidth) { maxX = Mathf.Max(maxX, x - spacingX); x = 0f; ++lines; }
				x += w + spacingX;
			}
			maxX = Mathf.Max(maxX, x - spacingX);
		}
		return new Vector2(Mathf.Max(0f, maxX), lines * finalLineHeight - spacingY);
	}
}
