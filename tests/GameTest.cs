using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static and shared: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts each test at scene 0 with no saved progress and plays it with typed commands.</summary>
public abstract class GameTest : IDisposable
{
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected GameTest()
    {
        Console.SetOut(output);
        Console.SetError(TextWriter.Null);
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        Scenes.Register();
        Application.LoadLevel(0);
    }

    public void Dispose() => Console.SetOut(console);

    protected void Do(params string[] commands)
    {
        foreach (string command in commands) Commands.Run(command, output);
    }

    protected string Output => output.ToString();
    protected int Ads => Output.Split('\n').Count(line => line.StartsWith("[ad]"));
    protected static MenuManager Menu => MenuManager.instance;
    protected static GameManager Game => GameManager.instance;
    protected static ArmyMissionsGenerator Army => ArmyMissionsGenerator.instance;
    protected static GameObject Player => Game.Player;
    protected static ChopperControls Controls => Player.GetComponent<ChopperControls>();
    protected static Shooting Gun => Player.GetComponent<Shooting>();
    protected static Stats PlayerStats => Player.GetComponent<Stats>();

    protected void StartGame() => Do("press MainMenuManager.StartGame");
    protected void StartMission() => Do("press MainMenuManager.StartGame", "press MenuManager.BTN_CloseShop");
    protected void TakeOff() => Do("axis Vertical 1", "wait 2", "axis Vertical 0");

    /// <summary>Runs frames until the condition holds, at most the given seconds of game time.</summary>
    protected void WaitFor(Func<bool> condition, float seconds)
    {
        for (int i = 0; i < seconds * 10 && !condition(); i++) Do("wait 0.1");
        Assert.True(condition());
    }
}
