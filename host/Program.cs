using System;
using UnityEngine;

/// <summary>
/// The start: does the engine's part. Builds the scene, runs its first frame, prints the screen,
/// then runs one command a line from standard input until it ends, and destroys the scene.
/// Options: --platform Android|IPhonePlayer (else LinuxPlayer), --data DIR (else ./save).
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        string dataPath = "save";
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--platform")
            {
                platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), args[i + 1]);
            }
            else if (args[i] == "--data")
            {
                dataPath = args[i + 1];
            }
        }
        EngineLoop.Configure(platform, dataPath);
        GameScene.Build();
        Console.Write(GameScene.Describe());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            GameScene.Execute(line);
        }
        EngineLoop.Clear();
        return 0;
    }
}
