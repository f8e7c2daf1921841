using UnityEngine;

public class Destructable : MonoBehaviour
{
    public float health;
    public GameObject broken_Enemy;
    GameObject instantiateObj;
    spawn_enemies spwe;
    bool dead;

    // Start is called before the first frame update
    void Start()
    {
        // This overrides any inspector value, so one regular bullet (damage 1) kills.
        health = 1f;
        // Requires an object named floor that has spawn_enemies; otherwise the next line throws on
        // a null object.
        GameObject t = GameObject.Find("floor");
        spwe = t.GetComponent<spawn_enemies>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void TakeDamage(float amt)
    {
        if(dead) //already destroyed this frame, don't count it again
        {
            return;
        }

        health -= amt; //lower enemies health by the bullets damage(made it so the gun script can determine damage amount

        if(health <= 0) //dies when health is zero
        {
            // Destroy only takes effect at the end of the frame, so the flag must be set first to
            // stop further hits that frame from scoring.
            dead = true;
            Dead(); //run dead code
            GameObject t = GameObject.Find("Game Manager");
            manageGame mG = t.GetComponent<manageGame>();
            mG.score += 1; //add to score
            mG.count += 1; //add to count (count is used for special rounds
            spwe.countEnemies -= 1; //subtract from the number of enemies

        }
    }

    void Dead()
    {
        instantiateObj = Instantiate(broken_Enemy, transform.position, transform.rotation); //spawn broken enemy at enemy position
        Destroy(this.gameObject); //destroy unbroken enemy
        Destroy(instantiateObj, 3f); //destroy the broken enemy after three seconds
    }
}
