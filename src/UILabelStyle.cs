/*
 * Applies named text styles to NGUI labels. A loader turns bytes into style records; the JSON
 * loader reads UTF-8 JSON with one object per style and colors as 0–255 channels. SetStyleDatas
 * replaces one static table shared by every label. Each label applies the record whose name
 * matches its style, ignoring case, when it is enabled, when its style is set, or from the Apply
 * context menu. A label enabled before the table is filled keeps its look until applied again.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class UILabelStyle : MonoBehaviour
{
    public string _style;

    public class Data
    {
        public string style;
        public Font font;
        public int fontSize;
        public Color color;
        public UILabel.Effect effectStyle;
        public Color effectColor;
        public Vector2 effectDistance;
        public Vector2 floatSpacing;

        /// <summary>
        /// Set when the source had no applyGradient field; the label's gradient settings are then
        /// left unchanged.
        /// </summary>
        public bool ignoreGradient;
        public bool applyGradient;
        public Color gradientBottom;
        public Color gradientTop;
    }

    /// <summary>
    /// The dictionary compares keys exactly, but ApplyStyle looks them up ignoring case.
    /// </summary>
    private static IDictionary<string, Data> _styleDataDict = new Dictionary<string, Data>();

    public string style
    {
        get
        {
            return _style;
        }
        set
        {
            _style = value;
            ApplyStyle();
        }
    }

    void OnEnable()
    {
        ApplyStyle();
    }

    [ContextMenu("Apply")]
    public void ApplyStyle()
    {
        // A linear scan finds a case-insensitive match, and no match leaves the label untouched.
        // If two keys differ only in case, whichever the dictionary yields first wins.
        var key = _styleDataDict.Keys.FirstOrDefault(k => k.Equals(_style, System.StringComparison.OrdinalIgnoreCase));

        if (key != null)
        {
            ApplyStyleForData(_styleDataDict[key]);
        }
    }

    public static void SetStyleDatas(IEnumerable<Data> datas)
    {
        // Each call discards all earlier styles, and a later record with the same name overwrites
        // an earlier one.
        _styleDataDict.Clear();
        foreach (var d in datas)
        {
            _styleDataDict[d.style] = d;
        }
    }

    private void ApplyStyleForData(Data data)
    {
        UILabel label = GetComponent<UILabel>();

        // Without a font, the label keeps its current font.
        if (data.font)
        {
            label.trueTypeFont = data.font;
        }

        label.fontSize = data.fontSize;

        label.color = data.color;

        label.effectStyle = data.effectStyle;

        label.effectColor = data.effectColor;

        label.effectDistance = data.effectDistance;

        // Float spacing is switched on so the fractional spacing values below take effect.
        label.useFloatSpacing = true;

        label.floatSpacingX = data.floatSpacing.x;

        label.floatSpacingY = data.floatSpacing.y;

        if (!data.ignoreGradient)
        {
            label.applyGradient = data.applyGradient;
            label.gradientTop = data.gradientTop;
            label.gradientBottom = data.gradientBottom;
        }
    }
}

public abstract class UILabelStyleDataLoader
{
    public abstract IEnumerable<UILabelStyle.Data> Load(byte[] bts);
}

public class UILabelStyleJsonLoader : UILabelStyleDataLoader
{
    public override IEnumerable<UILabelStyle.Data> Load(byte[] bts)
    {
        // Select is lazy, so GetData runs and fonts load only when the result is enumerated, for
        // example by SetStyleDatas.
        var str = System.Text.Encoding.UTF8.GetString(bts);
        var json = new JSONObject(str);
        return json.list.Select<JSONObject, UILabelStyle.Data>(child => GetData(child));
    }

    private UILabelStyle.Data GetData(JSONObject json)
    {
        var data = new UILabelStyle.Data();

        // Every field read outside the gradient block is required, except effectStyle: a missing
        // field makes the lookup return null, and the member access then throws.
        data.style = GetJsonFieldIgnoreCase(json, "style").str;

        var strFont = GetJsonFieldIgnoreCase(json, "font").str;
        var font = ResourceMgr.Load<Font>("Font/" + strFont);
        data.font = font;

        int fontSize = (int)GetJsonFieldIgnoreCase(json, "fontSize").i;
        data.fontSize = fontSize;

        JSONObject jsonColor = GetJsonFieldIgnoreCase(json, "color");
        // Channels are scaled from 0–255 to 0–1; for example, 255 gives 1.0 and 128 about 0.502.
        data.color.r = GetJsonFieldIgnoreCase(jsonColor, "r").n / 255f;
        data.color.g = GetJsonFieldIgnoreCase(jsonColor, "g").n / 255f;
        data.color.b = GetJsonFieldIgnoreCase(jsonColor, "b").n / 255f;
        data.color.a = GetJsonFieldIgnoreCase(jsonColor, "a").n / 255f;

        JSONObject jsonEffectStyle = GetJsonFieldIgnoreCase(json, "effectStyle");
        // An unknown effect name, or a missing effectStyle field, falls back to Outline8.
        try
        {
            data.effectStyle = (UILabel.Effect)System.Enum.Parse(typeof(UILabel.Effect), jsonEffectStyle.str);
        }
        catch
        {
            data.effectStyle = UILabel.Effect.Outline8;
        }

        JSONObject jsonEffectColor = GetJsonFieldIgnoreCase(json, "effectColor");
        data.effectColor.r = GetJsonFieldIgnoreCase(jsonEffectColor, "r").n / 255f;
        data.effectColor.g = GetJsonFieldIgnoreCase(jsonEffectColor, "g").n / 255f;
        data.effectColor.b = GetJsonFieldIgnoreCase(jsonEffectColor, "b").n / 255f;
        data.effectColor.a = GetJsonFieldIgnoreCase(jsonEffectColor, "a").n / 255f;

        JSONObject jsonEffectDistance = GetJsonFieldIgnoreCase(json, "effectDistance");
        // Distances and spacing are used as given, without scaling.
        data.effectDistance.x = GetJsonFieldIgnoreCase(jsonEffectDistance, "x").n;
        data.effectDistance.y = GetJsonFieldIgnoreCase(jsonEffectDistance, "y").n;

        JSONObject jsonFloatSpacing = GetJsonFieldIgnoreCase(json, "floatSpacing");
        data.floatSpacing.x = GetJsonFieldIgnoreCase(jsonFloatSpacing, "x").n;
        data.floatSpacing.y = GetJsonFieldIgnoreCase(jsonFloatSpacing, "y").n;

        var jsonApplyGradient = GetJsonFieldIgnoreCase(json, "applyGradient");
        // Gradient colors are read only when applyGradient is present, and both are then required.
        data.ignoreGradient = jsonApplyGradient == null;
        if (jsonApplyGradient != null)
        {
            data.applyGradient = jsonApplyGradient.b;

            JSONObject jsonGradientTop = GetJsonFieldIgnoreCase(json, "gradientTop");
            data.gradientTop.r = GetJsonFieldIgnoreCase(jsonGradientTop, "r").n / 255f;
            data.gradientTop.g = GetJsonFieldIgnoreCase(jsonGradientTop, "g").n / 255f;
            data.gradientTop.b = GetJsonFieldIgnoreCase(jsonGradientTop, "b").n / 255f;
            data.gradientTop.a = GetJsonFieldIgnoreCase(jsonGradientTop, "a").n / 255f;

            JSONObject jsonGradientBottom = GetJsonFieldIgnoreCase(json, "gradientBottom");
            data.gradientBottom.r = GetJsonFieldIgnoreCase(jsonGradientBottom, "r").n / 255f;
            data.gradientBottom.g = GetJsonFieldIgnoreCase(jsonGradientBottom, "g").n / 255f;
            data.gradientBottom.b = GetJsonFieldIgnoreCase(jsonGradientBottom, "b").n / 255f;
            data.gradientBottom.a = GetJsonFieldIgnoreCase(jsonGradientBottom, "a").n / 255f;
        }

        return data;
    }

    private JSONObject GetJsonFieldIgnoreCase(JSONObject json, string key)
    {
        // keys and list run in parallel, so a key's index also finds its value. The first
        // case-insensitive match wins, and no match returns null.
        var index = json.keys.FindIndex(k => k.Equals(key, System.StringComparison.OrdinalIgnoreCase));
        return (index >= 0) ? json.list[index] : null;
    }
}
