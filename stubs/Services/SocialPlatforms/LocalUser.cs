// Stand-in for Unity's UnityEngine.SocialPlatforms.Impl.LocalUser (platform services not available here): a player who signs in at once.
using System;

namespace UnityEngine.SocialPlatforms.Impl
{
    public class LocalUser : ILocalUser
    {
        public LocalUser(string userName, string id)
        {
            this.userName = userName;
            this.id = id;
        }

        public string userName { get; private set; }
        public string id { get; private set; }
        public bool authenticated { get; internal set; }

        public void Authenticate(Action<bool, string> callback)
        {
            authenticated = true;
            Debug.Log("[Social] signed in as " + userName);
            if (callback != null)
                callback(true, null);
        }
    }
}
