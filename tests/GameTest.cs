using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a clean engine and clean PlayerPrefs, on the start's scene set-up; what
/// the game logs and plays is kept in log.
/// </summary>
public abstract class GameTest : IDisposable {
    protected readonly StringWriter log = new StringWriter();
    private readonly TextWriter console = Console.Out;

    protected GameTest() {
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "car-runner-tests");
        Host.Reset();
        UnityEngine.Random.InitState(1);
        Console.SetOut(log);
        PlayScene.Setup();
    }

    public void Dispose() {
        Console.SetOut(console);
    }

    protected static PlayControl Play => PlayControl.Inst;
    protected static CarControl Car => CarControl.Inst;
    protected static WaveControl Waves => WaveControl.Inst;
    protected static PlayPage Page => UiControl.Inst.GetPage<PlayPage>();

    /// <summary>
    /// Loads the Play scene until the run has started; with quiet, no waves come.
    /// </summary>
    protected static void StartRun(bool quiet = true) {
        SceneManager.LoadScene("Play");
        Host.Run(1.5f);
        if (quiet) Waves.waveDistance = float.MaxValue;
    }

    protected static ListPool<RocketControl> RocketPool() {
        var field = typeof(PlayControl).GetField("listPoolRocket", BindingFlags.NonPublic | BindingFlags.Instance);
        return (ListPool<RocketControl>)field.GetValue(Play);
    }

    protected static T Free<T>() where T : ObjectPool {
        return Waves.GetComponentsInChildren<T>().First(o => !o.IsVisible);
    }

    protected static void Collect(int coinType) {
        var coin = Free<CoinControl>();
        coin.StartWave(Car.transform.position);
        coin.CoinType = coinType;
        Host.Frame();
    }

    /// <summary>
    /// An enemy hits the car; the game-over dialog has come in when this returns.
    /// </summary>
    protected static void Crash() {
        Free<EnemyControl>().StartWave(Car.transform.position + new Vector3(0, 0, 2f));
        Host.Run(2f);
    }

    protected int Count(string line) {
        return log.ToString().Split('\n').Count(l => l.Trim() == line);
    }
}
