/*
 * Parses the bundle version list shipped in Resources under localBundleVer into three lookups: the
 * bundle records, a map from resource name to bundle name, and per-locale bundle lists. Init loads
 * the text asset and hands it to LoadVerList. LoadVerList clears all three collections, builds the
 * SBundleVersion records first, and only then resolves map entries, locale lists and dependency
 * names against them by id. NetVerList fills the same record type from the server list, and
 * ResBundleCache compares records with EqualAnother to decide whether a loaded bundle can be
 * reused.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Core.ResMgr
{
    /// <summary>
    /// One bundle entry from a version list. depends_id comes straight from the JSON, while
    /// depends_name is filled afterwards only from ids that resolve to a known bundle, so it can be
    /// shorter than depends_id.
    /// </summary>
    public class SBundleVersion
    {
        public string bundleName;
        public int id;
        public int ver;
        /// <summary>
        /// Compared with 1 elsewhere: a local bundle with streamed 0 is read through Resources
        /// instead of being downloaded.
        /// </summary>
        public int streamed;
        public List<int> depends_id;
        public List<string> depends_name;

        public SBundleVersion()
        {
            depends_id = new List<int>();
            depends_name = new List<string>();
        }

        /// <summary>
        /// Compares name, id, ver and streamed only; dependency lists are ignored, so records with
        /// different dependencies still count as equal.
        /// </summary>
        public bool EqualAnother(SBundleVersion other)
        {
            return bundleName == other.bundleName &&
                    id == other.id &&
                    ver == other.ver &&
                    streamed == other.streamed;
        }
    }

    public class LocalVerList
    {
        public List<SBundleVersion> bundlesVer = new List<SBundleVersion>();
        public IDictionary<string, List<SBundleVersion>> localeBundles = new Dictionary<string, List<SBundleVersion>>();
        public IDictionary<string, string> resName2Bundle = new Dictionary<string, string>();

        /// <summary>
        /// If the text asset is missing, only an error is logged and the collections keep their
        /// previous contents; the boolean result of LoadVerList is not used.
        /// </summary>
        public void Init()
        {
            TextAsset txt = Resources.Load<TextAsset>("localBundleVer");
            if (txt != null)
            {
                LoadVerList(txt.text);
            }
            else
            {
                Debug.LogError("localBundleVer is not exist");
            }
        }

        /// <summary>
        /// Each bundle entry is a positional array [name, id, ver, streamed, depends]. Any
        /// exception while parsing makes this return false before dependency names are resolved,
        /// and the collections stay partly filled.
        /// </summary>
        private bool LoadVerList(string strContent)
        {
            try
            {
                bundlesVer.Clear();
                localeBundles.Clear();
                resName2Bundle.Clear();
                JSONObject json = new JSONObject(strContent);
                JSONObject bundlesJson = json.GetField("bundles");
                for (int i = 0; i < bundlesJson.list.Count; i++)
                {
                    JSONObject bundleItemJson = bundlesJson.list[i];
                    SBundleVersion bundleVer = new SBundleVersion();
                    bundleVer.bundleName = bundleItemJson.list[0].str;
                    bundleVer.id = (int)bundleItemJson.list[1].n;
                    bundleVer.ver = (int)bundleItemJson.list[2].n;
                    bundleVer.streamed = (int)bundleItemJson.list[3].n;
                    List<JSONObject> depends = bundleItemJson.list[4].list;
                    for (int j = 0; j < depends.Count; j++)
                    {
                        bundleVer.depends_id.Add((int)depends[j].n);
                    }
                    bundlesVer.Add(bundleVer);
                }

                // Map entries are [resName, bundleId]. An id with no matching bundle leaves bundle
                // null, and reading bundleName then throws, which fails the whole load through the
                // catch below.
                JSONObject resId2BundleId = json.GetField("map");
                for (int i = 0; i < resId2BundleId.list.Count; i++)
                {
                    JSONObject mapItem = resId2BundleId.list[i];
                    string resName = mapItem.list[0].str;
                    int bundleId = (int)mapItem.list[1].n;
                    var bundle = LookupBundleById(bundleId);
                    // The first mapping for a resource name wins; later duplicates are skipped
                    // rather than overwriting it.
                    if (resName2Bundle.ContainsKey(resName)) continue;
                    resName2Bundle.Add(resName, bundle.bundleName);
                }
                if (json.HasField("locales"))
                {
                    var localeBundlesJson = json.GetField("locales");

                    // Each locale entry is [locale, id, id, ...]. Ids that match no bundle are
                    // added as null entries, and a repeated locale name makes Dictionary.Add throw
                    // and the load fail.
                    for (int i = 0; i < localeBundlesJson.list.Count; i++)
                    {
                        JSONObject bundlesByLocaleItemJson = localeBundlesJson.list[i];
                        string locale = bundlesByLocaleItemJson.list[0].str;
                        List<SBundleVersion> curLocaleBundles = new List<SBundleVersion>();
                        for (int j = 1; j < bundlesByLocaleItemJson.list.Count; j++)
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

            // Runs only after every bundle record exists, so a dependency that appears later in
            // the bundle list still resolves; ids with no match are skipped.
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

        /// <summary>
        /// Linear search; if two records share an id, the earlier one in the list is returned, and
        /// null means no match.
        /// </summary>
        private SBundleVersion LookupBundleById(int id)
        {
            foreach (SBundleVersion item in bundlesVer)
            {
                if (item.id == id)
                    return item;
            }

            return null;
        }
    }
}
