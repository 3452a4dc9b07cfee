// Stand-in for Unity's UnityEngine.SocialPlatforms.Impl.UserProfile (platform services not available here): a player's name and id.
namespace UnityEngine.SocialPlatforms.Impl
{
    public class UserProfile : IUserProfile
    {
        public UserProfile(string userName, string id)
        {
            this.userName = userName;
            this.id = id;
        }

        public string userName { get; private set; }
        public string id { get; private set; }
    }
}
