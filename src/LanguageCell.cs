/*
 * One cell of the language list; a static field holds the single highlighted cell shared by all
 * instances, and the setter moves the highlight to the new cell.
 */
using UnityEngine;

public class LanguageCell : MonoBehaviour {
    public UISprite iconSprite;
    public UILabel languageName;
    public UISprite selectedSprite;

    static LanguageCell _language;

    public static LanguageCell Language {
        get {
            return _language;
        }
        set {
            if (_language != null) {
                _language.selectedSprite.enabled = false;
            }

            _language = value;
            _language.selectedSprite.enabled = true;
        }
    }

    public void ShowLanguageData(string spriteName) {
        iconSprite.spriteName = spriteName;
        languageName.text = Localization.Get("language_" + spriteName);

        string curLocale = PlayerPrefs.GetString("Locale");
        selectedSprite.enabled = curLocale == spriteName;

        if(curLocale == spriteName) {
            // Assigned directly, not through the setter, so no other cell's highlight is changed.
            _language = this;
        }
    }
}
