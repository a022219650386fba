/*
 * Drives the game end to end by loading scenes through Engine, stepping frames with or without a
 * finger on the screen, and then checking scene objects, saved PlayerPrefs, the console and
 * GUI.label. xUnit makes a new GameTests for each test, so the constructor resets the shared
 * static state before every test. Level writes a levels file and points streamingAssetsPath at it,
 * and Scene appends a hand-built scene to the build list, so a test must call these before Play or
 * before running frames. Play goes from the menu into the game scene and returns the live
 * GameManager.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test for each thing the game does, through the scenes as example/ builds them, then the rules
/// that they rest on.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Screen x where the finger first goes down; tests add to it to drag the aim sideways.
    /// </summary>
    private const float finger = 540f;
    private readonly StringWriter console = new StringWriter();

    /// <summary>
    /// PlayerPrefs and streamingAssetsPath are static and outlive a test, so without this reset a
    /// level saved or a folder chosen by one test would leak into the next.
    /// </summary>
    public GameTests()
    {
        Scenes.Register();
        Application.streamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        PlayerPrefs.DeleteAll();
        // Captures console output so tests can find the "vibrator:" lines.
        Console.SetOut(console);
    }

    // The menu, then its Play button, then the game scene's first frame.
    private static GameManager Play()
    {
        Engine.LoadScene(0);
        Engine.Frame();
        Object.FindObjectOfType<MenuManager>().LoadScene();
        Engine.Frame();
        Engine.Frame();
        return GameManager.instance;
    }

    /// <summary>
    /// A null touchX lifts the finger; Input.Touch then keeps the last x and clears both down and
    /// pressed.
    /// </summary>
    private static void Run(int frames, float? touchX = null)
    {
        for (int i = 0; i < frames; i++)
        {
            Engine.Frame(touchX);
        }
    }

    /// <summary>
    /// The 3000-frame cap stops a condition that never comes true from hanging the run; the assert
    /// that follows then fails.
    /// </summary>
    private static void RunUntil(Func<bool> done, float? touchX = null)
    {
        for (int i = 0; i < 3000 && !done(); i++)
        {
            Engine.Frame(touchX);
        }
    }

    // A one-level file in a folder of the tests' own, as "speed:1, distance:100"; fields not named are 0.
    private static void Level(string fields)
    {
        // Every call writes to the same folder and overwrites the same file, so only the latest
        // level stays.
        string folder = Directory.CreateDirectory(Path.Combine(AppContext.BaseDirectory, "TestLevels")).FullName;
        // The regex quotes each word before a colon, so "speed:1, distance:100" becomes
        // {"levelObject":[{"speed":1, "distance":100}]}; values stay unquoted and are read as JSON
        // numbers.
        File.WriteAllText(Path.Combine(folder, "MyLevels.json"), "{\"levelObject\":[{" + Regex.Replace(fields, @"(\w+):", "\"$1\":") + "}]}");
        Application.streamingAssetsPath = folder;
    }

    /// <summary>
    /// The build list grows with each call, and the new scene is loaded by its index at the end.
    /// </summary>
    private static void Scene(Action build)
    {
        Engine.buildList.Add(build);
        Engine.LoadScene(Engine.buildList.Count - 1);
    }

    private static PlayerControllerV2 Rider => Object.FindObjectOfType<PlayerControllerV2>();
    private static EnemyCreator Creator => GameManager.instance.GetComponent<EnemyCreator>();

    /// <summary>
    /// The offset is relative to the rider, so x is sideways and z is ahead of it.
    /// </summary>
    private static Health Spawn(GameObject prefab, Vector3 ahead)
    {
        return Object.Instantiate(prefab, Rider.transform.position + ahead, Quaternion.identity).GetComponent<Health>();
    }

    [Fact]
    public void MenuShowsTheSavedLevel()
    {
        // Nothing has been saved yet, so the menu shows level 1.
        Engine.LoadScene(0);
        Engine.Frame();
        Assert.Equal("1", Object.FindObjectOfType<MenuManager>().levelText.text);
        PlayerPrefs.SetInt("level", 2);
        Engine.LoadScene(0);
        Engine.Frame();
        Assert.Equal("2", Object.FindObjectOfType<MenuManager>().levelText.text);
    }

    [Fact]
    public void PlayLoadsTheGameScene()
    {
        Play();
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.NotNull(Object.FindObjectOfType<GameManager>());
    }

    [Fact]
    public void LevelValuesComeFromTheSavedLevelsEntry()
    {
        PlayerPrefs.SetInt("level", 2);
        GameManager game = Play();
        Assert.Equal(2, game.level);
        Assert.Equal(2, PlayerPrefs.GetInt("level", 1));
        Assert.Equal(150f, game.levelDistance);
        Assert.Equal(1.3f, game.speed);
        Assert.Equal(50f, game.bossHitCount);
        Assert.Equal(150f, game.levelCompleteSlider.maxValue);
    }

    [Fact]
    public void RunningGrowsTheDistanceAndItsTexts()
    {
        GameManager game = Play();
        Run(49);
        Assert.Equal(10f, game._distance, 0.01f);
        Assert.Equal("10", game.distanceText.text);
        Assert.Equal(10f, game.levelCompleteSlider.value, 0.01f);
    }

    [Fact]
    public void DragAimsAndAHeldFingerShoots()
    {
        Play();
        // Two frames put the finger down at 540; the next 48 drag it 135 pixels right while it
        // stays down.
        Run(2, finger);
        Run(48, finger + 135);
        // A forward.x near 0.707 is about 45 degrees to the right.
        Assert.InRange(Rider.firePoint.forward.x, 0.69f, 0.71f);
        Assert.Equal(4, Object.FindObjectsOfType<Bullet>().Length);
        // No finger for 110 frames, so no new shots, and every bullet has gone by then.
        Run(110);
        Assert.Empty(Object.FindObjectsOfType<Bullet>());
    }

    [Fact]
    public void NearestEnemyInTheConeIsTargetedAndTheAimSnapsOntoIt()
    {
        GameManager game = Play();
        Health enemy = Spawn(Creator.oneHitEnemy, new Vector3(-1.5f, 0, 20));
        Run(3, finger);
        TargetFinder finder = Rider.GetComponent<TargetFinder>();
        Assert.Same(enemy.transform, finder.enemy);
        Assert.Equal(255f, finder.targetIndicator.GetComponent<SpriteRenderer>().color.a);
        // An enemy 1.5 left and 20 ahead sits atan(1.5/20), about 4.3 degrees, off the road, and
        // sin of that is about -0.075, inside this range.
        Assert.InRange(Rider.firePoint.forward.x, -0.09f, -0.06f);
        RunUntil(() => enemy == null, finger);
        // One more frame after the enemy is destroyed, then the indicator is checked.
        Run(1, finger);
        Assert.Equal(1f, game.diedEnemy);
        Assert.Equal(0f, finder.targetIndicator.GetComponent<SpriteRenderer>().color.a);
        enemy = Spawn(Creator.oneHitEnemy, new Vector3(-1.5f, 0, 20));
        Run(3, finger);
        // Dragging 135 pixels right turns the aim away, so the second enemy stays out of the cone
        // and survives.
        Run(10, finger + 135);
        Assert.True(enemy != null);
        Assert.Null(finder.enemy);
    }

    [Fact]
    public void EnemiesComeFromTwoSecondsAtTheLevelsRate()
    {
        Level("speed:0, enemySpeed:1, enemyRate:0.5, distance:100, threeHitProb:100");
        Play();
        // After 95 frames there is still no enemy, but one is there 10 frames later;
        // threeHitProb:100 gives it 60 health.
        Run(95);
        Assert.Empty(Object.FindObjectsOfType<EnemyAI>());
        Run(10);
        Assert.Equal(60f, Object.FindObjectOfType<EnemyAI>().GetComponent<Health>().health);
        Run(25);
        Assert.Equal(2, Object.FindObjectsOfType<EnemyAI>().Length);
    }

    [Fact]
    public void AnEnemyReachingTheRiderEndsTheGame()
    {
        GameManager game = Play();
        // Once the rider dies, the distance stops growing and the spawner object is gone.
        RunUntil(() => game.isDiePlayer);
        float distance = game._distance;
        Run(100);
        Assert.Equal(distance, game._distance);
        Assert.True(game.deadCanvas.activeSelf);
        Assert.False(game.inGameCanvas.activeSelf);
        Assert.Empty(Object.FindObjectsOfType<EnemyAI>());
        Assert.Null(Object.FindObjectOfType<EnemyCreator>());
        Assert.Contains("vibrator: vibrate 500", console.ToString());
        // A quaternion z of about 0.707 is sin(45°), a half-angle, so the rider is rolled about 90
        // degrees.
        Assert.InRange(Rider.transform.rotation.z, 0.7f, 0.71f);
        Assert.Equal(0f, Vector3.Distance(Object.FindObjectOfType<CameraController>().transform.position, Object.FindObjectOfType<CameraController>().diedPos.position), 0.01f);
    }

    [Fact]
    public void BulletsDamageEnemiesAndCountTheKill()
    {
        GameManager game = Play();
        Health enemy = Spawn(Creator.twoHitEnemy, new Vector3(0, 0, 20));
        // Stops at the first hit; the assert expects 20 of the health left.
        RunUntil(() => enemy.health < 40, finger);
        Assert.Equal(20f, enemy.health);
        Assert.Contains("vibrator: vibrate 100", console.ToString());
        RunUntil(() => enemy == null, finger);
        Assert.Equal(1f, game.diedEnemy);
    }

    [Fact]
    public void BoostersComeAtThirdsAndExplodeOnAllEnemies()
    {
        Level("speed:1, enemySpeed:1, enemyRate:100, distance:90, boosterHealth:40");
        GameManager game = Play();
        // Set right after Play, before the first spawns.
        Creator.spawnAngle = 0;
        RunUntil(() => Object.FindObjectOfType<Booster>() != null, finger);
        // distance:90 puts the boosters at thirds, 30 and 60, and each appears about 30 ahead of
        // the rider.
        Assert.InRange(game._distance, 30f, 30.3f);
        Assert.Equal(30f, Object.FindObjectOfType<Booster>().transform.position.z - Rider.transform.position.z, 0.5f);
        // Put 8 to the side, far from the rider's line of fire, so only the booster's blast can
        // destroy it.
        Health aside = Spawn(Creator.fiveHitEnemy, new Vector3(8, 0, 30));
        RunUntil(() => Object.FindObjectOfType<Booster>() == null, finger);
        Assert.True(aside == null);
        // Lifts the finger so nothing shoots the next booster.
        RunUntil(() => Object.FindObjectOfType<Booster>() != null);
        Assert.InRange(game._distance, 60f, 60.3f);
    }

    [Fact]
    public void TheBossComesPastTheDistanceAndItsDeathWinsTheLevel()
    {
        Level("speed:1, enemySpeed:1, enemyRate:100, distance:30, bossHitCount:50");
        GameManager game = Play();
        Creator.spawnAngle = 0;
        RunUntil(() => Object.FindObjectOfType<EnemyBoss>() != null, finger);
        Health boss = Object.FindObjectOfType<EnemyBoss>().GetComponent<Health>();
        Assert.Equal(1000f, boss.health);
        Run(100, finger);
        // While the boss lives, the game speed drops to about zero.
        Assert.True(game.speed < 0.001f);
        RunUntil(() => boss == null, finger);
        // The success canvas shows one frame after the boss is destroyed.
        Run(1);
        Assert.True(game.successCanvas.activeSelf);
    }

    [Fact]
    public void ReachingTheDistanceWinsAndSavesTheNextLevel()
    {
        Level("speed:1, enemySpeed:1, enemyRate:100, distance:30");
        GameManager game = Play();
        Creator.spawnAngle = 0;
        RunUntil(() => game.isSuccess, finger);
        Assert.True(game.successCanvas.activeSelf);
        Assert.False(game.inGameCanvas.activeSelf);
        // Only one enemy has died by the time the level is won, and the next level, 2, is saved.
        Assert.Equal("1", game.killedText.text);
        Assert.Equal(2, PlayerPrefs.GetInt("level", 1));
    }

    [Fact]
    public void RestartGoesBackToTheMenuWithTheSavedLevel()
    {
        // speed:5 over distance:10 wins quickly with no finger.
        Level("speed:5, distance:10");
        GameManager game = Play();
        RunUntil(() => game.isSuccess);
        game.RestartGame();
        // Two frames take the restart back to the menu scene, which shows the saved level.
        Run(2);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal("2", Object.FindObjectOfType<MenuManager>().levelText.text);
    }

    [Fact]
    public void CameraFollowsTheRiderBehind()
    {
        Play();
        Run(50);
        Assert.Equal(Rider.transform.position.z - 5, Object.FindObjectOfType<CameraController>().transform.position.z, 0.001f);
    }

    [Fact]
    public void PassedRoadSegmentMovesThreeLengthsAhead()
    {
        Play();
        // Returns the z of each road segment, sorted.
        Func<float[]> segments = () => Object.FindObjectsOfType<Renderer>().Where(r => r.gameObject.name == "RoadSegment").Select(r => r.transform.position.z).OrderBy(z => z).ToArray();
        Assert.Equal(new[] { 0f, 30f, 60f }, segments());
        RunUntil(() => Rider.transform.position.z >= 30);
        Run(1);
        // The segment at 0 moves to 0 + 3 × 30 = 90 once the rider passes 30.
        Assert.Equal(new[] { 30f, 60f, 90f }, segments());
    }

    [Fact]
    public void BuildingsScrollAwayAndHitCratesBurst()
    {
        Play();
        Run(20, finger);
        // After 20 frames of shooting both crates are still there; after 20 more, one has burst.
        Assert.Equal(2, Object.FindObjectsOfType<Crates>().Length);
        Run(20, finger);
        Assert.Single(Object.FindObjectsOfType<Crates>());
        Run(9);
        // Each building starts at 40, 60 or 80 and has moved back by 30 after these frames.
        Assert.Equal(new[] { 40f - 30, 60f - 30, 80f - 30 }, Object.FindObjectsOfType<Buildings>().Select(b => (float)Math.Round(b.transform.position.z, 2)));
    }

    [Fact]
    public void FirstPlayerControllerTurnsMarksAndShootsTheNearestEnemy()
    {
        PlayerController player = null;
        Health enemy = null;
        // A scene built by hand with only the parts PlayerController uses; the bullet prefab has a
        // Rigidbody, Bullet and Collider.
        Scene(() =>
        {
            GameManager game = new GameObject().AddComponent<GameManager>();
            game.levelCompleteSlider = game.gameObject.AddComponent<Slider>();
            game.distanceText = game.gameObject.AddComponent<Text>();
            player = new GameObject { tag = "Player" }.AddComponent<PlayerController>();
            player.transform.position = new Vector3(10, 0, 0);
            player.firePoint = player.transform;
            player.targetPrefab = new GameObject();
            player.bulletPrefab = Engine.Prefab(new GameObject());
            player.bulletPrefab.AddComponent<Rigidbody>();
            player.bulletPrefab.AddComponent<Bullet>();
            player.bulletPrefab.AddComponent<Collider>();
            enemy = new GameObject { tag = "Enemy" }.AddComponent<Health>();
            // The enemy is 2 to the right and 20 ahead of the player.
            enemy.transform.position = new Vector3(12, 0, 20);
            enemy.gameObject.AddComponent<EnemyAI>();
            enemy.gameObject.AddComponent<Animator>();
            enemy.gameObject.AddComponent<Collider>();
        });
        Run(2, finger);
        // A 20-pixel drag to the right turns the player a little toward the enemy's side.
        Run(40, finger + 20);
        Assert.InRange(player.transform.forward.x, 0.1f, 0.12f);
        Assert.True(player.targetPrefab.activeSelf);
        Assert.Equal(enemy.transform.position.z, player.targetPrefab.transform.position.z, 0.5f);
        Assert.True(enemy.health < 100f);
    }

    [Fact]
    public void DenemeTurnsFirePTenDegreesAClick()
    {
        Deneme deneme = null;
        Scene(() =>
        {
            deneme = new GameObject().AddComponent<Deneme>();
            deneme.fireP = new GameObject().transform;
            deneme.fireP.position = new Vector3(0, 0, 5);
        });
        // Input.Touch sets pressed only on the frame a finger goes down, so down-up-down gives two
        // clicks here.
        Run(3, finger);
        Run(1);
        Run(1, finger);
        // Two clicks of 10 degrees make 20 degrees, π/9, so fireP, 5 from the origin, sits at (5
        // sin 20°, 0, 5 cos 20°).
        Assert.Equal(5 * (float)Math.Sin(Math.PI / 9), deneme.fireP.position.x, 0.001f);
        Assert.Equal(5 * (float)Math.Cos(Math.PI / 9), deneme.fireP.position.z, 0.001f);
    }

    [Fact]
    public void FpsCounterShowsFrameTimeAndRate()
    {
        Play();
        Run(10);
        // Frame time with one decimal place, then a whole-number frame rate.
        Assert.Matches(@"^\d+\.\d ms \(\d+ fps\)$", GUI.label);
    }

    [Fact]
    public void VibrationCallsReachThePhonesVibrator()
    {
        VibrationClass.Vibrate();
        VibrationClass.Vibrate(100);
        VibrationClass.VibrateDie();
        VibrationClass.Vibrate(new long[] { 0, 100, 50 }, -1);
        VibrationClass.Cancel();
        Assert.True(VibrationClass.HasVibrator());
        // Vibrate() with no arguments and VibrateDie both print 500; the pattern is printed joined
        // by commas and followed by its repeat index.
        string[] lines = { "vibrate 500", "vibrate 100", "vibrate 500", "vibrate 0,100,50 -1", "cancel" };
        Assert.Equal(lines.Select(l => "vibrator: " + l), console.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries));
    }

    [Fact]
    public void PercentagesPickTheTierAndShortOnesGiveOneHitEnemies()
    {
        // Each case rewrites the level and plays again; the constructor does not run between
        // cases.
        foreach ((string percentages, float health) in new[] { ("fiveHitProb:100", 100f), ("oneHitProb:0", 20f) })
        {
            // enemyRate:0.1 over 150 frames gives more than three enemies.
            Level("speed:0, enemySpeed:1, enemyRate:0.1, distance:100, " + percentages);
            Play();
            Run(150);
            // Five-hit enemies have 100 health and one-hit enemies 20, so a list holding only
            // oneHitProb:0 still gives one-hit enemies.
            Assert.All(Object.FindObjectsOfType<EnemyAI>(), e => Assert.Equal(health, e.GetComponent<Health>().health));
            Assert.True(Object.FindObjectsOfType<EnemyAI>().Length > 3);
        }
    }

    [Fact]
    public void BossCountPicksTheBossAndNoSuccessComesByDistance()
    {
        foreach ((float count, float health) in new[] { (100f, 2000f), (150f, 3000f), (70f, 1000f) })
        {
            Level("speed:1, enemySpeed:1, enemyRate:100, distance:10, bossHitCount:" + count);
            GameManager game = Play();
            Run(60);
            Assert.Equal(health, Object.FindObjectOfType<EnemyBoss>().GetComponent<Health>().health);
            // The success canvas stays hidden while the boss is out, even past a distance of 10.
            Assert.False(game.successCanvas.activeSelf);
        }
    }

    [Fact]
    public void BoosterHealthOfOneBringsNoBooster()
    {
        Level("speed:1, enemySpeed:1, enemyRate:100, distance:90, boosterHealth:1");
        GameManager game = Play();
        Creator.spawnAngle = 0;
        // Runs until distance 70 has passed both thirds, or until a booster appears.
        RunUntil(() => game._distance > 70 || Object.FindObjectOfType<Booster>() != null, finger);
        Assert.Null(Object.FindObjectOfType<Booster>());
    }

    [Fact]
    public void SavedLevelPastTheFilesEndThrows()
    {
        // Level 3 is past the default levels file's entries, and Play throws while it loads.
        PlayerPrefs.SetInt("level", 3);
        Assert.Throws<ArgumentOutOfRangeException>(() => Play());
    }
}
