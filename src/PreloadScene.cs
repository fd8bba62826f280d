/*
 * Startup hook that sets per-role defaults, prepares the UI, clears event listeners, seeds the
 * locale preferences and opens the login screen.
 */
using UnityEngine;

public class PreloadScene : MonoBehaviour
{
    void Start()
    {
        LocalConfig.SetStringForRole("accelerate", "1");
        MusicSetting();
        UIManager.Prepare();

        EventManager.Instance.RemoveAll();
        if(!PlayerPrefs.HasKey("Locale"))
        {
            PlayerPrefs.SetString("Locale", ResourceMgr.Instance.localGameCfg.locale);
        }

        // Seeded after Locale, so a first run copies the config locale into both keys. Doorgod
        // sends LastLocale with its request.
        if (!PlayerPrefs.HasKey("LastLocale"))
        {
            PlayerPrefs.SetString("LastLocale", PlayerPrefs.GetString("Locale"));
        }

        UIManager.ShowFullScreenUI("UIPrefabs/FullScreenUI/LoginUI");
    }

    private void MusicSetting()
    {
        if (!LocalConfig.HasKeyForRole("Music"))
        {
            LocalConfig.SetStringForRole("Music", "1.0");
        }
        if (!LocalConfig.HasKeyForRole("Effect"))
        {
            LocalConfig.SetStringForRole("Effect", "1.0");
        }
    }
}
