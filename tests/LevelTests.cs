/*
 * Checks level play on the example scene: wave spawning, enemy alert and fire timing, damage and
 * kill scoring, the player's moves between waves, winning and failing, effects, the intro camera
 * and the series choice. Each test starts fresh through Play.Start with a series and a level
 * number. It then hurts enemies through ApplyDamage and steps simulated time with Engine.Run.
 * Paired runs just before and just after a moment, such as 4.8 then 5.1 s or 0.9 then 1.1 s, pin
 * down when a timed step happens.
 */
using SWS;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests
{
    [Fact]
    public void LevelStartSpawnsTheFirstWave()
    {
        var ec = Play.Start();
        var level = ec.Level[0];
        // The first wave is Enemy[0] and Enemy[1], which are active, tagged Enemy and unparented;
        // Enemy[2] waits for the next wave.
        Assert.All(new[] { level.Enemy[0], level.Enemy[1] }, e => Assert.True(e.activeSelf && e.tag == "Enemy" && e.transform.parent == null));
        Assert.False(level.Enemy[2].activeSelf);
        Assert.True(level.Props[0].activeSelf && level.Passengers[0].activeSelf);
        Assert.InRange(level.Passengers[0].GetComponent<Animator>().GetInteger("P_Animation"), 0, 2);
        // The start plays the NeedAssistance call.
        Assert.True(Play.Played(ec.gameObject, ec.NeedAssistance));
        var runner = level.Enemy[1].GetComponent<splineMove>();
        // Two seconds in, the runner's spline has reached point 1 and the runner faces along +x.
        Engine.Run(2);
        Assert.Equal(1, runner.currentPoint);
        Assert.True((runner.transform.rotation * Vector3.forward).x > 0.99f);
    }

    [Fact]
    public void EnemiesAlertFireAndMoveBetweenCovers()
    {
        Play.Start();
        var (stander, runner) = (Play.Enemy(1), Play.Enemy(2));
        var from = stander.transform.position;
        // Start has already run 0.1 s, so nobody is alerted at 2.9 s but both are by 5.6 s, and by
        // then the runner has moved on to point 2.
        Engine.Run(2.8f);
        Assert.False(stander.Alert_Check || runner.Alert_Check);
        Assert.Equal(100f, Play.Find<FPSPlayer>().hitPoints);
        Engine.Run(2.7f);
        Assert.True(stander.Alert_Check && runner.Alert_Check);
        Assert.Equal(2, runner.SPM.currentPoint);
        var hp = Play.Find<FPSPlayer>().hitPoints;
        // Primary shots take 5 each, so health is a multiple of 5 below 100.
        Assert.True(hp < 100 && hp % 5 == 0);
        Engine.Run(4.5f);
        Assert.True(Vector3.Distance(from, stander.transform.position) > 0.1f);
    }

    [Fact]
    public void AHitLowersHealthAndAlerts()
    {
        Play.Start();
        var e = Play.Enemy(1);
        // Health starts at 50, so 10 damage leaves 40, a fill of 40 / 50 = 0.8, and the hit also
        // alerts the enemy.
        e.ApplyDamage(10);
        Assert.Equal(0.8f, e.HealthBar.fillAmount, 3);
        Assert.True(e.Alert_Check);
        Assert.Equal(0, Play.Find<GamePlayController>().Score);
        // 39.5 more leaves 0.5, which is under the one-point margin, so the enemy dies and scores
        // 50 × (LevelNo 0 + 1) = 50.
        e.ApplyDamage(39.5f);
        Assert.Equal(50, Play.Find<GamePlayController>().Score);
    }

    [Fact]
    public void AFirstHitOnAnAlertedEnemyStartsNoSecondFireLoop()
    {
        Play.Start();
        var e = Play.Enemy(1);
        // Killing Enemy2 alerts Enemy1, and the wait plus 0.6 s lets Enemy1's own fire loop start
        // before the hit.
        Play.Enemy(2).ApplyDamage(100);
        while (!e.Alert_Check) Engine.Run(0.1f);
        Engine.Run(0.6f);
        var player = Play.Find<FPSPlayer>();
        var hp = player.hitPoints;
        e.ApplyDamage(10);
        Engine.Run(1);
        // Health stays the same over the next second, so the hit added no second loop.
        Assert.Equal(hp, player.hitPoints);
    }

    [Theory]
    [InlineData(49f, false)]
    [InlineData(49.5f, true)]
    public void AKillAllowsAMarginOfOnePoint(float damage, bool killed)
    {
        Play.Start();
        Play.Enemy(1).ApplyDamage(damage);
        Assert.Equal(killed, Play.Find<GamePlayController>().Score > 0);
    }

    [Fact]
    public void AKillCountsOnceAndTheBodyGoesAfterFiveSeconds()
    {
        Play.Start("Primary", 2);
        var e = Play.Enemy(1);
        // The second hit on a dead enemy adds nothing. At level 2 one kill gives Score 50 × 3 =
        // 150, Bonus 15, one soldier in each counter, one fewer enemy left and a Hit animator
        // value of 2.
        e.ApplyDamage(100);
        e.ApplyDamage(100);
        var gpc = Play.Find<GamePlayController>();
        Assert.Equal((150, 15), (gpc.Score, gpc.Bonus));
        Assert.Equal((1, 1), (PlayerPrefs.GetInt("GameSoldiers"), PlayerPrefs.GetInt("DailySoldiers")));
        Assert.Equal(5, Play.Find<Enemy_Controller>().No_OfEnemies);
        Assert.True(Play.Played(e.gameObject, e.EnemySounds[2]));
        Assert.Equal(2, e.Enemy_Enim.GetInteger("Hit"));
        // The body is still there 4.8 s after the kill and gone by 5.1 s.
        Engine.Run(4.8f);
        Assert.True(e);
        Engine.Run(0.3f);
        Assert.False(e);
    }

    // Each wave cleared moves the player to Player_Positions[n] before the next wave, or (-1) spawns it at once.
    [Theory]
    [InlineData(0, new[] { 0, 1, -1, -1 })]
    [InlineData(6, new[] { -1, 0, 1, -1 })]
    [InlineData(8, new[] { 0, 1, 2, 3 })]
    [InlineData(9, new[] { -1, -1, -1, -1 })]
    public void ClearedWavesMoveThePlayerByTheLevelTable(int levelNo, int[] positions)
    {
        var ec = Play.Start("Primary", levelNo);
        var player = GameObject.Find("FPS Player").transform;
        for (int wave = 0; wave < 4; wave++)
        {
            var from = player.position;
            Play.KillWave(ec);
            // Each later wave is one enemy, Enemy[wave + 2], which is active right after the kill
            // only when the table holds -1. For level 6, wave 0 holds -1, so Enemy[2] is up at
            // once and the player stays within 1 unit of where it was.
            var next = ec.Level[levelNo].Enemy[wave + 2];
            Assert.Equal(positions[wave] < 0, next.activeSelf);
            Engine.Run(2);
            Assert.True(next.activeSelf);
            var to = positions[wave] < 0 ? from : ec.Level[levelNo].Player_Positions[positions[wave]].transform.position;
            Assert.True(Vector3.Distance(player.position, to) <= 1);
        }
    }

    [Fact]
    public void OnlyTheLastKillCompletesTheLevel()
    {
        var ec = Play.Start();
        var gpc = Play.Find<GamePlayController>();
        var passenger = ec.Level[0].Passengers[0].GetComponent<Animator>();
        // Level 0 has five waves and six enemies in all.
        for (int wave = 0; wave < 5; wave++)
        {
            Assert.False(passenger.GetBool("Won") || gpc.LevelComplete.activeSelf);
            Play.KillWave(ec);
            Engine.Run(2);
        }
        Assert.True(passenger.GetBool("Won") && gpc.LevelComplete.activeSelf);
        Assert.True(Play.Played(ec.gameObject, ec.WinSound) && Play.Played(ec.gameObject, ec.Clappingsound));
        // Six kills at 50 give Score 300 and Bonus 30, and the two are banked together as Cash.
        Assert.Equal(300 + 30, PlayerPrefs.GetInt("Cash"));
    }

    [Fact]
    public void APassengerDeathFailsTheLevelAfterASecond()
    {
        var ec = Play.Start();
        ec.Passenger_Died();
        Assert.True(ec.Passenger_Hit_Msg.activeSelf && ec.BlackScreen.activeSelf);
        Assert.True(Play.Played(ec.gameObject, ec.PassengerDied));
        var failed = Play.Find<GamePlayController>().LevelFailed;
        // The fail panel appears between 0.9 and 1.1 s after the death.
        Engine.Run(0.9f);
        Assert.False(failed.activeSelf);
        Engine.Run(0.2f);
        Assert.True(failed.activeSelf);
    }

    [Fact]
    public void EffectsPlaySoundsSlowTimeAndFlashTheScreen()
    {
        var ec = Play.Start();
        ec.Out_OFAmmo_Function();
        ec.Passenger_hitSound();
        Assert.True(Play.Played(ec.gameObject, ec.Out_Ammo) && Play.Played(ec.gameObject, ec.PassengerHit));
        var player = Play.Find<FPSPlayer>();
        ec.gameObject.SendMessage("Slow_Time");
        ec.BlackScreen.SetActive(true);
        // Screen_Active hides the black screen within 0.2 s and shows it again by 0.35 s, while
        // Slow_Time's slow motion ends before 1.35 s.
        ec.StartCoroutine(ec.Screen_Active());
        Engine.Run(0.2f);
        Assert.True(player.Time_Slow);
        Assert.False(ec.BlackScreen.activeSelf);
        Engine.Run(0.15f);
        Assert.True(ec.BlackScreen.activeSelf);
        Engine.Run(1);
        Assert.False(player.Time_Slow);
        // About 30 more seconds let the help call play at least twice.
        Engine.Run(29);
        Assert.True(ec.GetComponent<AudioSource>().played.FindAll(c => c == ec.Help2_Sound).Count >= 2);
    }

    [Fact]
    public void TheIntroTypesTheObjectiveAndSkipFadesOut()
    {
        Play.Start();
        var intro = Play.Find<SceneStarter>();
        var camera = intro.GetComponent<Camera>();
        var from = intro.transform.position;
        Assert.Equal(Play.Enemy(1).transform, intro.target);
        Engine.Run(1);
        // After one second the objective shown is a prefix of the full line, 9 to 12 letters long.
        // By three seconds the line is whole, the camera has moved over 1 unit with a 30 degree
        // view, and the fade is clear.
        Assert.StartsWith(intro.Objective.text, "You have to kill that enemy!");
        Assert.InRange(intro.Objective.text.Length, 9, 12);
        Engine.Run(2);
        Assert.Equal("You have to kill that enemy!", intro.Objective.text);
        Assert.True(Vector3.Distance(from, intro.transform.position) > 1);
        Assert.Equal((30f, 0f), (camera.fieldOfView, intro.FadeOutImage.alpha));
        // Skip widens the view past 50 and takes the fade to alpha 1 within 1.9 s, and the Intro
        // object is removed between 1.9 and 2.1 s.
        intro.Skip();
        Engine.Run(1.9f);
        Assert.True(camera.fieldOfView > 50);
        Assert.Equal(1f, intro.FadeOutImage.alpha);
        Assert.NotNull(GameObject.Find("Intro"));
        Engine.Run(0.2f);
        Assert.Null(GameObject.Find("Intro"));
    }

    // Each series shifts LevelNo by 10, and its enemies hit the player for its damage; others pick neither.
    [Theory]
    [InlineData("Primary", 2, 5f)]
    [InlineData("Secondary", 12, 6.5f)]
    [InlineData("Third", 22, 5f)]
    [InlineData("Unknown", 0, 0f)]
    public void TheSeriesPicksTheLevelAndTheDamage(string series, int levelNo, float damage)
    {
        // In Secondary, level 2 becomes LevelNo 12, so Enemy1 scores 50 × 13 = 650. Once a hit
        // alerts it, its shots take 6.5 from the player within 0.6 s.
        var ec = Play.Start(series, 2);
        Assert.Equal(levelNo, ec.LevelNo);
        Assert.Equal(50 * (levelNo + 1), Play.Enemy(1).Score);
        Play.Enemy(1).ApplyDamage(1);
        Engine.Run(0.6f);
        Assert.Equal(100 - damage, Play.Find<FPSPlayer>().hitPoints);
    }
}
