using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests : SceneTest
{
    static GameObject Plane => GameObject.FindWithTag("Player");

    static void Fly(float seconds, KeyCode key = KeyCode.RightArrow)
    {
        Engine.HeldKeys.Add(key);
        Engine.Run(seconds);
        Engine.HeldKeys.Remove(key);
    }

    static void EndGame()
    {
        PlaneFuel.Fuel = 0;
        Engine.Step(1 / 60f);
        Engine.Step(1 / 60f);
    }

    [Fact]
    public void LeaderboardShowsTheBestHeightFromTheGameOverPanelAndTheMenu()
    {
        Host.Load("Project4");
        Plane.GetComponent<PlaneMotion>().ClimbSpeed = 100;
        Fly(2);
        EndGame();
        int best = PlayerPrefs.GetInt("Highscore");
        Assert.True(best > 150);
        Assert.Contains($"Leaderboard LEADERBOARD_ID_PLACEHOLDER: best {best}", Printed(() => Click("Lead")));
        Click("LoadMainMenu");
        Engine.Run(0.1f);
        Assert.Contains($"best {best}", Printed(() => Click("showleader")));
    }

    [Fact]
    public void PlaneSteersAndClimbsOnceMovedAndTheHudShowsTheHeight()
    {
        Host.Load("Project4");
        Engine.Run(1);
        Assert.Equal(0, Plane.transform.position.y);
        Fly(1);
        Assert.Equal(4, Plane.transform.position.x, 0.1f);
        Engine.Run(1);
        Assert.Equal(4, Plane.transform.position.x, 0.1f);
        Assert.Equal(6, Plane.transform.position.y, 0.1f);
        Engine.Touches.Add(new Touch { position = new Vector2(100, 1000) });
        Engine.Run(1);
        Assert.Equal(0, Plane.transform.position.x, 0.1f);
        string screen = Host.Screen();
        Assert.Contains("Text_Score_height: Current Height: 9m", screen);
        Assert.Contains("HighScoreText: HighScore: 9m", screen);
        Assert.Equal(9, PlayerPrefs.GetInt("Highscore"));
    }

    [Fact]
    public void TouchesInTheBottomSeventhOrOnTheCentreLineDoNotSteer()
    {
        Host.Load("Project4");
        Engine.Touches.Add(new Touch { position = new Vector2(100, 274) });
        Engine.Run(1);
        Engine.Touches[0] = new Touch { position = new Vector2(540, 1000) };
        Engine.Run(1);
        Assert.False(PlaneMotion.PlaneMoved);
        Assert.Equal(0, Plane.transform.position.y);
    }

    [Fact]
    public void HighScoreIsSavedOnlyWhenBeaten()
    {
        PlayerPrefs.SetInt("Highscore", 100);
        Host.Load("Project4");
        Fly(2);
        Assert.Contains("HighScoreText: HighScore: 100m", Host.Screen());
        Assert.Equal(100, PlayerPrefs.GetInt("Highscore"));
    }

    [Fact]
    public void WingGunsFireForEightSecondsThenCoolDown()
    {
        Host.Load("Project4");
        Fly(0.5f);
        Click("Fire_Bullets");
        Engine.Step(1 / 60f);
        string screen = Host.Screen();
        Assert.Contains("Lights on: SpotLight1, SpotLight2", screen);
        Assert.Contains("Played: BulletsSound", screen);
        Engine.Run(8);
        Assert.InRange(Count("Bullets"), 318, 322);
        screen = Host.Screen();
        Assert.Contains("Lights on: \n", screen);
        Assert.Contains("Fire_Img: 0.60 full", screen);

        Click("Fire_Bullets");
        Engine.Run(1);
        screen = Host.Screen();
        Assert.Contains("Lights on: \n", screen);
        Assert.DoesNotContain("BulletsSound", screen);
        Assert.Contains("Fire_Img: 0.56 full", screen);
    }
}
