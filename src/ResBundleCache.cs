/*
 * Keeps ResBundle objects from a previous bundle set so CreateBundle can hand back an already
 * loaded bundle when the new record matches. It also records the names of bundles it unloaded.
 * StoreBundles fills the cache, CreateBundle takes matching entries out one at a time, and
 * UnloadRestBundle unloads whatever was never taken.
 */
using System.Collections.Generic;
using Assets.Core.ResMgr;

public class ResBundleCache
{
    private Dictionary<string, ResBundle> _BundleName2Bundle = new Dictionary<string, ResBundle>();
    private HashSet<string> _unloadBundleName = new HashSet<string>();

    public ResBundleCache()
    {
    }

    public static ResBundleCache Instance = new ResBundleCache();

    public void StoreBundles(Dictionary<string, ResBundle> BundleName2Bundle)
    {
        _unloadBundleName.Clear();
        _BundleName2Bundle.Clear();
        foreach (var item in BundleName2Bundle)
        {
            // Bundles that never finished loading are unloaded instead of kept, so only OK bundles
            // can be reused.
            if (!item.Value.OK)
            {
                item.Value.Unload();
                continue;
            }
            _BundleName2Bundle[item.Key] = item.Value;
        }
    }

    public ResBundle CreateBundle(SBundleVersion bundleData, bool local, IDoorgod doorgod = null)
    {
        ResBundle tobeReused = null;
        ResBundle bundle = null;
        // Reuse needs the same name, an EqualAnother match and the same local flag; the entry is
        // removed so the same bundle is handed out once.
        if (_BundleName2Bundle.TryGetValue(bundleData.bundleName, out bundle) &&
            bundleData.EqualAnother(bundle.bundleVerData) &&
            local == bundle.local)
        {
            tobeReused = bundle;
            _BundleName2Bundle.Remove(bundleData.bundleName);
        }

        if (tobeReused == null)
        {
            // bundle is non-null here when a cached entry with this name existed but did not
            // match, so that older bundle is fully unloaded and its name recorded.
            if (bundle != null)
            {
                bundle.Unload();
                if (!Unloaded(bundle.Name))
                {
                    _unloadBundleName.Add(bundle.Name);
                }
            }
            tobeReused = new ResBundle(bundleData, local, doorgod);
        }
        return tobeReused;
    }

    public void UnloadRestBundle()
    {
        foreach (var bundle in _BundleName2Bundle)
        {
            // Passes false so objects already loaded from these bundles stay alive; the dictionary
            // itself is not cleared.
            bundle.Value.Unload(false);
            if (!Unloaded(bundle.Value.Name))
            {
                _unloadBundleName.Add(bundle.Value.Name);
            }
        }
    }

    public bool Unloaded(string bundleName)
    {
        return _unloadBundleName.Contains(bundleName);
    }
}
