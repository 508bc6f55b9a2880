using System;
using UnityEngine;

/// <summary>
/// Starts the game and runs the commands read from standard input until the game quits or the
/// input ends. Options: --platform Android (iPhone by default) and --level-test.
/// </summary>
static class Program
{
    static void Main(string[] args)
    {
        int platform = Array.IndexOf(args, "--platform");
        Host.Start(platform >= 0 && args[platform + 1] == "Android" ? RuntimePlatform.Android : RuntimePlatform.IPhonePlayer,
                   Array.IndexOf(args, "--level-test") >= 0);

        string line;
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
            Host.Run(line);
    }
}
