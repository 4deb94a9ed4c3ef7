// The start: a console program doing Unity's part. It builds the Play scene on the engine
// stand-in, runs frames and turns typed commands into touches.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program {
    public static void Main(string[] args) {
        // An optional first argument seeds Random so a run can be repeated; it must parse as an
        // int.
        if (args.Length > 0) UnityEngine.Random.InitState(int.Parse(args[0]));
        PlayScene.Setup();
        SceneManager.LoadScene("Play");
        Host.Frame();
        Console.WriteLine("commands: left, right, fire, ok, cancel, wait N (seconds), quit");
        Console.WriteLine(PlayScene.State());

        string line;
        while ((line = Console.ReadLine()) != null) {
            // Blank lines give no words and are skipped.
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            switch (words[0]) {
                // Each drag moves half a screen width, 540 px, one way.
                case "left": PlayScene.Steer(-0.5f); break;
                case "right": PlayScene.Steer(0.5f); break;
                case "fire": PlayScene.Fire(); break;
                case "ok": PlayScene.ClickDialog("Ok"); break;
                case "cancel": PlayScene.ClickDialog("Cancel"); break;
                // A wait without a number falls to default. wait 1.5 runs Round(1.5 / 0.02) = 75
                // frames and takes a dot as the decimal point.
                case "wait" when words.Length > 1: Host.Run(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
                case "quit": return;
                // continue skips the state line after an unknown command.
                default: Console.WriteLine("unknown command: " + words[0]); continue;
            }
            Console.WriteLine(PlayScene.State());
        }
    }
}
