/*
 * Tests the pig scene: each test builds it with Game.Pigs, drives it through the shared Play
 * helper with scripted axes, keys and frame waits, and then reads objects found by name. Target
 * stops a living spawned piggie six units along the player's right, so the aim line and the fire
 * have a fixed target. The scene is static, so state from one Play call carries into the next
 * within a test, and only a new Game.Pigs call clears it.
 */
using System.Linq;
using DigitalRuby.PyroParticles;
using UnityEngine;
using Xunit;
using static SurvivalTests;

public class PigTests {
    // Builds the pig scene where asked, and brings a fresh piggie to a halt six units in front of the snout.
    static Animal Target(bool newScene = true) {
        if (newScene) {
            Game.Pigs();
            Play("wait 2");
        }
        // First throws if no living clone is left; skipping dead ones lets repeated calls on one
        // scene return a fresh piggie after each kill.
        Animal piggie = Scene.objects.Select(o => o.GetComponent<Animal>()).First(a => a && a.name == "Piggie(Clone)" && !a.IsDead);
        Transform pig = Named("Player").transform;
        piggie.transform.position = pig.position + pig.right * 6;
        // Stopping the agent keeps the piggie where it was put, so it cannot wander out of the aim
        // line or the flame.
        piggie.GetComponent<NavMeshAgent>().Stop();
        return piggie;
    }

    [Fact]
    public void SpawnerHidesTheCursorAndSpawnsEightyPiggies() {
        Game.Pigs();
        Play("wait 2");
        GameObject[] piggies = Scene.objects.Where(o => o.name == "Piggie(Clone)").ToArray();
        Assert.Equal(80, piggies.Length);
        // Each spawned piggie must be active and standing on the ground plane at height 0.
        Assert.All(piggies, p => Assert.True(p.activeSelf && p.transform.position.y == 0));
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.False(Cursor.visible);
    }

    [Fact]
    public void AxesDriveAndTurnThePigAndItsAimLine() {
        Animal piggie = Target();
        GameObject pig = Named("Player");
        LineRenderer line = pig.GetComponent<LineRenderer>();
        Play("wait 1");
        Assert.Equal(pig.transform.position, line.GetPosition(0));
        // With a piggie ahead, the line's far end stops half a unit short of it along x, instead
        // of the 1000 units checked once the pig has turned away.
        Assert.Equal(piggie.transform.position.x - 0.5f, line.GetPosition(1).x, 3);
        Play("axis Vertical 1", "axis Horizontal 1", "wait 10");
        Assert.True(pig.GetComponentInChildren<Animator>().GetBool("IsWalking"));
        // Both camera-rig tests fit a turn of 3.5 degrees per frame from yaw 0: ten frames to the
        // right give 35 here, and twenty to the left give 360 − 70 = 290 below.
        Assert.Equal(35, pig.transform.rotation.eulerAngles.y, 2);
        Assert.InRange(pig.transform.position.magnitude, 1.75f, 1.8f);
        Assert.True(pig.transform.position.z < -0.1f);
        // While walking, the aim line's texture offset scrolls, and after these ten frames it
        // reads −0.65.
        Assert.Equal(-0.65f, line.material.mainTextureOffset.x, 3);
        Play("axis Vertical 0", "axis Horizontal 0", "wait 1");
        Assert.False(pig.GetComponentInChildren<Animator>().GetBool("IsWalking"));
        Assert.Equal(pig.transform.position + pig.transform.right * 1000, line.GetPosition(1));
    }

    [Fact]
    public void HeldFireBurnsThirtyEveryFifthOfASecondUntilTheAnimalDies() {
        Animal piggie = Target();
        FireBaseScript fire = Named("Player").GetComponentInChildren<FireBaseScript>();
        Play("hold Space", "wait 9");
        Assert.True(fire.lit);
        // The health totals trace the burns: 100 after 9 frames, 70 after 12, then 10 after 34, so
        // a fourth burn of 30 by frame 46 kills.
        Assert.Equal(100, piggie.health);
        Play("wait 3");
        Assert.Equal(70, piggie.health);
        Play("wait 22");
        Assert.Equal(10, piggie.health);
        string log = Play("wait 12");
        Assert.True(piggie.IsDead);
        Assert.Contains("Piggie Voice plays squeal", log);
        Assert.Equal("roasted", piggie.GetComponentInChildren<SkinnedMeshRenderer>().sharedMaterials[0].name);
        // The dead piggie is flipped over, so its up axis points almost straight down.
        Assert.True((piggie.transform.rotation * Vector3.up).y < -0.99f);
        Assert.False(piggie.GetComponent<NavMeshAgent>().enabled || piggie.GetComponent<Animator>().enabled);
        Play("release Space", "wait 1");
        Assert.False(fire.lit);
    }

    [Fact]
    public void EleventhKillBringsTheBossAndItsTextForFourSecondsOnce() {
        GameObject boss = null;
        UnityEngine.UI.Text text = null;
        for (int kill = 1; kill <= 12; kill++) {
            // Only the first kill builds a new scene, so the kill count builds up across the loop.
            Animal piggie = Target(kill == 1);
            boss = boss ?? Named("Boss");
            text = text ?? Named("UI").GetComponent<UnityEngine.UI.Text>();
            Play("hold Space", "wait 45", "release Space", "wait 1");
            // The carcass is moved 20 units along z, away from the spot where Target puts the next
            // piggie.
            piggie.transform.position += new Vector3(0, 0, 20);
            Assert.Equal(kill >= 11, boss.activeSelf);
            // The boss stays active from kill 11 on, but the text shows only on kill 11 and is off
            // again by kill 12.
            Assert.Equal(kill == 11, text.enabled);
            if (kill == 11) {
                Play("wait 190");
                Assert.True(text.enabled);
                Play("wait 10");
                Assert.False(text.enabled);
            }
        }
    }

    [Fact]
    public void PigOinksARandomClipEveryOneToThreeSeconds() {
        Game.Pigs();
        float last = 0;
        for (int frame = 0; frame < 1000; frame++) {
            if (Play("wait 1").Contains("Player Voice plays")) {
                // Because last starts at 0, the first oink must also come within three seconds.
                // The extra 0.03 leaves room for the oink to land on a frame boundary.
                Assert.InRange(Time.time - last, 1, 3.03f);
                last = Time.time;
            }
        }
        // The last oink must fall after 17 seconds, so oinking has not stopped partway through the
        // 1000 frames.
        Assert.True(last > 17);
    }

    [Fact]
    public void CameraRigFollowsThePlayersPositionAndYaw() {
        Game.Pigs();
        Play("axis Vertical 1", "axis Horizontal -1", "wait 20");
        Transform pig = Named("Player").transform, rig = Named("Camera Rig").transform;
        Assert.Equal(pig.position, rig.position);
        Assert.Equal(pig.rotation.eulerAngles.y, rig.rotation.eulerAngles.y, 3);
        Assert.Equal(290, rig.rotation.eulerAngles.y, 2);
    }
}
