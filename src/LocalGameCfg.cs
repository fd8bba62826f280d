/*
 * Builds the game's local settings from built-in defaults, then overrides each one present in the
 * localGameCfg JSON text asset from Resources. Instances come only from Load, and every setter is
 * private, so values are fixed once loaded. A missing asset keeps all defaults. An exception
 * partway through parsing keeps the fields already read and the defaults for the rest.
 */
using System;
using UnityEngine;

public class LocalGameCfg
{
    private bool _usingBundle;

    public bool lowRes
    {
        get;
        private set;
    }

    public bool askDoorgod
    {
        get;
        private set;
    }

    /// <summary>
    /// The stored flag is ANDed with askDoorgod on read, so the result follows askDoorgod whatever
    /// order the keys were loaded in. For example, usingBundle true with askDoorgod false reads as
    /// false.
    /// </summary>
    public bool usingBundle
    {
        get
        {
            return askDoorgod && _usingBundle;
        }
        private set
        {
            _usingBundle = askDoorgod&&value;
        }
    }

    public bool loginManually
    {
        get;
        private set;
    }

    public bool bindFacebookAuto
    {
        get;
        private set;
    }

    public string locale { get; private set; }

    /// <summary>
    /// Load never assigns it unless the key is present, so it stays false by default.
    /// </summary>
    public bool test { get; private set; }

    private LocalGameCfg()
    {
    }

    public static LocalGameCfg Load()
    {
        var cfg = new LocalGameCfg();
        cfg.lowRes = true;
        cfg.askDoorgod = true;
        cfg._usingBundle = false;
        cfg.loginManually = true;
        cfg.bindFacebookAuto = false;
        cfg.locale = "zh-cn";
        cfg.doorgodUrl = "http://203.0.113.10/b5/doorgod.php";
        cfg.version = new VersionDRAVEVAN(string.Empty);
        cfg.bundleVersion = "0.1";
        TextAsset txt = Resources.Load<TextAsset>("localGameCfg");
        // Unity objects convert to bool, so a missing asset skips parsing and keeps the defaults.
        if (txt)
        {
            try
            {
                JSONObject json = new JSONObject(txt.text);
                if (json.HasField("lowRes"))
                {
                    cfg.lowRes = json.GetField("lowRes").b;
                }
                if (json.HasField("askDoorgod"))
                {
                    cfg.askDoorgod = json.GetField("askDoorgod").b;
                }
                if (json.HasField("usingBundle"))
                {
                    cfg._usingBundle = json.GetField("usingBundle").b;
                }
                if (json.HasField("loginManually"))
                {
                    cfg.loginManually = json.GetField("loginManually").b;
                }
                if (json.HasField("bindFacebookAuto"))
                {
                    cfg.bindFacebookAuto = json.GetField("bindFacebookAuto").b;
                }
                if (json.HasField("test"))
                {
                    cfg.test = json.GetField("test").b;
                }
                if (json.HasField("locale"))
                {
                    cfg.locale = json.GetField("locale").str;
                }
                // The production key is spelled doorgodurl in lower case, while the test key is
                // testdoorgodUrl.
                if (json.HasField("doorgodurl"))
                {
                    cfg.doorgodUrl = json.GetField("doorgodurl").str;
                }
                if (json.HasField("testdoorgodUrl"))
                {
                    cfg.testdoorgodUrl = json.GetField("testdoorgodUrl").str;
                }
                if (json.HasField("version"))
                {
                    cfg.version = new VersionDRAVEVAN(json.GetField("version").str);
                }
                if (json.HasField("bundleVersion"))
                {
                    cfg.bundleVersion = json.GetField("bundleVersion").str;
                }
            }
            catch (Exception ex)
            {
            }
        }
        return cfg;
    }

    /// <summary>
    /// With test on, this returns testdoorgodUrl, which stays null unless the config supplies that
    /// key.
    /// </summary>
    public string DoorgodUrl
    {
        get
        {
            return test ? testdoorgodUrl : doorgodUrl;
        }
    }

    public string doorgodUrl { get; private set; }
    public string testdoorgodUrl { get; private set; }

    public VersionDRAVEVAN version { get; private set; }

    public string bundleVersion { get; private set; }
}
