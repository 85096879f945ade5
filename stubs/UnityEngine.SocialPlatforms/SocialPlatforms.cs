// Stand-in for Unity's UnityEngine.SocialPlatforms interfaces and the local implementation behind Social.
using System;
using System.Collections.Generic;

namespace UnityEngine.SocialPlatforms
{
    /// <summary>
    /// Unity's ILocalUser also extends IUserProfile and has friends, underage and LoadFriends; this
    /// one keeps only sign-in.
    /// </summary>
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
        bool authenticated { get; }
    }

    public interface IScore
    {
        string leaderboardID { get; set; }
        long value { get; set; }
    }

    public interface ILeaderboard
    {
        string id { get; set; }
        IScore[] scores { get; }
        void LoadScores(Action<bool> callback);
    }

    public interface IAchievement
    {
        string id { get; set; }
        double percentCompleted { get; set; }
    }

    class LocalUser : ILocalUser
    {
        public bool authenticated { get; private set; }
        public void Authenticate(Action<bool> callback)
        {
            authenticated = Social.SignInSucceeds;
            if (callback != null) callback(authenticated);
        }
    }

    class Score : IScore
    {
        public string leaderboardID { get; set; }
        public long value { get; set; }
    }

    class Leaderboard : ILeaderboard
    {
        public string id { get; set; }
        public IScore[] scores { get; private set; } = new IScore[0];
        public void LoadScores(Action<bool> callback)
        {
            long best;
            scores = Social.Scores.TryGetValue(id ?? "", out best)
                ? new IScore[] { new Score { leaderboardID = id, value = best } }
                : new IScore[0];
            if (callback != null) callback(true);
        }
    }
}
