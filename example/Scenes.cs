/*
 * Builds the game's two scenes in code. Register fixes the screen size and lists Menu and Game,
 * and their places in that list are the build indices that Engine.LoadScene runs. Game builds the
 * bullet, booster and enemy templates before the objects that hold them: the manager, the
 * canvases, the rider with its fire point and camera anchors, the road, buildings and crates. Most
 * objects come from Make, which attaches the given component types in order.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the part of the engine that the game's two scenes would: the screen, the build list, and each
/// scene's objects as its scripts expect to find them. Art is a blank placeholder: objects have
/// transforms, colliders and components, no look.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Enemies are put on this layer and the target finder's mask is 1 &lt;&lt; 8 = 256, so that
    /// mask holds just this layer's bit.
    /// </summary>
    public const int enemyLayer = 8;

    public static void Register()
    {
        Screen.width = 1080;
        Screen.height = 1920;
        // Cleared first so a second call does not add the scenes again; the order gives Menu index
        // 0 and Game index 1.
        Engine.buildList.Clear();
        Engine.buildList.Add(Menu);
        Engine.buildList.Add(Game);
    }

    public static void Menu()
    {
        Make("Menu", new Vector3(), null, typeof(MenuManager)).GetComponent<MenuManager>().levelText = Make("LevelText", new Vector3(), null, typeof(Text)).GetComponent<Text>();
    }

    public static void Game()
    {
        GameObject bullet = Make("Bullet", new Vector3(), null, typeof(Bullet), typeof(Rigidbody), typeof(Collider));
        bullet.GetComponent<Collider>().size = new Vector3(0.2f, 0.2f, 0.2f);
        // Templates are built in the scene, then taken out by Engine.Prefab, which also drops
        // their scripts from the waiting list, so they never wake and only their copies play.
        Engine.Prefab(bullet);
        GameObject booster = Make("Booster", new Vector3(), null, typeof(Booster), typeof(Collider));
        booster.tag = "Booster";
        booster.GetComponent<Booster>().exp = Engine.Prefab(new GameObject("BoosterExplosion"));
        Engine.Prefab(booster);

        GameObject manager = Make("GameManager", new Vector3(), null, typeof(GameManager), typeof(EnemyCreator), typeof(FPSCounter), typeof(ForFacebook));
        EnemyCreator creator = manager.GetComponent<EnemyCreator>();
        creator.boosterPrefab = booster;
        // Health is 20 a hit, so this enemy has 20 and the five-hit one 100; the bosses get 1000,
        // 2000 and 3000.
        creator.oneHitEnemy = Enemy(1, new Vector3(1, 2, 1), typeof(EnemyAI), typeof(Animator));
        creator.twoHitEnemy = Enemy(2, new Vector3(1, 2, 1), typeof(EnemyAI), typeof(Animator));
        creator.threeHitEnemy = Enemy(3, new Vector3(1, 2, 1), typeof(EnemyAI), typeof(Animator));
        creator.fourHitEnemy = Enemy(4, new Vector3(1, 2, 1), typeof(EnemyAI), typeof(Animator));
        creator.fiveHitEnemy = Enemy(5, new Vector3(1, 2, 1), typeof(EnemyAI), typeof(Animator));
        // A boss stands large in front of the halted rider.
        creator.boss50Hit = Enemy(50, new Vector3(8, 8, 8), typeof(EnemyBoss));
        creator.boss100Hit = Enemy(100, new Vector3(8, 8, 8), typeof(EnemyBoss));
        creator.boss150Hit = Enemy(150, new Vector3(8, 8, 8), typeof(EnemyBoss));

        GameManager game = manager.GetComponent<GameManager>();
        game.inGameCanvas = new GameObject("InGameCanvas");
        game.distanceText = Make("DistanceText", new Vector3(), game.inGameCanvas.transform, typeof(Text)).GetComponent<Text>();
        game.levelCompleteSlider = Make("LevelSlider", new Vector3(), game.inGameCanvas.transform, typeof(Slider)).GetComponent<Slider>();
        game.deadCanvas = new GameObject("DeadCanvas");
        // The dead and success canvases start hidden, so KilledText, a child of the success
        // canvas, is left out of FindObjectsOfType results until it is shown, though GameManager
        // holds it directly.
        game.deadCanvas.SetActive(false);
        game.successCanvas = new GameObject("SuccessCanvas");
        game.successCanvas.SetActive(false);
        game.killedText = Make("KilledText", new Vector3(), game.successCanvas.transform, typeof(Text)).GetComponent<Text>();

        GameObject rider = Make("Rider", new Vector3(), null, typeof(PlayerControllerV2), typeof(TargetFinder), typeof(Animator));
        rider.tag = "Player";
        PlayerControllerV2 player = rider.GetComponent<PlayerControllerV2>();
        player.topSide = Make("TopSide", new Vector3(0, 0.5f, 0), rider.transform);
        player.topSide.transform.rotation = Quaternion.Euler(0, -90, -90);
        // Made after TopSide is turned, so FirePoint keeps an identity world rotation and aims
        // along +z at first; later turns of TopSide carry it with them.
        player.firePoint = Make("FirePoint", new Vector3(0, 0.5f, 1.5f), player.topSide.transform).transform;
        player.bulletPrefab = bullet;
        player.horseAnim = rider.GetComponent<Animator>();
        TargetFinder finder = rider.GetComponent<TargetFinder>();
        finder.targetIndicator = Make("TargetIndicator", new Vector3(), null, typeof(SpriteRenderer));
        finder.firePoint = player.firePoint;
        finder.m_LayerMask = 1 << enemyLayer;

        CameraController camera = Make("Camera", new Vector3(0, 3, -5), null, typeof(CameraController)).GetComponent<CameraController>();
        // Both camera spots are children of the rider, so they follow it; MainPos starts where the
        // camera itself starts.
        camera.mainPos = Make("MainPos", new Vector3(0, 3, -5), rider.transform).transform;
        camera.diedPos = Make("DiedPos", new Vector3(4, 3, 3), rider.transform).transform;

        RoadCreator road = Make("RoadCreator", new Vector3(), null, typeof(RoadCreator)).GetComponent<RoadCreator>();
        road.ground = Make("Ground", new Vector3(), null, typeof(Renderer));
        road.ground.GetComponent<Renderer>().bounds.size = new Vector3(10, 0, 30);
        road.asphaltScenePrefab = Engine.Prefab(Make("RoadSegment", new Vector3(), null, typeof(Renderer)));
        road.asphaltScenePrefab.GetComponent<Renderer>().bounds.size = new Vector3(10, 0, 30);
        road.player = rider.transform;

        GameObject crateExplosion = Engine.Prefab(new GameObject("CrateExplosion"));
        for (int i = 0; i < 4; i++)
        {
            // Four buildings alternate sides at x -8 and 8, with z at 20, 40, 60 and 80.
            Make("Building", new Vector3(i % 2 == 0 ? -8 : 8, 0, 20 + 20 * i), null, typeof(Buildings));
        }
        // Crates stand at z 15 and 45; the next step, 75, is past the limit.
        for (int z = 15; z < 60; z += 30)
        {
            Make("Crate", new Vector3(0, 0, z), null, typeof(Crates), typeof(Collider)).GetComponent<Crates>().explosionEffect = crateExplosion;
        }
    }

    // An enemy prefab of 20 health a hit, on the layer that the target finder looks at.
    private static GameObject Enemy(int hits, Vector3 size, params Type[] components)
    {
        GameObject enemy = Make(hits + "-hit", new Vector3(), null, components);
        enemy.AddComponent<Health>().health = 20 * hits;
        enemy.AddComponent<Collider>().size = size;
        enemy.tag = "Enemy";
        enemy.layer = enemyLayer;
        return Engine.Prefab(enemy);
    }

    private static GameObject Make(string name, Vector3 position, Transform parent, params Type[] components)
    {
        GameObject made = new GameObject(name);
        made.transform.position = position;
        // The position is set before the parent, and the parent setter keeps the world pose, so
        // the position passed in is in world space: FirePoint at (0, 0.5, 1.5) stays there though
        // TopSide sits at (0, 0.5, 0).
        made.transform.parent = parent;
        foreach (Type type in components)
        {
            made.AddComponent(type);
        }
        return made;
    }
}
