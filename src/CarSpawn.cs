using UnityEngine;

public class CarSpawn : MonoBehaviour
{

    public GameObject car;               // The car prefab to be spawned.
    public float spawnTime = 3f;            // How long between each spawn.
    public Transform[] spawnPoints;         // An array of the spawn points this car can spawn from.


    // Use this for initialization
    void Start()
    {
        // The first spawn happens after spawnTime, then repeats every spawnTime seconds: with 3,
        // at 3, 6, 9.
        InvokeRepeating("Spawn", spawnTime, spawnTime);
    }

    // Update is called once per frame
    void Update()
    {
    }
    void Spawn()
    {
        // Find a random index between zero and one less than the number of spawn points.
        int spawnPointIndex = Random.Range(0, spawnPoints.Length);

        // Create an instance of the car prefab at the randomly selected spawn point's position and rotation.
        Instantiate(car, spawnPoints[spawnPointIndex].position, spawnPoints[spawnPointIndex].rotation);
    }
}
