// Stand-in for Unity's Social: a local sign-in service that keeps the best score per board.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        // Host-facing (not Unity API): whether sign-in succeeds, and the best score reported per board id.
        public static bool SignInSucceeds = true;
        public static readonly Dictionary<string, long> Scores = new Dictionary<string, long>();

        static ILocalUser user = new LocalUser();
        public static ILocalUser localUser { get { return user; } }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            long best;
            if (!Scores.TryGetValue(board, out best) || score > best) Scores[board] = score;
            if (callback != null) callback(true);
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (callback != null) callback(true);
        }

        public static ILeaderboard CreateLeaderboard() { return new SocialPlatforms.Leaderboard(); }

        public static void ShowLeaderboardUI()
        {
            if (Scores.Count == 0) Debug.Log("Leaderboard: no scores");
            foreach (var board in Scores) Debug.Log("Leaderboard " + board.Key + ": " + board.Value);
        }

        // Forgets sign-in and scores; part of Engine.Reset.
        internal static void ResetState()
        {
            SignInSucceeds = true;
            Scores.Clear();
            user = new LocalUser();
        }
    }
}
