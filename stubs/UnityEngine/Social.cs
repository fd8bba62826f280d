// Stand-in for the Unity engine: Social (Game Center); the local user is never signed in and no sign-in callback ever comes.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        public static ILocalUser localUser { get; } = new LocalUser();

        sealed class LocalUser : ILocalUser
        {
            public string id => "0";
            public string userName => "";
            public void Authenticate(Action<bool> callback) { }
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string id { get; }
        string userName { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        void Authenticate(Action<bool> callback);
    }
}
