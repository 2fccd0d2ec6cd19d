// The example: plays the game scene as Unity would, on the stand-ins in stubs/. Arguments KEY=VALUE
// set saved values first; then it reads commands, one a line, and prints the screen after each.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.Advertisements;

static class Program
{
    static void Main(string[] args)
    {
        // A malformed argument throws here, outside the try, and ends the program.
        GameScene game = GameScene.NewRun(args);
        Console.WriteLine(game.Render());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Runs of spaces are collapsed, so a blank line prints nothing and is skipped.
            string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) continue;
            if (w[0] == "quit") return;
            try
            {
                Play(game, w);
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException || e is System.Collections.Generic.KeyNotFoundException)
            {
                Console.WriteLine("cannot: " + line);
                continue;
            }
            // Checked after every command: a load request prints the saved values as SaveLoad and
            // Pattern read them.
            if (Application.levelToLoad is int level)
            {
                Console.WriteLine("level " + level + ": Gold=" + SaveLoad.Gold + " Record" + SaveLoad.Pattern + "=" + new Pattern().GetRecord(SaveLoad.Pattern)
                    + " NumberOfGamesPlayed=" + SaveLoad.NumberOfGamesPlayed + " NumberOfGamesPlayedForVideo=" + SaveLoad.NumberOfGamesPlayedForVideo
                    + " FirstStart=" + SaveLoad.FirstStart + " FirstGameOVer=" + SaveLoad.FirstGameOVer + " RateGame=" + SaveLoad.RateGame);
                // Only level 1 is rebuilt here as a new GameScene; any other level ends the run.
                if (level != 1)
                {
                    Console.WriteLine("(that scene is not part of this code)");
                    return;
                }
                game = GameScene.Load();
            }
            Console.WriteLine(game.Render());
        }
    }

    static void Play(GameScene game, string[] w)
    {
        switch (w[0])
        {
            // The invariant culture makes "0.5" parse the same under every locale.
            case "wait": game.Wait(float.Parse(w[1], CultureInfo.InvariantCulture)); break;
            case "tap": game.Tap(int.Parse(w[1]), int.Parse(w[2])); break;
            case "swipe": game.Swipe(int.Parse(w[1]), int.Parse(w[2]), w[3]); break;
            case "press": game.Press(int.Parse(w[1]), int.Parse(w[2]), w[3], w[4]); break;
            case "back": game.Back(); break;
            case "click":
                if (!game.Click(w[1])) Console.WriteLine("no " + w[1] + " button on screen");
                break;
            case "ads":
                Advertisement.ready = w[1] != "none";
                // "ads none" leaves no video ready, and any other word is parsed
                // case-insensitively as a ShowResult, so "ads skipped" sets Skipped. An unknown
                // word throws ArgumentException, which is reported as "cannot".
                if (w[1] != "none") Advertisement.result = (ShowResult)Enum.Parse(typeof(ShowResult), w[1], true);
                break;
            // An unknown command word is reported as "cannot" by the catch in Main.
            default: throw new ArgumentException(w[0]);
        }
    }
}
