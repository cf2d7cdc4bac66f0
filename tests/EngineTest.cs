using System;
using System.Collections.Generic;
using CompleteProject;
using InControl;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests;

// Each test starts with an empty engine and the game's statics at their first values.
public abstract class EngineTest : IDisposable
{
    protected EngineTest()
    {
        Host.Reset();
        Static.ColorPlayer = new List<Material> { null, null, null, null };
        Static.PlayerPrefab = new List<int> { 0, 0, 0, 0 };
        Static.Players = 4;
        Static.usingInput = new List<int> { 0, 1, 2, 3 };
        Static.PlayerNames = new List<string> { "Player 1", "Player 2", "Player 3", "Player 4" };
        Static.allowRumble = true;
        Static.ColorName = new List<string> { "", "", "", "" };
        Static.LastWin = 0;
        Static.Tutorial = false;
        RoundOver.roundswon = new List<int> { 0, 0, 0, 0 };
        Example.Scenes.Register();
    }

    public void Dispose() => Host.Reset();

    // Loads a scene as the game does and runs its first frame.
    protected static void Load(int buildIndex)
    {
        SceneManager.LoadScene(buildIndex);
        Host.Frame();
        Host.Frame();
    }

    protected static void Load(Action build)
    {
        Host.Scenes[99] = build;
        Load(99);
    }

    // The arena with three gamepads attached for players 2-4.
    protected static void LoadArena()
    {
        for (int i = 0; i < 3; i++) InputManager.Attach(new InputDevice());
        Load(Example.Scenes.Arena);
    }

    protected static GameObject Player(int number) => GameObject.Find("Player" + number);
}
