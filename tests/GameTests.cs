/*
 * Each test builds the arena through Example.Start and drives it with Example.Run command strings,
 * so it goes through the same parsing and frame loop as typed input. Checks read component fields
 * directly, or count the "sound: " lines the engine writes to the console, which the constructor
 * captures in a StringWriter. The scene, the time and the pending invokes and destroys are static.
 * The scene and the invokes and destroys are reset only when the next test's Start loads the arena
 * again at the end of its first frame, while time keeps running on across tests.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Each test starts the arena as the example does and drives it with the example's commands.
public class GameTests
{
    /// <summary>
    /// Collects everything written to the console from the constructor on, so Sounds can count the
    /// sound lines of this test alone.
    /// </summary>
    readonly StringWriter output = new StringWriter();
    readonly manageGame game;
    readonly spawn_enemies spawner;

    public GameTests()
    {
        // Redirects output before Start, so even lines printed while the arena loads land in this
        // writer.
        Console.SetOut(output);
        Example.Start();
        // Three frames: the builder has already run in Start's frame, and these frames give every
        // arena script its Awake, Start and first Updates before the test looks at it.
        Run("wait 0.05");
        game = Get<manageGame>("Game Manager");
        spawner = Get<spawn_enemies>("floor");
    }

    /// <summary>
    /// Runs each line as one typed command. An unparsable line only prints "not understood", so a
    /// mistyped command does not fail here by itself.
    /// </summary>
    static void Run(params string[] lines) => Array.ForEach(lines, Example.Run);
    /// <summary>
    /// Finds only active objects, so a hidden weapon or a destroyed enemy makes this throw a
    /// NullReferenceException instead of returning null.
    /// </summary>
    static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();
    static string Material(string name) => Get<Renderer>(name).material.name;
    /// <summary>
    /// Counts whole lines equal to "sound: " plus the clip name. The engine prints one such line
    /// for each PlayOneShot whose source is still active at the end of its frame.
    /// </summary>
    int Sounds(string clip) => output.ToString().Split('\n').Count(l => l == "sound: " + clip);

    // An enemy from the spawner's prefab (0 nut, 1 bomb), counted as the spawner counts it.
    GameObject Enemy(int kind, string name, float x, float z)
    {
        // The spawner's prefabs are inactive, but the copy is active, so it is found, moves and
        // runs its scripts. Renaming it from "nut(Clone)" lets the aim command find it by a
        // one-word name.
        var e = UnityEngine.Object.Instantiate(spawner.enemies[kind], new Vector3(x, 0, z), Quaternion.identity);
        e.name = name;
        // Raising the count keeps the later checks that a kill brings countEnemies back to 0
        // consistent with an enemy the spawner made itself.
        spawner.countEnemies += 1;
        return e;
    }

    [Fact]
    public void ButtonTwoStartsTheGame()
    {
        // Button Two is down in the next frame only. The following 0.1 s is six frames.
        Run("press Two", "wait 0.1");
        Assert.Null(GameObject.Find("tutorial"));
        Assert.True(spawner.enabled);
        Assert.Equal("SCORE: 0", Get<Text>("score board 1").text);
        Assert.Equal("HEALTH: 10", Get<Text>("health board").text);
    }

    [Fact]
    public void EnemiesSpawnUpToTheLimitAndAKillLetsSpawningGoOn()
    {
        // The spawner's first enemy is due 3 s after its Start, so 3.1 s gives exactly one.
        Run("press Two", "wait 3.1");
        var first = Engine.scene.Single(o => o.GetComponent<enemy_ai>() != null && o.activeSelf);
        // The spawn points lie 15, 18 and 20 units from the origin, since (-12, 0, -16) has length
        // 20. The enemy walks at 1 unit a second for up to 0.1 s, so its distance from the origin
        // stays between 14.9 and 20.
        Assert.InRange(first.transform.position.magnitude, 14.9f, 20f);
        Assert.Equal(1, spawner.countEnemies);
        spawner.maxEnemies = 1;
        // With the cap at 1, three more seconds past the next spawn time add no enemy.
        Run("wait 3");
        Assert.Equal(1, spawner.countEnemies);
        // If the first spawn was a bomb, one shot leaves it alive. Waiting 0.6 s lets the pistol
        // fire again, and the if skips the second shot once a nut is already dead.
        Run("grab right pistol_1", "aim pistol_1 " + first.name, "press SecondaryIndexTrigger", "wait 0.6");
        if (first) Run("aim pistol_1 " + first.name, "press SecondaryIndexTrigger", "wait 0.1");
        Assert.False(first);
        Run("wait 0.1");
        // Killing the enemy drops the count to 0. The spawn time has long passed, so the spawner
        // replaces it at once, back to one.
        Assert.Equal(1, spawner.countEnemies);
        Assert.Single(Engine.scene, o => o.GetComponent<enemy_ai>() != null && o.activeSelf);
    }

    [Fact]
    public void AnEnemyThatReachesThePlayerCostsHealthAndHealthAtZeroRestarts()
    {
        Run("press Two", "wait 0.05");
        game.score = 3;
        var nut = Enemy(0, "nut", 0, 2.5f);
        Run("wait 1");
        // At speed 1 the nut goes from z 2.5 to about 1.5 in one second.
        Assert.Equal(1.5f, nut.transform.position.z, 1);
        Run("wait 0.6");
        Assert.False(nut);
        Assert.Equal(9, game.user_health);
        // Hitting the player removes the nut, costs 1 of 10 health and takes it off the spawner's
        // count.
        Assert.Equal(0, spawner.countEnemies);
        game.user_health = 1;
        Enemy(1, "bomb", 0, 2.5f);
        // With health at 1, the bomb's hit reloads the scene. The reloaded scene has new objects,
        // so a new manager is found with a reset score and health.
        Run("wait 1.7");
        var again = Get<manageGame>("Game Manager");
        Assert.NotSame(game, again);
        Assert.Equal(0, again.score);
        Assert.Equal(10, again.user_health);
        Assert.NotNull(GameObject.Find("tutorial"));
    }

    [Fact]
    public void APistolShotKillsANut()
    {
        var nut = Enemy(0, "nut", 0, 6);
        // The right hand's grip makes SecondaryIndexTrigger the trigger that fires this pistol.
        Run("grab right pistol_1", "aim pistol_1 nut", "press SecondaryIndexTrigger", "wait 0.1");
        Assert.False(nut);
        Assert.Equal(1, game.score);
        Assert.Equal(1, game.count);
        Assert.Equal(0, spawner.countEnemies);
        Assert.Equal(1, Sounds("gunFire"));
        Assert.NotNull(GameObject.Find("impact(Clone)"));
        // The impact effect is gone within a second, and the broken nut within two more.
        Run("wait 1");
        Assert.Null(GameObject.Find("impact(Clone)"));
        Assert.NotNull(GameObject.Find("broken nut(Clone)"));
        Run("wait 2");
        Assert.Null(GameObject.Find("broken nut(Clone)"));
    }

    // Pistol rules

    [Fact]
    public void OnlyTheHoldingHandsTriggerFires()
    {
        Enemy(0, "nut", 0, 6);
        // Neither trigger fires a pistol that no hand holds.
        Run("aim pistol_1 nut", "press SecondaryIndexTrigger", "press PrimaryIndexTrigger", "wait 0.1");
        // Held by the right hand, the pistol ignores PrimaryIndexTrigger, so the score stays 0
        // until the right trigger is pressed.
        Run("grab right pistol_1", "press PrimaryIndexTrigger", "wait 0.1");
        Assert.Equal(0, game.score);
        Run("press SecondaryIndexTrigger", "wait 0.1");
        Assert.Equal(1, game.score);
    }

    [Fact]
    public void APistolFiresAtMostTwiceASecond()
    {
        var bomb = Enemy(1, "bomb", 0, 6);
        // The second press comes about 0.3 s after the first shot, so it is refused. The bomb
        // survives its single hit and only one gunFire is heard.
        Run("grab left pistol_1", "aim pistol_1 bomb", "press PrimaryIndexTrigger", "wait 0.3", "press PrimaryIndexTrigger", "wait 0.1");
        Assert.True(bomb);
        Assert.Equal(1, Sounds("gunFire"));
        // About 0.6 s after the first shot the pistol may fire again, and this second hit destroys
        // the bomb.
        Run("wait 0.2", "aim pistol_1 bomb", "press PrimaryIndexTrigger", "wait 0.1");
        Assert.False(bomb);
    }

    [Fact]
    public void ABombSurvivesOneShotIsPushedAndDiesOnTheSecond()
    {
        var bomb = Enemy(1, "bomb", 0, 6);
        Run("grab right pistol_1", "aim pistol_1 bomb", "press SecondaryIndexTrigger", "wait 0.6");
        Assert.True(bomb);
        // The pistol sits at z 0.6 and the bomb at z 6, so a positive z velocity means the shot
        // pushed it away.
        Assert.True(bomb.GetComponent<Rigidbody>().velocity.z > 0);
        Run("aim pistol_1 bomb", "press SecondaryIndexTrigger", "wait 0.1");
        Assert.False(bomb);
        // Two hits on a bomb add 2 to both the score and the count.
        Assert.Equal(2, game.score);
        Assert.Equal(2, game.count);
        Assert.Equal(0, spawner.countEnemies);
    }

    [Fact]
    public void APistolDroppedBelowTheTableReturns()
    {
        Run("move pistol_1 1 0.1 1", "wait 0.1");
        // Put at height 0.1, below the table, the pistol is set back to the spot where the arena
        // placed it.
        Assert.Equal(new Vector3(-0.3f, 1, 0.6f), GameObject.Find("pistol_1").transform.position);
    }

    [Fact]
    public void ScoreUnlocksEachWeaponOnce()
    {
        // pistol_2 starts hidden, so Find gives null until the score reaches 5. The rifle follows
        // at 10 and the grenade at 30.
        Assert.Null(GameObject.Find("pistol_2"));
        game.score = 5;
        Run("wait 0.1");
        Assert.NotNull(GameObject.Find("pistol_2"));
        Assert.Null(GameObject.Find("rifle"));
        game.score = 10;
        Run("wait 0.1");
        Assert.NotNull(GameObject.Find("rifle"));
        Assert.Null(GameObject.Find("grenade"));
        game.score = 30;
        Run("wait 0.1");
        Assert.NotNull(GameObject.Find("grenade"));
        // One "spawned" sound for each of the three unlocks, none repeated while the score stays
        // high.
        Assert.Equal(3, Sounds("spawned"));
    }

    // The special

    [Fact]
    public void AChargedSpecialBlastsAnAreaWhenTurnedOn()
    {
        // A count of 15 charges the special: "ready" plays once, and both default pistol markers
        // show the alert material for a while, then plain again by 1.6 s.
        game.count = 15;
        Run("wait 1");
        Assert.Equal(1, Sounds("ready"));
        Assert.Equal("alert", Material("default_p"));
        Assert.Equal("alert", Material("default_p1"));
        Run("wait 0.6");
        Assert.Equal("plain", Material("default_p"));
        Run("press One", "wait 0.1");
        // The bomb, 1.5 units beside the nut, is hit only by the blast of the shot at the nut.
        var bomb = Enemy(1, "bomb", 1.5f, 6);
        Enemy(0, "nut", 0, 6);
        Run("wait 0.1", "grab right pistol_1", "aim pistol_1 nut", "press SecondaryIndexTrigger", "wait 0.1");
        Assert.False(bomb);
        Assert.Equal(3, game.score);
        // A special round sounds as an explosion instead of gunFire and uses one of five rounds,
        // so 4 are left.
        Assert.Equal(1, Sounds("explosion"));
        Assert.Equal(0, Sounds("gunFire"));
        Assert.Equal(4, game.specialRounds);
        Assert.Equal("alert", Material("default_p"));
    }

    [Fact]
    public void TheSpecialEndsAfterFiveRounds()
    {
        game.count = 15;
        // After One turns the special on, each round below gets a fresh nut and 0.6 s in all,
        // longer than the pistol's half-second wait.
        Run("press One", "grab right pistol_1", "wait 0.1");
        for (int i = 0; i < 5; i++)
        {
            Enemy(0, "nut", 0, 8);
            Run("wait 0.1", "aim pistol_1 nut", "press SecondaryIndexTrigger", "wait 0.5");
        }
        Assert.Equal(5, game.score);
        Assert.False(game.special);
        // Once the fifth round is spent, the special is off, its rounds are back at 5, the charge
        // count is 0 and the markers are plain.
        Assert.Equal(5, game.specialRounds);
        Assert.Equal(0, game.count);
        Assert.True(game.setoff);
        Assert.Equal("plain", Material("default_p"));
    }

    [Fact]
    public void TheSpecialEndsWhenBothPistolsFireItsLastRoundTogether()
    {
        game.score = 5;
        game.count = 15;
        Run("press One", "wait 0.1", "grab left pistol_1", "grab right pistol_2");
        // With one round left, both hands fire in the same frame. The special must still end once,
        // with the rounds reset to 5.
        game.specialRounds = 1;
        Enemy(0, "nut", 0, 8);
        Run("aim pistol_1 nut", "aim pistol_2 nut", "press PrimaryIndexTrigger", "press SecondaryIndexTrigger", "wait 0.1");
        Assert.False(game.special);
        Assert.Equal(5, game.specialRounds);
    }

    [Fact]
    public void ABombHitByTheShotAndItsBlastCountsOnce()
    {
        var bomb = Enemy(1, "bomb", 0, 6);
        Run("grab right pistol_1", "aim pistol_1 bomb", "press SecondaryIndexTrigger", "wait 0.6");
        game.count = 15;
        // The bomb already has one hit. The special shot now reaches it both directly and through
        // its blast.
        Run("press One", "wait 0.1", "aim pistol_1 bomb", "press SecondaryIndexTrigger", "wait 0.1");
        Assert.False(bomb);
        // It still counts once: the score ends at 2, not 3, and the spawner's count at 0.
        Assert.Equal(2, game.score);
        Assert.Equal(0, spawner.countEnemies);
    }

    // The grenade

    [Fact]
    public void AGrenadeLetGoExplodesAndComesBack()
    {
        game.score = 30;
        var nut = Enemy(0, "nut", 3, 3);
        // Let go at (2, 1, 2), the grenade is about 1.73 units from the nut at (3, 0, 3). It is
        // still there 2.3 s after release.
        Run("wait 0.1", "grab left grenade", "move grenade 2 1 2", "wait 0.1", "release left", "wait 2.3");
        Assert.NotNull(GameObject.Find("grenade"));
        Run("wait 0.3");
        // By 2.6 s after release it has exploded, taking the nut with it, and 4 s later it is back
        // at its table spot.
        Assert.Null(GameObject.Find("grenade"));
        Assert.False(nut);
        Assert.Equal(1, Sounds("explosion"));
        Assert.NotNull(GameObject.Find("explosion(Clone)"));
        Run("wait 4");
        Assert.Equal(new Vector3(0.6f, 1, 0.6f), GameObject.Find("grenade").transform.position);
    }

    [Fact]
    public void AnIdleGrenadeThatFallsOrStraysIsPutBack()
    {
        game.score = 30;
        // Height 0.1 is below the table, and x 25 is far from it. Either way the idle grenade is
        // set back to (0.6, 1, 0.6).
        Run("wait 0.1", "move grenade 1 0.1 1", "wait 0.1");
        Assert.Equal(new Vector3(0.6f, 1, 0.6f), GameObject.Find("grenade").transform.position);
        Run("move grenade 25 1 1", "wait 0.1");
        Assert.Equal(new Vector3(0.6f, 1, 0.6f), GameObject.Find("grenade").transform.position);
    }

    // The boards

    [Fact]
    public void BoardsShowScoreAndHealthAndTheTableTurnsWithTheView()
    {
        Run("press Two");
        game.score = 3;
        game.user_health = 8;
        // A 90° yaw of the player should turn the table to the same heading, which eulerAngles
        // reads back as y 90.
        GameObject.Find("player").transform.rotation = Quaternion.Euler(0, 90, 0);
        Run("wait 0.1");
        foreach (var board in new[] { "score board 1", "score board 2", "score board 3" })
            Assert.Equal("SCORE: 3", Get<Text>(board).text);
        Assert.Equal("HEALTH: 8", Get<Text>("health board").text);
        Assert.Equal(90f, GameObject.Find("table").transform.eulerAngles.y, 2);
    }

    [Fact]
    public void HealthIsGreenAboveSixAmberAboveFourAndRedBelow()
    {
        Color green = new Color32(78, 234, 85, 255), amber = new Color32(255, 197, 71, 255);
        Run("press Two");
        // Traced values: 7 gives green, 6 and 5 give amber, and 4 gives red.
        foreach (var (health, colour) in new[] { (7f, green), (6f, amber), (5f, amber), (4f, Color.red) })
        {
            game.user_health = health;
            Run("wait 0.05");
            Assert.Equal(colour, Get<Text>("health board").color);
        }
    }

    // The cube

    [Fact]
    public void TheCubeDriftsAlongACurve()
    {
        var cube = GameObject.Find("cube").transform;
        var p0 = cube.position;
        Run("wait 1");
        var p1 = cube.position;
        Run("wait 1");
        var way = (p1 - p0).normalized;
        var on = (cube.position - p1).normalized;
        // The direction of travel in the second second differs from the first by more than a
        // rounding error but by less than 60°, since the cosine is between 0.5 and 0.999.
        Assert.InRange(Vector3.Dot(way, on), 0.5f, 0.999f);
    }
}
