/*
 * Turns lines from standard input into calls on one Scene's scripts and on the engine's clock and
 * input, and prints a text snapshot of the scene after every line it understands. A line is tried
 * in a fixed order, and the first match wins: first the whole line against the plain commands,
 * then a head followed by a number, then the key, trigger and collide forms. A line that matches
 * none of these prints a notice and no snapshot, so each accepted command adds exactly one
 * snapshot after the first.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

// The engine's part: builds the scene, then reads one command a line, passes it on and prints the
// state that the jobs change.
var scene = new Scene();
// These are the names that trigger and collide accept as their second word; any other name makes
// such a line unreadable.
var objects = new Dictionary<string, GameObject>
{
    ["player"] = scene.Player.gameObject,
    ["hero"] = scene.Hero.gameObject,
    ["enemy"] = scene.Enemy.gameObject,
    ["car"] = scene.Car.gameObject,
    ["truck"] = scene.Truck.gameObject,
};
// These are matched first and against the whole line, so these exact lines never reach the numeric
// table; none of them takes an argument.
var commands = new Dictionary<string, Action>
{
    ["kick player"] = scene.Player.KickAttack,
    ["kick hero"] = scene.Hero.KickAttack,
    ["punch player"] = scene.Player.PunchAttack,
    ["punch hero"] = scene.Hero.PunchAttack,
    ["camera"] = scene.Cameras.OnClick,
    ["robot on"] = () => scene.Player.Robot.SetActive(true),
    ["robot off"] = () => scene.Player.Robot.SetActive(false),
};
// Each entry is keyed by every word but the last, and that last word must parse as a number; for
// example, "wait 1" calls Engine.Run(1), which runs 50 frames of 0.02 s.
var withValue = new Dictionary<string, Action<float>>
{
    ["wait"] = Engine.Run,
    ["axis Horizontal"] = value => ETCInput.SetAxis("Horizontal", value),
    ["axis Vertical"] = value => ETCInput.SetAxis("Vertical", value),
    ["damage player"] = value => scene.Player.TakeDamage(value, Vector3.zero),
    ["damage hero"] = value => scene.Hero.TakeDamage(value, Vector3.zero),
    ["damage car"] = value => scene.Car.TakeDamage(value, Vector3.zero),
    ["damage truck"] = value => scene.Truck.CarDamage(value, Vector3.zero),
};
Console.WriteLine(State());
string line;
while ((line = Console.ReadLine()) != null)
{
    // Removing empty entries lets runs of spaces separate words, so "wait   2" reads like "wait
    // 2"; a blank line gives no words and is skipped without printing anything.
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0)
    {
        continue;
    }
    // This is all words but the last, joined with single spaces: the key looked up in withValue.
    var head = string.Join(' ', words.SkipLast(1));
    if (commands.TryGetValue(string.Join(' ', words), out var command))
    {
        command();
    }
    else if (withValue.TryGetValue(head, out var act) && float.TryParse(words[^1], NumberStyles.Float, CultureInfo.InvariantCulture, out var value))
    {
        // The number is parsed with the invariant culture, so "0.5" reads the same on any machine.
        // If the head matches but the last word does not parse, the line falls through; since no
        // head begins with key, trigger or collide, it then ends as unreadable.
        act(value);
    }
    else if (words.Length == 2 && words[0] == "key")
    {
        // The key is down and held for one frame only, through Scene.Key.
        scene.Key(words[1]);
    }
    else if (words.Length == 3 && words[0] == "trigger" && objects.TryGetValue(words[1], out var target))
    {
        // The third word becomes the tag of a new collider that enters the named object's trigger.
        scene.Trigger(target, words[2]);
    }
    else if (words.Length == 3 && words[0] == "collide" && objects.TryGetValue(words[1], out target))
    {
        // The third word becomes the tag of a new body that collides with the named object.
        scene.Collide(target, words[2]);
    }
    else
    {
        Console.WriteLine("cannot read: " + line);
        // Skipping the print means only understood commands produce a snapshot.
        continue;
    }
    Console.WriteLine(State());
}

string On(GameObject gameObject) => gameObject.activeSelf ? "on" : "off";

// The animator's state is null until something plays one, and it shows as "-" then. An unset Speed
// reads 0 and an unset Jump reads False.
string Fighter(string name, MonoBehaviour script, float health, string bars)
{
    var anim = script.GetComponent<Animator>();
    return $"{name}: state {anim.state ?? "-"} Speed {anim.GetFloat("Speed"):F2} Jump {anim.GetBool("Jump")} health {health:F1} bars {bars}"
        + $" velocity {script.GetComponent<Rigidbody>().velocity} particles {script.GetComponent<ParticleSystem>().isPlaying}";
}

// The snapshot has one line each for the clock, the player, the hero, the enemy, the car, the
// truck, the cameras and the spawned cars, in that order.
string State()
{
    var player = scene.Player;
    var hero = scene.Hero;
    var car = scene.Car;
    var truck = scene.Truck;
    // Spawned copies carry the prefab's name with "(Clone)" appended, so they are found by that
    // name among all objects; their positions show which spawn point each one used.
    var spawned = Engine.Objects.Where(o => o.name == "CarPrefab(Clone)").Select(o => o.transform.position.ToString()).ToList();
    return $"time {Time.time:F2} timeScale {Time.timeScale}\n"
        + Fighter("player", player, player.currentHealth, $"{player.HealthBar.fillAmount:F2}/{player.HealthBar1.fillAmount:F2}")
        + $" foot {On(player.footcollider)} punch {On(player.punchcollider)} controls {On(player.Controls)} lose {On(player.YouLose)} robot {On(player.Robot)} currentState {player.currentState}\n"
        + Fighter("hero", hero, hero.currentHealth, $"{hero.HealthBar.fillAmount:F2}") + $" controls {On(hero.Controls)} lose {On(hero.YouLose)}\n"
        + $"enemy: velocity {scene.Enemy.GetComponent<Rigidbody>().velocity}\n"
        + $"car: bar {car.HealthBar.fillAmount:F2} velocity {car.GetComponent<Rigidbody>().velocity} sound {car.audi.isPlaying}"
        + $" particles {car.GetComponent<ParticleSystem>().isPlaying} controls {On(car.Controls)} lose {On(car.Youlose)}\n"
        + $"truck: bar {truck.HealthBar.fillAmount:F2} particles {truck.GetComponent<ParticleSystem>().isPlaying} lose {On(truck.youLose)}\n"
        + $"cameras: main {On(scene.Cameras.MainCamera)} car {On(scene.Cameras.CarCamera)} tip {On(scene.Tip.CameraTip)}\n"
        + $"cars spawned: {spawned.Count} {string.Join(" ", spawned)}";
}
