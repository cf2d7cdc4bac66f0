/*
 * Runs four engine tests. Each builds a small scene from plain GameObjects, advances the simulated
 * host by frames or timed runs, and reads back the state the components leave behind. Inputs such
 * as mouse position, the Fire1 button and pad state are set before the host advances, so the
 * components see them on the next update. Expected values are derived from the setup numbers:
 * offsets, texture rects, grid sizes and lifetimes. The last test drives gamepad state directly
 * through Imports.Pads instead of through a scene.
 */
using System.Linq;
using TormeNia;
using UnityEngine;
using ValraTix;
using Xunit;
using XInputDotNetPure;

namespace Game.Tests;

public class VisualTests : EngineTest
{
    [Fact]
    public void ForceShieldShootsTakesHitsAndExpires()
    {
        var cam = Example.Scenes.MainCamera();
        var ball = Host.Prefab("Ball").AddComponent<Rigidbody>();
        ball.useGravity = false;
        ball.gameObject.AddComponent<SphereCollider>();
        ball.gameObject.AddComponent<ForceShieldDestroyBall>().lifetime = 2;
        var gun = new GameObject("Gun").AddComponent<ForceShieldShootBall>();
        gun.bullet = ball;
        var shield = new GameObject("Shield");
        shield.transform.position = new Vector3(10, 0, 0);
        shield.AddComponent<BoxCollider>();
        shield.AddComponent<MeshRenderer>().sharedMaterial = new Material("Shield");
        shield.AddComponent<ForceShieldImpactDetection>();
        var vfx = new GameObject("VFX").AddComponent<selfdestruction>();
        // A second ball sits half a unit inside the shield at x = 10, giving the impact detection
        // a contact; it is excluded below when picking out the fired shot.
        var hit = Object.Instantiate(ball, new Vector3(10.5f, 0, 0), Quaternion.identity);
        Input.mousePosition = new Vector3(960, 540, 0);
        Input.SetButton("Fire1", true);
        Host.Run(2 / 60f);

        var shot = Host.All<Rigidbody>().Single(b => b != hit);
        // The expected direction is the normalized point ten units ahead of the camera, scaled by
        // gun.speed times the fixed step.
        var aim = (cam.transform.position + cam.transform.forward * 10).normalized;
        Assert.True(shot.velocity == aim * (gun.speed * Time.fixedDeltaTime));
        var mat = shield.GetComponent<Renderer>().material;
        // The hit ball at x = 10.5 against the shield at x = 10 gives a local offset of (0.5, 0,
        // 0).
        Assert.True(mat.GetVector("_HitPosition") == new Vector4(0.5f, 0, 0, 0));
        // The expected value is 500 - 1000/60 ≈ 483.33, compared to two decimal places.
        Assert.Equal(500 - 1000f / 60, mat.GetFloat("_HitTime"), 2);
        Host.Run(0.5f);
        Assert.Equal(0f, mat.GetFloat("_HitTime"));

        // The elapsed time is now 2/60 + 0.5 + 1.45 ≈ 1.983 s, just under the ball's lifetime of
        // 2, so the shot must still exist.
        Host.Run(1.45f);
        Assert.True(shot);
        // After another 0.05 s, about 2.033 s have passed, so the shot is gone while the VFX
        // object is still alive.
        Host.Run(0.05f);
        Assert.True(!shot && vfx);
        Host.Run(1.2f);
        Assert.False(vfx);
    }

    [Fact]
    public void HighlightPostProcessAndSpriteMask()
    {
        var cam = Example.Scenes.MainCamera();
        cam.targetTexture = new RenderTexture(1920, 1080, 24);
        cam.gameObject.AddComponent<PostProcessExample>().PostProcessMat = new Material("Blur");
        var off = new GameObject("Post").AddComponent<PostProcessExample>();
        var rune = new GameObject("Rune").AddComponent<MeshRenderer>();
        var shared = rune.sharedMaterial = new Material("Rune");
        rune.gameObject.AddComponent<BoxCollider>();
        rune.gameObject.AddComponent<highlightAnimated>();
        var mask = new GameObject("Mask").AddComponent<SpriteRenderer>();
        mask.sprite = new Sprite(new Texture2D(100, 50), new Rect(10, 0, 40, 50), new Vector4(5, 5, 5, 5));
        mask.sharedMaterial = new Material("Mask");
        mask.gameObject.AddComponent<SpriteMaskController>();
        Host.Frame();
        Input.mousePosition = cam.WorldToScreenPoint(Vector3.zero);
        Host.Frame();
        // Only the renderer's own material copy is highlighted; the shared material stays at 0.
        Assert.Equal((1f, 0f), (rune.material.GetFloat("_Highlighted"), shared.GetFloat("_Highlighted")));
        Input.mousePosition = Vector3.zero;
        Host.Frame();
        Assert.Equal(0f, rune.material.GetFloat("_Highlighted"));
        Assert.StartsWith("Blur(frame", cam.targetTexture.content);
        // The second PostProcessExample has no material assigned and ends up disabled.
        Assert.False(off.enabled);
        // The expected values come from the rect (10, 0, 40, 50) inset by the 5-pixel border in a
        // 100×50 texture: (10+5)/100, 5/50, (50-5)/100, (50-5)/50.
        Assert.Equal(new Vector4(0.15f, 0.1f, 0.45f, 0.9f), mask.sharedMaterial.GetVector("_CustomUVS"));
    }

    [Fact]
    public void InstancedCopiesAndMoverStayInBounds()
    {
        var spawner = new GameObject("Spawner").AddComponent<SimpleGPUInstancingExample>();
        spawner.Prefab = Host.Prefab("Cube").AddComponent<MeshRenderer>().transform;
        spawner.InstancedMaterial = new Material("Instanced");
        Host.Frame();
        var colors = new System.Collections.Generic.HashSet<Color>();
        foreach (var r in Host.All<MeshRenderer>())
        {
            var p = r.transform.position;
            // The bounds match a 10×10×10 grid running from -5 to 4 on x and z and from 0 to 9 on
            // y.
            Assert.True(p.x >= -5 && p.x <= 4 && p.y >= 0 && p.y <= 9 && p.z >= -5 && p.z <= 4);
            var block = new MaterialPropertyBlock();
            r.GetPropertyBlock(block);
            colors.Add(block.GetColor("_Color"));
            Object.Destroy(r.gameObject);
        }
        // A thousand distinct colours show that each copy received its own property block colour.
        Assert.Equal((1000, true), (colors.Count, spawner.InstancedMaterial.enableInstancing));

        var mover = new GameObject("Mover").transform;
        mover.position = new Vector3(10, 2, 10);
        mover.gameObject.AddComponent<SimpleMoveExample>();
        float moved = 0;
        for (int i = 0; i < 300; i++)
        {
            var last = mover.position;
            Host.Frame();
            var p = mover.position;
            // Over 300 frames the mover must stay within 3.2 of its start on x and z and within
            // 1.2 on y, while its summed path length exceeds 8.
            Assert.True(Mathf.Abs(p.x - 10) < 3.2f && Mathf.Abs(p.y - 2) < 1.2f && Mathf.Abs(p.z - 10) < 3.2f);
            moved += Vector3.Distance(p, last);
        }
        Assert.True(moved > 8);
    }

    [Fact]
    public void GamePadReadsStateAndSetsMotors()
    {
        // Pad index 1 backs PlayerIndex.Two, and index 3 backs PlayerIndex.Four below.
        Imports.Pads[1].Connected = true;
        Imports.Pads[1].State.dwPacketNumber = 42;
        var state = GamePad.GetState(PlayerIndex.Two);
        Assert.Equal((true, 42u, false), (state.IsConnected, state.PacketNumber, GamePad.GetState(PlayerIndex.Three).IsConnected));
        GamePad.SetVibration(PlayerIndex.Four, 0.25f, 0.75f);
        Assert.Equal((0.25f, 0.75f), (Imports.Pads[3].LeftMotor, Imports.Pads[3].RightMotor));
    }
}
