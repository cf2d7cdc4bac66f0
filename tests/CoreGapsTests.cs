/*
 * Checks player damage and death in the arena, gamepad rumble rules, and how pausing and leaving
 * the arena change the music volume. Each test loads the arena through the base class, advances
 * the engine with Host.Frame or Host.Run, then reads engine objects and the Static and RoundOver
 * tables.
 */
using CompleteProject;
using UnityEngine;
using Xunit;
using XInputDotNetPure;

namespace Game.Tests;

public class CoreGapsTests : EngineTest
{
    [Fact]
    public void PlayerHealthDiesReportsAndRumblesGamepads()
    {
        LoadArena();
        var health = Player(2).GetComponent<PlayerHealth>();

        // Player 2 is the first of the three attached gamepads, so Pads[0] should rumble on a hit
        // and stop within one second; 60 damage is not lethal.
        health.DoDamage(60);
        Assert.True(Imports.Pads[0].LeftMotor > 0);
        Host.Run(1f);
        Assert.Equal(0f, Imports.Pads[0].LeftMotor);
        Assert.True(health.alive);

        // Player 3's health is lowered directly, bypassing DoDamage; with 60 + 40 killing player 2
        // and player 4 killed, one frame is enough for the round to go to player 1, index 0.
        Player(3).GetComponent<PlayerHealth>().currentHealth -= 100;
        health.DoDamage(40);
        Player(4).GetComponent<PlayerHealth>().DoDamage(100);
        Host.Frame();

        Assert.False(health.alive);
        Assert.False(Player(2).GetComponent<PlayerMovement>().enabled);
        Assert.False(Player(2).GetComponentInChildren<PlayerShooting>(true).enabled);
        Assert.Equal(0.2f, Time.timeScale);
        Assert.EndsWith("has been slain!", Object.FindObjectOfType<RoundOver>().KillText.text);
        Assert.Equal(1, RoundOver.roundswon[0]);
        Assert.Equal(0, RoundOver.roundswon[1]);
    }

    [Fact]
    public void RumbleOnlyWhenAllowedAndOnAGamepad()
    {
        LoadArena();
        Static.allowRumble = false;
        // Player 3 is on Pads[1]; with rumble turned off its motor stays still.
        Player(3).GetComponent<PlayerHealth>().DoDamage(10);
        Assert.Equal(0f, Imports.Pads[1].LeftMotor);

        Static.allowRumble = true;
        // Player 1 has no gamepad, so even with rumble allowed no pad moves.
        Player(1).GetComponent<PlayerHealth>().DoDamage(10);
        foreach (var pad in Imports.Pads) Assert.Equal(0f, pad.LeftMotor);
    }

    [Fact]
    public void MusicIsLoweredOnPauseRestoredOnResumeAndFadedOut()
    {
        LoadArena();
        // The pause menu is assembled by hand and given the arena's LevelChanger so that mainmenu
        // can fade out.
        var menu = new GameObject("Pausemenu").AddComponent<Pausemenu>();
        menu.PausemenuUI = new GameObject("PausemenuUI");
        menu.levelchanger = Object.FindObjectOfType<LevelChanger>();
        var music = GameObject.Find("Musicmanager").GetComponent<AudioSource>();
        music.volume = 0.8f;
        Host.Frame();

        // Pause acts on a press: the button is released between the two presses, and the second
        // press restores the exact volume.
        Input.SetButton("Pause", true);
        Host.Frame();
        Assert.True(music.volume < 0.8f);
        Input.SetButton("Pause", false);
        Host.Frame();
        Input.SetButton("Pause", true);
        Host.Frame();
        Assert.Equal(0.8f, music.volume);

        menu.mainmenu();
        // The fade is gradual: partway down after 0.2 s, silent and stopped by 0.7 s.
        Host.Run(0.2f);
        Assert.True(music.volume > 0f && music.volume < 0.8f);
        Host.Run(0.5f);
        Assert.Equal(0f, music.volume);
        Assert.False(music.isPlaying);
    }
}
