/*
 * Covers the menus around a match: pausing, credits music, the controls screen, the in-game dev
 * tool and the save file. Press and F12 step frames so that each input is seen as a fresh edge.
 * Objects are built by hand and wired into public fields before the first frame.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using CompleteProject;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests;

public class MenuTests : EngineTest
{
    /// <summary>
    /// Releasing on a second frame means the next Press is a new press, not a held button.
    /// </summary>
    static void Press(string button)
    {
        Input.SetButton(button, true);
        Host.Frame();
        Input.SetButton(button, false);
        Host.Frame();
    }

    static void F12(bool down)
    {
        Input.SetKey(KeyCode.F12, down);
        Host.Frame();
    }

    static int Scene => UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex;

    [Fact]
    public void PauseMenuPausesResumesAndRestarts()
    {
        LoadArena();
        var menu = new GameObject("Pausemenu").AddComponent<Pausemenu>();
        menu.PausemenuUI = new GameObject("PausemenuUI");
        menu.PausemenuUI.SetActive(false);
        (menu.spellcontrols, menu.Options, menu.controllimage) = (new GameObject("Spellcontrols"), new GameObject("Options"), new GameObject("Controlls"));
        menu.levelchanger = UnityEngine.Object.FindObjectOfType<LevelChanger>();
        (float, bool) State() => (Time.timeScale, menu.PausemenuUI.activeSelf);

        // The first press stops time and shows the UI; the second restores time 1 and hides it.
        Press("Pause");
        Assert.Equal((0f, true), State());
        Press("Pause");
        Assert.Equal((1f, false), State());
        Press("Pause");
        // Resume undoes a pause just as a second press does.
        menu.Resume();
        Assert.Equal((1f, false), State());
        // While time runs at 0.2, a pause press changes nothing.
        Time.timeScale = 0.2f;
        Press("Pause");
        Assert.Equal((0.2f, false), State());

        // The options toggle switches between the control image and the options panel;
        // spellcontrols ends up hidden.
        menu.ToggleUI();
        menu.toggleOptions();
        Assert.Equal((false, false, true), (menu.spellcontrols.activeSelf, menu.Options.activeSelf, menu.controllimage.activeSelf));
        menu.toggleOptions();
        Assert.True(menu.Options.activeSelf && !menu.controllimage.activeSelf);

        // Restart stores 7, resets time and clears wins, while the active scene after the fade is
        // 3.
        RoundOver.roundswon[2] = 2;
        menu.restart();
        Assert.Equal((1f, 7), (Time.timeScale, Static.sceneIndex));
        Assert.Equal(0, RoundOver.roundswon.Sum());
        Host.Run(1.05f);
        Assert.Equal(3, Scene);
    }

    [Fact]
    public void CreditsSwapMusicAfter15RealSeconds()
    {
        var clip = new AudioClip("shootingmemes");
        var music = new GameObject("Musicmanager").AddComponent<AudioSource>();
        music.Play();
        music.gameObject.AddComponent<MusicManager>();
        var ui = new GameObject("InterfaceController").AddComponent<AudioSource>();
        new GameObject("Credits").AddComponent<CreditsMenu>().shootingmemes = clip;
        // With time stopped, the swap still happens between 14.9 and 15.05 s, so the credits count
        // real time.
        Time.timeScale = 0;
        Host.Run(14.9f);
        Assert.Equal((false, true), (ui.isPlaying, music.isPlaying));
        Host.Run(0.15f);
        Assert.Equal((true, false, clip), (ui.isPlaying, music.isPlaying, ui.clip));
    }

    [Fact]
    public void ControlsLoadFourAndBackFadesToMenu()
    {
        System.Action controls = () => new GameObject("Controls").AddComponent<controllscrene>();
        Load(controls);
        // Submit and a mouse click both load scene 4.
        Press("Submit");
        Assert.Equal(4, Scene);
        Load(controls);
        Input.SetMouseButton(0, true);
        Host.Frame();
        Assert.Equal(4, Scene);

        Static.sceneIndex = 7;
        var back = new GameObject("Back").AddComponent<backtomainmenu>();
        back.levelchanger = Scenes.LevelChanger();
        // Going back resets the stored index from 7 to 0 before the fade to scene 3.
        back.backtomain();
        Assert.Equal(0, Static.sceneIndex);
        Host.Run(1.05f);
        Assert.Equal(3, Scene);
    }

    [Fact]
    public void DevToolShowsAndAppliesPlayerSettings()
    {
        Static.Players = 3;
        LoadArena();
        var p2 = Player(2).GetComponentInChildren<PlayerShooting>();
        var events = UnityEngine.Object.FindObjectOfType<ArenaEvents>();
        var spells = new List<GameObject> { p2.Spell1Prefab, p2.Spell3Prefab, p2.Spell4Prefab };
        (p2.Spell2Prefab, p2.Spell1Cooldown) = (spells[2], 0.7f);
        var tool = new GameObject("DevTool").AddComponent<ingameDevTool>().Set("SpellList", spells);
        var panel = Scenes.Child(tool.gameObject, "Panel");
        panel.SetActive(false);
        Dropdown D() { var d = panel.AddComponent<Dropdown>(); d.AddOptions(new List<string> { "A", "B", "C" }); return d; }
        InputField F() => panel.AddComponent<InputField>();
        (tool.activePlayers, tool.Spell1, tool.Spell2, tool.Spell3) = (D(), D(), D(), D());
        (tool.CooldownSpell1, tool.CooldownSpell2, tool.CooldownSpell3, tool.ArenaEventLengh, tool.ArenaEventCooldown) = (F(), F(), F(), F(), F());
        Host.Frame();
        Assert.Equal(new[] { "Player1", "Player2", "Player3" }, tool.activePlayers.options.Select(o => o.text));

        // Selects Player2; opening with F12 fills the fields from that player, where each spell
        // dropdown is an index into SpellList.
        tool.activePlayers.value = 1;
        F12(true);
        Assert.Equal((true, "0.7", "3", "10", 0, 2, 1, "60", "1"), (panel.activeSelf, tool.CooldownSpell1.text, tool.CooldownSpell2.text, tool.CooldownSpell3.text,
            tool.Spell1.value, tool.Spell2.value, tool.Spell3.value, tool.ArenaEventLengh.text, tool.ArenaEventCooldown.text));

        (tool.CooldownSpell3.text, tool.Spell1.value, tool.ArenaEventLengh.text, tool.ArenaEventCooldown.text) = ("4", 1, "20", "8");
        // Applying writes back: cooldown "4" goes to the third spell, and dropdown 1 picks
        // spells[1] for the first.
        tool.ApplySetting();
        Assert.Equal((4f, spells[1], 20f, 8f), (p2.Spell3Cooldown, p2.Spell1Prefab, events.timeactive, events.cooldown));
        // F12 toggles on a new press, so release and press again to close the panel.
        F12(false);
        F12(true);
        Assert.False(panel.activeSelf);
    }

    [Fact]
    public void SaveFileIsWrittenFoundAndDeleted()
    {
        // Points the persistent data path at a temporary folder and captures the console output.
        var (dir, log, console) = (Directory.CreateTempSubdirectory().FullName, new StringWriter(), Console.Out);
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dir);
        Console.SetOut(log);
        SaveandLoad.savedGames = 5;
        SaveandLoad.Save();
        Assert.True(SaveandLoad.SaveGameExist());
        // The file holds the count as a BinaryFormatter-serialized int.
        Assert.Equal(5, new BinaryFormatter().Deserialize(new MemoryStream(File.ReadAllBytes(dir + "/savedGames.sav"))));
        SaveandLoad.DeleteFile();
        Assert.False(SaveandLoad.SaveGameExist());
        // Deleting a second time only logs "no file exists".
        SaveandLoad.DeleteFile();
        Console.SetOut(console);
        Assert.Contains("no file exists", log.ToString());
    }
}
