/*
 * Fills the player settings popup with role, account, VIP and audio state, and routes its buttons
 * to other UI. Awake reads the saved music and effect volumes and the locale key once. Refresh
 * redraws the role, account and VIP fields. It runs when the box opens and on every role info
 * change while the box stays open, with OnUIToggle adding and removing that subscription. The
 * volume buttons flip the setting through the helper and then re-read it so the muted icons
 * follow. SetLocale is static and swaps the localization loader, language and label styles.
 */
using UnityEngine;

public class PlayerSetting:UIBoxBase
{
    public UISprite iconSprite;
    public UILabel leadershipLevelLabel;
    public UILabel roleName;
    public UILabel leaderLevelLabel;
    public UILabel leadershipExpLabel;
    public UILabel idLabel;
    public UILabel merLimitLabel;
    public UISprite musicForbiddenSprite;
    public UISprite effectForbiddenSprite;

    public LanguageSettingUI languageSetting;

    public UISprite languageSprite;
    public UILabel languageLabel;

    public GameObject roleAccount;
    public UILabel platformLabel;
    public UILabel accountIdLabel;
    public UILabel accountNameLabel;
    /// <summary>
    /// When false, ShowAccountInfo hides the account section and skips reading every account field.
    /// </summary>
    public bool showRoleAccount = true;

    public UILabel vipLabel;
    public UILabel vipExpLabel;
    public UIProgressBar _bar;

    void Awake()
    {
        SetMusicState();
        // The saved locale key serves both as the flag sprite name and as the suffix of the
        // localization key, so a key such as en looks up language_en.
        string lanKey = PlayerPrefs.GetString("Locale");
        languageSprite.spriteName = lanKey;
        languageLabel.text = Localization.Get("language_" + lanKey);
    }

    void SetMusicState()
    {
        // Volumes are stored per role as strings with a default of "1.0", and any value below 1
        // shows the matching muted icon.
        float musicVolumn = float.Parse(LocalConfig.GetStringForRole("Music", "1.0"));
        float effectVolumn = float.Parse(LocalConfig.GetStringForRole("Effect", "1.0"));
        musicForbiddenSprite.enabled = musicVolumn < 1;
        effectForbiddenSprite.enabled = effectVolumn < 1;
    }


    protected override void OnUIToggle(bool open)
    {
        if (open)
        {
            Refresh();
            // Refreshing before subscribing shows current data right away. The close branch
            // removes the handler so a closed box stops redrawing.
            GameLayer.RoleSystem.roleInfoChangeEvent += Refresh;
        }
        else
        {
            GameLayer.RoleSystem.roleInfoChangeEvent -= Refresh;
        }
    }

    void ShowAccountInfo()
    {
        roleAccount.SetActive(showRoleAccount);
        if (!showRoleAccount)
            return;

        // The account type index, 0 when unset, selects both the localized platform label (for
        // example role_account_type_0) and the roleAccount entry read below.
        int plat = PlayerPrefs.GetInt("AccountType", 0);
        platformLabel.text = Localization.Get("role_account_type_" + PlayerPrefs.GetInt("AccountType", 0));
        // Falls back to the device identifier when no LoginID has been saved.
        accountIdLabel.text = PlayerPrefs.GetString("LoginID", Assets.Core.Helper.DRAVEVANHelper.deviceUniqueIdentifier);
        var acctName = Assets.Core.Helper.DRAVEVANHelper.ConvertToString(GameLayer.RoleSystem.roleAccount[plat].m_szAccountID);
        // A null converted name is shown as an empty label.
        accountNameLabel.text = acctName == null ? string.Empty : acctName;
    }

    void Refresh()
    {
        ShowAccountInfo();
        var roleSystem = GameLayer.RoleSystem;
        string iconStr = Assets.Core.Helper.DRAVEVANHelper.GetRoleIconName(roleSystem.baseID);
        if (iconStr != null)
            iconSprite.spriteName = iconStr;
        // An empty role name is replaced by a fixed placeholder name.
        roleName.text = roleSystem.roleName == string.Empty ? "Jack" : roleSystem.roleName;
        leadershipLevelLabel.text = roleSystem.leaderShip.ToString();
        leaderLevelLabel.text = roleSystem.leaderShip.ToString();
        var lvExpData = roleSystem.GetPlayerLvExpData(roleSystem.leaderShip);
        // With level data this shows, for example, "150/600". Without it, only the current exp
        // appears.
        leadershipExpLabel.text = lvExpData != null ? roleSystem.leaderShipExp + "/" + lvExpData.exp : roleSystem.leaderShipExp.ToString();
        merLimitLabel.text = roleSystem.leaderShip.ToString();
        idLabel.text = "#" + GameLayer.RoleSystem.guid;

        vipLabel.text = roleSystem.vipLevel.ToString();
        var currentVip = roleSystem.GetVipDataByLevel(roleSystem.vipLevel);
        vipExpLabel.text = roleSystem.vipExp + "/" + currentVip.upgradeExp;
        // Mathf.Max keeps the divisor at least 1 and forces float division, so vipExp 30 over
        // upgradeExp 120 gives 0.25, and an upgradeExp of 0 divides by 1.
        _bar.value = roleSystem.vipExp / Mathf.Max(1f, currentVip.upgradeExp);
        // At the top VIP level, the exp text is replaced by the localized max message while the
        // bar keeps its computed value.
        if (roleSystem.vipLevel == roleSystem.GetVipMaxLevel())
        {
            vipExpLabel.text = Localization.Get("player_vip_exp_max");
        }
    }

    public void OnShowVipPrivilege()
    {
        UIManager.ShowFrontMsgBox<VipPrivilegeDisplay>("UIPrefabs/FrontUI/VipPrivilegeDisplay", null);
    }

    public void OnChangeRoleIcon()
    {
        UIManager.ShowPopupUI<IconSettingUI>("UIPrefabs/IconSetting", (ui) =>
            {
                // Reposition runs on the icon popup once it has been shown.
                ui.Reposition();
            });
        var evt = new System.Collections.Generic.Dictionary<string, object>();
        evt.Add("leadership", GameLayer.RoleSystem.leaderShip.ToString());
        PlatformMonitorTool.OnEvent("ClickChangeIcon", evt);
    }

    public void OnSwitchVolume()
    {
        Assets.Core.Helper.DRAVEVANHelper.SwitchGameVolume();
        // Re-reading the stored volumes after the switch keeps the muted icons in step with the
        // new setting.
        SetMusicState();
    }

    public void SwitchGameEffect()
    {
        Assets.Core.Helper.DRAVEVANHelper.SwitchGameEffect();
        SetMusicState();
    }

    public void OnLanguage()
    {
        languageSetting.gameObject.SetActive(true);
        languageSetting.GenerateLanguageUI();
    }

    public static void SetLocale(string locale)
    {
        // The flag is cleared and the loader installed before the language is assigned, so the
        // switch loads its text from Locale/ through ResourceMgr. A missing asset yields null
        // bytes.
        Localization.localizationHasBeenSet = false;

        Localization.loadFunction = delegate(string lanText)
        {
            TextAsset asset = ResourceMgr.Load<TextAsset>("Locale/" + lanText);
            return asset != null ? asset.bytes : null;
        };
        Localization.language = locale;
        // The style file name is the locale appended directly, so locale en loads
        // Locale/UILabelStyleen. It is parsed by the JSON loader and applied globally.
        TextAsset labelAsset = ResourceMgr.Load<TextAsset>("Locale/UILabelStyle"+locale);
        UILabelStyleDataLoader labelLoader = new UILabelStyleJsonLoader();
        var data = labelLoader.Load(labelAsset.bytes);
        UILabelStyle.SetStyleDatas(data);
    }

    public static void Feedback()
    {
        // Only the YES result opens the feedback page in the browser; any other answer just closes
        // the box.
        UIManager.ShowConfirmBox(Localization.Get("feedback_confirm_msg"), UIConfirmBox.ButtonType.YESNO, delegate(UIConfirmBox.ResultID result)
            {
                if (result == UIConfirmBox.ResultID.YES)
                {
                    Application.OpenURL("https://www.facebook.com/example-game-page");
                }
            }, UIConfirmBox.ResultID.All, false, Localization.Get("btn_label_facebook_feedback_go"), null);
    }

    public void OnAccountAction()
    {
        UIManager.TogglePopupUI("UIPrefabs/RoleAccountUI", null);
    }

    public void OnSupportPage()
    {
        UIManager.TogglePopupUI("UIPrefabs/SupportDialog", null);
    }
}
