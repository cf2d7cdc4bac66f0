/*
 * Checks player combat in the arena: spawning from the Static settings, the five-second countdown,
 * keyboard, mouse and gamepad control, the spells and the reflector shield, and the projectiles'
 * damage, knockback and lifetimes. Player 1 is driven through Input (keys, mouse buttons and a
 * mouse position set by Aim), and player 2 through the first InControl device. Fight gets past the
 * countdown and switches off arena events, so only the spells under test act. Projectiles are
 * placed directly with Shoot, which instantiates a prefab on the floor facing a direction.
 */
using System.Collections.Generic;
using System.Linq;
using CompleteProject;
using InControl;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using S = Example.Scenes;

namespace Game.Tests;

public class CombatTests : EngineTest
{
    /// <summary>
    /// The player's second child carries the shooting component.
    /// </summary>
    static PlayerShooting Gun(int n) => Player(n).transform.GetChild(1).GetComponent<PlayerShooting>();
    static PlayerMovement Move(int n) => Player(n).GetComponent<PlayerMovement>();
    static Rigidbody Body(int n) => Player(n).GetComponent<Rigidbody>();
    static PlayerHealth Life(int n) => Player(n).GetComponent<PlayerHealth>();
    static int Hp(int n) => Life(n).currentHealth;
    static RefelctorShield Shield(int n) => Player(n).GetComponentInChildren<RefelctorShield>();
    static InputDevice Pad => InputManager.Devices[0];
    /// <summary>
    /// 5.1 s gets past the five-second countdown, and deactivating EventSpawner keeps arena events
    /// from interfering.
    /// </summary>
    static void Fight() { LoadArena(); Host.Run(5.1f); GameObject.Find("EventSpawner").SetActive(false); }
    /// <summary>
    /// Compares vectors by distance with a default tolerance of 0.05, and the failure message shows
    /// both vectors.
    /// </summary>
    static void Near(Vector3 a, Vector3 b, float d = 0.05f) => Assert.True((a - b).magnitude < d, a + " vs " + b);
    static void Put(int n, float x, float z) => Player(n).transform.position = new Vector3(x, 0, z);
    /// <summary>
    /// Instantiates the prefab at (x, 0, z) facing dir and returns its component T.
    /// </summary>
    static T Shoot<T>(GameObject prefab, float x, float z, Vector3 dir) where T : Component
        => Object.Instantiate(prefab, new Vector3(x, 0, z), Quaternion.LookRotation(dir)).GetComponent<T>();
    /// <summary>
    /// Sets the mouse to the screen point of the floor point (x, 0, z), so mouse aiming targets
    /// that spot.
    /// </summary>
    static void Aim(float x, float z) => Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(x, 0, z));
    static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

    [Fact]
    public void SpawnerPlacesNamesAndColoursPlayersFromStatics()
    {
        Static.Players = 3;
        // Player 1 is expected to get control 2, player 2 control 0 and player 3 control 1.
        Static.usingInput = new List<int> { 2, 0, 1 };
        Static.PlayerPrefab[1] = 1; Static.PlayerNames[1] = "Zed";
        var skin = Static.ColorPlayer[1] = new Material("Ruby");
        var build = Host.Scenes[S.Arena];
        // The arena builder is wrapped so that the spawner's second prefab is a fresh player with
        // 50 starting health, and Hp(2) == 50 then proves PlayerPrefab[1] = 1 picked that prefab.
        Host.Scenes[S.Arena] = () => { build(); (Find<PlayerSpawner>().Player[1] = S.Player()).GetComponent<PlayerHealth>().startingHealth = 50; };
        LoadArena();

        Assert.Null(Player(4));
        Assert.Equal(3, Host.All<selfdestruction>().Count());
        Near(new Vector3(-6, 0, 4), Player(1).transform.position);
        // Player 1 spawns at (−6, 0, 4) facing (6, 0, −4).normalized, the direction toward the
        // origin.
        Near(new Vector3(6, 0, -4).normalized, Player(1).transform.forward);
        Assert.True(Move(1).Controllnumber == 2 && Life(1).Controllnumber == 2 && Gun(1).PlayerNumber == 2);
        Assert.True(Move(2).PlayerNumber == 1 && Life(2).Name == "Zed" && Hp(2) == 50);
        // Player 2 must share the very Ruby material instance on both its skinned mesh and its
        // staff, while player 1, given no colour, keeps a null material.
        Assert.Same(skin, Player(2).GetComponentInChildren<SkinnedMeshRenderer>().sharedMaterial);
        Assert.Same(skin, Player(2).GetComponent<SetPlayerColor>().Staff.GetComponent<Renderer>().sharedMaterial);
        Assert.Null(Player(1).GetComponentInChildren<SkinnedMeshRenderer>().sharedMaterial);
    }

    [Fact]
    public void CountdownHoldsPlayersAndEventsForFiveSeconds()
    {
        LoadArena();
        var events = Find<ArenaEvents>();
        // At 4.9 s nobody can move or shoot and events are off, and by 5.1 s speed is 6 with guns
        // and events enabled.
        Host.Run(4.9f);
        for (int n = 1; n <= 4; n++) Assert.False(Move(n).speed > 0 || Gun(n).enabled || events.enabled);
        Host.Run(0.2f);
        for (int n = 1; n <= 4; n++) Assert.True(Move(n).speed == 6 && Gun(n).enabled && events.enabled);
    }

    [Fact]
    public void KeysAndMouseOrSticksMoveAndTurnPlayers()
    {
        Fight();
        Move(1).multi = 2;
        // From (−6, 0, 4), aiming at (0, 0, −8) should turn player 1 along (6, 0, −12).
        Aim(0, -8);
        Host.Run(0.1f);
        Near(new Vector3(6, 0, -12).normalized, Player(1).transform.forward);
        var start = Player(1).transform.position;
        Input.SetKey(KeyCode.D, true); Input.SetKey(KeyCode.W, true);
        Host.Run(0.5f);
        // The test expects a step of (3, 0, 6): 6 units per second for 0.5 s on x, and twice that
        // on z with multi 2, within 0.3.
        Near(start + new Vector3(3, 0, 6), Player(1).transform.position, 0.3f);
        var anim = Player(1).GetComponentInChildren<Animator>();
        // Moving must also set the animator's moving flag and give non-zero speed and direction
        // values.
        Assert.True(anim.GetBool("Is_Moving_Bool") && anim.GetFloat("Speed_Float") != 0 && anim.GetFloat("Direction_Float") != 0);

        start = Player(2).transform.position;
        // Left stick fully left should move player 2 by 3 units in 0.5 s, and right stick down
        // should turn it to face −z.
        Pad.LeftStickX.SetValue(-1); Pad.RightStickY.SetValue(-1);
        Host.Run(0.5f);
        Near(start + new Vector3(-3, 0, 0), Player(2).transform.position, 0.15f);
        Near(Vector3.back, Player(2).transform.forward);
    }

    [Fact]
    public void MouseAndKeysCastFireballShieldAndSlowSpells()
    {
        Fight();
        Aim(-10, 12);
        Input.SetMouseButton(0, true);
        Host.Frame();
        var ball = Find<FireBall>();
        // The first fireball starts at the gun and faces along the player's forward, with player 1
        // as source.
        Near(Gun(1).transform.position, ball.transform.position);
        Near(Player(1).transform.forward, ball.transform.forward);
        Assert.Same(Player(1).transform, ball.source);
        // A second fireball appears between 0.45 s and 0.55 s of holding the button.
        Host.Run(0.45f);
        Assert.Single(Host.All<FireBall>());
        Host.Run(0.1f);
        Assert.Equal(2, Host.All<FireBall>().Count());

        Input.SetMouseButton(0, false); Input.SetMouseButton(1, true);
        Host.Frame();
        var shield = Shield(1).GetComponent<BoxCollider>();
        Assert.True(shield.enabled && Shield(1).GetComponent<MeshRenderer>().enabled);
        Input.SetMouseButton(1, false);
        Host.Frame();
        Assert.False(shield.enabled || Shield(1).GetComponent<MeshRenderer>().enabled);

        // Q halves speed to 3 at once, and the waterbomb appears only after the cast, by 0.55 s,
        // when speed is back to 6.
        Input.SetKey(KeyCode.Q, true);
        Host.Frame();
        Assert.True(Move(1).speed == 3 && Find<Waterbomb>() == null);
        Host.Run(0.55f);
        Assert.Equal(6f, Move(1).speed);
        Assert.Same(Player(1).transform, Find<Waterbomb>().source);
        Host.Run(0.1f);
        // Holding E for 0.6 s yields a black hole.
        Input.SetKey(KeyCode.E, true);
        Host.Run(0.6f);
        Assert.NotNull(Find<BlackHole>());
    }

    [Fact]
    public void GamepadCastsOnlyWhenFreeAndDashNeedsTwoShieldHp()
    {
        Fight();
        // Inputs pressed while stunned, and then while time is frozen (timeScale 0), must start
        // nothing: speed stays 6 and no fireball exists.
        Gun(2).stunned = true;
        Pad.RightTrigger.SetValue(1); Pad.LeftBumper.SetValue(1);
        Host.Frame();
        Gun(2).stunned = false; Time.timeScale = 0;
        Host.Frame();
        Assert.True(Move(2).speed == 6 && Find<FireBall>() == null);
        Time.timeScale = 1;
        // With time running, the cast slows player 2 to 3 before any fireball appears. The
        // fireball follows within 0.7 s, and 0.6 s later speed is 6 with exactly one waterbomb.
        Host.Frame();
        Assert.True(Move(2).speed == 3 && Find<FireBall>() == null);
        Host.Run(0.7f);
        Assert.NotNull(Find<FireBall>());
        Host.Run(0.6f);
        Assert.True(Move(2).speed == 6 && Host.All<Waterbomb>().Count() == 1);

        Pad.LeftBumper.SetValue(0);
        // With one shield HP the left trigger only raises the shield, with no dash, so the body
        // speed stays under 1.
        Shield(2).ShieldHP = 1;
        Pad.LeftTrigger.SetValue(1);
        Host.Frame();
        Assert.True(Shield(2).GetComponent<BoxCollider>().enabled && Body(2).velocity.magnitude < 1);
        // Releasing the trigger while stunned still lowers the shield.
        Gun(2).stunned = true;
        Pad.LeftTrigger.SetValue(0);
        Host.Frame();
        Assert.False(Shield(2).GetComponent<BoxCollider>().enabled);
    }

    [Fact]
    public void ShieldReflectsRegeneratesStunsAndDashPushesOnce()
    {
        Fight();
        var shield = Shield(1);
        var look = shield.GetComponent<MeshRenderer>();
        // Aiming at (6, 0, 4) turns player 1 toward +x, so the shield faces the fireball launched
        // from x 3 toward −x.
        Aim(6, 4);
        Input.SetMouseButton(1, true);
        Host.Run(0.5f);
        var ball = Shoot<FireBall>(S.Fireball(), 3, 4, Vector3.left);
        Host.Run(0.7f);
        // A reflected hit costs one shield HP, switches the look to states[1] and makes the shield
        // the ball's source.
        Assert.True(shield.ShieldHP == 2 && look.sharedMaterial == shield.states[1] && ball.source == shield.transform);
        Host.Run(3f);
        // The reflected ball hits player 2 for 25, and three seconds restore the shield to 3 HP.
        Assert.True(Hp(2) == 75 && shield.ShieldHP == 3);

        // With player 2 right in front of the shield, a left click while shielding should dash
        // player 1 forward at more than 9 units per second.
        Put(2, -3.5f, 4);
        Input.SetMouseButton(0, true);
        Host.Frame();
        Assert.True(Body(1).velocity.x > 9);
        Host.Run(0.35f);
        // The dash hits once for 10, pushes player 2 along +x and costs one shield HP.
        Assert.True(Hp(2) == 65 && Body(2).velocity.x > 0 && shield.ShieldHP == 2);

        // At 1 HP, a fireball coming from 2 units along +z breaks the shield: player 1 is stunned
        // with speed 0 and the shield is hidden.
        shield.ShieldHP = 1;
        var at = shield.transform.position;
        Shoot<FireBall>(S.Fireball(), at.x, at.z + 2, Vector3.back);
        Host.Run(0.7f);
        Assert.True(Move(1).speed == 0 && Gun(1).stunned);
        Assert.False(shield.GetComponent<BoxCollider>().enabled || look.enabled);
        // Calling Dash directly at 2 HP leaves 1 HP, and within a second player 1 moves at 6 again
        // and is no longer stunned.
        shield.ShieldHP = 2; shield.Dash();
        Host.Run(1f);
        Assert.True(shield.ShieldHP == 1 && Move(1).speed == 6 && !Gun(1).stunned);
    }

    [Fact]
    public void CooldownHudFillsFromTimersAndHidesAbsentPlayers()
    {
        // With two players the third player's HUD is absent.
        Static.Players = 2;
        Fight();
        Assert.Null(GameObject.Find("Player3UI"));
        var ui = GameObject.Find("Player2UI").GetComponent<SpellCooldownUI>();
        var gun = Gun(2);
        gun.timerSpell1 = 0.1f; gun.timerSpell2 = 0.75f; gun.timerSpell3 = 5; gun.timerSpell4 = 81;
        Host.Frame();
        // Fills are rounded to two places before being compared with the values the four timers
        // should give.
        Assert.Equal(new[] { 0.8, 0.75, 0.5, 0.1 }, new[] { ui.cooldown1image, ui.cooldown2image, ui.cooldown3image, ui.cooldown4image }.Select(i => System.Math.Round(i.fillAmount, 2)));
    }

    [Fact]
    public void FireballHitsOthersAndDummiesAndDiesOnBordersWallsAndTime()
    {
        Fight();
        var dummy = new GameObject("Dummy") { tag = "Dummy" };
        dummy.transform.position = new Vector3(0, 0, -8);
        dummy.AddComponent<SphereCollider>();
        var life = dummy.AddComponent<DummyHealth>();
        life.healthSlider = dummy.AddComponent<Slider>();
        life.Body = dummy;
        var wall = new GameObject("Wall") { tag = "Obstacle" };
        wall.AddComponent<BoxCollider>().transform.position = new Vector3(0, 0, 8);
        var prefab = S.Fireball();
        // The balls heading for the dummy, for the wall and past x 14 must all be gone within 0.3
        // s, and the dummy loses 25.
        var gone = new[] { Shoot<FireBall>(prefab, 0, -6, Vector3.back), Shoot<FireBall>(prefab, 0, 6, Vector3.forward), Shoot<FireBall>(prefab, 14, 0, Vector3.right) };
        // Changing the prefab after those shots affects only the later stays ball. It neither
        // moves nor dies on walls, so it sits 0.5 from the wall until its lifetime ends, between
        // 1.4 s and 3.1 s.
        var fire = prefab.GetComponent<FireBall>(); fire.killOnWalls = false; fire.TravelSpeed = 0;
        var stays = Shoot<FireBall>(prefab, 0, 7.5f, Vector3.forward);
        Host.Run(0.3f);
        Assert.Equal(75, life.currentHealth);
        Assert.All(gone, b => Assert.True(b == null));

        // This ball starts at (−6, 0, 4) with player 1 as source. It must spare its thrower, hit
        // player 2 for 25 with a push along +x, and then be gone.
        var ball = Shoot<FireBall>(S.Fireball(), -6, 4, Vector3.right);
        ball.source = Player(1).transform;
        Host.Run(1.1f);
        Assert.True(Hp(1) == 100 && Hp(2) == 75 && ball == null && Body(2).velocity.x > 0 && stays != null);
        Host.Run(1.7f);
        Assert.True(stays == null);
    }

    [Fact]
    public void WaterbombBlastsThriceAndSparesItsThrowerOnce()
    {
        Fight();
        var prefab = S.Waterbomb();
        // Speed 0 keeps the bomb at the origin, between the two players placed 1 unit to either
        // side.
        var bomb = prefab.GetComponent<Waterbomb>(); bomb.Speed = 0; bomb.knockbackforce = 1;
        Put(1, -1, 0); Put(2, 1, 0);
        Shoot<Waterbomb>(prefab, 0, 0, Vector3.forward).source = Player(1).transform;
        // At 0.45 s only player 2 has been hit (90), because the first blast spares the thrower.
        Host.Run(0.45f);
        Assert.True(Hp(1) == 100 && Hp(2) == 90 && Body(2).velocity.x > 0);
        Host.Run(1.2f);
        // By 1.65 s three blasts of 10 have hit player 2 (70) and the later two have hit player 1
        // (80). Player 3 is out of reach, and the bomb is gone.
        Assert.True(Hp(1) == 80 && Hp(2) == 70 && Hp(3) == 100);
        Assert.Null(Find<Waterbomb>());
    }

    [Fact]
    public void BlackHolePullsOthersHurtsOnCooldownAndDiesOnBorders()
    {
        Fight();
        var prefab = S.BlackHole();
        prefab.GetComponent<BlackHole>().Speed = 0;
        Put(1, -2.5f, 0); Put(2, 2.5f, 0);
        var hole = Shoot<BlackHole>(prefab, 0, 0, Vector3.forward);
        hole.source = Player(1).transform;
        // After 0.1 s player 2, 2.5 units away, is drawn toward the hole, while its source, player
        // 1, is left still.
        Host.Run(0.1f);
        Assert.True(Body(2).velocity.x < 0 && Body(1).velocity == Vector3.zero);
        Host.Run(2.4f);
        // Over 2.5 s player 2 takes one 10-damage hit and the source none.
        Assert.True(Hp(1) == 100 && Hp(2) == 90);

        // A second hole at (−6, 0, −4) has its core's projectilesKillzone swapped for a
        // BlackHoleSelfdestruct pointed at the hole, so border contact must remove the whole hole.
        var core = Shoot<BlackHole>(prefab, -6, -4, Vector3.forward).transform.GetChild(0).gameObject;
        Object.Destroy(core.GetComponent<projectilesKillzone>());
        core.AddComponent<BlackHoleSelfdestruct>().killparent = core.transform.parent.gameObject;
        Host.Run(1.1f);
        // The second hole hurts player 3 for 5 within 1.1 s.
        Assert.True(Hp(3) == 95);
        // Both holes are moved to z ±12.4 and must be destroyed within 0.05 s.
        hole.transform.position = new Vector3(0, 0, 12.4f);
        core.transform.parent.position = new Vector3(0, 0, -12.4f);
        Host.Run(0.05f);
        Assert.True(hole == null && core == null);
    }

    [Fact]
    public void ShadowStepHurtsOthersAndTeleportsItsGamepadOwner()
    {
        Fight();
        var prefab = Host.Prefab("ShadowStep");
        prefab.AddComponent<SphereCollider>().isTrigger = true;
        var step = prefab.AddComponent<ShadowStep>();
        step.TravelSpeed = step.Damage = 10; step.TimeAlive = 9;
        S.Child(prefab, "Model").AddComponent<MeshRenderer>();
        // Spell3Prefab is swapped for the ShadowStep prefab, and the test expects player 2's left
        // bumper to cast it.
        Gun(2).Spell3Prefab = prefab;
        Pad.LeftBumper.SetValue(1);
        Host.Run(3.2f);
        step = Find<ShadowStep>();
        // The target is the step's position plus a tenth of its forward, dropped to the floor.
        var to = step.transform.position + step.transform.forward / 10; to.y = 0;
        // Setting this axis should teleport player 2 there and remove the step. Player 3 is left
        // hurt for 10 and player 2 unhurt.
        Input.SetAxis("Spell1_1", -1);
        Host.Frame();
        Near(to, Player(2).transform.position);
        Assert.True(step == null && Hp(3) == 90 && Hp(2) == 100);
    }

    [Fact]
    public void BallLightningTagsReflectableHitsPlayersAndExpires()
    {
        Fight();
        var prefab = Host.Prefab("BallLightning");
        prefab.AddComponent<Rigidbody>().useGravity = false;
        prefab.AddComponent<SphereCollider>().isTrigger = true;
        var spell = prefab.AddComponent<Ball_Lightning>();
        spell.Damage = 10; spell.TravelSpeed = 6; spell.knockbackforce = 2; spell.TimeAlive = 1; spell.CanBeReflected = true;
        var ball = Shoot<Ball_Lightning>(prefab, 3, 4, Vector3.right);
        // The prefab is changed after the first shot, so only that ball was made reflectable.
        spell.CanBeReflected = false;
        var plain = Shoot<Ball_Lightning>(prefab, 12, -8, Vector3.right);
        Host.Run(0.5f);
        // Reflectable balls are expected to carry the Spell tag, and others not.
        Assert.True(ball.CompareTag("Spell") && !plain.CompareTag("Spell"));
        Assert.True(Hp(2) == 90 && Body(2).velocity.x > 0);
        Host.Run(0.3f);
        // The plain ball is gone by 0.8 s. The first ball outlives its hit on player 2 past 0.8 s
        // and is gone by 1.1 s, around its TimeAlive of 1.
        Assert.True(plain == null && ball != null);
        Host.Run(0.3f);
        Assert.True(ball == null);
    }
}
