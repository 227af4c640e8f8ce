/*
 * Provides the shared base for scene tests and checks the MainMenu scene: stored totals and the
 * ads line, the statistics panel, the rating prompt rules, the play button and the decorative
 * bombs. SceneTest's constructor resets input, played sounds and stored totals before each test.
 * Parallel runs are disabled for the assembly, because Engine, Host and PlayerPrefs are static and
 * the PlayerPrefs stub keeps its values in a single file.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Loads the example's scenes fresh, with no stored totals and no input held.</summary>
public abstract class SceneTest
{
    protected SceneTest()
    {
        // As when the program starts: statics hold their defaults.
        MainMenuDisgn.RepeatInvokeOnce = false;
        Host.Register();
        // DeleteAll also removes the stub's file, so totals from earlier tests or runs cannot leak
        // in.
        PlayerPrefs.DeleteAll();
        Engine.HeldKeys.Clear();
        Engine.Touches.Clear();
        Engine.Played.Clear();
    }

    /// <summary>
    /// Only active objects are counted, so deactivated copies with the tag are left out.
    /// </summary>
    protected static int Count(string tag) => Engine.Objects.Count(o => o.activeSelf && o.tag == tag);

    /// <summary>
    /// Takes the first object with exactly this name, and throws if there is none, as First does on
    /// no match.
    /// </summary>
    protected static T Find<T>(string name) => Engine.Objects.First(o => o.name == name).GetComponent<T>();

    /// <summary>
    /// Host.Click reports false when the button is not on screen, and the assert turns that into a
    /// failure naming the method. Tests that expect a missing button call Host.Click directly.
    /// </summary>
    protected static void Click(string method) => Assert.True(Host.Click(method), method + " is not on the screen");

    /// <summary>What the program prints while the action runs.</summary>
    protected static string Printed(Action action)
    {
        // Console output is swapped for a buffer and restored in finally, so a failing action does
        // not leave later output captured.
        TextWriter screen = Console.Out;
        var printed = new StringWriter();
        Console.SetOut(printed);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(screen);
        }
        return printed.ToString();
    }
}

public class MenuTests : SceneTest
{
    [Fact]
    public void MenuShowsStoredTotalsAndTheAdsLine()
    {
        PlayerPrefs.SetInt("Highscore", 1000);
        PlayerPrefs.SetInt("HighestAttempts", 3);
        PlayerPrefs.SetInt("HighestRocketDestroyed", 4);
        PlayerPrefs.SetInt("HighestBombsDestroyed", 5);
        PlayerPrefs.SetFloat("HighestTimeSpent", 7.9f);
        Host.Load("MainMenu");
        Engine.Step(1 / 60f);
        string screen = Host.Screen();
        Assert.Contains("HighScoreText: HighScore: 1000m", screen);
        // At exactly 1000 the line still asks for 1000m, while 1001 below gives No More Ads. The
        // line therefore changes only above 1000 and is re-read every frame.
        Assert.Contains("RemoveAddsInformer: Reach 1000m To Remove Ads!", screen);
        Assert.DoesNotContain("Attempts_Text", screen);

        Click("OpenStatisticsPanel");
        Engine.Step(1 / 60f);
        screen = Host.Screen();
        Assert.Contains("Attempts_Text: Attempts: 3", screen);
        Assert.Contains("RocketsDestroyed_Text: Rockets Destroyed: 4", screen);
        Assert.Contains("Bombs_Destroyed: Bombs Destroyed: 5", screen);
        // 7.9 stored minutes shows as 7, so the time is cut down to whole minutes, not rounded.
        Assert.Contains("TimeSpent_Text: Time Spent: 7 mins", screen);

        PlayerPrefs.SetInt("Highscore", 1001);
        Engine.Step(1 / 60f);
        Assert.Equal("No More Ads!", Find<UnityEngine.UI.Text>("RemoveAddsInformer").text);
    }

    [Fact]
    public void StatisticsPanelAddsMenuMinutesOnceAndPausesTheBombs()
    {
        Host.Load("MainMenu");
        Engine.Run(90);
        // Five bombs at once fits a bomb every 0.3 s that lasts 1.5 s.
        Assert.Equal(5, Count("DropBomb"));

        Click("OpenStatisticsPanel");
        Engine.Step(1 / 60f);
        Assert.Contains("TimeSpent_Text: Time Spent: 1 mins", Host.Screen());
        // 90 seconds in the menu is stored as 1.5 minutes and shown cut down to 1.
        Assert.Equal(1.5f, PlayerPrefs.GetFloat("HighestTimeSpent"), 0.01f);
        // One of the five bombs goes at the click and the rest within a second, while the panel
        // keeps new ones from spawning.
        Assert.Equal(4, Count("DropBomb"));
        Engine.Run(1);
        Assert.Equal(0, Count("DropBomb"));

        Click("CloseStatisticsPanel");
        Assert.Contains("Panels: MainMenuPanel", Host.Screen());
        Engine.Run(1);
        Assert.True(Count("DropBomb") > 0);
        Click("OpenStatisticsPanel");
        // Opening the panel again right away adds nothing. The two seconds since the first opening
        // are added only on play: 1.5 + 2/60 ≈ 1.53.
        Assert.Equal(1.5f, PlayerPrefs.GetFloat("HighestTimeSpent"), 0.01f);
        Click("LoadGameScene");
        Assert.Equal(1.53f, PlayerPrefs.GetFloat("HighestTimeSpent"), 0.01f);
    }

    /// <summary>
    /// 15 attempts with nothing stored shows the prompt. 20 with Later shows it, Never blocks it,
    /// and 14 with Later does not, being neither 15 nor a multiple of ten.
    /// </summary>
    [Theory]
    [InlineData(15, "", true)]
    [InlineData(20, "Later", true)]
    [InlineData(20, "Never", false)]
    [InlineData(14, "Later", false)]
    public void RatingPromptShowsAtFifteenOrWhenLaterMeetsATen(int attempts, string stored, bool shown)
    {
        PlayerPrefs.SetInt("HighestAttempts", attempts);
        PlayerPrefs.SetString("RateOption", stored);
        Host.Load("MainMenu");
        Engine.Step(1 / 60f);
        Assert.Equal(shown, Host.Screen().Contains("RateUsPanel"));
        // While the prompt is up the play button must be off screen, so the click result is the
        // opposite of shown.
        Assert.Equal(!shown, Host.Click("LoadGameScene"));
    }

    /// <summary>
    /// Only OpenURL prints the store link, storing Rated. Later and Never store their own names,
    /// and closing stores nothing, so the missing-key default remains.
    /// </summary>
    [Theory]
    [InlineData("OpenURL", "Rated")]
    [InlineData("Later", "Later")]
    [InlineData("Never", "Never")]
    [InlineData("CloseRateUsPanel", "")]
    public void EachRatingChoiceStoresItsOwnAndBringsPlayBack(string choice, string stored)
    {
        PlayerPrefs.SetInt("HighestAttempts", 15);
        Host.Load("MainMenu");
        Engine.Step(1 / 60f);
        string printed = Printed(() => Click(choice));
        Assert.Equal(stored, PlayerPrefs.GetString("RateOption"));
        Assert.Equal(choice == "OpenURL", printed.Contains("https://play.google.com/store/apps/details?id="));
        // Every choice hides the prompt and brings back the main panel with its play button.
        Assert.Contains("Panels: MainMenuPanel, LoadGameSceneButt\n", Host.Screen());
    }

    [Fact]
    public void PlayExplodesTheMenuBombsForASecondThenLoadsTheGame()
    {
        Host.Load("MainMenu");
        Engine.Run(30);
        Assert.True(Count("DropBomb") > 0);
        Click("LoadGameScene");
        Engine.Step(1 / 60f);
        // A frame after the first click the play button can still be clicked.
        Click("LoadGameScene");
        Assert.Equal(0, Count("DropBomb"));
        Engine.Run(0.9f);
        // The scene must change between 0.9 and 1.1 seconds after the click.
        Assert.Equal("MainMenu", Engine.SceneName);
        Assert.Equal(0, Count("DropBomb"));
        Click("OpenStatisticsPanel");
        // 0.5 minutes covers only the 30 seconds before play, since the 0.01 tolerance leaves no
        // room for the 0.9 s after the click.
        Assert.Equal(0.5f, PlayerPrefs.GetFloat("HighestTimeSpent"), 0.01f);
        Engine.Run(0.2f);
        Assert.Equal("Project4", Engine.SceneName);
    }

    [Fact]
    public void MenuBombFallsEveryThreeTenthsBetweenX1AndX2AndLastsOneAndAHalfSeconds()
    {
        Host.Load("MainMenu");
        Engine.Run(0.25f);
        // One bomb is present a quarter-second in, so the first one falls before the 0.3 s
        // interval has passed.
        Assert.Equal(1, Count("DropBomb"));
        Engine.Run(3);
        GameObject[] bombs = Engine.Objects.Where(o => o.activeSelf && o.tag == "DropBomb").ToArray();
        // At 3.25 s five bombs are live, the number a 0.3 s interval and a 1.5 s lifetime give
        // (1.5 / 0.3 = 5).
        Assert.Equal(5, bombs.Length);
        Assert.All(bombs, b => Assert.InRange(b.transform.position.x, -4, 4));
        Assert.All(bombs, b => Assert.Equal(10, b.transform.position.y));
    }
}
