// Stand-in for the Facebook SDK for Unity: never logged in; a login answers as cancelled.
using System.Collections.Generic;
using Facebook;
using UnityEngine;

public sealed class FB : ScriptableObject
{
    public static bool IsInitialized { get; private set; }
    public static bool IsLoggedIn => false;
    public static string UserId => "";

    /// <summary>
    /// The SDK sets up its platform component and calls onInitComplete once that is ready; this
    /// stub sets IsInitialized and calls back at once, inside Init.
    /// </summary>
    public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null, string authResponse = null)
    {
        IsInitialized = true;
        onInitComplete?.Invoke();
    }

    public static void ActivateApp() { }
    public static void Logout() { }

    public static void Login(string scope = "", FacebookDelegate callback = null)
    {
        callback?.Invoke(new FBResult("{\"is_logged_in\":false,\"user_id\":\"\",\"cancelled\":true}"));
    }

    /// <summary>
    /// No Graph API request is made here: the callback runs at once with an error.
    /// </summary>
    public static void API(string query, HttpMethod method, FacebookDelegate callback = null, Dictionary<string, string> formData = null)
    {
        callback?.Invoke(new FBResult("{}", "not logged in"));
    }

    public sealed class AppEvents
    {
        public static void LogPurchase(float logPurchase, string currency = "USD", Dictionary<string, object> parameters = null) { }
    }

    public abstract class CompiledFacebookLoader : MonoBehaviour
    {
        protected abstract IFacebook fb { get; }
    }
}

public class FBResult
{
    public FBResult(string text, string error = null) { Text = text; Error = error; }
    public string Text { get; }
    public string Error { get; }
}

namespace Facebook
{
    public delegate void InitDelegate();
    public delegate void FacebookDelegate(FBResult result);
    public delegate void HideUnityDelegate(bool isUnityShown);

    public enum HttpMethod { GET, POST, DELETE }
    public enum IfNotExist { AddNewGameObject, ReturnNull }

    public interface IFacebook { }

    public abstract class AbstractFacebook : MonoBehaviour { }

    public class IOSFacebook : AbstractFacebook, IFacebook { }

    public class FBComponentFactory
    {
        public static T GetComponent<T>(IfNotExist ifNotExist = IfNotExist.AddNewGameObject) where T : MonoBehaviour
        {
            GameObject go = GameObject.Find("FacebookComponents");
            T c = go ? go.GetComponent<T>() : null;
            if (!c && ifNotExist == IfNotExist.AddNewGameObject)
            {
                if (!go) { go = new GameObject("FacebookComponents"); Object.DontDestroyOnLoad(go); }
                c = go.AddComponent<T>();
            }
            return c;
        }
    }
}
