using UnityEngine;

using GooglePlayGames;

public class PlayGamesScript : MonoBehaviour
{
    /// <summary>
    /// Shows the board that GameManeger reports each new best height to.
    /// </summary>
    public static void ShowLeaderboardsUI()
    {
        PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_ID_PLACEHOLDER");
    }
}
