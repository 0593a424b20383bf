/*
 * Creates every game object of the scene, attaches the scripts, assigns their public fields, and
 * ends with one engine frame. Order matters in two ways. First, the engine calls Awake inside
 * AddComponent, before any field below is assigned, so a script's fields are wired only by the
 * time Start runs in that last frame. Second, the enemy is built first because the player, the
 * hero and the car all refer to it. Trigger, Collide and Key deliver physics contacts and key
 * presses, which the engine never produces on its own.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scene as the editor would build it: the objects with the scripts of src/ and their fields
/// wired. The first frame runs, so every script has started.
/// </summary>
public class Scene
{
    /// <summary>
    /// These are handles to the scripts that the program and the tests drive; each is assigned
    /// once, in the constructor.
    /// </summary>
    public readonly CharacterScript Player;
    public readonly CharacterScript1 Hero;
    public readonly AddForce Enemy;
    public readonly CarDamage Car;
    public readonly CarScript Truck;
    public readonly CameraSwitchTransformer Cameras;
    public readonly CarCameraInfoTip Tip;
    public readonly CarSpawn Spawner;

    public Scene()
    {
        // This clears the objects, timers, input, clock and timeScale left by any earlier Scene,
        // so building a new one starts from nothing.
        Engine.Reset();
        var enemy = new GameObject("enemy");
        enemy.AddComponent<Animator>();
        enemy.AddComponent<EnemyScript>();
        enemy.AddComponent<Rigidbody>();
        // The enemy faces +x, so a car it kicks flies that way.
        enemy.transform.rotation = new Quaternion(0, 0.7071068f, 0, 0.7071068f);

        // Body supplies the Rigidbody, Animator, AudioSource and ParticleSystem that the snapshot
        // and the tests read, so GetComponent finds each of them rather than null.
        Player = Body("player").AddComponent<CharacterScript>();
        Player.en = enemy;
        Player.Robot = new GameObject("Robot");
        Player.Controls = new GameObject("Controls");
        // Hidden objects start inactive; the lose screens and the attack colliders are shown later
        // by the scripts.
        Player.YouLose = Hidden("YouLose");
        Player.HealthBar = Bar("HealthBar");
        Player.HealthBar1 = Bar("HealthBar1");
        Player.footcollider = Hidden("footcollider");
        Player.footcollider.tag = "Foot";
        Player.punchcollider = Hidden("punchcollider");
        // The clip lengths set how long each attack collider stays on, as the tests check: 0.6 s
        // for the kick and 0.4 s for the punch.
        Player.footclip = new AnimationClip { length = 0.6f };
        Player.punchclip = new AnimationClip { length = 0.4f };

        Hero = Body("hero").AddComponent<CharacterScript1>();
        Hero.en = enemy;
        Hero.Controls = new GameObject("Controls");
        Hero.YouLose = Hidden("YouLose");
        Hero.HealthBar = Bar("HealthBar");

        Enemy = enemy.AddComponent<AddForce>();
        Enemy.ch = Player.gameObject;
        Enemy.target = Player.transform;

        Car = Body("car").AddComponent<CarDamage>();
        Car.HealthBar = Bar("CarHealthBar");
        Car.Controls = new GameObject("CarControls");
        Car.Youlose = Hidden("CarYoulose");
        Car.target = enemy.transform;

        // The truck gets only a ParticleSystem, so asking it for a Rigidbody gives null.
        var truck = new GameObject("truck");
        truck.AddComponent<ParticleSystem>();
        Truck = truck.AddComponent<CarScript>();
        Truck.HealthBar = Bar("TruckHealthBar");
        Truck.youLose = Hidden("TruckYouLose");

        Cameras = new GameObject("cameras").AddComponent<CameraSwitchTransformer>();
        // The main camera starts hidden and the car camera shown; the first button click reverses
        // that.
        Cameras.MainCamera = Hidden("MainCamera");
        Cameras.CarCamera = new GameObject("CarCamera");
        Tip = new GameObject("tip").AddComponent<CarCameraInfoTip>();
        Tip.CameraTip = Hidden("CameraTip");
        Spawner = new GameObject("spawner").AddComponent<CarSpawn>();
        // The prefab is itself an active object in the scene; its copies are named
        // CarPrefab(Clone).
        Spawner.car = new GameObject("CarPrefab");
        // The three spawn points sit at x = -20, 0 and 20, all at z = 50.
        Spawner.spawnPoints = new[] { Point(-20), Point(0), Point(20) };
        // This frame runs Start on every script after all the fields are wired, and moves the
        // clock one step, so a new scene begins at time 0.02.
        Engine.Frame();
    }

    // A collider tagged so enters the object's trigger.
    public void Trigger(GameObject target, string tag)
    {
        // The collider sits on a new object that stays in the scene; every script on the target
        // with an OnTriggerEnter method receives it.
        target.SendMessage("OnTriggerEnter", new GameObject(tag) { tag = tag }.AddComponent<Collider>());
    }

    // A body tagged so hits the object.
    public void Collide(GameObject target, string tag)
    {
        target.SendMessage("OnCollisionEnter", new Collision(new GameObject(tag) { tag = tag }));
    }

    // The key is down for one frame, then up.
    public void Key(string name)
    {
        // Press marks the key both down and held, and the frame sees both. EndFrame then clears
        // down, and Release drops held, so the next frame sees neither.
        Input.Press(name);
        Engine.Frame();
        Input.Release(name);
    }

    static GameObject Body(string name)
    {
        var body = new GameObject(name);
        body.AddComponent<Rigidbody>();
        body.AddComponent<Animator>();
        body.AddComponent<AudioSource>();
        body.AddComponent<ParticleSystem>();
        return body;
    }

    static GameObject Hidden(string name)
    {
        var hidden = new GameObject(name);
        hidden.SetActive(false);
        return hidden;
    }

    /// <summary>
    /// An Image's fill starts at 1, so each bar begins full.
    /// </summary>
    static Image Bar(string name) => new GameObject(name).AddComponent<Image>();

    static Transform Point(float x)
    {
        var point = new GameObject("SpawnPoint").transform;
        point.position = new Vector3(x, 0, 50);
        return point;
    }
}
