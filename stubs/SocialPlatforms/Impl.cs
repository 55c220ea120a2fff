// Stand-in for the engine's social API data classes (UnityEngine.SocialPlatforms.Impl.UserProfile, LocalUser, Score).
using System;

namespace UnityEngine.SocialPlatforms.Impl
{
    public class UserProfile : IUserProfile
    {
        public string userName { get; protected set; } = string.Empty;
        public string id { get; protected set; } = string.Empty;
    }

    // The one player of this device: signing in always succeeds.
    public class LocalUser : UserProfile, ILocalUser
    {
        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            // In this stub, signing in succeeds at once and takes its name from the
            // operating-system account. Unity's LocalUser instead passes the request to the active
            // platform.
            authenticated = true;
            userName = Environment.UserName;
            id = SystemInfo.deviceUniqueIdentifier;
            Debug.Log("Social: signed in as " + userName);
            if (callback != null)
            {
                callback(true);
            }
        }

        internal void SignOut()
        {
            authenticated = false;
            userName = string.Empty;
            id = string.Empty;
            Debug.Log("Social: signed out");
        }
    }

    public class Score : IScore
    {
        public string leaderboardID { get; private set; }
        public long value { get; private set; }
        public string userID { get; private set; }
        public DateTime date { get; private set; }
        public int rank { get; private set; }

        /// <summary>
        /// This stub derives the text from value, whereas Unity's Score takes the formatted text as
        /// a constructor argument.
        /// </summary>
        public string formattedValue
        {
            get { return value.ToString(); }
        }

        public Score(string leaderboardID, long value, string userID, DateTime date, int rank)
        {
            this.leaderboardID = leaderboardID;
            this.value = value;
            this.userID = userID;
            this.date = date;
            this.rank = rank;
        }
    }
}
