/*
 * Builds the two scenes by hand. Register puts the builders in Engine.Scenes, and Engine runs one
 * at the end of the frame that loads its scene. During that run Engine holds back Awake, so every
 * field set here is in place before any script wakes. Each builder starts with Clear, then makes
 * panels, inactive prefabs, points, on-screen parts and button entries through small helpers that
 * record them in the three static lists. Click and Screen read those lists back, so what a command
 * can press and which parts get printed are what the current builder recorded.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The Unity player's part: builds the scenes "MainMenu" and "Project4" from the real scripts, wired as
/// the editor would wire them, and shows them. No art: empty objects.
/// </summary>
public static class Host
{
    // On-screen buttons: the public method each calls, its script, and the object it is shown with.
    static readonly List<(string method, MonoBehaviour script, GameObject shownWith)> Shown = new();
    // Texts and Images, with the panel they sit on (null: straight on the screen).
    static readonly List<(Behaviour part, GameObject panel)> Parts = new();
    static readonly List<GameObject> Panels = new();

    public static void Register()
    {
        // The key must match the name given to Load, since Engine's load step looks the builder up
        // with the dictionary indexer, which throws for a name not registered.
        Engine.Scenes["MainMenu"] = BuildMainMenu;
        Engine.Scenes["Project4"] = BuildGame;
    }

    public static void Load(string scene)
    {
        // LoadScene only stores the name; the zero-length Step runs the frame whose end removes
        // every old object and calls the builder, so the new scene exists on return but has had no
        // Start or Update yet.
        SceneManager.LoadScene(scene);
        Engine.Step(0);
    }

    static void BuildMainMenu()
    {
        Clear();
        GameObject mainMenuPanel = Panel("MainMenuPanel"), statisticsPanel = Panel("StatisticsPanel");
        GameObject rateUsPanel = Panel("RateUsPanel"), loadGameSceneButt = Panel("LoadGameSceneButt");

        // The bomb is an inactive prefab, so its MainMenuEffect never wakes; copies made from it
        // by Instantiate are active and wake their own clone of the script.
        GameObject bomb = Prefab("MenuBomb", "DropBomb");
        MainMenuEffect effect = bomb.AddComponent<MainMenuEffect>();
        effect.ExpPs = Prefab("BombExplosion");
        effect.DropBombExpSound = Prefab("BombExpSound");

        var manager = new GameObject("MainMenu");
        MainMenuManeger menu = manager.AddComponent<MainMenuManeger>();
        menu.StatisticsPanel = statisticsPanel;
        menu.MainMenuPanel = mainMenuPanel;
        menu.RateUsPanel = rateUsPanel;
        menu.LoadGameSceneButt = loadGameSceneButt;
        menu.HighScoreText = Part<Text>("HighScoreText", mainMenuPanel);
        menu.RemoveAddsInformer = Part<Text>("RemoveAddsInformer", mainMenuPanel);
        menu.High_Score_Text = Part<Text>("High_Score_Text", statisticsPanel);
        menu.Attempts_Text = Part<Text>("Attempts_Text", statisticsPanel);
        menu.TimeSpent_Text = Part<Text>("TimeSpent_Text", statisticsPanel);
        menu.RocketsDestroyed_Text = Part<Text>("RocketsDestroyed_Text", statisticsPanel);
        menu.Bombs_Destroyed = Part<Text>("Bombs_Destroyed", statisticsPanel);
        // Each string must name a public parameterless method of the script, because Click finds
        // it with GetMethod and invokes it with no arguments; LoadGameScene counts as shown only
        // while loadGameSceneButt is active.
        Buttons(menu, loadGameSceneButt, "LoadGameScene");
        Buttons(menu, mainMenuPanel, "OpenStatisticsPanel", "showleader");
        Buttons(menu, statisticsPanel, "CloseStatisticsPanel");
        Buttons(menu, rateUsPanel, "OpenURL", "Later", "Never", "CloseRateUsPanel");

        MainMenuDisgn background = manager.AddComponent<MainMenuDisgn>();
        background.DropBomb = bomb;
        background.X1 = Point("X1", -4, 10);
        background.X2 = Point("X2", 4, 10);
    }

    static void BuildGame()
    {
        Clear();
        GameObject gameOverPanel = Panel("GameOverPanel"), fuelUI = Panel("FuelUI");

        GameObject rocket = Prefab("Rocket", "Rockets");
        // Engine counts a contact when the distance is below the sum of radii: rocket and bullet
        // touch under 0.3 + 0.1 = 0.4 units, rocket and plane (default radius 0.5) under 0.8.
        rocket.AddComponent<Collider2D>().radius = 0.3f;
        rocket.AddComponent<Animation>();
        FollowRocketBehave homing = rocket.AddComponent<FollowRocketBehave>();
        homing.Rotationspeed = 5;
        homing.alert = Prefab("RocketAlert", "RocketAlert");
        homing.ExpPs = Prefab("RocketExplosion");
        homing.RocketExpSound = Prefab("RocketExpSound");
        homing.RocketSmoke = Prefab("RocketSmoke");
        homing.RocketSmoke.AddComponent<ParticleSystem>();

        GameObject bullet = Prefab("Bullet", "Bullets");
        bullet.AddComponent<Collider2D>().radius = 0.1f;

        GameObject tank = Prefab("FuelTank", "FuelTank");
        tank.AddComponent<FuelLogic>();
        // As a trigger, the tank's contact with the plane sends OnTriggerEnter2D to both sides
        // instead of OnCollisionEnter2D.
        tank.AddComponent<Collider2D>().isTrigger = true;

        // Screen finds the plane by this tag; FindWithTag skips inactive and removed objects, so
        // after the plane is destroyed its line reads "gone".
        var plane = new GameObject("Plane") { tag = "Player" };
        plane.AddComponent<Collider2D>();
        PlaneMotion motion = plane.AddComponent<PlaneMotion>();
        motion.ClimbSpeed = 3;
        motion.SideSpeed = 4;
        FireBullets guns = plane.AddComponent<FireBullets>();
        guns.Bullets = bullet;
        guns.SpotLight1 = new GameObject("SpotLight1").AddComponent<Light>();
        guns.SpotLight2 = new GameObject("SpotLight2").AddComponent<Light>();
        guns.BulletsSound = new GameObject("BulletsSound").AddComponent<AudioSource>();
        guns.Fire_Img = Part<Image>("Fire_Img");
        // Tied to the plane, the fire button can no longer be clicked once the plane is destroyed,
        // as Object's == treats a destroyed object as null.
        Buttons(guns, plane, "Fire_Bullets");

        var manager = new GameObject("GameManeger");
        GameManeger game = manager.AddComponent<GameManeger>();
        game.FollowRocket = rocket;
        game.GameOverPanel = gameOverPanel;
        game.FuelUI = fuelUI;
        game.Text_Score_height = Part<Text>("Text_Score_height");
        game.Text_Score_RocketsDestroyed = Part<Text>("Text_Score_RocketsDestroyed");
        game.HighScoreText = Part<Text>("HighScoreText");
        game.GameOverPanelCurrentScore = Part<Text>("GameOverPanelCurrentScore", gameOverPanel);
        // These three can be pressed only while gameOverPanel is active.
        Buttons(game, gameOverPanel, "RestartGame", "LoadMainMenu", "Lead");

        PlaneFuel fuel = manager.AddComponent<PlaneFuel>();
        fuel.FuelTank = tank;
        fuel.Dis1 = Point("FuelDis1", -4, 20);
        fuel.Dis2 = Point("FuelDis2", 4, 20);
        fuel.FeulAlertAnim = new GameObject("FuelAlert").AddComponent<Animation>();
        fuel.FeulAlertSound = new GameObject("FuelAlertSound").AddComponent<AudioSource>();
        fuel.FuelBar = Part<Image>("FuelBar", fuelUI);

        // Point returns a Transform, so its gameObject carries the spawner script; the spawner at
        // (-4, 40) and BombDis2 at (4, 40) lie 8 units apart on one line.
        InsBombs drops = Point("BombSpawner", -4, 40).gameObject.AddComponent<InsBombs>();
        drops.Dis2 = Point("BombDis2", 4, 40);
        drops.DropBomb1 = Prefab("DropBomb1", "DropBomb");
        drops.DropBomb2 = Prefab("DropBomb2", "DropBomb");
        drops.DropBomb1.AddComponent<Collider2D>().radius = 0.3f;
        drops.DropBomb2.AddComponent<Collider2D>().radius = 0.3f;

        // The script sits on the manager, but its button is shown with the plane, so the button
        // goes when the plane does.
        Buttons(manager.AddComponent<AreaExpEffect>(), plane, "ExplodeRocketsArea");
    }

    static void Clear()
    {
        // Cleared on each build because Engine has already removed the last scene's objects, and
        // leftover entries would point at destroyed ones.
        Shown.Clear();
        Parts.Clear();
        Panels.Clear();
        // Tagged MainCamera so Camera.main finds it.
        new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);
    }

    static GameObject Panel(string name)
    {
        var panel = new GameObject(name);
        Panels.Add(panel);
        return panel;
    }

    /// <summary>Prefabs are inactive objects; Instantiate makes active copies.</summary>
    static GameObject Prefab(string name, string tag = "Untagged")
    {
        // Copies take the source's tag, so they are counted under this tag on the screen.
        var prefab = new GameObject(name) { tag = tag };
        // Engine's post-load pass reactivates only objects still active, so scripts on a prefab
        // never wake.
        prefab.SetActive(false);
        return prefab;
    }

    static Transform Point(string name, float x, float y)
    {
        Transform point = new GameObject(name).transform;
        point.position = new Vector3(x, y, 0);
        return point;
    }

    /// <summary>A Text or Image, on a panel or (null) straight on the screen.</summary>
    static T Part<T>(string name, GameObject panel = null) where T : Behaviour, new()
    {
        T part = new GameObject(name).AddComponent<T>();
        Parts.Add((part, panel));
        return part;
    }

    static void Buttons(MonoBehaviour script, GameObject shownWith, params string[] methods)
    {
        foreach (string method in methods)
            Shown.Add((method, script, shownWith));
    }

    /// <summary>Presses the button that calls the method, if it is on the screen.</summary>
    public static bool Click(string method)
    {
        // Entries are searched in the order added, and the first visible match is pressed; the
        // call runs at once, outside the frame loop, and Program steps a frame afterwards.
        foreach (var (name, script, shownWith) in Shown)
            if (name == method && shownWith != null && shownWith.activeSelf)
            {
                script.GetType().GetMethod(method).Invoke(script, null);
                return true;
            }
        return false;
    }

    /// <summary>What the player would see, and the sounds and animations played since the last call.</summary>
    public static string Screen()
    {
        // Header with the scene name and the seconds since load to two places, e.g. "== Project4,
        // 1.50 s".
        var screen = new StringBuilder($"== {Engine.SceneName}, {Time.timeSinceLevelLoad:0.00} s\n");
        // A part shows only if it is enabled, its own object is active, and its panel is active or
        // it has none; an Image prints its fill, e.g. 0.5 as "FuelBar: 0.50 full".
        foreach (var (part, panel) in Parts)
            if (part.enabled && part.gameObject.activeSelf && (panel == null || panel.activeSelf))
                screen.AppendLine(part is Text text ? $"{text.name}: {text.text}" : $"{part.name}: {((Image)part).fillAmount:0.00} full");
        // Prefabs are inactive, so they never count among lights or objects.
        List<GameObject> shown = Engine.Objects.Where(o => o.activeSelf).ToList();
        screen.AppendLine("Lights on: " + string.Join(", ", shown.Select(o => o.GetComponent<Light>()).Where(l => l != null && l.enabled).Select(l => l.name)));
        screen.AppendLine("Panels: " + string.Join(", ", Panels.Where(p => p.activeSelf).Select(p => p.name)));
        // Repeats merge in first-played order, e.g. three RocketExpSound plays become
        // "RocketExpSound x3"; the list is then cleared, so each screen shows only what played
        // since the last one.
        screen.AppendLine("Played: " + string.Join(", ", Engine.Played.GroupBy(p => p).Select(g => g.Count() > 1 ? $"{g.Key} x{g.Count()}" : g.Key)));
        Engine.Played.Clear();
        // Active tagged objects are counted per tag in the order first met, e.g. "MainCamera 1,
        // Player 1, Rockets 2"; Untagged ones are left out.
        screen.AppendLine("Objects: " + string.Join(", ", shown.Where(o => o.tag != "Untagged").GroupBy(o => o.tag).Select(g => $"{g.Key} {g.Count()}")));
        GameObject plane = GameObject.FindWithTag("Player");
        if (Engine.SceneName == "Project4")
            screen.AppendLine("Plane: " + (plane != null ? plane.transform.position.ToString() : "gone"));
        return screen.ToString();
    }
}
