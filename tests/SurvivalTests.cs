/*
 * Tests the survival scene and holds the helpers that PigTests also uses. Play sends input lines
 * to Game.Play and returns whatever the game printed, including the sound lines that AudioSource
 * writes. Named and Fill look objects up by name. Each test rebuilds the scene with Game.Survival,
 * sends clicks and frame waits, then checks transforms, components, UI fills and the printed log.
 * Scene and console are both global, so the assembly attribute runs the tests one at a time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The stand-in's scene is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SurvivalTests {
    // Plays the input lines and answers what the game printed meanwhile.
    public static string Play(params string[] lines) {
        // Standard output is swapped for a StringWriter and put back in finally, so a line that
        // throws still leaves the console restored for later tests.
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try {
            foreach (string line in lines)
                Game.Play(line);
        } finally {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    public static GameObject Named(string name) {
        // First throws when no object has the name; when names repeat, the earliest object in the
        // scene list wins.
        return Scene.objects.First(o => o.name == name);
    }

    static float Fill(string bar) {
        return Named(bar).GetComponent<Image>().fillAmount;
    }

    [Fact]
    public void RightClickWalksThePlayerOnTheGroundOnly() {
        Game.Survival();
        Transform player = Named("Player").transform;
        // Click coordinates are offsets from the camera along its right and up. A right-click 1000
        // units to the side finds no ground, so the player stays at the origin.
        Play("click 1 1000 0", "wait 5");
        Assert.Equal(Vector3.zero, player.position);
        // With the camera above the origin, the offsets 3 and 2 land on the ground at (3, 0, 2),
        // and the log's last line reads Idle on arrival.
        Assert.EndsWith("Idle", Play("click 1 3 2", "wait 100").Trim());
        Assert.Equal(new Vector3(3, 0, 2), player.position);
    }

    // Right-clicks beside the node's centre and answers the frames at which its four resources popped out.
    static List<float> Harvest(string name, string click, ResourceType type, float duration) {
        Game.Survival();
        GameObject node = Named(name);
        Transform player = Named("Player").transform;
        Image progress = Named("Progress").GetComponent<Image>();
        List<float> popped = new List<float>();
        HashSet<Resource> seen = new HashSet<Resource>();
        string log = Play(click);
        // The loop waits at most 600 frames and stops early once the node object tests false after
        // it is destroyed.
        for (int frame = 0; frame < 600 && node; frame++) {
            log += Play("wait 1");
            // seen.Add both filters and records, so each Resource counts only on the first frame
            // it appears.
            foreach (Resource r in Scene.objects.Select(o => o.GetComponent<Resource>()).Where(r => r != null && seen.Add(r))) {
                Assert.Equal(type, r.type);
                popped.Add(Time.time);
                // Progress shows for the first three pops, with a fill of pops / 3 (1/3, 2/3, 1).
                // The fourth pop hides it.
                Assert.Equal(popped.Count < 4, progress.enabled);
                Assert.Equal(popped.Count / 3f, progress.fillAmount, 1);
            }
        }
        Assert.DoesNotContain(node, Scene.objects);
        Assert.EndsWith("Idle", log.Trim());
        Vector3 toNode = node.transform.position - player.position;
        Assert.True(Vector3.Distance(player.forward, toNode / toNode.magnitude) < 0.01f);
        // The felled node's rigidbody is no longer kinematic, so physics moves it.
        Assert.False(node.GetComponent<Rigidbody>().isKinematic);
        Assert.False(progress.enabled);
        Assert.Equal(4, popped.Count);
        // Successive pops are a third of the action's duration apart, within 0.03 either way.
        for (int i = 1; i < 4; i++)
            Assert.InRange(popped[i] - popped[i - 1], duration / 3 - 0.03f, duration / 3 + 0.03f);
        // The loop ends when the node is gone, so this checks that the node lasts about three
        // seconds after the fourth pop.
        Assert.InRange(Time.time - popped[3], 2.9f, 3.1f);
        return popped;
    }

    [Fact]
    public void CuttingATreePopsFourWoodAndFellsIt() {
        Harvest("Tree", "click 1 6.3 3.4", ResourceType.Wood, ActionDurations.WOOD_CUT);
    }

    [Fact]
    public void MiningARockPopsFourStoneAndBreaksIt() {
        Harvest("Rock", "click 1 4.3 -6.4", ResourceType.Stone, ActionDurations.MINE);
    }

    [Fact]
    public void FallenResourceFliesIntoThePlayerNearby() {
        Harvest("Tree", "click 1 6.3 3.4", ResourceType.Wood, ActionDurations.WOOD_CUT);
        GameObject cube = Named("Cube");
        // The popped cube rests at height 0.3.
        Assert.Equal(0.3f, cube.transform.position.y, 3);
        Vector3 at = cube.transform.position - Camera.main.transform.position;
        // The click is built from the cube's offset to the camera, matching how click coordinates
        // are read.
        Play("click 1 " + at.x + " " + at.z, "wait 150");
        Assert.DoesNotContain(cube, Scene.objects);
    }

    [Fact]
    public void ArrowFliesToTheClickAndSticksInAnimalsAndTrees() {
        Game.Survival();
        Play("wait 1");
        GameObject animal = Named("Animal");
        animal.GetComponent<NavMeshAgent>().Stop();
        Play("wait 1");
        Vector3 at = animal.transform.position;
        // Button 0 shoots an arrow at the animal, which the agent stop keeps in place.
        string log = Play("click 0 " + at.x + " " + at.z, "wait 60");
        GameObject arrow = Scene.objects.First(o => o.GetComponent<Arrow>() && o.activeSelf);
        Assert.Equal(animal.transform, arrow.transform.parent);
        Assert.Contains("Animal", log);
        // One arrow leaves the animal with health between 61 and 70.
        Assert.InRange(animal.GetComponent<Animal>().health, 61, 70);
        Assert.Contains("Tree", Play("click 0 8 4", "wait 60"));
    }

    [Fact]
    public void ArrowPassesThroughOtherLayers() {
        Game.Survival();
        GameObject post = new GameObject("Post");
        post.transform.position = new Vector3(3, 0, 1.5f);
        // The post stands at (3, 0, 1.5), on the straight path from the origin to the click at (8,
        // 4). Yet the arrow still ends up parented to the Tree.
        post.AddComponent<Collider>().size = new Vector3(1, 4, 1);
        Assert.DoesNotContain("Post", Play("wait 1", "click 0 8 4", "wait 60"));
        Assert.Equal("Tree", Scene.objects.First(o => o.GetComponent<Arrow>() && o.activeSelf).transform.parent.name);
    }

    [Fact]
    public void HungerAndThirstDropEachFrameAndFasterWhileWorking() {
        Game.Survival();
        Play("wait 100");
        Assert.Equal(1, Fill("Health"));
        // After 100 idle frames, hunger and thirst are 0.999, which fits a drop of 0.00001 per
        // frame.
        Assert.Equal(0.999f, Fill("Hunger"), 4);
        Assert.Equal(0.999f, Fill("Thirst"), 4);
        Play("click 1 4.3 -6.4", "wait 120");
        float hunger = Fill("Hunger"), thirst = Fill("Thirst");
        Play("wait 10");
        // While mining, ten frames take 0.0006 hunger and 0.0009 thirst. Against the idle rate,
        // that is six and nine times as fast.
        Assert.Equal(0.0006f, hunger - Fill("Hunger"), 5);
        Assert.Equal(0.0009f, thirst - Fill("Thirst"), 5);
    }

    [Fact]
    public void AnimalsWanderUntilTheyDie() {
        Game.Survival();
        Play("wait 1");
        Animal animal = Named("Animal").GetComponent<Animal>();
        NavMeshAgent agent = animal.GetComponent<NavMeshAgent>();
        Vector3 first = agent.destination;
        // The first wander destination lies within 30 units of (15, 0, 12).
        Assert.InRange(Vector3.Distance(first, new Vector3(15, 0, 12)), 0, 30.01f);
        Play("wait 5");
        Assert.True(animal.GetComponent<Animator>().GetBool("IsWalking"));
        Play("wait 500");
        Assert.NotEqual(first, agent.destination);
        animal.Damage(100);
        // Health starts above 100 and at most 100.5: a hit of 100 leaves the animal alive, and 0.5
        // more kills it.
        Assert.False(animal.IsDead);
        animal.Damage(0.5f);
        Assert.True(animal.IsDead);
        Vector3 at = animal.transform.position;
        Play("wait 50");
        // Once dead, the animal neither moves nor plays its walking state.
        Assert.Equal(at, animal.transform.position);
        Assert.False(animal.GetComponent<Animator>().GetBool("IsWalking"));
    }

    [Fact]
    public void CameraEasesAfterThePlayerAtItsOffset() {
        Game.Survival();
        Transform camera = Named("Main Camera").transform;
        Play("click 1 3 2", "wait 20");
        // After 20 frames the camera still trails its spot 30 units above the player by over half
        // a unit. After 200 more, it sits within 0.01 of (3, 30, 2).
        Assert.True(Vector3.Distance(camera.position, Named("Player").transform.position + new Vector3(0, 30, 0)) > 0.5f);
        Play("wait 200");
        Assert.True(Vector3.Distance(camera.position, new Vector3(3, 30, 2)) < 0.01f);
    }

    [Fact]
    public void SsaoHandsItsSettingsToItsMaterialEachFrame() {
        Game.Survival();
        Play("wait 1");
        Camera camera = Camera.main;
        SSAO ssao = camera.GetComponent<SSAO>();
        Dictionary<string, object> set = ssao.Material.properties;
        // The camera must be asked for both the depth texture and the depth-normals texture.
        Assert.Equal(DepthTextureMode.Depth | DepthTextureMode.DepthNormals, camera.depthTextureMode);
        Assert.Equal(camera.projectionMatrix.inverse, set["_ProjectionInverse"]);
        // The expected values line up by position with the property names in the next line.
        Assert.Equal(new object[] { 1f, 2f, 0.25f, 0.45f, 4f, ssao.NoiseTexture },
            new[] { "_Scale", "_Intensity", "_Bias", "_Radius", "_NoiseTextureSize", "_NormalNoiseTex" }.Select(n => set[n]));
        ssao.NoiseTexture = null;
        Play("wait 1");
        // Without a noise texture, the noise size sent to the material falls back to 1.
        Assert.Equal(1f, set["_NoiseTextureSize"]);
    }

    [Fact]
    public void SsaoTurnsOffWithoutImageEffectsOrShader() {
        // Each pass takes away one need: the shader, shader support, or image-effect support. Any
        // one of these disables the effect after a frame.
        foreach (Action<SSAO> missing in new Action<SSAO>[] { s => s.ssaoShader = null, s => s.ssaoShader.isSupported = false, s => SystemInfo.supportsImageEffects = false }) {
            Game.Survival();
            SSAO ssao = Camera.main.GetComponent<SSAO>();
            missing(ssao);
            Play("wait 1");
            // The static flag is set back before the assert, so a failing assert does not leave
            // image effects off for later tests.
            SystemInfo.supportsImageEffects = true;
            Assert.False(ssao.enabled);
        }
    }
}
