/*
 * Drives a fresh DartScene through the same text commands as the console loop and checks the
 * camera layouts, dart counts, spawn point and velocity, health, pool order and HUD text that
 * result. Play builds the scene and fails on any command that Run does not know; Hits scripts one
 * wait, shot and contact per dart; the other helpers read a player's components directly.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The game keeps its pool and player count in statics, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// The four-view layout: Player1 top left, Player2 top right, Player3 bottom left, Player4
    /// bottom right, each camera on.
    /// </summary>
    const string Quarters = "0 0.5 0.5 0.5 on|0.5 0.5 0.5 0.5 on|0 0 0.5 0.5 on|0.5 0 0.5 0.5 on";

    static DartScene Play(int players, params string[] commands)
    {
        DartScene scene = new DartScene(players);
        foreach (string command in commands)
            Assert.True(scene.Run(command), command);
        return scene;
    }

    // The shooter fires one fresh dart at the target per hit; the darts stay in the pool, spent.
    static string[] Hits(string shooter, string target, int count) =>
        Enumerable.Range(0, count).SelectMany(dart => new[] { "wait 1", "fire " + shooter + " 0.1", $"hit {dart} {target}" }).ToArray();

    static string Views(DartScene scene) => string.Join("|", scene.Players.Select(player =>
    {
        Camera camera = player.GetComponentInChildren<Camera>(true);
        return System.FormattableString.Invariant($"{camera.rect.x} {camera.rect.y} {camera.rect.width} {camera.rect.height} ")
            + (camera.enabled ? "on" : "off");
    }));

    static Shoot Shooter(DartScene scene, int player) => scene.Players[player].GetComponent<Shoot>();

    /// <summary>
    /// The raw health field; the HUD shows one more, so the starting 3 reads "Health: 4".
    /// </summary>
    static int Health(DartScene scene, int player) => scene.Players[player].GetComponent<Health>().plyrHealth;

    static string Hud(DartScene scene, int player) => scene.Players[player].GetComponentInChildren<Text>(true).text;

    /// <summary>
    /// With 7 players the views use the clamped 4, but the darts use 7: 75 / 7 - 1 is 9, while 4
    /// players get 75 / 4 - 1 = 17.
    /// </summary>
    [Theory]
    [InlineData(1, "0 0 1 1 on|0 0 0 0 off|0 0 0 0 off|0 0 0 0 off")]
    [InlineData(2, "0 0 0.5 1 on|0.5 0 0.5 1 on|0 0 0 0 off|0 0 0 0 off")]
    [InlineData(3, "0 0.5 0.5 0.5 on|0.5 0.5 0.5 0.5 on|0 0 0.5 0.5 on|0 0 0 0 off")]
    [InlineData(4, Quarters)]
    [InlineData(7, Quarters)]
    public void ViewsAndDartsAtStartFollowThePlayerCount(int players, string views)
    {
        DartScene scene = Play(players);

        Assert.Equal(views, Views(scene));
        Assert.Equal(System.Math.Min(players, 4), CameraController.NumPlyrs);
        // Shoot.Awake reads the count before CameraController.Start clamps it.
        Assert.All(scene.Players, player => Assert.Equal(75 / players - 1, player.GetComponent<Shoot>().numberDarts));
    }

    /// <summary>
    /// Four hits from Player2 eliminate Player1 first; every layout then keeps Player1's view off,
    /// and 9 players gives the four-view layout with the other three on.
    /// </summary>
    [Theory]
    [InlineData("players 1", "0 0 1 1 off|0 0 0 0 off|0 0 0 0 off|0 0 0 0 off")]
    [InlineData("players 2", "0 0 0.5 1 off|0.5 0 0.5 1 on|0 0 0 0 off|0 0 0 0 off")]
    [InlineData("players 3", "0 0.5 0.5 0.5 off|0.5 0.5 0.5 0.5 on|0 0 0.5 0.5 on|0 0 0 0 off")]
    [InlineData("players 9", "0 0.5 0.5 0.5 off|0.5 0.5 0.5 0.5 on|0 0 0.5 0.5 on|0.5 0 0.5 0.5 on")]
    public void ChangingPlayersRelaysTheViewsAndNeverReopensPlayerOne(string command, string views)
    {
        // Player 1 is eliminated, and the two views that the 1-player layout closes come back.
        DartScene scene = Play(4, Hits("Fire2", "Player1", 4).Append("players 1").Append(command).ToArray());

        Assert.Equal(views, Views(scene));
        Assert.False(scene.World.GetComponent<CameraController>().Plyr1Enabled);
    }

    /// <summary>
    /// Each shot adds one dart to the pool and takes one from the shooter only: after player p
    /// fires, players up to p hold 16 and the rest still 17.
    /// </summary>
    [Fact]
    public void EachPlayerFiresOnItsOwnButton()
    {
        DartScene scene = Play(4, "wait 1");
        for (int player = 0; player < 4; player++)
        {
            scene.Run($"fire Fire{player + 1} 0.1");

            Assert.Equal(player + 1, DartCounter.numDartsNow);
            Assert.Equal(Enumerable.Range(0, 4).Select(other => other <= player ? 16 : 17), scene.Players.Select(p => p.GetComponent<Shoot>().numberDarts));
        }
    }

    /// <summary>
    /// The first frame plus 0.5 s of holding is too short and another 0.6 s fires; after that shot
    /// 0.5 s is again too short, so the wait is over 0.5 s and at most about 1.1 s.
    /// </summary>
    [Fact]
    public void HeldButtonFiresOnlyOnceTheWaitHasPassedAndOnlyWithDartsLeft()
    {
        DartScene scene = Play(4, "fire Fire1 0.5");
        Assert.Equal(0, DartCounter.numDartsNow);
        scene.Run("fire Fire1 0.6");
        Assert.Equal(1, DartCounter.numDartsNow);
        scene.Run("fire Fire1 0.5");
        Assert.Equal(1, DartCounter.numDartsNow);
        scene.Run("fire Fire1 0.6");
        Assert.Equal(2, DartCounter.numDartsNow);

        Shooter(scene, 0).numberDarts = 0;
        scene.Run("wait 1");
        scene.Run("fire Fire1 0.1");
        Assert.Equal(2, DartCounter.numDartsNow);
        Assert.Equal(0, Shooter(scene, 0).numberDarts);
    }

    /// <summary>
    /// Player2 faces +x, so its dart's velocity must be (40, 0, 0) within 0.001; then, with no wait
    /// and 100 darts, 2 s (100 frames) of holding must fill the pool to TOTAL_DARTS and no further,
    /// a different dart in each slot.
    /// </summary>
    [Fact]
    public void DartSpawnsAtShootEndAlongItsForwardUntilThePoolIsFull()
    {
        DartScene scene = Play(4, "wait 1", "fire Fire2 0.1");
        Transform end = Shooter(scene, 1).shootEnd.transform;
        GameObject dart = DartCounter.allDarts[0];
        Vector3 velocity = dart.GetComponent<Rigidbody>().velocity;

        Assert.Equal(end.position, dart.transform.position);
        Assert.Equal(new[] { 40f, 0f, 0f }, new[] { velocity.x, velocity.y, velocity.z }, (a, b) => System.Math.Abs(a - b) < 1e-3);

        Shoot shoot = Shooter(scene, 0);
        shoot.waitForShot = 0f;
        shoot.numberDarts = 100;
        scene.Run("fire Fire1 2");
        Assert.Equal(DartCounter.TOTAL_DARTS, DartCounter.numDartsNow);
        Assert.Equal(DartCounter.TOTAL_DARTS, DartCounter.allDarts.Distinct().Count());
    }

    /// <summary>
    /// Three fresh scenes: a second contact of the same dart, a contact after the Ground, and a
    /// contact 2 s after the shot must all leave Player3 at its starting 3.
    /// </summary>
    [Fact]
    public void LiveDartHurtsOnlyItsFirstContactAndNotAfterGroundOrLifeTime()
    {
        DartScene scene = Play(4, "wait 1", "fire Fire1 0.1", "hit 0 Player2", "hit 0 Player3");
        Assert.Equal(2, Health(scene, 1));
        Assert.Equal(3, Health(scene, 2));

        scene = Play(4, "wait 1", "fire Fire1 0.1", "hit 0 Ground", "hit 0 Player3");
        Assert.Equal(3, Health(scene, 2));

        scene = Play(4, "wait 1", "fire Fire1 0.1", "wait 2", "hit 0 Player3");
        Assert.Equal(3, Health(scene, 2));
    }

    /// <summary>
    /// Dart 3 is the fourth that Player1 fires, all at Player2; once Player2 is inactive, holding
    /// its Fire2 for 1.5 s adds no dart to the four.
    /// </summary>
    [Fact]
    public void FourthHitEliminatesThePlayerAndClosesItsView()
    {
        DartScene scene = Play(4, Hits("Fire1", "Player2", 3));
        Assert.True(scene.Players[1].activeSelf);

        scene.Run("wait 1");
        scene.Run("fire Fire1 0.1");
        scene.Run("hit 3 Player2");

        Assert.False(scene.Players[1].activeSelf);
        Assert.Equal("0 0.5 0.5 0.5 on|0 0 0 0 off|0 0 0.5 0.5 on|0.5 0 0.5 0.5 on", Views(scene));
        Assert.False(scene.Players[1].GetComponentInChildren<CameraGUI>(true).drawSelf);
        Assert.Equal("Health: 1\nDarts: 17", Hud(scene, 1));
        scene.Run("fire Fire2 1.5");
        Assert.Equal(4, DartCounter.numDartsNow);
    }

    /// <summary>
    /// Dart 1 goes spent on the Ground, then Player3 picks it up: its darts go from 17 to 18, the
    /// dart is destroyed, and dart 2 moves down into its slot, leaving null after.
    /// </summary>
    [Fact]
    public void PlayerPicksUpASpentDartAndThePoolKeepsItsOrder()
    {
        DartScene scene = Play(4, "wait 1", "fire Fire1 0.1", "wait 1", "fire Fire1 0.1", "wait 1", "fire Fire1 0.1");
        List<GameObject> darts = DartCounter.allDarts.Take(3).ToList();

        scene.Run("hit 1 Ground");
        scene.Run("hit 1 Player3");

        Assert.Equal(2, DartCounter.numDartsNow);
        Assert.Equal(new[] { darts[0], darts[2], null }, DartCounter.allDarts.Take(3));
        Assert.False(darts[1]);
        Assert.Equal(18, Shooter(scene, 2).numberDarts);
    }

    [Fact]
    public void HudShowsHealthPlusOneAndDartsAsShotsAndHitsComeIn()
    {
        DartScene scene = Play(4);
        Assert.Equal("Health: 4\nDarts: 17", Hud(scene, 0));

        scene.Run("wait 1");
        scene.Run("fire Fire1 0.1");
        scene.Run("hit 0 Player2");

        Assert.Equal("Health: 4\nDarts: 16", Hud(scene, 0));
        Assert.Equal("Health: 3\nDarts: 17", Hud(scene, 1));
    }
}
