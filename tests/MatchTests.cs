/*
 * Walks a match from character select through rounds, the score screen and the victory screen,
 * plus the loading screen between scenes. The small static helpers read back what a scene shows:
 * materials on a rig's children, active flags of children, and victory slots. Tests fill Static
 * and RoundOver.roundswon before loading a scene, because those tables decide what each screen
 * sets up. Static.sceneIndex holds the target scene at once, while the active scene changes only
 * after the LevelChanger fade, so tests check the two separately.
 */
using System.Collections.Generic;
using System.Linq;
using CompleteProject;
using InControl;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using S = Example.Scenes;

namespace Game.Tests;

public class MatchTests : EngineTest
{
    static int Scene => SceneManager.GetActiveScene().buildIndex;
    static T Find<T>() where T : Object => Object.FindObjectOfType<T>();
    static GameObject Go(string name) => GameObject.Find(name);
    /// <summary>
    /// Enumerating a Transform yields its direct children in order, so each result lines up with a
    /// child index.
    /// </summary>
    static IEnumerable<T> Kids<T>(GameObject go, System.Func<GameObject, T> f) => go.transform.Cast<Transform>().Select(t => f(t.gameObject));
    static IEnumerable<Material> Mats(GameObject rig) => Kids(rig, g => g.GetComponent<Renderer>().sharedMaterial);
    static IEnumerable<bool> Shown(GameObject go) => Kids(go, g => g.activeSelf);
    /// <summary>
    /// Loser rigs come first and banners after, so a six-item result is three rigs followed by
    /// three banners.
    /// </summary>
    static IEnumerable<bool> Slots(VictorySetup v) => v.Loserrigs.Concat(v.Banner).Select(g => g.activeSelf);
    static Material[] Both(Material m) => new[] { m, m };
    static string Banner(GameObject go) => go.GetComponent<Renderer>().sharedMaterial.name;

    /// <summary>
    /// Checks all four views of one skin choice: the stored index, both avatar materials, the name
    /// text, and a VFX set where only the child at the skin index is active, e.g. skin 1 gives
    /// false, true, false, false.
    /// </summary>
    static void AssertSkin(colorchoser c, int player, int skin)
    {
        Assert.Equal(skin, c.currentskin[player]);
        Assert.Equal(Both(c.availableSkins[skin]), Mats(c.Avatardisplay[player]));
        Assert.Equal(S.SkinNames[skin], c.skinText[player].text);
        Assert.Equal(Enumerable.Range(0, 4).Select(i => i == skin), Shown(c.PlayerVFX[player]));
    }

    static void Kill(params int[] players)
    {
        foreach (int p in players) Player(p).GetComponent<PlayerHealth>().DoDamage(100);
    }

    /// <summary>
    /// Each material is named after its colour, so banner and rig checks can compare materials
    /// directly.
    /// </summary>
    static void Colours(params string[] names)
    {
        Static.ColorName = names.ToList();
        Static.ColorPlayer = names.Select(n => new Material(n)).ToList();
    }

    [Fact]
    public void CharacterSelectStoresTheChoicesAndStartsTheMatch()
    {
        Load(S.CharacterSelect);
        var c = Find<colorchoser>();
        Assert.Equal(new[] { "Temple", "Volcano" }, c.ArenaDropdown.options.Select(o => o.text));
        // Right from the first skin moves player 0 to skin 1.
        c.ColorPlayerRightBtn(0);
        AssertSkin(c, 0, 1);
        c.inputfields[2].text = "Merlin";
        c.setPlayerName(2);
        c.controllDropdown[2].value = 0;
        c.UsingInput(2);
        Assert.Equal("Merlin", Static.PlayerNames[2]);
        Assert.Equal(0, Static.usingInput[2]);
        // Player 3's dropdown is set without calling UsingInput; the expected 0, 1, 0, 1 shows
        // that StartGame reads the dropdowns itself.
        c.controllDropdown[3].value = 1;
        c.StartGame(S.Arena);

        // PlayerPrefab and ColorName follow each player's skin, so player 0 now shares skin 1 with
        // player 1.
        Assert.Equal(new[] { "Emerald", "Emerald", "Citrine", "Ruby" }, Static.ColorName);
        Assert.Equal(new[] { 1, 1, 2, 3 }, Static.PlayerPrefab);
        Assert.Equal(new[] { 0, 1, 0, 1 }, Static.usingInput);
        Assert.Same(c.availableSkins[2], Static.ColorPlayer[2]);
        // After 1.1 s the fade has reached the Loading scene, while sceneIndex keeps the arena as
        // the level to load next.
        Host.Run(1.1f);
        Assert.Equal(S.Loading, Scene);
        Assert.Equal(S.Arena, Static.sceneIndex);
    }

    [Fact]
    public void SkinsWrapPadsStepOncePerPushTutorialOnce()
    {
        // The gamepad is attached before loading, and it turns out to steer player 1 (index 1).
        var pad = new InputDevice();
        InputManager.Attach(pad);
        Load(S.CharacterSelect);
        var c = Find<colorchoser>();
        // Both buttons wrap: left from 0 gives 3, and right from 3 gives 0.
        c.ColorPlayerLeftBtn(0);
        AssertSkin(c, 0, 3);
        c.ColorPlayerRightBtn(3);
        AssertSkin(c, 3, 0);

        // Each held axis steps only once over 0.1 s; a half push on the pad still counts, and
        // player 0 wraps from 3 to 0.
        Input.SetAxis("Horizontal1", 1);
        pad.LeftStickX.SetValue(-0.5f);
        Input.SetAxis("Horizontal3", -1);
        Input.SetAxis("Horizontal4", 1);
        Host.Run(0.1f);
        AssertSkin(c, 0, 0);
        AssertSkin(c, 1, 0);
        AssertSkin(c, 2, 1);
        AssertSkin(c, 3, 1);
        // The axis has to come back to 0 before another push steps again.
        Input.SetAxis("Horizontal1", 0);
        Host.Frame();
        Input.SetAxis("Horizontal1", -1);
        Host.Frame();
        AssertSkin(c, 0, 3);

        // With Tutorial set, the first StartGame stores 10 and the second stores the arena;
        // pressing Action2 on the pad then stores 0.
        Static.Tutorial = true;
        c.StartGame(S.Arena);
        Assert.Equal(10, Static.sceneIndex);
        c.StartGame(S.Arena);
        Assert.Equal(S.Arena, Static.sceneIndex);
        pad.Action2.SetValue(1);
        Host.Frame();
        Assert.Equal(0, Static.sceneIndex);
    }

    [Fact]
    public void LoadingScreenShowsProgressAndWaitsForKeyAndBoolReset()
    {
        Load(() => S.LevelChanger());
        Find<LevelChanger>().FadeToLevel(S.MainMenu);
        Host.Run(1.05f);
        Assert.Equal(S.Loading, Scene);

        Host.Frame();
        var loading = Find<LoadingscreenScript>();
        // Progress starts below full and reaches 1 with "100%" text after one more second.
        Assert.True(loading.slider.value < 1);
        Host.Run(1f);
        Assert.Equal(1f, loading.slider.value);
        Assert.Equal("100%", loading.progresstext.text);
        // Finishing the fade by hand does not close the loading screen; Space has to be held, and
        // the switch to the main menu happens between 0.4 and 0.6 s.
        loading.levelchanger.GetComponent<LevelChanger>().OnFadeComplete();
        Host.Frame();
        Assert.True(loading != null);
        Input.SetKey(KeyCode.Space, true);
        Host.Run(0.4f);
        Assert.Equal(S.Loading, Scene);
        Host.Run(0.2f);
        Assert.Equal(S.MainMenu, Scene);
    }

    [Fact]
    public void RoundOverNamesTheSlainSlowsTimeAndGoesToTheScore()
    {
        Static.PlayerNames[2] = "Merlin";
        LoadArena();
        var text = Find<RoundOver>().KillText;
        // Merlin is index 2, so killing player 3 names him.
        Kill(3);
        Host.Frame();
        Assert.Equal("Merlin has been slain!", text.text);
        Assert.Equal(0.2f, Time.timeScale);
        // By 2.1 s the text is cleared and time is speeding back up; by 3.3 s it is at full speed.
        Host.Run(2.1f);
        Assert.Equal("", text.text);
        Assert.InRange(Time.timeScale, 0.4f, 0.9f);
        Host.Run(1.2f);
        Assert.Equal(1f, Time.timeScale);

        // Player 1 survives: roundswon credits index 0, while LastWin holds the player number 1.
        Kill(2, 4);
        Host.Run(4f);
        Assert.Equal(new[] { 1, 0, 0, 0 }, RoundOver.roundswon);
        Assert.Equal(1, Static.LastWin);
        Assert.Equal(S.Score, Static.sceneIndex);
    }

    [Fact]
    public void RoundOverEndsTheMatchAtWinningPoints()
    {
        // Player 2 already has 2 wins, so the third win goes to Victory instead of Score.
        RoundOver.roundswon[1] = 2;
        LoadArena();
        Kill(1, 3, 4);
        Host.Run(4f);
        Assert.Equal(new[] { 0, 3, 0, 0 }, RoundOver.roundswon);
        Assert.Equal(S.Victory, Static.sceneIndex);
    }

    [Fact]
    public void ScoreScreenShowsWinsWinnerAndColours()
    {
        // With three players, the fourth score and wizard objects are not created.
        Static.Players = 3;
        Static.LastWin = 1;
        RoundOver.roundswon = new List<int> { 2, 1, 0, 0 };
        Colours("Sapphire", "Amethyst", "Gold", "Ruby");
        Load(S.Score);

        // Shows wins against the three needed to end the match.
        Assert.Equal("2 / 3", Go("Score1").GetComponent<TMP_Text>().text);
        Assert.Null(Go("Score4"));
        Assert.Null(Go("Wizard4"));
        Assert.Equal(new[] { false, true, false }, Shown(Go("Points1")));
        Assert.Equal(new[] { false, false, false }, Shown(Go("Points3")));
        // Both win effects are shown only for LastWin's player.
        Assert.Equal(new[] { true, true }, Shown(Go("WinVFX1")));
        Assert.Equal(new[] { false, false }, Shown(Go("WinVFX2")));

        var w2 = Go("Wizard2");
        Assert.True(Go("Wizard1").GetComponent<Animator>().GetBool("Win"));
        Assert.True(w2.GetComponent<Animator>().GetBool("Loss"));
        Assert.Equal(Both(Static.ColorPlayer[1]), Mats(w2.GetComponent<Scoresetup>().Geo.gameObject));
        Assert.Equal(new Material[2], Mats(Go("Wizard3").GetComponent<Scoresetup>().Geo.gameObject));

        // Nothing is triggered before 2.9 s; by 3.1 s the next arena round is stored.
        var back = Find<LevelChanger>().animator;
        Host.Run(2.9f);
        Assert.False(back.GetBool("ChangeSceneWithLoadingscreen"));
        Host.Run(0.2f);
        Assert.Equal(S.Arena, Static.sceneIndex);
    }

    [Fact]
    public void VictoryPlacesWinnerAndLosersAndRestarts()
    {
        // Index 1 has 3 wins and becomes the winner; the losers fill the slots in player order 0,
        // 2, 3.
        RoundOver.roundswon = new List<int> { 1, 3, 0, 2 };
        Colours("Sapphire", "Emerald", "Citrine", "Ruby");
        Load(S.Victory);
        var v = Find<VictorySetup>();
        Assert.Equal(Both(Static.ColorPlayer[1]), Mats(v.Winner));
        Assert.Equal("EmeraldBanner", Banner(v.WinnerBanner));
        // The last material of each loser rig carries that player's colour.
        Assert.Equal(new[] { 0, 2, 3 }.Select(i => Static.ColorPlayer[i]), v.Loserrigs.Select(r => Mats(r).Last()));
        Assert.Equal(new[] { "SapphireBanner", "CitrineBanner", "RubyBanner" }, v.Banner.Select(Banner));

        // Restart clears every win before the fade back to the arena.
        Find<VictoryButtonController>().restart();
        Assert.Equal(new[] { 0, 0, 0, 0 }, RoundOver.roundswon);
        Host.Run(1.05f);
        Assert.Equal(S.Arena, Scene);
    }

    [Fact]
    public void VictoryHidesUnusedSlotsAndMainMenuResets()
    {
        Static.Players = 2;
        RoundOver.roundswon = new List<int> { 3, 2, 0, 0 };
        Static.PlayerNames[0] = "Merlin";
        Colours("Amethyst", "Ruby", "", "");
        Load(S.Victory);
        var v = Find<VictorySetup>();
        Assert.Equal("AmethystBanner", Banner(v.WinnerBanner));
        Assert.Equal(Static.ColorPlayer[1], Mats(v.Loserrigs[0]).First());
        // With two players only one loser rig and one banner are shown; with three, two of each.
        Assert.Equal(new[] { true, false, false, true, false, false }, Slots(v));

        Static.Players = 3;
        Load(S.Victory);
        Assert.Equal(new[] { true, true, false, true, true, false }, Slots(Find<VictorySetup>()));

        // Returning to the main menu clears wins and restores the default player names.
        Find<VictoryButtonController>().mainmenu();
        Assert.Equal(new[] { 0, 0, 0, 0 }, RoundOver.roundswon);
        Assert.Equal("Player 1", Static.PlayerNames[0]);
        Host.Run(1.05f);
        Assert.Equal(S.MainMenu, Scene);
    }
}
