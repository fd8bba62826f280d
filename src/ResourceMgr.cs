using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Assets.Core.ResMgr;
using System.Linq;
using System.Text.RegularExpressions;


public class ResourceMgr : MonoBehaviour
{
    public System.Action   onNetVerListInitError;
    public System.Action   onBundlesReady;
    public System.Action< ResBundle, int, int,bool >   onProgress;
    public System.Func<bool>  onPreDownload;
    public System.Action<ResBundle> onBundleLoadError;
    public System.Action<ResBundle> onBundleTimeOut;

    bool _bundleTimeOut = false;

    bool _downloadSuc = false;
    bool _downloadingAllowed = false;


    public readonly LocalVerList localVerList = new  LocalVerList();
    public readonly NetVerList netVerList = new  NetVerList();

    // 所有bundle
    Dictionary<string, ResBundle> _bundleName2Bundle = new Dictionary<string, ResBundle>();

    // 非正则表达式的文件名映射
    Dictionary<string, ResBundle> _resName2Bundle = new Dictionary<string, ResBundle>();



    //隐式bundle
    Dictionary<string, ResBundle> _resNameHasRegExp2Bundle = new Dictionary<string, ResBundle>();

    // 游戏开始时要下载的bundle
    List<ResBundle> _bundleDownAtBegin = new List<ResBundle>();

    // 需要下载的bundle
    List<ResBundle> _bundleDownLater = new List<ResBundle>();


    // 下载中的bundle
    List<ResBundle> _bundleInLoading = new List<ResBundle>();


    #region Instance

    public static ResourceMgr Instance { get; private set; }


    void Awake()
    {
        if (!Instance)
        {
            Instance = this;
        }

        localGameCfg = LocalGameCfg.Load();
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    #endregion


    public LocalGameCfg localGameCfg { get; private set; }


    public void Preload(System.Action<bool> onPreloadFinished)
    {
        if (!localGameCfg.usingBundle)
        {
            onPreloadFinished(true);
            return;
        }

        Clear();

        // 初始化本地版本列表
        localVerList.Init();

        // 尝试从磁盘加载版本列表，如果失败就忽略
        netVerList.LoadFromDisk();

        var doorgod = new DoorgodLocal();

        CreateBundles(doorgod);

        List<ResBundle> bundles = new List<ResBundle>();
        var locale = PlayerPrefs.GetString("LastLocale");
        var localeBundles = GetLocaleBundles(locale);

        bundles.AddRange(localeBundles);

        StartCoroutine(PreloadCoroutine(bundles, onPreloadFinished));
    }

    IEnumerable<ResBundle> GetLocaleBundles(string locale)
    {
        List<SBundleVersion> localeBundle = null;

        if (netVerList.localeBundles.ContainsKey(locale))
        {
            localeBundle = netVerList.localeBundles[locale];
        }
        else if (localVerList.localeBundles.ContainsKey(locale))
        {
            localeBundle = localVerList.localeBundles[locale];
        }

        if (localeBundle != null)
        {
            return localeBundle.Select(b => LookupBundleByBundleName(b.bundleName)).Where(b => b != null);
        }
        return Enumerable.Empty<ResBundle>();
    }

    IEnumerator PreloadCoroutine(List<ResBundle> resBundles, System.Action<bool> onPreloadFinished)
    {
        bool error = false;

        int i = 0;
        for (; i < resBundles.Count; i++)
        {
            var resBundle = resBundles[i];

            yield return StartCoroutine(resBundle.LoadBundle());

            if (!resBundle.OK)
            {
                 error = true;
                 break;
            }
        }

        onPreloadFinished(!error);
    }


    // 启动bundle下载
    public void StartBundleCaching()
    {
        // 清理下载器状态
        Clear();

        StartCoroutine(CachingCoroutine(Doorgod.Instance));
    }

    // 下载bundle协程
    IEnumerator CachingCoroutine(IDoorgod doorgod)
    {
        // 初始化服务器版本列表
        yield return StartCoroutine(netVerList.Init(doorgod.serverBundleVerUrl));

        if (!netVerList.initOK)
        {
            if (onNetVerListInitError != null)
            {
                onNetVerListInitError();
            }

            yield break;
        }


        // 创建所有bundle
        CreateBundles(doorgod);

        // 开始下载
        yield return StartCoroutine(DownloadCoroutine());

        if (_downloadSuc && onBundlesReady != null)
        {
            onBundlesReady();
        }
    }


    IEnumerator DownloadCoroutine()
    {
        List<ResBundle> loadingBundles = new List<ResBundle>();

        loadingBundles.AddRange(_bundleDownAtBegin);

        var locale = PlayerPrefs.GetString("Locale");
        var localeBundles = GetLocaleBundles(locale);


        loadingBundles.AddRange(localeBundles);


        List<ResBundle> downFromNetList = new List<ResBundle>();

        foreach (var res in loadingBundles)
        {
            if (!res.IsAlreadyCaching() && !res.Streamed && !res.local)
            {
                downFromNetList.Add(res);
            }
        }


        if (downFromNetList.Count > 0 && onPreDownload != null && !onPreDownload())
        {
            while (!_downloadingAllowed)
            {
                yield return null;
            }
        }
        else
        {
            _downloadingAllowed = true;
        }


        // 下载开始启动bundle
        int i = 0;
        for (; i < downFromNetList.Count; i++)
        {
            var res = downFromNetList[i];

            if (onProgress != null)
            {
                onProgress(res, i + 1, downFromNetList.Count , true);
            }

            yield return StartCoroutine(res.LoadBundle());

            if (!res.OK)
            {
                if (onBundleLoadError != null)
                {
                    onBundleLoadError(res);
                }
                yield break;
            }

            loadingBundles.Remove(res);
        }


        // 下载剩余bundle
        for (i = 0; i < loadingBundles.Count; i++)
        {
            var res = loadingBundles[i];

            if (onProgress != null)
            {
                onProgress(res, i + 1, loadingBundles.Count , false);
            }

            yield return StartCoroutine(res.LoadBundle());

            if (!res.OK)
            {
                if (onBundleLoadError != null)
                {
                    onBundleLoadError(res);
                }
                yield break;
            }
        }

        netVerList.Clear();

        _downloadSuc = true;
    }

    void CreateBundles(IDoorgod doorgod)
    {
        CreateLocalBundles(doorgod);
        CreateNetBundles(doorgod);

        ResBundleCache.Instance.UnloadRestBundle();

        IDictionary<string, string> bundleDict;

        if (netVerList.initOK || netVerList.loadFromDiskSuc)
        {
            bundleDict = netVerList.resName2Bundle;
        }
        else
        {
            bundleDict  = localVerList.resName2Bundle;
        }

        // 将资源文件映射到bundle中
        foreach (KeyValuePair< string ,string > pair  in bundleDict)
        {
            ResBundle bundle = LookupBundleByBundleName(pair.Value);

            if (bundle != null)
            {
                _resName2Bundle[pair.Key] = bundle;

                if (pair.Key.Contains("*"))
                {
                    _resNameHasRegExp2Bundle.Add(pair.Key, bundle);
                }
            }
        }

        // 计算依赖
        DecideBundleDependencies();
    }


    // 创建本地预置bundle
    void CreateLocalBundles(IDoorgod doorgod)
    {
        foreach (SBundleVersion bundleVer in localVerList.bundlesVer)
        {
            if (_bundleName2Bundle.ContainsKey(bundleVer.bundleName))
            {
                continue;
            }


            if (bundleVer.ver == -1)
            {
                continue;
            }



            ResBundle bundle = ResBundleCache.Instance.CreateBundle(bundleVer, true, doorgod);

            _bundleName2Bundle.Add(bundleVer.bundleName, bundle);
        }
    }

    // 创建网上需要下载的bundle
    void CreateNetBundles(IDoorgod doorgod)
    {
        // 创建游戏开始时要下载的bundle
        foreach (SBundleVersion bundleVer in netVerList.downloadAtBeginning)
        {
            if (bundleVer == null)
            {
                continue;
            }

            ResBundle bundle = null;

            if (_bundleName2Bundle.ContainsKey(bundleVer.bundleName))
            {
                bundle = _bundleName2Bundle[bundleVer.bundleName];

                if (bundle.Ver >= bundleVer.ver)
                {
                    if (bundle.Streamed)
                    {
                        _bundleDownAtBegin.Add(bundle);
                    }

                    continue;
                }
            }

            bundle = ResBundleCache.Instance.CreateBundle(bundleVer, false, doorgod);

            _bundleDownAtBegin.Add(bundle);
            ResBundle oldBundle = null;
            if (_bundleName2Bundle.TryGetValue(bundleVer.bundleName, out oldBundle) && oldBundle != bundle)
            {
                oldBundle.Unload(true);
            }
            _bundleName2Bundle[bundleVer.bundleName] = bundle;

        }

        // 创建需要下载但不是游戏开始时下载的bundle
        foreach (SBundleVersion bundleVer in netVerList.bundlesVer)
        {
            SBundleVersion contain = netVerList.LookupBundleAtBegin(bundleVer.bundleName);
            if (contain != null)
            {
                continue;
            }


            if (_bundleName2Bundle.ContainsKey(bundleVer.bundleName))
            {
                var bundle2 = _bundleName2Bundle[bundleVer.bundleName];

                if (bundle2.Ver >= bundleVer.ver)
                {
                    continue;
                }
            }

            ResBundle bundle = ResBundleCache.Instance.CreateBundle(bundleVer, false, doorgod);

            ResBundle oldBundle = null;
            if (_bundleName2Bundle.TryGetValue(bundleVer.bundleName, out oldBundle) && oldBundle != bundle)
            {
                oldBundle.Unload(true);
            }
            _bundleName2Bundle[bundleVer.bundleName] = bundle;
        }



        // 创建可选下载bundle
        foreach (SBundleVersion bundleVer in netVerList.downloadLater)
        {
            if (_bundleName2Bundle.ContainsKey(bundleVer.bundleName))
            {
                var bundle = _bundleName2Bundle[bundleVer.bundleName];
                _bundleDownLater.Add(bundle);
            }
        }

    }

    void DecideBundleDependencies()
    {

        // 计算每个bundle的依赖
        foreach (ResBundle bundle in _bundleName2Bundle.Values)
        {

            bundle.DependencyList.Clear();

            foreach (string depName in bundle.DependencyNameList)
            {
                ResBundle depBundle = null;

                if (_bundleName2Bundle.TryGetValue(depName, out depBundle))
                {
                    if (depBundle.Name == bundle.Name)
                    {
                        continue;
                    }

                    if (ResBundleCache.Instance.Unloaded(depName) || !depBundle.OK)
                    {
                        bundle.Unload(true);
                    }



                    bundle.DependencyList.Add(depBundle);
                }

            }
        }
    }

    // 所有bundle
    ResBundle LookupBundleByBundleName(string name)
    {
        ResBundle bundle = null;
        _bundleName2Bundle.TryGetValue(name, out bundle);

        return bundle;
    }

    // 根据资源路径名查找bundle
    ResBundle LookupBundleByResName(string name)
    {
        ResBundle bundle = null;

        if (_resName2Bundle.TryGetValue(name, out bundle))
        {
            return bundle;
        }

        foreach (KeyValuePair<string, ResBundle> pair in _resNameHasRegExp2Bundle)
        {

            if (Regex.IsMatch(name, pair.Key, RegexOptions.IgnoreCase))
            {
                return pair.Value;
            }

        }

        return null;
    }




    // 允许开始下载
    public void AllowDownloading()
    {
        _downloadingAllowed = true;
    }


    // 以下是判断下载是否超时的逻辑


    public void RegisterLoadingBundle(ResBundle resBundle)
    {
        if (!_bundleInLoading.Contains(resBundle))
        {
            resBundle.ClearLoadingTime();
            _bundleInLoading.Add(resBundle);
        }
    }

    public void UnRegisterLoadingBundle(ResBundle resBundle)
    {
        _bundleInLoading.Remove(resBundle);
    }


    // 清理状态
    void Clear()
    {
        _bundleInLoading.Clear();
        _bundleTimeOut = false;

        _downloadSuc = false;
        _downloadingAllowed = false;

        ResBundleCache.Instance.StoreBundles(_bundleName2Bundle);

        StopAllCoroutines();
        Resources.UnloadUnusedAssets();

        // 实际文件名到bundle的映射
        _resName2Bundle.Clear();

        // 正则表达式 到bundle的映射
        _resNameHasRegExp2Bundle.Clear();

        // bundle关系
        _bundleName2Bundle.Clear();
        _bundleDownAtBegin.Clear();
        _bundleDownLater.Clear();
    }



    void Update()
    {
        if (!_downloadSuc && !_bundleTimeOut && _bundleInLoading.Count > 0)
        {
            float currentTime = Time.time;

            foreach (var bundle in _bundleInLoading)
            {
                if (bundle.CheckLoadTimeOut(currentTime))
                {
                    if (onBundleTimeOut != null)
                    {
                        onBundleTimeOut(bundle);
                    }

                    _bundleTimeOut = true;

                }
            }
        }
    }




    public static T Load<T>(string path)
    where T : UnityEngine.Object
    {
        if (!Application.isPlaying)
        {
            return Resources.Load<T>(path);
        }

        T obj = _Load<T>(path);

        if (obj == null)
        {
            obj = Resources.Load<T>(path);
        }

        return obj;
    }

    static T _Load<T>(string name)
        where T : UnityEngine.Object
    {
         ResBundle bundle = Instance.LookupBundleByResName(name);

        if (bundle != null)
        {
            T t2 =bundle.LoadRes<T>(name);
            return t2;
        }



        return Resources.Load<T>(name);
    }

    public static void LoadAsync<T>(string path, System.Action<T> onLoad)
        where T : Object
    {
        Instance.StartCoroutine(LoadCoroutine<T>(path, onLoad));
    }

    public static IEnumerator LoadCoroutine<T>(string path, System.Action<T> onLoad)
        where T : Object
    {
        ResBundle bundle = Instance.LookupBundleByResName(path);

        AsyncOperation async = null;

        if (bundle != null)
        {
            async = bundle.LoadResAsync<T>(path);
        }
        else
        {
            async = Resources.LoadAsync<T>(path);
        }

        yield return async;

        if (onLoad != null)
        {
            if (async is ResourceRequest)
            {
                onLoad((async as ResourceRequest).asset as T);
            }
            else if (async is AssetBundleRequest)
            {
                onLoad((async as AssetBundleRequest).asset as T);
            }
            else
            {
                onLoad(null);
            }

        }
    }


    public static string GetLocalStreamingAssetsUrl()
    {
        string result = null;
#if UNITY_ANDROID && !UNITY_EDITOR
        result = "jar:file://" + Application.dataPath + "!/assets/" ;
#else
        result = "file://" + Application.streamingAssetsPath + "/";
#endif
        return result;
    }
}
