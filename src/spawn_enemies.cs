using UnityEngine;

public class spawn_enemies : MonoBehaviour
{
    public GameObject[] enemies; //enemy prefabs (nut and bomb)
    public Transform[] spawnPoints; //where enemies come into the arena
    public int countEnemies; //number of enemies in the arena
    public int maxEnemies;
    public float spawnDelay;
    float nextSpawn;

    // Start is called before the first frame update
    void Start()
    {
        countEnemies = 0;
        maxEnemies = 10; //no more enemies than this at once
        spawnDelay = 3f; //seconds between enemies
        // The first enemy comes 3 s after Start, which runs in the first frame the spawner is
        // enabled.
        nextSpawn = Time.time + spawnDelay;
    }

    // Update is called once per frame
    void Update()
    {
        if(countEnemies < maxEnemies && Time.time >= nextSpawn) //spawn a random enemy at a random spawn point every few seconds
        {
            // The upper bound of Range is exclusive, so every element can be picked; an empty
            // array throws.
            GameObject enemy = enemies[Random.Range(0, enemies.Length)];
            Transform point = spawnPoints[Random.Range(0, spawnPoints.Length)];
            Instantiate(enemy, point.position, point.rotation);
            countEnemies += 1; //add to the number of enemies
            nextSpawn = Time.time + spawnDelay;
        }
    }
}
