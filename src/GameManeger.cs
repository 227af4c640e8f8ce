/*
 * Runs one game round. It spawns a homing rocket below the plane every 10 s after a 5 s wait,
 * turns the plane's y position into the current height and keeps and reports the high score. It
 * shows the game-over panel once PlaneMotion.GameOver is set, and on leaving it adds this round's
 * counts to lifetime totals in PlayerPrefs. Other scripts add to the static RocketsDestroyed
 * counter.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using GooglePlayGames.BasicApi.Multiplayer;

using UnityEngine.SocialPlatforms;

public class GameManeger : MonoBehaviour
{
    public GameObject FollowRocket;
    public GameObject GameOverPanel;
    public GameObject FuelUI;
    GameObject Plane;
    public Text Text_Score_height;
    public Text Text_Score_RocketsDestroyed;
    public Text HighScoreText;
    public Text GameOverPanelCurrentScore;
    public static int CurrentHeight;

    string CurrentHeightLine;
    float Score;
    public static int HighScore;

    float TimeSpentOverAll;
    float TimeSpentInOneAttempt;

    public static int RocketsDestroyed;
    public static int BombsDestroyed;
    public static int Attempts;

    bool isPaused;

    public static bool AdsController;

    void Awake()
    {
        AdsController = true;
        // Clears the game-over flag in Awake, before any Start runs in the new scene.
        PlaneMotion.GameOver = false;
    }

    void Start()
    {
        // Attempts is always 1 here, so each exit adds one attempt to the stored total.
        Attempts = 1;

        RocketsDestroyed = 0;
        BombsDestroyed = 0;

        GameOverPanel.SetActive(false);

        InvokeRepeating(nameof(Ins_FollowRocket), 5f, 10f);

        Plane = GameObject.FindWithTag("Player");

        // PlayerPrefs returns 0 when the key is missing, so the first run starts with no high
        // score.
        HighScore = PlayerPrefs.GetInt("Highscore");
        isPaused = false;
    }

    void Update()
    {
        TimeSpentInOneAttempt = (Time.timeSinceLevelLoad / 60);
        TimeSpentOverAll = (Time.time / 60);

        if (Plane != null)
        {
            // If the plane is gone, Score keeps its last value, so the height stays frozen at game
            // over.
            Score = Plane.transform.position.y;
        }

        // The cast truncates, so a y of 12.9 gives 12 m.
        CurrentHeight = (int)Score;
        CurrentHeightLine = "Current Height: " + CurrentHeight + "m";
        Text_Score_height.text = CurrentHeightLine;

        Text_Score_RocketsDestroyed.text = "Rockets Destroyed: " + RocketsDestroyed;

        if (CurrentHeight > HighScore)
        {
            HighScore = CurrentHeight;
            // The record is saved and reported on every frame the height climbs past it, not only
            // at game over.
            PlayerPrefs.SetInt("Highscore", HighScore);

            // The result of the report is not acted on.
            Social.ReportScore(HighScore, "LEADERBOARD_ID_PLACEHOLDER", success =>
            {
            });
        }

        HighScoreText.text = "HighScore: " + HighScore + "m";

        if (PlaneMotion.GameOver)
        {
            GameOverPanelCurrentScore.text = CurrentHeightLine;

            FuelUI.SetActive(false);

            Text_Score_RocketsDestroyed.enabled = false;
            Text_Score_height.enabled = false;            
            GameOverPanel.SetActive(true);
        }
    }

    public void Lead()
    {
        PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_ID_PLACEHOLDER");
    }





    void Ins_FollowRocket()
    {
        if (Plane != null)
        {
            // Spawns 15 units straight below the plane; no rocket appears once the plane is gone.
            Vector3 InsLocation = new Vector3(Plane.transform.position.x, Plane.transform.position.y - 15f, Plane.transform.position.z);

            Instantiate(FollowRocket, InsLocation, Quaternion.identity);
        }
    }

    public void RestartGame()
    {
        AdsController = false;

        // Each stored total gains this round's value. TimeSpentInOneAttempt is the number of
        // minutes since the scene loaded.
        PlayerPrefs.SetInt("HighestAttempts", (PlayerPrefs.GetInt("HighestAttempts") + Attempts));
        PlayerPrefs.SetFloat("HighestTimeSpent", (PlayerPrefs.GetFloat("HighestTimeSpent") + TimeSpentInOneAttempt));
        PlayerPrefs.SetInt("HighestBombsDestroyed", (PlayerPrefs.GetInt("HighestBombsDestroyed") + BombsDestroyed));
        PlayerPrefs.SetInt("HighestRocketDestroyed", (PlayerPrefs.GetInt("HighestRocketDestroyed") + RocketsDestroyed));
        SceneManager.LoadScene("Project4");
    }

    public void LoadMainMenu()
    {
        // Same accumulation as RestartGame, but AdsController is left unchanged.
        PlayerPrefs.SetInt("HighestAttempts", (PlayerPrefs.GetInt("HighestAttempts") + Attempts));
        PlayerPrefs.SetFloat("HighestTimeSpent", (PlayerPrefs.GetFloat("HighestTimeSpent") + TimeSpentInOneAttempt));
        PlayerPrefs.SetInt("HighestBombsDestroyed", (PlayerPrefs.GetInt("HighestBombsDestroyed") + BombsDestroyed));
        PlayerPrefs.SetInt("HighestRocketDestroyed", (PlayerPrefs.GetInt("HighestRocketDestroyed") + RocketsDestroyed));
        SceneManager.LoadScene("MainMenu");
    }
}
