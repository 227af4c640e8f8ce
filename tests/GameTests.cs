/*
 * Drives the Project4 scene end to end. Each test loads the scene through Host and feeds input by
 * holding keys in Engine.HeldKeys or adding entries to Engine.Touches. It advances time with
 * Engine.Run, or with single 1/60 s Engine.Step calls, and then checks positions, tagged counts,
 * screen text, printed output and PlayerPrefs totals. The game's static state, such as
 * PlaneFuel.Fuel, PlaneMotion.GameOver and GameManeger.RocketsDestroyed, is read and set directly.
 * The SceneTest base constructor clears stored totals and input before every test.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests : SceneTest
{
    /// <summary>
    /// Looked up anew on each use rather than cached, so a test sees the plane as it is now,
    /// including after it has been destroyed.
    /// </summary>
    static GameObject Plane => GameObject.FindWithTag("Player");

    /// <summary>
    /// Holds the right arrow for the given time, then releases every held key. In the steering
    /// test, one second of holding moves the plane to x 4, and it stays there once released.
    /// </summary>
    static void Fly(float seconds)
    {
        Engine.HeldKeys.Add(KeyCode.RightArrow);
        Engine.Run(seconds);
        Engine.HeldKeys.Clear();
    }

    /// <summary>
    /// Forces a game over by emptying the fuel, with one frame run before the change and two after
    /// it, before the tests click game-over buttons or read totals.
    /// </summary>
    static void EndGame()
    {
        Engine.Step(1 / 60f);
        PlaneFuel.Fuel = 0;
        Engine.Step(1 / 60f);
        Engine.Step(1 / 60f);
    }

    [Fact]
    public void LeaderboardShowsTheBestHeightFromTheGameOverPanelAndTheMenu()
    {
        Host.Load("Project4");
        // A raised climb speed lets two seconds of flight pass a height of 150, so the stored best
        // is clearly nonzero.
        Plane.GetComponent<PlaneMotion>().ClimbSpeed = 100;
        Fly(2);
        EndGame();
        int best = PlayerPrefs.GetInt("Highscore");
        Assert.True(best > 150);
        // The game-over Lead button and, below, the menu's showleader button must both print the
        // same stored best.
        Assert.Contains($"Leaderboard LEADERBOARD_ID_PLACEHOLDER: best {best}", Printed(() => Click("Lead")));
        Click("LoadMainMenu");
        // A tenth of a second lets the menu scene be in place before showleader is clicked.
        Engine.Run(0.1f);
        Assert.Contains($"best {best}", Printed(() => Click("showleader")));
    }

    [Fact]
    public void PlaneSteersAndClimbsOnceMovedAndTheHudShowsTheHeight()
    {
        Host.Load("Project4");
        // A second of idling leaves the height at 0, because climbing starts only once the plane
        // has been steered.
        Engine.Run(1);
        Assert.Equal(0, Plane.transform.position.y);
        Fly(1);
        Assert.Equal(4, Plane.transform.position.x, 0.1f);
        Engine.Run(1);
        Assert.Equal(4, Plane.transform.position.x, 0.1f);
        // Two seconds after the first move the height is 6, and one more second gives the 9m
        // checked below, so the plane climbs about 3 a second whether or not it is being steered.
        Assert.Equal(6, Plane.transform.position.y, 0.1f);
        // A touch high on screen at x 100, left of the x 540 centre used in the next test, steers
        // left and brings the plane from 4 back to 0 in one second.
        Engine.Touches.Add(new Touch { position = new Vector2(100, 1000) });
        Engine.Run(1);
        Assert.Equal(0, Plane.transform.position.x, 0.1f);
        string screen = Host.Screen();
        Assert.Contains("Text_Score_height: Current Height: 9m", screen);
        Assert.Contains("HighScoreText: HighScore: 9m", screen);
        // The HUD height is also stored as Highscore, since 9 beats the cleared stored value of 0.
        Assert.Equal(9, PlayerPrefs.GetInt("Highscore"));
    }

    [Fact]
    public void TouchesInTheBottomSeventhOrOnTheCentreLineDoNotSteer()
    {
        Host.Load("Project4");
        Engine.Touches.Add(new Touch { position = new Vector2(100, 274) });
        Engine.Run(1);
        // Replacing Touches[0] rather than adding a touch keeps a single touch active for the
        // second second.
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
        // Two seconds of flight reaches only about 6 (as in the steering test), far under 100, so
        // the stored best must stay.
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
        // About 320 bullets in eight seconds is roughly 40 a second, with a margin of 2 either way
        // for frame timing.
        Assert.InRange(Count("Bullets"), 318, 322);
        screen = Host.Screen();
        // An empty list before the newline means both spotlights are off again.
        Assert.Contains("Lights on: \n", screen);
        Assert.Contains("Fire_Img: 0.60 full", screen);

        // A click during the cool-down lights and sounds nothing, while the gauge moves from 0.60
        // to 0.56 over that second.
        Click("Fire_Bullets");
        Engine.Run(1);
        screen = Host.Screen();
        Assert.Contains("Lights on: \n", screen);
        Assert.DoesNotContain("BulletsSound", screen);
        Assert.Contains("Fire_Img: 0.56 full", screen);
    }

    [Fact]
    public void RocketRisesFromBelowWithItsAlertAndExplodesUncountedOnThePlane()
    {
        Host.Load("Project4");
        // The first rocket must appear between 4.9 and 5.1 seconds after the scene loads.
        Engine.Run(4.9f);
        Assert.Equal(0, Count("Rockets"));
        Engine.Run(0.2f);
        Vector3 rocket = GameObject.FindWithTag("Rockets").transform.position;
        Vector3 alert = GameObject.FindWithTag("RocketAlert").transform.position;
        Assert.Equal(-14, rocket.y, 1f);
        Assert.Equal(rocket.x, alert.x, 0.1f);
        Assert.Equal(-8.5f, alert.y);
        // Three more seconds let the rising rocket reach the plane, which has not moved. The hit
        // ends the game and removes the rocket and its alert without adding to RocketsDestroyed.
        Engine.Run(3);
        Assert.True(PlaneMotion.GameOver);
        Assert.Equal(0, Count("Rockets") + Count("RocketAlert") + GameManeger.RocketsDestroyed);
    }

    [Fact]
    public void RocketFallsToTheThirtyFourthBulletAndCountsBombRocketAndShieldHitsButNotThePlane()
    {
        Host.Load("Project4");
        // Prefabs are taken from scene components so copies can be made directly. The shield is
        // built here as an inactive trigger with the CircleShield tag.
        GameObject rocket = Find<GameManeger>("GameManeger").FollowRocket, bomb = Find<InsBombs>("BombSpawner").DropBomb1;
        GameObject bullet = Plane.GetComponent<FireBullets>().Bullets, shield = new GameObject("Shield") { tag = "CircleShield" };
        shield.AddComponent<Collider2D>().isTrigger = true;
        shield.SetActive(false);
        // Places a fresh rocket at height y and steps one frame so it is live. It then drops the
        // given number of hitter copies onto it, runs 0.05 s for the collisions, and returns the
        // rocket so the caller can see whether it survived.
        GameObject Hit(GameObject by, int times, float y = 3)
        {
            GameObject target = Object.Instantiate(rocket, new Vector3(0, y, 0), Quaternion.identity);
            Engine.Step(1 / 60f);
            for (int i = 0; i < times; i++)
                Object.Instantiate(by, target.transform.position, Quaternion.identity);
            Engine.Run(0.05f);
            return target;
        }

        // 33 bullets leave the rocket alive, and the 34th destroys it and counts as the first
        // kill.
        GameObject target = Hit(bullet, 33);
        Assert.True(target != null);
        Object.Instantiate(bullet, target.transform.position, Quaternion.identity);
        Engine.Run(0.05f);
        Assert.True(target == null);
        Assert.Equal(1, GameManeger.RocketsDestroyed);
        // Between them, these three hits must add 4, taking the count from 1 to 5.
        Hit(bomb, 1);
        Hit(rocket, 1);
        Hit(shield, 1);
        Assert.Equal(5, GameManeger.RocketsDestroyed);
        // A rocket at height 0 with no hitters lands on the plane, which starts at y 0. The plane
        // is destroyed and the count stays at 5.
        Hit(bullet, 0, 0);
        Assert.True(Plane == null);
        Assert.Equal(5, GameManeger.RocketsDestroyed);
    }

    [Fact]
    public void AreaExplosionClearsRocketsWithinTenUncountedForOneSecond()
    {
        Host.Load("Project4");
        Click("ExplodeRocketsArea");
        // The area effect switches itself off within 1.1 seconds of the click.
        Engine.Run(1.1f);
        Assert.False(AreaExpEffect.ExplodeArea);
        Engine.Run(4.3f);
        Assert.Equal(1, Count("Rockets"));
        // A second click with a rocket present does not clear it in one frame, but within the next
        // second it is gone, uncounted, and the plane survives.
        Click("ExplodeRocketsArea");
        Engine.Step(1 / 60f);
        Assert.Equal(1, Count("Rockets"));
        Engine.Run(1);
        Assert.Equal(0, Count("Rockets") + GameManeger.RocketsDestroyed);
        Assert.True(Plane != null);
    }

    [Fact]
    public void BombsAlternateOnceThePlaneMovesAndStopForGoodAtGameOver()
    {
        Host.Load("Project4");
        Engine.Run(1);
        Assert.Equal(0, Count("DropBomb"));
        Fly(0.1f);
        Engine.Run(1.9f);
        GameObject[] bombs = Engine.Objects.Where(o => o.activeSelf && o.tag == "DropBomb").ToArray();
        // Two seconds after the first move there are seven bombs, split 3 and 4 between the two
        // prefabs, as alternation would give.
        Assert.Equal(3, bombs.Count(b => b.name == "DropBomb1(Clone)"));
        Assert.Equal(4, bombs.Count(b => b.name == "DropBomb2(Clone)"));
        Assert.All(bombs, b => Assert.InRange(b.transform.position.x, -4, 4));
        Assert.All(bombs, b => Assert.Equal(40, b.transform.position.y));
        EndGame();
        Engine.Run(2);
        // Two seconds after game over the count is still 7, so no bombs spawn and none of the
        // existing ones are removed.
        Assert.Equal(7, Count("DropBomb"));
    }

    [Fact]
    public void FuelDrainsTanksComeEveryFiveSecondsAndPickupsAreCapped()
    {
        Host.Load("Project4");
        Fly(0.1f);
        Engine.Run(5);
        Assert.Contains("FuelBar: 0.90 full", Host.Screen());
        Assert.Equal(20, GameObject.FindWithTag("FuelTank").transform.position.y);
        GameObject tank = Find<PlaneFuel>("GameManeger").FuelTank;
        // A tank copy placed on the plane is picked up within two frames. Fuel ends at exactly 100
        // though it stood near 90, and only the tank spawned at y 20 is left.
        Object.Instantiate(tank, Plane.transform.position, Quaternion.identity);
        Engine.Step(1 / 60f);
        Engine.Step(1 / 60f);
        Assert.Equal(100, PlaneFuel.Fuel);
        Assert.Equal(1, Count("FuelTank"));
    }

    [Fact]
    public void FuelAlertSoundsOnceEachTimeFuelDropsBelowTwenty()
    {
        Host.Load("Project4");
        Engine.Step(1 / 60f);
        // With fuel set just above 20 after the first frame, a second of drain takes it below 20.
        PlaneFuel.Fuel = 20.1f;
        Engine.Run(1);
        Assert.Contains("Played: FuelAlertSound, FuelAlert x", Host.Screen());
        // Lifting fuel well above 20 for a frame rearms the alert, so the next drop sounds it
        // again.
        PlaneFuel.Fuel += 15;
        Engine.Step(1 / 60f);
        PlaneFuel.Fuel = 20.1f;
        Engine.Run(1);
        Assert.Contains("FuelAlertSound", Host.Screen());
        // The sound is in the first screen reading after the second drop but not in the next, so
        // each drop must report it only once.
        Assert.DoesNotContain("FuelAlertSound", Host.Screen());
    }

    [Fact]
    public void GameOverShowsTheHeightAndLeavingAddsTheAttemptToTheTotals()
    {
        Host.Load("Project4");
        Fly(0.1f);
        Engine.Run(2.9f);
        // A bomb copy dropped onto the plane ends the game after three seconds of flight, when the
        // height is 9m as in the steering test.
        Object.Instantiate(Find<InsBombs>("BombSpawner").DropBomb1, Plane.transform.position, Quaternion.identity);
        Engine.Run(0.05f);
        string screen = Host.Screen();
        Assert.Contains("GameOverPanelCurrentScore: Current Height: 9m", screen);
        // The newline right after GameOverPanel means it is the only panel listed.
        Assert.Contains("Panels: GameOverPanel\n", screen);
        Assert.DoesNotContain("Text_Score", screen);
        GameManeger.RocketsDestroyed = 2;
        Click("RestartGame");
        Engine.Step(1 / 60f);
        Assert.Equal("Project4", Engine.SceneName);
        EndGame();
        Click("LoadMainMenu");
        Engine.Step(1 / 60f);
        Assert.Equal("MainMenu", Engine.SceneName);
        Assert.Equal(2, PlayerPrefs.GetInt("HighestAttempts"));
        // The count is set before the restart, and the total expects exactly 2 across the restart
        // and the return to the menu.
        Assert.Equal(2, PlayerPrefs.GetInt("HighestRocketDestroyed"));
        // Expected is about 3.1 seconds of play stored as minutes, and the 0.0005 tolerance equals
        // 0.03 s.
        Assert.Equal(3.1f / 60, PlayerPrefs.GetFloat("HighestTimeSpent"), 0.0005f);
    }
}
