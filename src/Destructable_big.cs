using UnityEngine;

public class Destructable_big : MonoBehaviour
{
    public float health;
    public GameObject broken_Enemy;
    GameObject instantiateObj;
    spawn_enemies spwe;
    bool dead;

    // Start is called before the first frame update
    void Start()
    {
        // A grenade blast (3) or a special blast (2) kills this in one hit.
        health = 2; //same as destructable nut with a higher health and only takes two shots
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

        health -= amt;

        if(health <= 0)
        {
            dead = true;
            Dead();
            GameObject t = GameObject.Find("Game Manager");
            manageGame mG = t.GetComponent<manageGame>();
            mG.score += 2; //add 2 to score
            mG.count += 2; //add 2 to count
            spwe.countEnemies -= 1; //subtract from the number of enemies
        }
    }

    void Dead()
    {
        instantiateObj = Instantiate(broken_Enemy, transform.position, transform.rotation);
        Destroy(this.gameObject);
        Destroy(instantiateObj, 3f);
    }
}
