/*
 * Builds the language picker from the "Locale" text resource and switches the saved locale on
 * confirmation. GenerateLanguageUI loads the locale codes once, sizes the cell table to match and
 * wires each cell so a click makes it LanguageCell.Language; OnLanguageChange then reads that
 * static selection.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class LanguageSettingUI : MonoBehaviour {
    public CellTable _cellTable;
    public UIAtlas atlas;

    List<string> _locales;

    public void GenerateLanguageUI() {
        if(_locales == null) {
            LoadLocaleCfg();
        }

        int cnt = _locales.Count;
        _cellTable.SetCellCount(cnt);
        // One shared handler serves all cells; the clicked object's LanguageCell becomes the
        // selection.
        UIEventListener.VoidDelegate onCellClick = (language) => {
            LanguageCell.Language = language.GetComponent<LanguageCell>();
        };

        for(int i = 0; i < cnt; i++) {
            LanguageCell cell = _cellTable.GetCell(i).GetComponent<LanguageCell>();
            cell.ShowLanguageData(_locales[i]);

            UIEventListener.Get(cell.gameObject).onClick = onCellClick;
        }
    }

    void LoadLocaleCfg() {
        TextAsset localeAsset = ResourceMgr.Load<TextAsset>("Locale");
        string localeText = System.Text.Encoding.UTF8.GetString(localeAsset.bytes);
        // Each line is "code name"; only lines with exactly two space-separated tokens count, so
        // "en English" adds "en" while "zh Simplified Chinese" is skipped.
        string[] locales = localeText.Split('\n');
        char[] splitChars = new char[]{' '};

        if(_locales != null) {
            _locales.Clear();
        }
        else {
            _locales = new List<string>();
        }

        foreach(string locale in locales) {
            // The "#" check runs before Trim, so only lines starting exactly with "#" are treated
            // as comments.
            if(!locale.StartsWith("#")) {
                // Trim also removes a trailing carriage return from CRLF files.
                string[] infos = locale.Trim().Split(splitChars, System.StringSplitOptions.RemoveEmptyEntries);
                if(infos.Length == 2) {
                    _locales.Add(infos[0]);
                }
            }
        }
    }

    /// <summary>
    /// Without a selected cell it just closes; if no cell matched the saved locale, Language is
    /// null here. Switching keeps the old locale as LastLocale and then logs in again.
    /// </summary>
    public void OnLanguageChange() {
        if(LanguageCell.Language != null && LanguageCell.Language.iconSprite.spriteName != PlayerPrefs.GetString("Locale")) {
            UIManager.ShowConfirmBox(Localization.Get("warning_language_switch"), UIConfirmBox.ButtonType.YESNO, result => {
                if(result == UIConfirmBox.ResultID.YES) {
                    PlayerPrefs.SetString("LastLocale", PlayerPrefs.GetString("Locale"));
                    PlayerPrefs.SetString("Locale", LanguageCell.Language.iconSprite.spriteName);
                    AccountManager.GameReLogin();
                }
            }, UIConfirmBox.ResultID.All, false, Localization.Get("btn_label_language_switch"), null);
        }
        else {
            gameObject.SetActive(false);
        }
    }

    void OnDestroy() {
        UIManager.ShowInteractionBlock(false);
    }
}
