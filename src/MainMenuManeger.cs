/*
 * Drives the main menu: it shows lifetime stats read from PlayerPrefs, switches between the menu
 * and statistics panels, asks for a rating at set attempt counts and starts the game scene after a
 * one-second delay. The delay coroutine raises the static IsIns for that second, which the menu
 * bomb scripts watch, then sets LoadDelay so the next Update loads the scene. Menu time is added
 * to the stored minutes in two parts, one by the statistics panel and one by LoadGameScene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;

public class MainMenuManeger : MonoBehaviour
{
    public Text HighScoreText;
    int HighScore;
    int RocketDestroyed;
    int Attempts;
    int BombsDestroyed;
    int TimeSpent;
    bool LoadDelay;

    public GameObject StatisticsPanel;
    public GameObject MainMenuPanel;
    public Text High_Score_Text;
    public Text Attempts_Text;
    public Text TimeSpent_Text;
    public Text RocketsDestroyed_Text;
    public Text Bombs_Destroyed;
    public static bool IsIns;
    public static bool StatisticsPanelOpened;
    private float TimeSpentSinceLoad;
    private float TimeAddedSinceLoad;

    private bool SetOnesInEachLoad;

    public GameObject RateUsPanel;
    public GameObject LoadGameSceneButt;

    public Text RemoveAddsInformer;

    void Awake()
    {
        RateUsPanel.SetActive(false);

        StatisticsPanelOpened = false;

        StatisticsPanel.SetActive(false);
        MainMenuPanel.SetActive(true);
    }

    void Start()
    {
        // The prompt appears at exactly 15 stored attempts whatever answer is stored. With "Later"
        // it also returns at every multiple of ten attempts, such as 20 or 30.
        if (PlayerPrefs.GetInt("HighestAttempts") == 15)
        {
            LoadGameSceneButt.SetActive(false);
            RateUsPanel.SetActive(true);
        }

        if (PlayerPrefs.GetString("RateOption") == "Later" && PlayerPrefs.GetInt("HighestAttempts") % 10 == 0)
        {
            LoadGameSceneButt.SetActive(false);
            RateUsPanel.SetActive(true);
        }


        SetOnesInEachLoad = true;
        IsIns = false;

        HighScore = PlayerPrefs.GetInt("Highscore");

        RocketDestroyed = PlayerPrefs.GetInt("HighestRocketDestroyed");
        Attempts = PlayerPrefs.GetInt("HighestAttempts");
        BombsDestroyed = PlayerPrefs.GetInt("HighestBombsDestroyed");

    }

    void Update()
    {
        // A high score of exactly 1000 still shows the goal message.
        if (PlayerPrefs.GetInt("Highscore") <= 1000)
        {
            RemoveAddsInformer.text = "Reach 1000m To Remove Ads!";
        }
        else
        {
            RemoveAddsInformer.text = "No More Ads!";
        }


        // Minutes since the menu scene loaded; both time additions use this value.
        TimeSpentSinceLoad = (Time.timeSinceLevelLoad / 60);

        // HighScore is read in Start, so these texts keep the value read at load.
        string HighScoreLine = "HighScore: " + HighScore + "m";
        HighScoreText.text = HighScoreLine;
        High_Score_Text.text = HighScoreLine;

        RocketsDestroyed_Text.text = "Rockets Destroyed: " + RocketDestroyed;

        Attempts_Text.text = "Attempts: " + Attempts;

        TimeSpent_Text.text = "Time Spent: " + TimeSpent + " mins";

        Bombs_Destroyed.text = "Bombs Destroyed: " + BombsDestroyed;

        // Load_Delay sets this one second after LoadGameScene is called.
        if (LoadDelay)
        {
            SceneManager.LoadScene("Project4");
            StopCoroutine("Load_Delay");
            LoadDelay = false;
        }
    }

    public void LoadGameScene()
    {
        // A tap during the load delay changes nothing.
        if (IsIns)
            return;
        // Menu minutes not yet added by the statistics panel are added to the stored total before leaving.
        PlayerPrefs.SetFloat("HighestTimeSpent", (PlayerPrefs.GetFloat("HighestTimeSpent") + TimeSpentSinceLoad - TimeAddedSinceLoad));
        // Stops OpenStatisticsPanel from adding menu time again during the delay.
        SetOnesInEachLoad = false;

        StartCoroutine("Load_Delay");
    }

    public void showleader()
    {
        PlayGamesScript.ShowLeaderboardsUI();
    }

    public void OpenStatisticsPanel()
    {
        // Adds menu time only once per load: opening the panel at 2 min stores +2 and records 2,
        // so leaving at 5 min adds only the remaining 3.
        if (SetOnesInEachLoad)
        {
            PlayerPrefs.SetFloat("HighestTimeSpent", (PlayerPrefs.GetFloat("HighestTimeSpent") + TimeSpentSinceLoad));
            TimeAddedSinceLoad = TimeSpentSinceLoad;
            SetOnesInEachLoad = false;
        }
        // Truncated to whole minutes for display.
        TimeSpent = (int)PlayerPrefs.GetFloat("HighestTimeSpent");

        // Lets MainMenuDisgn restart its bomb spawning when the panel closes.
        MainMenuDisgn.RepeatInvokeOnce = false;
        StatisticsPanelOpened = true;
        MainMenuPanel.SetActive(false);
        StatisticsPanel.SetActive(true);
    }

    public void CloseStatisticsPanel()
    {
        StatisticsPanelOpened = false;
        StatisticsPanel.SetActive(false);
        MainMenuPanel.SetActive(true);
    }

    IEnumerator Load_Delay()
    {
        LoadDelay = false;

        // While IsIns is true, LoadGameScene ignores taps, menu bombs burst and bomb spawning
        // stops.
        IsIns = true;
        yield return new WaitForSeconds(1f);
        IsIns = false;
        LoadDelay = true;
    }

    public void OpenURL()
    {
        // Storing "Rated" ends the every-tenth-attempt prompt, which needs "Later".
        PlayerPrefs.SetString("RateOption", "Rated");
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.Calmelio.SkyWars");
        RateUsPanel.SetActive(false);
        LoadGameSceneButt.SetActive(true);
    }

    public void CloseRateUsPanel()
    {
        RateUsPanel.SetActive(false);
        LoadGameSceneButt.SetActive(true);
    }

    public void Never()
    {
        PlayerPrefs.SetString("RateOption", "Never");
        RateUsPanel.SetActive(false);
        LoadGameSceneButt.SetActive(true);
    }

    public void Later()
    {
        PlayerPrefs.SetString("RateOption", "Later");
        RateUsPanel.SetActive(false);
        LoadGameSceneButt.SetActive(true);
    }
}
