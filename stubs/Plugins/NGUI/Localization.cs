// Stand-in for NGUI: Localization (key = value text per language) and UILocalize.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Localization
{
	public delegate byte[] LoadFunction(string path);

	public static LoadFunction loadFunction;
	public static bool localizationHasBeenSet = false;

	static Dictionary<string, string> mDictionary = new Dictionary<string, string>();
	static string mLanguage;

	public static string language
	{
		get { return mLanguage; }
		// Unlike NGUI, which saves the chosen language in PlayerPrefs, this setter keeps it only
		// in memory.
		set
		{
			if (mLanguage == value && localizationHasBeenSet) return;
			byte[] bytes = null;
			if (loadFunction != null) bytes = loadFunction(value);
			else
			{
				TextAsset asset = Resources.Load<TextAsset>(value);
				if (asset != null) bytes = asset.bytes;
			}
			if (bytes == null) return;
			mDictionary = ReadDictionary(bytes);
			mLanguage = value;
			localizationHasBeenSet = true;
			foreach (UIRoot root in UIRoot.list.ToArray())
				if (root != null) root.BroadcastMessage("OnLocalize", SendMessageOptions.DontRequireReceiver);
		}
	}

	static Dictionary<string, string> ReadDictionary(byte[] bytes)
	{
		Dictionary<string, string> dict = new Dictionary<string, string>();
		string text = Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF');
		foreach (string raw in text.Split('\n'))
		{
			string line = raw.Trim();
			if (line.Length == 0 || line.StartsWith("//")) continue;
			string[] split = line.Split(new char[] { '=' }, 2);
			if (split.Length == 2) dict[split[0].Trim()] = split[1].Trim().Replace("\\n", "\n");
		}
		return dict;
	}

	public static string Get(string key)
	{
		string val;
		return key != null && mDictionary.TryGetValue(key, out val) ? val : key;
	}

	public static string Format(string key, params object[] parameters) { return string.Format(Get(key), parameters); }
}

public class UILocalize : MonoBehaviour
{
	public string key;

	bool mStarted = false;

	public string value
	{
		set
		{
			if (string.IsNullOrEmpty(value)) return;
			UIWidget w = GetComponent<UIWidget>();
			UILabel lbl = w as UILabel;
			UISprite sp = w as UISprite;
			if (lbl != null) lbl.text = value;
			else if (sp != null) { sp.spriteName = value; sp.MakePixelPerfect(); }
		}
	}

	protected void OnEnable() { if (mStarted) OnLocalize(); }
	protected void Start() { mStarted = true; OnLocalize(); }
	/// <summary>
	/// With an empty key nothing changes here, whereas NGUI's UILocalize takes the label's current
	/// text as its key.
	/// </summary>
	protected void OnLocalize() { if (!string.IsNullOrEmpty(key)) value = Localization.Get(key); }
}
