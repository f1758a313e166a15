// Stand-in for UnityEngine.SocialPlatforms: the interfaces a sign-in platform fills.
using System;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        string userName { get; }
        void Authenticate(Action<bool, string> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
    }
}
