/*
 * Exercises the arena hazards by stepping the engine with Host.Run and Host.Frame and checking the
 * results: the event timer and the event it spawns, meteors, the teleporter, lasers, quicksand,
 * the wind wall and training dummies. Each test uses the loaded arena or builds what it needs with
 * the helper builders at the end, which add colliders, child objects and tuned fields before
 * instantiation. The Host.Run durations are matched to the timings set in each test or builder, so
 * changing one usually means changing the other. Float checks go through Near, which allows ±0.01.
 */
using System.Collections.Generic;
using System.Linq;
using CompleteProject;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests;

public class ArenaEventTests : EngineTest
{
    [Fact]
    public void EventTimerFillsTurnsThenRunsTheEventForItsTime()
    {
        LoadArena();
        var ev = Object.FindObjectOfType<ArenaEvents>();
        var circle = ev.circleparticle.transform;
        // With timeactive set to 2, the two-second run further down spans the whole event, and the
        // teleporter is expected gone after it.
        ev.timeactive = 2;
        // At 5.5 s the timer is expected to be filling, and the next 0.25 s must add exactly 0.25
        // to fillAmount, a fill rate of one per second.
        Host.Run(5.5f);
        float fill = ev.TimerImage.fillAmount;
        var turn = circle.rotation;
        Host.Run(0.25f);
        Near(fill + 0.25f, ev.TimerImage.fillAmount);
        // The circle is expected to turn at 23.9 degrees per second, so 0.25 s gives about 5.98
        // degrees.
        Near(0.25f * 23.9f, Quaternion.Angle(turn, circle.rotation));
        // By 6.25 s the event has fired: a Teleporter clone stands at the given spot, and the
        // circle is hidden with its rotation reset.
        Host.Run(0.5f);
        Assert.Equal(new Vector3(0.5f, 0.2f, -3.5f), GameObject.Find("Teleporter(Clone)").transform.position);
        Assert.False(circle.gameObject.activeSelf);
        Assert.Equal(Quaternion.identity, circle.rotation);
        // After the two seconds of timeactive the teleporter is gone, the circle is shown again
        // and the timer has restarted close to empty.
        Host.Run(2f);
        Assert.Null(GameObject.Find("Teleporter(Clone)"));
        Assert.True(circle.gameObject.activeSelf);
        Assert.InRange(ev.TimerImage.fillAmount, 0f, 0.3f);
    }

    [Fact]
    public void EventTimerInScene4TurnsSlowerAndSpawnsOnlyTheShownEvent()
    {
        // Scene 4 is replaced by a builder that gives the spawner two symbol materials and two
        // event prefabs sharing the names A and B, so a spawned clone's name can be matched to a
        // symbol, with half-second cooldown and active time.
        Host.Scenes[4] = () =>
        {
            var go = new GameObject("EventSpawner");
            var e = go.AddComponent<ArenaEvents>();
            e.Symbol = e.TimerImage = go.AddComponent<Image>();
            e.circleparticle = Scenes.Child(go, "Circle");
            e.cooldown = e.timeactive = 0.5f;
            e.Set("symbols", new List<Material> { new Material("A"), new Material("B") });
            e.Set("ArenaEvent", new List<GameObject> { Host.Prefab("A"), Host.Prefab("B") });
        };
        Load(4);
        var ev = Object.FindObjectOfType<ArenaEvents>();
        var turn = ev.circleparticle.transform.rotation;
        Host.Run(0.25f);
        // In scene 4 the expected turn rate is 14.3 degrees per second, so 0.25 s gives about 3.58
        // degrees.
        Near(0.25f * 14.3f, Quaternion.Angle(turn, ev.circleparticle.transform.rotation));
        // Six cycles: each waits until the circle hides, which is when an event runs, then waits
        // for the circle to return.
        for (int i = 0; i < 6; i++)
        {
            while (ev.circleparticle.activeSelf) Host.Frame();
            // Assert.Single demands exactly one clone, named after the Symbol material, so the
            // spawned event must be the one whose symbol was shown.
            Assert.Equal(ev.Symbol.material.name + "(Clone)", Assert.Single(Host.All<Transform>(), t => t.name.EndsWith("(Clone)")).name);
            while (!ev.circleparticle.activeSelf) Host.Frame();
        }
    }

    [Fact]
    public void MeteorShowerDropsMeteorsThatHurtPlayersAndShakeTheCamera()
    {
        LoadArena();
        var shower = new GameObject("Shower").AddComponent<MeteorShowerSpawner>();
        shower.Meteor = Meteor();
        shower.TimeBetweenMeteors = 0.05f;
        shower.Damage = 30;
        // A meteor every 0.05 s for one second gives about twenty meteors, and disabling the
        // spawner then fixes the set.
        Host.Run(1f);
        shower.enabled = false;
        var meteors = Host.All<meteorcolision>().ToList();
        foreach (var m in meteors)
        {
            var p = m.transform.position;
            // Each meteor must carry the spawner's damage of 30 and start inside the drop box: x
            // from −14 to 15, y above 20 up to 25, z from −10 to 6.
            Assert.True(m.Damage == 30 && p.x >= -14 && p.x <= 15 && p.y > 20 && p.y <= 25 && p.z >= -10 && p.z <= 6);
            // All meteors but the first are removed, so only one can reach player 2.
            if (m != meteors[0]) Object.Destroy(m.gameObject);
        }
        var meteor = meteors[0];
        Host.Frame();
        var at = meteor.transform.position;
        // After one frame the hit indicator is expected on the floor at y 0.2, directly below the
        // meteor.
        Near(0, Vector3.Distance(new Vector3(at.x, 0.2f, at.z), meteor.hitindicator.transform.position));
        Player(2).transform.position = new Vector3(at.x, 0, at.z);
        // The camera position is noted to detect the shake, and the loop below runs frames until
        // impact, seen either as the collider being turned off or the meteor dropping below y 0.
        var cam = Camera.main.transform.position;
        while (meteor.GetComponent<Collider>().enabled && meteor.transform.position.y > 0) Host.Frame();
        Host.Run(0.1f);
        // 70 is 100 minus the 30 damage set on the spawner.
        Assert.Equal(70, Health(2));
        Assert.NotEqual(cam, Camera.main.transform.position);
        var body = meteor.GetComponent<Rigidbody>();
        Assert.True(body.velocity == Vector3.zero && !body.useGravity && meteor.GetComponent<AudioSource>().isPlaying);
        // Child order comes from Meteor(): Rock and Trail are expected hidden and Explosion shown.
        Assert.Equal(new[] { false, false, true }, Enumerable.Range(0, 3).Select(i => meteor.transform.GetChild(i).gameObject.activeSelf));
        // Within 2.5 s of impact the meteor object is expected to be destroyed.
        Host.Run(2.5f);
        Assert.True(meteor == null);
    }

    [Fact]
    public void MeteorOnTheFloorHurtsNobody()
    {
        LoadArena();
        var meteor = Object.Instantiate(Meteor());
        // With no player placed under it, the meteor is expected to explode within 0.1 s while all
        // four players keep 100 health.
        Host.Run(0.1f);
        Assert.True(meteor.transform.GetChild(2).gameObject.activeSelf);
        Assert.All(new[] { 1, 2, 3, 4 }, i => Assert.Equal(100, Health(i)));
    }

    [Fact]
    public void TeleporterColoursEachLivingPlayerThenMovesThemOnePlaceOn()
    {
        Static.ColorName = new List<string> { "Amethyst", "Ruby", "Citrine", "Gold" };
        LoadArena();
        // Index i of the list holds player i+1's position.
        List<Vector3> Places() => Enumerable.Range(1, 4).Select(i => Player(i).transform.position).ToList();
        var before = Places();
        Host.Run(6.2f);
        var tp = GameObject.Find("Teleporter(Clone)");
        var c = tp.GetComponent<TeleporterEvent>().color;
        // For player i+1, Effects expects the ParticleSystems after the first to be exactly two,
        // both with colour c[from[i]], or none when from[i] is negative.
        void Effects(int[] from) { for (int i = 0; i < 4; i++)
            Assert.Equal(from[i] < 0 ? new Color[0] : new[] { c[from[i]], c[from[i]] }, Player(i + 1).GetComponentsInChildren<ParticleSystem>().Skip(1).Select(p => p.startColor)); }
        Effects(new[] { 3, 2, 0, 4 });
        Host.Run(3f);
        Assert.True(tp.GetComponent<AudioSource>().isPlaying);
        // Player 1 is expected to stand where player 2 was, player 2 where player 3 was, and so
        // on, with player 4 taking player 1's old place.
        for (int i = 0; i < 4; i++) Assert.Equal(before[(i + 1) % 4], Player(i + 1).transform.position);

        // Player 2 is killed, and the 4 s run lets that take effect before a second teleporter is
        // cloned from the first.
        Player(2).GetComponent<PlayerHealth>().currentHealth = 0;
        Host.Run(4f);
        before = Places();
        Object.Instantiate(tp);
        Host.Run(0.1f);
        // The dead player gets no effects (−1), while the others keep colour indices 2, 0 and 4.
        Effects(new[] { 2, -1, 0, 4 });
        Host.Run(3f);
        // The dead player is left out of the rotation: it stays put, player 1 takes player 3's
        // place, player 3 takes player 4's and player 4 takes player 1's.
        Assert.Equal(new[] { before[2], before[1], before[3], before[0] }, Places());
    }

    [Fact]
    public void LasersTeaseThenFireFromFourRolledStatuesAndHurtPlayersAndDummies()
    {
        LoadArena();
        // Seeding Random makes the rolled statues the same on every run.
        Random.InitState(4);
        var lasers = Lasers();
        Host.Frame();
        // After one frame, statues holds the four rolled statue indices, and player 2 and a dummy
        // are placed on the first and the fourth.
        var picked = lasers.statues.ToList();
        Player(2).transform.position = lasers.transform.GetChild(picked[0]).position;
        var dummy = Dummy(lasers.transform.GetChild(picked[3]).position);
        // With cooldown 1, tease 0.5 and lasers 1.3, the picked statues are expected to show only
        // their teaser at 1.1 s, only their laser at 1.6 s, and nothing at 2.9 s.
        Host.Run(1.1f);
        for (int i = 0; i < 6; i++) Assert.Equal((picked.Contains(i), false), Shown(lasers, i));
        Host.Run(0.5f);
        Assert.True(lasers.GetComponent<AudioSource>().isPlaying);
        for (int i = 0; i < 6; i++) Assert.Equal((false, picked.Contains(i)), Shown(lasers, i));
        Host.Run(1.3f);
        for (int i = 0; i < 6; i++) Assert.Equal((false, false), Shown(lasers, i));
        // Both victims lose 40, which is two hits of the damage of 20 set in Lasers().
        Assert.Equal(60, Health(2));
        Assert.Equal(60, dummy.currentHealth);
        Host.Run(1f);
        // One more second starts the next cycle, so some teaser is shown again.
        Assert.Contains(Enumerable.Range(0, 6), i => Shown(lasers, i).Item1);
    }

    [Fact]
    public void QuicksandPullsAndTurnsAPlayerAndWindWallPushesOne()
    {
        LoadArena();
        Random.InitState(5);
        var sand = Trigger(new GameObject("Quicksand"), new Vector3(4.5f, 0, 3), 6).AddComponent<quicksand>();
        sand.pullforce = 20;
        sand.rotation = 2;
        var wall = new GameObject("WindWall");
        // The assignment moves player 3 to the origin and also passes the origin as the wind
        // trigger's centre, so player 3 starts inside the 4-unit wind box.
        var wind = Trigger(Scenes.Child(wall, "Wind"), Player(3).transform.position = Vector3.zero, 4).AddComponent<windwall>();
        wind.force = 30;
        wind.windemitter = wind.gameObject.AddComponent<ParticleSystem>();
        var p2 = Player(2).transform;
        var turn = p2.rotation;
        Host.Run(0.5f);
        // Within 0.5 s player 2 is expected to be pulled within 0.9 of the quicksand centre and
        // turned by more than 5 degrees.
        Assert.True(Vector3.Distance(p2.position, sand.transform.position) < 0.9f);
        Assert.True(Quaternion.Angle(turn, p2.rotation) > 5);
        // The emitter's startRotation is expected to equal the wall's y angle converted to
        // radians.
        Near(wall.transform.localEulerAngles.y * Mathf.Deg2Rad, wind.windemitter.startRotation);
        var push = Player(3).GetComponent<Rigidbody>().velocity.normalized;
        // Player 3's velocity must point almost exactly against the wind object's forward, with a
        // dot product above 0.99.
        Assert.True(Vector3.Dot(push, -wind.transform.forward) > 0.99f);
    }

    [Fact]
    public void DummyShowsHealthDiesAndRespawnsFullEveryTime()
    {
        var dummy = Dummy(new Vector3(0, 0, 8));
        Host.Frame();
        dummy.currentHealth -= 40;
        Host.Frame();
        // Losing 40 of 100 health shows as a slider value of 0.6.
        Near(0.6f, dummy.healthSlider.value);
        // Two death cycles check that respawning repeats: the dummy is moved while dead, is still
        // hidden at 2.9 s, and by 3.1 s is back with 100 health at its spawn point (0, 0, 8), not
        // where it was moved.
        for (int i = 0; i < 2; i++)
        {
            dummy.currentHealth = 0;
            Host.Frame();
            Assert.False(dummy.Body.activeSelf);
            dummy.transform.position = Vector3.zero;
            Host.Run(2.9f);
            Assert.False(dummy.Body.activeSelf);
            Host.Run(0.2f);
            Assert.True(dummy.Body.activeSelf && dummy.currentHealth == 100 && dummy.transform.position == new Vector3(0, 0, 8));
        }
    }

    /// <summary>
    /// Builds the meteor prefab, and its child order (Rock 0, Trail 1, Explosion 2 starting hidden,
    /// Indicator 3) is what the index checks in the meteor tests rely on.
    /// </summary>
    static GameObject Meteor()
    {
        var m = Host.Prefab("Meteor");
        m.AddComponent<Rigidbody>();
        m.AddComponent<SphereCollider>().isTrigger = true;
        m.AddComponent<AudioSource>();
        Scenes.Child(m, "Rock");
        Scenes.Child(m, "Trail");
        Scenes.Child(m, "Explosion").SetActive(false);
        m.AddComponent<meteorcolision>().hitindicator = Scenes.Child(m, "Indicator");
        return m;
    }

    /// <summary>
    /// Builds six statues along x at −8, −4, 0, 4, 8 and 12. Each has child 0, a hidden Teaser, and
    /// child 1, a hidden 1-unit Laser trigger linked back to the structure, which Shown reads. The
    /// instantiated clone's structure is returned, not the prefab's.
    /// </summary>
    static Laserstructure Lasers()
    {
        var root = Host.Prefab("Lasers");
        root.AddComponent<AudioSource>();
        var lasers = root.AddComponent<Laserstructure>();
        var statues = new List<GameObject>();
        for (int i = 0; i < 6; i++)
        {
            var statue = Scenes.Child(root, "Statue", Vector3.right * (4 * i - 8));
            Scenes.Child(statue, "Teaser").SetActive(false);
            var laser = Trigger(Scenes.Child(statue, "Laser"), statue.transform.position, 1);
            laser.SetActive(false);
            laser.AddComponent<LaserBeam>().laserstruct = lasers;
            statues.Add(statue);
        }
        lasers.Set("structures", statues);
        // The laser test expects these four placeholder entries to hold rolled statues after one
        // frame.
        lasers.statues = new List<int> { 0, 0, 0, 0 };
        lasers.cooldown = 1;
        lasers.timeBeforTeaser = 0.5f;
        lasers.timeOfLasers = 1.3f;
        lasers.damage = 20;
        lasers.timebetweenDamage = 0.5f;
        return Object.Instantiate(root).GetComponent<Laserstructure>();
    }

    /// <summary>
    /// Builds a gravity-free dummy tagged Dummy, with its own Slider as health bar and a Body child
    /// whose active state shows death and respawn.
    /// </summary>
    static DummyHealth Dummy(Vector3 at)
    {
        var dummy = new GameObject("Dummy") { tag = "Dummy" };
        dummy.transform.position = at;
        dummy.AddComponent<Rigidbody>().useGravity = false;
        dummy.AddComponent<SphereCollider>();
        var health = dummy.AddComponent<DummyHealth>();
        health.healthSlider = dummy.AddComponent<Slider>();
        health.Body = Scenes.Child(dummy, "Body");
        return health;
    }

    /// <summary>
    /// Places go at the given point and gives it a trigger BoxCollider whose edges are size long,
    /// returning the same object so calls can chain.
    /// </summary>
    static GameObject Trigger(GameObject go, Vector3 at, float size)
    {
        go.transform.position = at;
        var box = go.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = Vector3.one * size;
        return go;
    }

    /// <summary>
    /// Gives (teaser shown, laser shown) for statue i.
    /// </summary>
    static (bool, bool) Shown(Laserstructure l, int i)
        => (l.transform.GetChild(i).GetChild(0).gameObject.activeSelf, l.transform.GetChild(i).GetChild(1).gameObject.activeSelf);

    static int Health(int p) => Player(p).GetComponent<PlayerHealth>().currentHealth;

    static void Near(float expected, float actual) => Assert.InRange(actual, expected - 0.01f, expected + 0.01f);
}
