/*
 * Downloads the server's bundle version list and parses it into bundle records, two download
 * groups, a map from resource name to bundle name, and per-locale lists; it also caches the raw
 * text on disk. Init fetches the list over the network and, only if LoadVerList parses it, sets
 * initOK and writes the text with SaveToDisk. LoadFromDisk later reparses that same file and
 * reports through loadFromDiskSuc instead of initOK. LoadVerList starts with Clear, so each load
 * replaces the previous lists. Records are linked by integer id, and every lookup is a linear
 * search over bundlesVer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Assets.Core.Helper;

namespace Assets.Core.ResMgr
{
    public class NetVerList
    {
        /// <summary>
        /// Set only by Init after a network load parses; LoadFromDisk resets it to false and never
        /// sets it.
        /// </summary>
        public bool initOK
        {
            get;
            private set;
        }

        public bool loadFromDiskSuc
        {
            get;
            private set;
        }

        private const string KEY = "NETVERLIST";

        public IEnumerator Init(string url)
        {
            this.initOK = false;
            loadFromDiskSuc = false;
            // The URL is passed through DRAVEVANHelper.MakeRandomURLAvoidCache before the request
            // is made.
            WWW www = new WWW(DRAVEVANHelper.MakeRandomURLAvoidCache(url));
            yield return www;

            // A request error or parse failure leaves initOK false with no retry. SaveToDisk is
            // only given text that has just parsed.
            if (www.isDone && www.error == null)
            {
                string content = www.text;
                if (LoadVerList(content))
                {
                    this.initOK = true;
                    SaveToDisk(content);
                }
            }
        }

        /// <summary>
        /// Replaced from the "ver" field on every load; Clear does not reset it.
        /// </summary>
        public VersionDRAVEVAN serverVer = new VersionDRAVEVAN(string.Empty);

        public List<SBundleVersion> bundlesVer = new List<SBundleVersion>();

        public IDictionary<string, string> resName2Bundle = new Dictionary<string, string>();

        /// <summary>
        /// Both download groups hold references to records in bundlesVer, not copies.
        /// </summary>
        public List<SBundleVersion> downloadAtBeginning = new List<SBundleVersion>();

        public List<SBundleVersion> downloadLater = new List<SBundleVersion>();

        public IDictionary<string, List<SBundleVersion>> localeBundles = new Dictionary<string, List<SBundleVersion>>();

        private bool LoadVerList(string strContent)
        {
            try
            {
                // Clears everything except serverVer before parsing, so a failed parse can leave
                // these collections partly filled.
                Clear();

                JSONObject json = new JSONObject(strContent);
                serverVer = new VersionDRAVEVAN(json.GetField("ver").str);
                // A clrcache value of 1 empties Unity's asset bundle cache during parsing. It
                // therefore happens even if a later field fails, and again each time a list with
                // the flag is reloaded from disk.
                int shouldClearCache = (int)json.GetField("clrcache").n;
                if (shouldClearCache == 1)
                {
                    Caching.CleanCache();
                }

                // Server bundle entries are [name, id, ver, depends] with no streamed field, so
                // streamed keeps its default of 0 here, unlike the local list's five-element
                // entries.
                JSONObject bundlesJson = json.GetField("bundles");
                for (int i = 0; i < bundlesJson.list.Count; i++)
                {
                    JSONObject bundleItemJson = bundlesJson.list[i];
                    SBundleVersion bundleVer = new SBundleVersion();
                    bundleVer.bundleName = bundleItemJson.list[0].str;
                    bundleVer.id = (int)bundleItemJson.list[1].n;
                    bundleVer.ver = (int)bundleItemJson.list[2].n;
                    List<JSONObject> depends = bundleItemJson.list[3].list;
                    for (int j = 0; j < depends.Count; j++)
                    {
                        bundleVer.depends_id.Add((int)depends[j].n);
                    }
                    bundlesVer.Add(bundleVer);
                }

                // atBegin is a flat array of bundle ids; ids that match no bundle are dropped
                // silently.
                JSONObject atBeginJson = json.GetField("atBegin");
                for (int i = 0; i < atBeginJson.list.Count; i++)
                {
                    JSONObject bundleItemJson = atBeginJson.list[i];
                    SBundleVersion bundleVer = LookupBundleById((int)bundleItemJson.n);
                    if (bundleVer != null)
                    {
                        downloadAtBeginning.Add(bundleVer);
                    }
                }

                JSONObject laterJson = json.GetField("later");
                // Unlike atBegin, later is treated as optional and is skipped when absent.
                if (laterJson != null)
                {
                    for (int i = 0; i < laterJson.list.Count; i++)
                    {
                        JSONObject bundleItemJson = laterJson.list[i];
                        SBundleVersion bundleVer = LookupBundleById((int)bundleItemJson.n);
                        if (bundleVer != null)
                        {
                            downloadLater.Add(bundleVer);
                        }
                    }
                }

                JSONObject resId2BundleId = json.GetField("map");
                for (int i = 0; i < resId2BundleId.list.Count; i++)
                {
                    JSONObject mapItem = resId2BundleId.list[i];
                    string resName = mapItem.list[0].str;
                    int bundleId = (int)mapItem.list[1].n;
                    // An id with no matching bundle maps the resource to an empty string instead
                    // of failing, and the first mapping for a name wins.
                    var bundleName = LookupBundleNameById(bundleId);
                    if (resName2Bundle.ContainsKey(resName)) continue;
                    resName2Bundle.Add(resName, bundleName);
                }
                if (json.HasField("locales"))
                {
                    var localeBundlesJson = json.GetField("locales");
                    // Each entry is [locale, id, id, ...]. Unknown ids become null entries in the
                    // list, and a repeated locale name throws in Dictionary.Add and fails the
                    // load.
                    for(int i = 0; i < localeBundlesJson.list.Count; i ++)
                    {
                        JSONObject bundlesByLocaleItemJson = localeBundlesJson.list[i];
                        string locale = bundlesByLocaleItemJson.list[0].str;
                        List<SBundleVersion> curLocaleBundles = new List<SBundleVersion>();
                        for(int j = 1; j < bundlesByLocaleItemJson.list.Count; j ++)
                        {
                            var bundle = LookupBundleById((int)bundlesByLocaleItemJson.list[j].n);
                            curLocaleBundles.Add(bundle);
                        }
                        localeBundles.Add(locale, curLocaleBundles);
                    }
                }
            }
            catch (Exception ex)
            {
                return false;
            }

            // Resolves dependency names only after all records exist, so forward references work;
            // unresolved ids are skipped.
            foreach (SBundleVersion ver in bundlesVer)
            {
                foreach (int depend_id in ver.depends_id)
                {
                    SBundleVersion sBundleVersion = LookupBundleById(depend_id);
                    if (sBundleVersion == null)
                        continue;
                    ver.depends_name.Add(sBundleVersion.bundleName);
                }
            }
            return true;
        }

        private string LookupBundleNameById(int id)
        {
            foreach (SBundleVersion item in bundlesVer)
            {
                if (item.id == id)
                    return item.bundleName;
            }

            return string.Empty;
        }

        private SBundleVersion LookupBundleById(int id)
        {
            foreach (SBundleVersion item in bundlesVer)
            {
                if (item.id == id)
                    return item;
            }

            return null;
        }

        /// <summary>
        /// Searches only the atBegin group, so a bundle listed only in later or only in bundlesVer
        /// returns null.
        /// </summary>
        public SBundleVersion LookupBundleAtBegin(string bundleName)
        {
            foreach (SBundleVersion item in downloadAtBeginning)
            {
                if (item.bundleName == bundleName)
                    return item;
            }

            return null;
        }

        public void Clear()
        {
            bundlesVer.Clear();
            localeBundles.Clear();
            resName2Bundle.Clear();
            downloadAtBeginning.Clear();
            downloadLater.Clear();
        }

        /// <summary>
        /// Reads the file written by SaveToDisk under Application.persistentDataPath. A missing or
        /// unreadable file returns false without touching the current lists, while a failed parse
        /// has already cleared them.
        /// </summary>
        public bool LoadFromDisk()
        {
            loadFromDiskSuc = false;
            this.initOK = false;

            string filePath = Application.persistentDataPath + "/serverBundlePath.json";
            if (!File.Exists(filePath))
                return false;

            string jsonStr = string.Empty;
            try
            {
                jsonStr = File.ReadAllText(filePath);
            }
            catch (Exception ex)
            {
                return false;
            }

            loadFromDiskSuc = LoadVerList(jsonStr);
            return loadFromDiskSuc;
        }

        /// <summary>
        /// Write failures are swallowed, so a failed save only means LoadFromDisk has no newer copy
        /// to read next time.
        /// </summary>
        private void SaveToDisk(string str)
        {
            string filePath = Application.persistentDataPath + "/serverBundlePath.json";
            try
            {
                File.WriteAllText(filePath, str);
            }
            catch (Exception ex)
            {
            }
        }
    }
}
