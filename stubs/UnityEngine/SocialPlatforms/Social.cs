// Stand-in for Unity's social platform API, not Unity's own code: sign-in services are not
// rebuilt, so the local user is never signed in.
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        Texture2D image { get; }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        private class LocalUser : ILocalUser
        {
            public bool authenticated { get { return false; } }
            public Texture2D image { get { return null; } }
        }

        public static ILocalUser localUser { get; } = new LocalUser();
    }
}
