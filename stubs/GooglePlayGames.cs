// A plain stand-in for Google Play Games (namespaces GooglePlayGames, UnityEngine.SocialPlatforms and
// Unity's Social), a sign-in service that is not on these machines: signing in succeeds, and each
// reported achievement goes to the log and into a list that can be read.
using System;
using System.Collections.Generic;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static bool DebugLogEnabled;

        public static void Activate() { UnityEngine.Debug.Log("Google Play Games active"); }
    }
}

namespace GooglePlayGames.BasicApi { }

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine
{
    public static class Social
    {
        class LocalUser : SocialPlatforms.ILocalUser
        {
            public bool authenticated { get; set; }

            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                Debug.Log("signed in to Google Play Games");
                callback(true);
            }
        }

        static readonly LocalUser user = new LocalUser();
        /// <summary>The achievements reported in this run, in order.</summary>
        public static readonly List<string> achievements = new List<string>();

        public static SocialPlatforms.ILocalUser localUser { get { return user; } }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Debug.Log("achievement " + achievementID + ": " + progress);
            achievements.Add(achievementID);
            callback(true);
        }

        internal static void SignOut()
        {
            user.authenticated = false;
            achievements.Clear();
        }
    }
}
