using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test gets an empty data folder and the console's output; the scene is cleared after it.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string mDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
    private readonly StringWriter mOutput = new StringWriter();
    private readonly TextWriter mConsole = Console.Out;

    protected GameTest()
    {
        EngineLoop.Configure(RuntimePlatform.LinuxPlayer, mDataPath);
        Console.SetOut(mOutput);
        Localization.SetLanguage(Localization.LANGUAGE_DEFAULT);
    }

    public void Dispose()
    {
        EngineLoop.Clear();
        TallaFen.Tools.IAP.IxlatorIAPSDK.PaidProducts.Clear();
        Console.SetOut(mConsole);
        Directory.Delete(mDataPath, true);
    }

    protected string Output
    {
        get { return mOutput.ToString(); }
    }

    protected static GameManager Manager
    {
        get { return GameManager.manager; }
    }

    /// <summary>
    /// Starts the program's scene as the host does.
    /// </summary>
    protected void Launch(RuntimePlatform platform = RuntimePlatform.LinuxPlayer)
    {
        EngineLoop.Configure(platform, mDataPath);
        GameScene.Build();
    }

    protected static void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            GameScene.Execute(command);
        }
    }

    protected static string Screen()
    {
        return GameScene.Describe();
    }

    protected static bool WindowOpen
    {
        get { return Manager.m_position1IsCorrect || Manager.m_position2IsCorrect; }
    }

    /// <summary>
    /// Runs frames until the condition holds, at most the given seconds; false if it never did.
    /// </summary>
    protected static bool RunUntil(Func<bool> condition, float seconds = 10)
    {
        for (int frame = 0; frame < seconds * 60; frame++)
        {
            if (condition())
            {
                return true;
            }
            EngineLoop.RunFrames(1);
        }
        return condition();
    }

    /// <summary>
    /// Polls until a window is open, taps, and lets the stick take the pair (the second show's
    /// window closes 0.07 s after the tap).
    /// </summary>
    protected static void TapInWindow()
    {
        Assert.True(RunUntil(() => WindowOpen));
        Run("tap");
        Assert.True(RunUntil(() => !WindowOpen, 0.2f));
    }

    protected static int Count(string text, string part)
    {
        return text.Split(part).Length - 1;
    }
}
