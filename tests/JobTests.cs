/*
 * Checks the scripts' behaviour in the example scene in three ways: calling their public methods,
 * sending contacts and keys through Scene, and advancing the clock with Engine.Frame and
 * Engine.Run. Each test then reads animator states, velocities, bar fills, active flags and
 * counters. A Scene starts at time 0.02 after its first frame, and Run rounds to whole 0.02 s
 * frames, so timed checks bracket each due time, for example 2.9 s and then 0.2 s more around a 3
 * s delay. Rigidbody.AddForce adds force × 0.02 / mass, so a push of 2000 on mass 1 reads as a
 * velocity of 40.
 */
using System.IO;
using System.Linq;
using ChartboostSDK;
using UnityEngine;
using Xunit;

// The scripts share the engine stand-in's static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test builds the example's scene, which starts from an empty one.
public class JobTests
{
    readonly Scene scene = new Scene();

    static Vector3 Velocity(Component component) => component.GetComponent<Rigidbody>().velocity;

    [Fact]
    public void KickLaunchesTheEnemy()
    {
        // A frame passes between the kick and the contact, so the foot lands while the kick is
        // under way. The asserted 40 up and 20 along z equal one push of 2000 and 1000 on mass 1.
        scene.Player.KickAttack();
        Engine.Frame();
        scene.Trigger(scene.Enemy.gameObject, "Foot");
        Assert.Equal(Megatron2AnimationStates.Kick, scene.Player.currentState);
        Assert.Equal(2000f * Engine.Step, Velocity(scene.Enemy).y, 3);
        Assert.Equal(1000f * Engine.Step, Velocity(scene.Enemy).z, 3);
    }

    [Fact]
    public void NoLaunchBeforeOrAfterTheKickOrByAnotherTag()
    {
        // Three contacts must not launch the enemy: a Foot contact before any kick, a contact with
        // another tag during the kick, and a Foot contact after Run has covered the whole 0.6 s
        // clip.
        scene.Trigger(scene.Enemy.gameObject, "Foot");
        scene.Player.KickAttack();
        Engine.Frame();
        scene.Trigger(scene.Enemy.gameObject, "Untagged");
        Engine.Run(scene.Player.footclip.length);
        scene.Trigger(scene.Enemy.gameObject, "Foot");
        Assert.Equal(Megatron2AnimationStates.Idle, scene.Player.currentState);
        Assert.Equal(0f, Velocity(scene.Enemy).y);
    }

    [Fact]
    public void CameraButtonTurnsMainOnFirstThenSwaps()
    {
        // MainCamera is built hidden and CarCamera shown, so the first click shows main and hides
        // car, and the second click reverses both.
        scene.Cameras.OnClick();
        Assert.True(scene.Cameras.MainCamera.activeSelf);
        Assert.False(scene.Cameras.CarCamera.activeSelf);
        scene.Cameras.OnClick();
        Assert.False(scene.Cameras.MainCamera.activeSelf);
        Assert.True(scene.Cameras.CarCamera.activeSelf);
    }

    [Fact]
    public void TipShowsFromFiveToEightSeconds()
    {
        // The scene starts at 0.02 s, so the three checks fall at 4.92 s (tip hidden), 5.12 s
        // (shown) and 8.02 s (hidden again).
        Engine.Run(4.9f);
        Assert.False(scene.Tip.CameraTip.activeSelf);
        Engine.Run(0.2f);
        Assert.True(scene.Tip.CameraTip.activeSelf);
        Engine.Run(2.9f);
        Assert.False(scene.Tip.CameraTip.activeSelf);
    }

    [Fact]
    public void CarIsKnockedAlongTargetAndLosesHealth()
    {
        // An EFoot contact gives 4000 up and 2000 along x, that is 200000 and 100000 times 0.02.
        // The push goes along x because the car's target, the enemy, faces +x. Values this large
        // are compared to one decimal place only.
        scene.Trigger(scene.Car.gameObject, "EFoot");
        Assert.Equal(200000f * Engine.Step, Velocity(scene.Car).y, 1);
        Assert.Equal(100000f * Engine.Step, Velocity(scene.Car).x, 1);
        // A Bullet contact takes the bar from 1 to 0.96 and leaves the upward velocity as it was.
        scene.Trigger(scene.Car.gameObject, "Bullet");
        Assert.Equal(0.96f, scene.Car.HealthBar.fillAmount, 4);
        Assert.Equal(200000f * Engine.Step, Velocity(scene.Car).y, 1);
    }

    [Fact]
    public void CarAtZeroPlaysEffectsThenRequestsAnAdAndLosesAfterThreeSeconds()
    {
        // Chartboost.Requests is static and Engine.Reset does not clear it, so the test counts
        // from whatever value it finds.
        int requests = Chartboost.Requests;
        // Two half hits: the first leaves the car running with no sound, and the second empties
        // the bar, starts sound and particles, and hides the controls.
        scene.Car.TakeDamage(0.5f, Vector3.zero);
        Assert.False(scene.Car.audi.isPlaying);
        scene.Car.TakeDamage(0.5f, Vector3.zero);
        Assert.True(scene.Car.audi.isPlaying);
        Assert.True(scene.Car.GetComponent<ParticleSystem>().isPlaying);
        Assert.False(scene.Car.Controls.activeSelf);
        // Nothing more happens up to 2.92 s after the hit. By 3.12 s the lose screen shows,
        // exactly one ad has been requested, and time has stopped.
        Engine.Run(2.9f);
        Assert.False(scene.Car.Youlose.activeSelf);
        Assert.Equal(requests, Chartboost.Requests);
        Engine.Run(0.2f);
        Assert.True(scene.Car.Youlose.activeSelf);
        Assert.Equal(requests + 1, Chartboost.Requests);
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void TruckBarIsAFractionOfHundredAndLosesAtZero()
    {
        // The truck's damage is a share of 100: 25 leaves a fill of 0.75, and the remaining 75
        // brings it to zero.
        scene.Truck.CarDamage(25, Vector3.zero);
        Assert.Equal(0.75f, scene.Truck.HealthBar.fillAmount);
        Assert.False(scene.Truck.youLose.activeSelf);
        scene.Truck.CarDamage(75, Vector3.zero);
        Assert.True(scene.Truck.GetComponent<ParticleSystem>().isPlaying);
        Assert.True(scene.Truck.youLose.activeSelf);
    }

    [Fact]
    public void SpawnerCopiesTheCarAtASpawnPointEverySpawnTime()
    {
        int Spawned() => Engine.Objects.Count(o => o.name == "CarPrefab(Clone)");
        // The checks expect no copy at 2.92 s, one copy by 3.12 s and two copies by 6.12 s.
        Engine.Run(2.9f);
        Assert.Equal(0, Spawned());
        Engine.Run(0.2f);
        Assert.Equal(1, Spawned());
        Engine.Run(3f);
        Assert.Equal(2, Spawned());
        var points = scene.Spawner.spawnPoints.Select(p => p.position.x).ToList();
        // The spawn point is chosen through Random.Range, so the test only checks that each copy's
        // x is one of the three points' x values.
        Assert.All(Engine.Objects.Where(o => o.name == "CarPrefab(Clone)"), o => Assert.Contains(o.transform.position.x, points));
    }

    [Fact]
    public void PlayerMovesAndTakesKeys()
    {
        // Console output is captured because Debug.Log writes to it, and the c key is checked by
        // the text it logs.
        var output = new StringWriter();
        System.Console.SetOut(output);
        scene.Player.transform.position = new Vector3(50, 0, 50);
        ETCInput.SetAxis("Horizontal", 1);
        ETCInput.SetAxis("Vertical", 0.5f);
        Engine.Frame();
        var anim = scene.Player.anim;
        // With Horizontal at 1 and Vertical at 0.5, both Speed and SpeedN read 0.5, and after one
        // frame the x and z velocities keep the axes' 2 : 1 ratio.
        Assert.Equal(0.5f, anim.GetFloat("Speed"));
        Assert.Equal(0.5f, anim.GetFloat("SpeedN"));
        Assert.Equal(3f * Engine.Step * Engine.Step, Velocity(scene.Player).x, 5);
        Assert.Equal(1.5f * Engine.Step * Engine.Step, Velocity(scene.Player).z, 5);
        // Key runs one frame with the key down. x plays Transform, c logs Jumping, and space sets
        // Jump and adds 30 (1500 × 0.02) to the upward velocity.
        scene.Key("x");
        Assert.Equal("Transform", anim.state);
        scene.Key("c");
        Assert.Contains("Jumping", output.ToString());
        float before = Velocity(scene.Player).y;
        scene.Key("space");
        Assert.True(anim.GetBool("Jump"));
        Assert.Equal(before + 1500f * Engine.Step, Velocity(scene.Player).y, 3);
    }

    [Fact]
    public void AttacksTurnTheirCollidersOnForTheClipLength()
    {
        // The punch, started second, keeps its collider on for its 0.4 s clip: still on after 0.36
        // s and off after 0.42 s. The kick's collider lasts for its 0.6 s clip, so it is still on
        // at 0.42 s and off at 0.62 s.
        scene.Player.KickAttack();
        Assert.Equal("Kick", scene.Player.anim.state);
        Assert.True(scene.Player.footcollider.activeSelf);
        scene.Player.PunchAttack();
        Assert.Equal("Punch", scene.Player.anim.state);
        Assert.True(scene.Player.punchcollider.activeSelf);
        Engine.Run(0.36f);
        Assert.True(scene.Player.punchcollider.activeSelf);
        Engine.Run(0.06f);
        Assert.False(scene.Player.punchcollider.activeSelf);
        Assert.True(scene.Player.footcollider.activeSelf);
        Engine.Run(0.2f);
        Assert.False(scene.Player.footcollider.activeSelf);
    }

    [Fact]
    public void PlayerHitsDropTheBarOfTheActiveForm()
    {
        // While Robot is on, an EPunch contact plays HitReaction and a sound and takes 0.1 off
        // HealthBar. With Robot off, a Bullet contact lowers HealthBar1 instead, and currentHealth
        // is 0.8 after the two hits.
        scene.Trigger(scene.Player.gameObject, "EPunch");
        Assert.Equal("HitReaction", scene.Player.anim.state);
        Assert.True(scene.Player.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(0.9f, scene.Player.HealthBar.fillAmount, 4);
        scene.Player.Robot.SetActive(false);
        scene.Collide(scene.Player.gameObject, "Bullet");
        Assert.Equal(0.9f, scene.Player.HealthBar.fillAmount, 4);
        Assert.Equal(0.9f, scene.Player.HealthBar1.fillAmount, 4);
        Assert.Equal(0.8f, scene.Player.currentHealth, 3);
    }

    [Fact]
    public void PlayerDiesAndLosesThreeSecondsLater()
    {
        // Ten EPunch contacts of 0.1 each empty the health: Death plays and the controls hide at
        // once, while the lose screen waits about 3 s.
        for (int hit = 0; hit < 10; hit++)
        {
            scene.Trigger(scene.Player.gameObject, "EPunch");
        }
        Assert.Equal("Death", scene.Player.anim.state);
        Assert.False(scene.Player.Controls.activeSelf);
        Engine.Run(2.9f);
        Assert.False(scene.Player.YouLose.activeSelf);
        Engine.Run(0.2f);
        Assert.True(scene.Player.YouLose.activeSelf);
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void TimeScaleZeroStopsPendingInvokesAndCoroutines()
    {
        // Death stops time at about 3 s. So even though 10 s more are run, the kick started at
        // 2.92 s never has its collider turned off, and the tip, due at 5 s, never shows.
        scene.Player.TakeDamage(100, Vector3.zero);
        Engine.Run(2.9f);
        scene.Player.KickAttack();
        Engine.Run(10);
        Assert.True(scene.Player.footcollider.activeSelf);
        Assert.False(scene.Tip.CameraTip.activeSelf);
    }

    [Fact]
    public void WaterStartsAndGroundStopsTheSplash()
    {
        // On each fighter, Water starts the splash particles and Ground stops them.
        foreach (var fighter in new GameObject[] { scene.Player.gameObject, scene.Hero.gameObject })
        {
            scene.Trigger(fighter, "Water");
            Assert.True(fighter.GetComponent<ParticleSystem>().isPlaying);
            scene.Trigger(fighter, "Ground");
            Assert.False(fighter.GetComponent<ParticleSystem>().isPlaying);
        }
    }

    [Fact]
    public void HeroMovesAttacksWithoutCollidersAndDiesWithOneBar()
    {
        // Only the Vertical axis is set, so the hero gains no x velocity and Speed reads 1; the
        // space key sets Jump.
        scene.Hero.transform.position = new Vector3(50, 0, 50);
        ETCInput.SetAxis("Vertical", 1);
        scene.Key("space");
        Assert.Equal(0f, Velocity(scene.Hero).x);
        Assert.Equal(1f, scene.Hero.anim.GetFloat("Speed"));
        Assert.True(scene.Hero.anim.GetBool("Jump"));
        // The hero has no foot or punch collider wired, yet its kick still plays.
        scene.Hero.KickAttack();
        Assert.Equal("Kick", scene.Hero.anim.state);
        scene.Trigger(scene.Hero.gameObject, "EPunch");
        Assert.Equal(0.9f, scene.Hero.HealthBar.fillAmount, 4);
        // Nine more hits after the first make ten, enough to play Death; 3.1 s later the lose
        // screen shows and time has stopped.
        for (int hit = 1; hit < 10; hit++)
        {
            scene.Trigger(scene.Hero.gameObject, "EPunch");
        }
        Assert.Equal("Death", scene.Hero.anim.state);
        Engine.Run(3.1f);
        Assert.True(scene.Hero.YouLose.activeSelf);
        Assert.Equal(0f, Time.timeScale);
    }
}
