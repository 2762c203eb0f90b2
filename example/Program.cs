using System;
using UnityEngine;

/// <summary>
/// The start: `dotnet run --project example -- [SCENE]` loads SCENE (WELCOME when none is given) and
/// runs the typed commands of standard input (see Host.Execute) until the input ends or the game quits.
/// Settings: PLAYERPREFS names the file that keeps saved progress (player.prefs by default); SEED
/// fixes the random numbers.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        PlayerPrefs.path = Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "player.prefs";
        string seed = Environment.GetEnvironmentVariable("SEED");
        if (seed != null) UnityEngine.Random.InitState(int.Parse(seed));

        Scenes.Register();
        Engine.LoadScene(args.Length > 0 ? args[0] : GameSceneName.WELCOME.ToString());

        string line;
        while (!Engine.quitRequested && (line = Console.ReadLine()) != null)
        {
            if (!Host.Execute(line)) Console.WriteLine("unknown command: " + line);
        }
        return 0;
    }
}
