// Stand-in for the engine's Social API: no user is ever found.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        public static void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback)
        {
            callback(new IUserProfile[0]);
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
    }
}
