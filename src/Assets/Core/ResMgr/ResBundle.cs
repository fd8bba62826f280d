/*
 * Wraps one bundle record and loads it as a Unity AssetBundle, after first loading every bundle in
 * DependencyList. LoadBundle is a coroutine guarded by the _loading flag, so overlapping callers
 * wait instead of starting a second request. It sets OK once the bundle and its dependencies are
 * ready, and LoadRes and LoadResAsync then read assets from the bundle. A local bundle with
 * streamed 0 never downloads: it is marked OK at once and its assets come from Resources. The
 * progress, isDone and timeout members read the WWW request, which exists only while a download
 * attempt runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Core.Helper;
using UnityEngine;

namespace Assets.Core.ResMgr
{
    public class ResBundle
    {
        /// <summary>
        /// doorgod is only read when building a non-local URL, so it can be null for local bundles.
        /// </summary>
        public ResBundle(SBundleVersion bundleData, bool local, IDoorgod doorgod = null)
        {
            this.bundleVerData = bundleData;
            this.local = local;
            _doorgod = doorgod;
        }

        public List<string> DependencyNameList
        {
            get { return bundleVerData.depends_name; }
        }
        public SBundleVersion bundleVerData
        {
            get;
            private set;
        }

        public string Name
        {
            get { return bundleVerData.bundleName; }
        }

        public int Ver
        {
            get { return bundleVerData.ver; }
        }

        public bool Streamed
        {
            get { return bundleVerData.streamed == 1; }
        }

        public bool local
        {
            get;
            private set;
        }

        public bool OK
        {
            get;
            private set;
        }

        /// <summary>
        /// True whenever no request is in flight, including before any load and after a finished
        /// one.
        /// </summary>
        public bool isDone
        {
            get
            {
                if (_www != null)
                {
                    return _www.isDone;
                }
                return true;
            }
        }

        /// <summary>
        /// Averages this bundle's progress with each dependency's, recursing through theirs. For
        /// example, own OK (1) with dependencies at 0.5 and 0 gives (1 + 0.5 + 0) / 3 = 0.5.
        /// </summary>
        public float progress
        {
            get
            {
                float curProgress = 0f;
                if (_www != null)
                {
                    curProgress = _www.progress;
                }
                if (OK)
                {
                    curProgress = 1f;
                }
                float prog = curProgress;
                foreach (var bundle in DependencyList)
                {
                    prog += bundle.progress;
                }
                return prog / (1 + DependencyList.Count);
            }
        }

        public List<ResBundle> DependencyList = new List<ResBundle>();
        protected AssetBundle assetBundle;

        /// <summary>
        /// Clears OK and the loading flag even when no bundle was loaded, so a later LoadBundle
        /// call starts over.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects = true)
        {
            if (assetBundle != null)
            {
                assetBundle.Unload(unloadAllLoadedObjects);

                GameObject.Destroy(assetBundle);
                assetBundle = null;
            }

            OK = false;
            _loading = false;
            _www = null;
        }

        //assetbundle不能重复从网络加载，会提示Can't load 相关的信息，所以设计成如下，有需要此bundle的，就坐在这等吧
        private bool _loading = false;
        /// <summary>
        /// A second caller spins here, yielding the current progress each frame, until the first
        /// load finishes. It then finds OK set and does nothing more.
        /// </summary>
        public IEnumerator LoadBundle()
        {
            while (_loading)
            {
                yield return progress;
            }
            _loading = true;
            if (!OK)
            {
                if (local && bundleVerData.streamed == 0)
                {
                    OK = true;
                    _loading = false;
                    yield break;
                }

                bool bDependStateOK = true;
                // Each dependency's enumerator is driven inline, so its yields pass up to the
                // caller. One failed dependency skips this bundle's download and leaves OK false,
                // but the remaining dependencies are still loaded.
                foreach (ResBundle deps in DependencyList)
                {
                    IEnumerator depLoading = deps.LoadBundle();
                    while (depLoading.MoveNext())
                    {
                        yield return depLoading.Current;
                    }
                    bDependStateOK = bDependStateOK && deps.OK;
                }

                if (bDependStateOK)
                {
                    string url = GetDownloadURL();
                    do
                    {
                        // nRetryTime is a field that is only incremented here, so the count
                        // carries over between calls: the first call can make two attempts, and
                        // any call after that makes one.
                        ++nRetryTime;

                        // With no network, waits 0.2 seconds and checks once more; if still
                        // unreachable, the attempt loop ends without a request.
                        if (Application.internetReachability == NetworkReachability.NotReachable)
                        {
                            yield return new WaitForSeconds(0.2f);
                            if (Application.internetReachability == NetworkReachability.NotReachable)
                            {
                                break;
                            }
                        }

                        // The request is registered with ResourceMgr.Instance only for its
                        // lifetime and unregistered as soon as it completes.
                        ResourceMgr.Instance.RegisterLoadingBundle(this);
                        // Unity keys its cache on URL and version number, so raising ver in the
                        // list forces a fresh download from the same URL.
                        _www = WWW.LoadFromCacheOrDownload(url, Ver);

                        yield return _www;

                        ResourceMgr.Instance.UnRegisterLoadingBundle(this);

                        // Success needs both no error and a non-null assetBundle. Any other
                        // outcome is reported through PostErrInfo and followed by a 0.5 second
                        // pause before the loop condition is checked.
                        if (_www.isDone && (_www.error == null))
                        {
                            assetBundle = _www.assetBundle;
                            if (assetBundle != null)
                            {
                                OK = true;
                                break;
                            }
                            else
                            {
                                DRAVEVANHelper.PostErrInfo(url, "assetbundle is null");
                            }
                        }
                        if (_www.error != null)
                        {
                            DRAVEVANHelper.PostErrInfo(url, _www.error);
                        }

                        yield return new WaitForSeconds(0.5f);

                    } while (nRetryTime < 2);
                }
                // Dropping the request makes isDone true and stops CheckLoadTimeOut from reporting
                // on a finished load.
                _www = null;
            }
            _loading = false;
        }

        /// <summary>
        /// Local bundles load from the streaming assets URL; others have their name appended to the
        /// doorgod's cdnUrl.
        /// </summary>
        private string GetDownloadURL()
        {
            string strUrl = string.Empty;
            if (local)
            {
                strUrl = ResourceMgr.GetLocalStreamingAssetsUrl() + bundleVerData.bundleName;
            }
            else
            {
                strUrl = (_doorgod.cdnUrl + bundleVerData.bundleName);
            }
            return strUrl;
        }

        /// <summary>
        /// Uses the same URL and Ver as the download, so it agrees with what
        /// LoadFromCacheOrDownload would find in the cache.
        /// </summary>
        public bool IsAlreadyCaching()
        {
            string url = GetDownloadURL();
            bool bSuccess = Caching.IsVersionCached(url, Ver);
            return bSuccess;
        }

        public void ClearLoadingTime()
        {
            fLastLoadingTime = Time.time;
            fLastLoadingProgress = 0f;
        }

        /// <summary>
        /// Compares progress against a checkpoint once at least 35 seconds of game time have passed
        /// since it. For example, after ClearLoadingTime at t=10 with progress 0, a call at t=45
        /// still at 0 returns true. If progress is 0.3 instead, it returns false and moves the
        /// checkpoint to t=45, progress 0.3.
        /// </summary>
        public bool CheckLoadTimeOut(float fGameTime)
        {
            bool bTimeOut = false;
            if (fGameTime - fLastLoadingTime >= 35f)
            {
                // With no request in flight, it returns false without moving the checkpoint.
                if (_www == null)
                {
                    return false;
                }
               if (Mathf.Abs(fLastLoadingProgress - _www.progress) < float.Epsilon)
                {
                    bTimeOut = true;
                }

                fLastLoadingTime = fGameTime;
                fLastLoadingProgress = _www.progress;
            }
            return bTimeOut;
        }

        public T LoadRes<T>(string name) where T : UnityEngine.Object
        {
            // Assets of local non-streamed bundles come from Resources by name, whether or not
            // LoadBundle ran.
            if (local && bundleVerData.streamed == 0)
            {
                return Resources.Load<T>(name);
            }

            // Returns null when the bundle is not loaded, so callers must check the result.
            if (assetBundle == null)
            {
                return default(T);
            }

            return assetBundle.Load(name, typeof(T)) as T;
        }

        public AsyncOperation LoadResAsync<T>(string name) where T : UnityEngine.Object
        {
            if (local && bundleVerData.streamed == 0)
            {
                return Resources.LoadAsync<T>(name);
            }

            // Null here means no operation was started, so callers must check it before waiting on
            // it.
            if (assetBundle == null)
            {
                return null;
            }
            return assetBundle.LoadAsync(name, typeof(T));
        }

        protected int nRetryTime = 0;
        protected float fLastLoadingTime = 0f;
        protected float fLastLoadingProgress = 0f;
        private IDoorgod _doorgod;
        UnityEngine.WWW _www;

        public override string ToString()
        {
            return string.Concat("Name:", Name, " Ver:", Ver, " Streamed:", Streamed, " local:", local, "url:", GetDownloadURL());
        }

        public bool BundleExist()
        {
            return assetBundle != null;
        }
    }
}
