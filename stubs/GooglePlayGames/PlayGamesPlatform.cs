// Stand-in for the Google Play Games plugin: sign-in and leaderboards are not rebuilt. The leaderboard "UI" prints
// the board and the best score that Social.ReportScore kept for it.
using System;
using UnityEngine;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();

        public void ShowLeaderboardUI(string leaderboardId) =>
            Console.WriteLine($"Leaderboard {leaderboardId}: " +
                (Social.best.TryGetValue(leaderboardId, out long score) ? $"best {score}" : "no score yet"));
    }
}

namespace GooglePlayGames.BasicApi
{
    // Declared only: a namespace exists for a using once it holds a type.
    internal static class Declared
    {
    }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    // Declared only: a namespace exists for a using once it holds a type.
    internal static class Declared
    {
    }
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
    // Declared only: a namespace exists for a using once it holds a type.
    internal static class Declared
    {
    }
}
