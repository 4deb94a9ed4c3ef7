/*
 * Play-scene tests drive the game through the GameTest host. Each test advances simulated time
 * with Host.Frame and Host.Run, then checks run state, the car, the waves, scoring, saved scores
 * and analytics counts. The same flow appears across the tests: StartRun starts a run, Collect
 * scores coins, Free hands out a pooled enemy or coin, and Crash or Play.EndGame ends the run.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class PlayTests : GameTest {
    /// <summary>
    /// The run needs time to start. One frame in, the state is Ready with a single rocket in the
    /// pool. After 0.5 s the state is Play with three rockets, but the bend is still off. Only
    /// after a further second are speed 40, the bend and the waves all live.
    /// </summary>
    [Fact]
    public void LoadingPlayStartsARunOnceThePageHasComeIn() {
        SceneManager.LoadScene("Play");
        Host.Frame();
        Assert.Equal(PlayState.Ready, Play.playState);
        Assert.False(Background.Inst.gameObject.activeSelf);
        Assert.Single(RocketPool().AvailableList());

        Host.Run(0.5f);
        Assert.Equal(PlayState.Play, Play.playState);
        Assert.Equal(3, Play.RocketCount);
        Assert.False(CurvedControl.Inst.playing);
        Host.Run(1f);
        Assert.Equal(40f, Car.Speed);
        Assert.True(CurvedControl.Inst.playing);
        Assert.True(Waves.playing);
        Assert.Equal(1, Count("Analytic: PLAY_GAME_1"));
        Assert.Equal(1, Count("Analytic: PLAY_GAME"));
    }

    /// <summary>
    /// Per-run numbered events stop once the count goes past fifteen. Starting from 15, the run
    /// raises PLAY_COUNT to 16 and logs no PLAY_GAME_16, while the plain PLAY_GAME event still
    /// fires.
    /// </summary>
    [Fact]
    public void PlayCountEventsStopAfterFifteenPlays() {
        PlayerPrefs.SetInt("PLAY_COUNT", 15);
        StartRun();
        Assert.Equal(16, PlayerPrefs.GetInt("PLAY_COUNT"));
        Assert.Equal(0, Count("Analytic: PLAY_GAME_16"));
        Assert.Equal(1, Count("Analytic: PLAY_GAME"));
    }

    /// <summary>
    /// A left drag of -0.5 must move the car to negative x and tilt its model. A local Euler y
    /// above 180 is how a negative tilt reads back.
    /// </summary>
    [Fact]
    public void DragSteersQuickerWhenFasterWithinReachAndStopsOnRelease() {
        StartRun();
        PlayScene.Steer(-0.5f);
        var x = Car.transform.position.x;
        var tilt = Car.carTurn.rotateTransform.localEulerAngles.y;
        Assert.True(x < 0 && (tilt > 180f || tilt < 0), x + " " + tilt);
        // x is sampled after the steer settles, so the later equality shows the car holds still
        // once the drag ends.
        Host.Run(1f);
        x = Car.transform.position.x;
        Host.Run(0.5f);
        Assert.Equal(x, Car.transform.position.x);

        // The speed goes from 40 to 70. The same-sized drag the other way must then cover more
        // than the distance from x back to zero. After that, four more drags must clamp at maxX.
        Car.IncreaseSpeed(30f, null);
        Host.Run(1.1f);
        PlayScene.Steer(0.5f);
        Host.Run(1f);
        Assert.True(Car.transform.position.x - x > -x, "quicker at speed 70");
        for (var i = 0; i < 4; i++) PlayScene.Steer(0.5f);
        Assert.Equal(Car.carTurn.maxX, Car.transform.position.x);
    }

    [Fact]
    public void RoadTilesScrollRecycleAndStopAndTheBendReachesEveryRenderer() {
        // patternArray is private, so reflection reads the live tile array. The test can then
        // watch tiles being reordered in place as they recycle.
        var field = typeof(PatternLoop).GetField("patternArray", BindingFlags.NonPublic | BindingFlags.Instance);
        SceneManager.LoadScene("Play");
        Host.Frame();
        var loop = RoadControl.Inst.patternLoop;
        var tiles = (GameObject[])field.GetValue(loop);
        var first = tiles[0];
        Host.Frame();
        Assert.Equal(0f, first.transform.position.z);

        // After 3.5 s the front tile must have been recycled. Setting waveDistance to
        // float.MaxValue stops new waves from joining, so the frame checks below see only road
        // movement.
        Host.Run(3.5f);
        Waves.waveDistance = float.MaxValue;
        Assert.NotSame(first, tiles[0]);
        var tile = tiles[5];
        var z = tile.transform.position.z;
        Host.Frame();
        // Each frame every tile moves back by Speed × FrameTime. The tiles stay spaced exactly one
        // patternLength apart, and the front tile stays within one length of zero.
        Assert.Equal(z - Car.Speed * Host.FrameTime, tile.transform.position.z, 0.001);
        Assert.InRange(tiles[0].transform.position.z, -loop.patternLength, loop.patternLength);
        for (var i = 1; i < tiles.Length; i++) {
            Assert.Equal(tiles[i - 1].transform.position.z + loop.patternLength, tiles[i].transform.position.z, 0.01);
        }

        // The bend vector must change from frame to frame. It must also reach every enabled
        // MeshRenderer on the car, a rocket, an enemy and a coin as the material's _QOffset.
        var curve = CurvedControl.Inst.curVect;
        Host.Frame();
        Assert.NotEqual(curve.x, CurvedControl.Inst.curVect.x);
        var rocket = RocketPool().FindOne();
        var enemy = Free<EnemyControl>();
        enemy.StartWave(new Vector3(2.5f, 0, 90f));
        var coin = Free<CoinControl>();
        coin.StartWave(new Vector3(-2.5f, 0, 90f));
        PlayScene.Fire();
        curve = CurvedControl.Inst.curVect;
        foreach (var owner in new Component[] { Car, rocket, enemy, coin }) {
            var renderers = owner.GetComponentsInChildren<MeshRenderer>().Where(r => r.enabled);
            Assert.NotEmpty(renderers);
            Assert.All(renderers, r => Assert.Equal((Vector4)curve, r.materials[0].GetVector("_QOffset")));
        }

        // Once the run ends, a further frame must leave the tile positions unchanged.
        Play.EndGame();
        z = tiles[0].transform.position.z;
        Host.Frame();
        Assert.Equal(z, tiles[0].transform.position.z);
    }

    /// <summary>
    /// Spawned waves must hold both enemies and coins. Each one must sit on one of three lanes:
    /// -maxX, 0 and maxX. Coins also spin every frame.
    /// </summary>
    [Fact]
    public void WavesComeOnLanesAndRecycleAndEnemiesSweepCoins() {
        StartRun(false);
        Host.Run(2.5f);
        var lanes = new[] { -Car.carTurn.maxX, 0f, Car.carTurn.maxX };
        Assert.Contains(Waves.ListObject, o => o is EnemyControl);
        Assert.Contains(Waves.ListObject, o => o is CoinControl);
        Assert.All(Waves.ListObject, o => Assert.Contains(o.transform.position.x, lanes));
        var coin = Waves.ListObject.OfType<CoinControl>().First();
        var spin = coin.coin.localEulerAngles.y;
        Host.Frame();
        Assert.NotEqual(spin, coin.coin.localEulerAngles.y);

        // A coin placed on an enemy is hidden within one frame. With new waves blocked, the enemy
        // is hidden after 4 s and the wave list empties.
        Waves.waveDistance = float.MaxValue;
        var enemy = Free<EnemyControl>();
        enemy.StartWave(new Vector3(2.5f, 0, 50f));
        var swept = Free<CoinControl>();
        swept.StartWave(enemy.transform.position);
        Host.Frame();
        Assert.False(swept.IsVisible);
        Host.Run(4f);
        Assert.False(enemy.IsVisible);
        Assert.Empty(Waves.ListObject);
    }

    /// <summary>
    /// A lane-0 enemy waits at z 70. Twelve enemies then spawn at z 100, alternating between lane 0
    /// and x 2.5. An enemy counts as fast if one frame moved it more than (5 + Car.Speed) ×
    /// FrameTime. Lane 0 must never get a fast one, while the free lane must get both kinds over
    /// its six tries.
    /// </summary>
    [Fact]
    public void NoFastEnemyRightBehindAnotherInItsLane() {
        StartRun();
        var front = Free<EnemyControl>();
        front.StartWave(new Vector3(0, 0, 70f));
        Waves.ListObject.Add(front);
        var moves = Enumerable.Range(0, 12).Select(i => {
            var enemy = Free<EnemyControl>();
            enemy.StartWave(new Vector3(i % 2 == 0 ? 0 : 2.5f, 0, 100f));
            Host.Frame();
            var move = 100f - enemy.transform.position.z;
            enemy.Hide();
            return (lane: i % 2, fast: move > (5f + Car.Speed) * Host.FrameTime + 0.01f);
        }).ToList();
        Assert.DoesNotContain(moves, m => m.lane == 0 && m.fast);
        Assert.Contains(moves, m => m.lane == 1 && m.fast);
        Assert.Contains(moves, m => m.lane == 1 && !m.fast);
    }

    /// <summary>
    /// Coin types 0, 1 and 3 score 1 each, giving 3, and type 2 scores 5, giving 8. Crossing 5
    /// shows "Speed Up" and takes the speed from 40 to 45. At the cap of 70, another type 2 coin
    /// shows "Max Speed", the label clears, and the speed stays at 70.
    /// </summary>
    [Fact]
    public void CoinsScoreByTypeAndSpeedUpEveryFivePointsToTheCap() {
        StartRun();
        Collect(0);
        Collect(1);
        Collect(3);
        Assert.Equal(3, Play.Score);
        Assert.Equal(3, Count("[audio] coin"));
        Collect(2);
        Assert.Equal(8, Play.Score);
        Assert.Equal("8", Page.score.text);
        Host.Run(0.8f);
        Assert.Equal("Speed Up", Page.speedUp.text);
        Host.Run(1f);
        Assert.Equal(45f, Car.Speed);
        Assert.False(Car.IsMaxSpeed);

        Car.IncreaseSpeed(30f, null);
        Host.Run(1.1f);
        Assert.Equal(70f, Car.Speed);
        Collect(2);
        Host.Run(0.8f);
        Assert.Equal("Max Speed", Page.speedUp.text);
        Host.Run(2f);
        Assert.Equal("", Page.speedUp.text);
        Assert.Equal(70f, Car.Speed);
    }

    /// <summary>
    /// Firing takes the count from 3 to 2 and hides the button while the rocket flies. Shoot during
    /// the flight spends nothing. The hit explodes the enemy for 2 points, and the button comes
    /// back afterwards. Two more shots use up the three rockets, leaving the count at 0 and the
    /// button hidden.
    /// </summary>
    [Fact]
    public void RocketsHitEnemiesOneInFlightThreeARun() {
        StartRun();
        var enemy = Free<EnemyControl>();
        enemy.StartWave(new Vector3(0, 0, 60f));
        PlayScene.Fire();
        Assert.Equal(2, Play.RocketCount);
        Assert.False(Page.rocketButton.activeSelf);
        Play.Shoot();
        Assert.Equal(2, Play.RocketCount);
        Host.Run(1f);
        Assert.True(enemy.IsExplosion);
        Assert.Equal(2, Play.Score);
        Host.Run(2f);
        Assert.False(enemy.IsVisible);
        Assert.True(Page.rocketButton.activeSelf);

        PlayScene.Fire();
        Host.Run(2f);
        PlayScene.Fire();
        Host.Run(2f);
        Assert.Equal(0, Play.RocketCount);
        Assert.False(Page.rocketButton.activeSelf);
        Assert.Equal(3, Count("[audio] shoot"));
    }

    /// <summary>
    /// An enemy placed 2 units ahead ends the run in one frame. The car is thrown and the bend, the
    /// waves and the white flash change state. A second enemy placed on the car after the end must
    /// not raise GAME_OVER or the game-over sound again.
    /// </summary>
    [Fact]
    public void ACrashEndsTheRunOnceAndOkReplays() {
        var gameOvers = 0;
        System.Action onGameOver = () => gameOvers++;
        PlayEvent.Inst.AddListener("GAME_OVER", onGameOver);
        StartRun();
        Collect(2);
        var enemy = Free<EnemyControl>();
        enemy.StartWave(Car.transform.position + new Vector3(0, 0, 2f));
        Host.Frame();
        Assert.Equal(PlayState.End, Play.playState);
        Assert.True(enemy.IsExplosion);
        Assert.NotEqual(Vector3.zero, Car.GetComponent<Rigidbody>().velocity);
        Assert.False(CurvedControl.Inst.playing);
        Assert.False(Waves.playing);
        Assert.True(UiControl.Inst.white.enabled);
        Free<EnemyControl>().StartWave(Car.transform.position);
        Host.Run(2f);
        PlayEvent.Inst.RemoveListener("GAME_OVER", onGameOver);
        Assert.Equal(1, gameOvers);
        Assert.Equal(1, Count("[audio] gameover"));
        Assert.False(UiControl.Inst.white.enabled);

        var dialog = UiControl.Inst.GetComponentsInChildren<GameOverDialog>().Single();
        Assert.Equal("5", dialog.score.text);
        Assert.Equal("5", dialog.bestScore.text);
        // Ok reloads the scene. The old Play compares equal to null through Unity's
        // destroyed-object equality. A fresh run reaches Play with score 0.
        var ended = Play;
        PlayScene.ClickDialog("Ok");
        Host.Run(1.5f);
        Assert.True(ended == null);
        Assert.Equal(PlayState.Play, Play.playState);
        Assert.Equal(0, Play.Score);
        Assert.Equal(1, Count("[audio] play home"));
    }

    /// <summary>
    /// The run scores 5, so the preset best of 7 holds. The second run scores 10, which becomes the
    /// new best. The total is 5 + 10 = 15, and the play and end counts are each 2.
    /// </summary>
    [Fact]
    public void ScoresAreSavedAcrossARestartAndCancelGoesHome() {
        GameUtil.SetBestScore(7);
        StartRun();
        Collect(2);
        Crash();
        var dialog = UiControl.Inst.GetComponentsInChildren<GameOverDialog>().Single();
        Assert.Equal("7", dialog.bestScore.text);
        PlayScene.ClickDialog("Cancel");
        Host.Run(0.5f);
        Assert.True(Play == null);
        Assert.Equal(1, Count("[audio] play home"));

        StartRun();
        Collect(2);
        Collect(2);
        Crash();
        PlayScene.ClickDialog("Cancel");
        Host.Run(0.5f);

        // A different persistentDataPath must read a best score of 0. This shows the score lives
        // under that path.
        var path = Application.persistentDataPath;
        Application.persistentDataPath = System.IO.Path.Combine(path, "other");
        Assert.Equal(0, GameUtil.GetBestScore());
        Application.persistentDataPath = path;
        Assert.Equal(10, GameUtil.GetBestScore());
        Assert.Equal(15, GameUtil.TotalScore);
        Assert.Equal(2, PlayerSetting.GetInt("PLAY_COUNT", 0));
        Assert.Equal(2, GameUtil.EndCount);
    }

    /// <summary>
    /// The ad is loaded before each of ends 0 to 3. It shows on end 0 and end 3, the first and
    /// every third end that has a load. End 6 has no load, so nothing shows. Every ShowInterstitial
    /// call still counts as an end, giving 7.
    /// </summary>
    [Fact]
    public void InterstitialsShowEveryThirdGameOverOncePerLoad() {
        var admob = Admob.Inst;
        var shown = new System.Collections.Generic.List<int>();
        for (var end = 0; end < 7; end++) {
            if (end <= 3) admob.LoadInterstitial();
            var before = Count("Analytic: NEW_INTERSTITIAL");
            admob.ShowInterstitial();
            if (Count("Analytic: NEW_INTERSTITIAL") > before) shown.Add(end);
        }
        Assert.Equal(new[] { 0, 3 }, shown);
        Assert.Equal(7, GameUtil.EndCount);
    }

    [Fact]
    public void AOnceEventIsLoggedOnlyTheFirstTimeEver() {
        var analytic = Analytic.Inst;
        analytic.LogEventOnce("FIRST");
        analytic.LogEventOnce("FIRST");
        analytic.LogEvent("EVERY");
        analytic.LogEvent("EVERY");
        Assert.Equal(1, Count("Analytic: FIRST"));
        Assert.Equal(2, Count("Analytic: EVERY"));
    }
}
