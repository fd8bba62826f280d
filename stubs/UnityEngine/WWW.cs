// Stand-in for the Unity engine: WWW (a real HTTP GET, or a POST with a form, in the background), WWWForm, AssetBundle.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class WWW : YieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient();

        volatile bool done;
        byte[] _bytes = new byte[0];
        string _error;

        public WWW(string url) : this(url, null) { }

        public WWW(string url, WWWForm form)
        {
            this.url = url;
            Task.Run(() => Fetch(form));
        }

        async Task Fetch(WWWForm form)
        {
            try
            {
                if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                    _bytes = File.ReadAllBytes(new Uri(url).LocalPath);
                else
                {
                    using HttpResponseMessage r = form == null
                        ? await client.GetAsync(url)
                        : await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
                    _bytes = await r.Content.ReadAsByteArrayAsync();
                    if (!r.IsSuccessStatusCode) _error = (int)r.StatusCode + " " + r.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                _error = e.Message;
            }
            done = true;
        }

        internal override bool IsDone => done;

        public string url { get; }
        public bool isDone => done;
        /// <summary>
        /// Only 0 or 1 here; Unity reports the download's progress.
        /// </summary>
        public float progress => done ? 1f : 0f;
        public string error => done ? _error : null;
        public byte[] bytes => done ? _bytes : new byte[0];
        public string text
        {
            get
            {
                byte[] b = bytes;
                int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(b, skip, b.Length - skip);
            }
        }

        // Bundles can't be read here: the download is real, the bundle is always missing.
        public AssetBundle assetBundle => null;

        /// <summary>
        /// Ignores the version and caches nothing, unlike Unity.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string url, int version) => new WWW(url);

        public void Dispose() { }
    }

    public sealed class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
    }

    public sealed class AssetBundle : Object
    {
        /// <summary>
        /// Null here, and LoadAsync is done at once; Unity loads the named asset.
        /// </summary>
        public Object Load(string name, Type type) => null;
        public AssetBundleRequest LoadAsync(string name, Type type) => new AssetBundleRequest { done = true };
        public void Unload(bool unloadAllLoadedObjects) { }
    }

    public sealed class AssetBundleRequest : AsyncOperation
    {
        public Object asset => null;
    }
}
