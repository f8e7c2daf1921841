using UnityEngine;
using UnityEngine.AI;

public class enemy_ai : MonoBehaviour //you need to include what you're using
{
    Transform target;
    NavMeshAgent agent;

    // Start is called before the first frame update
    void Start()
    {
        // playerManager sets instance in Awake, and Awake runs before any Start, so instance is
        // set by now.
        target = playerManager.instance.player.transform; //playerManager is a reference to a script
        agent = GetComponent<NavMeshAgent>();
    }

    // Update is called once per frame
    void Update()
    {
        agent.SetDestination(target.position);
        if(Vector3.Distance(transform.position, target.position) < 1f) //if the enemy reaches the player then it costs one health and leaves the arena
        {
            GameObject.Find("Game Manager").GetComponent<manageGame>().user_health -= 1; //take away one health
            GameObject.Find("floor").GetComponent<spawn_enemies>().countEnemies -= 1; //subtract from the number of enemies
            Destroy(this.gameObject);
        }
    }
}
