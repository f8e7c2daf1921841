using UnityEngine;

public class Destructable_big : MonoBehaviour
{
    public float health;
    public GameObject broken_Enemy;
    GameObject instantiateObj;

    // Start is called before the first frame update
    void Start()
    {
        // A grenade blast (3) or a special blast (2) kills this in one hit.
        health = 2; //same as destructable nut with a higher health and only takes two shots
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void TakeDamage(float amt)
    {
        health -= amt;

        if(health <= 0)
        {
            // Unlike Destructable, this does not lower the spawner's enemy count.
            Dead();
            GameObject t = GameObject.Find("Game Manager");
            manageGame mG = t.GetComponent<manageGame>();
            mG.score += 2; //add 2 to score
            mG.count += 2; //add 2 to count
        }
    }

    void Dead()
    {
        instantiateObj = (GameObject)Instantiate(broken_Enemy, transform.position, transform.rotation);
        Destroy(this.gameObject);
        Destroy(instantiateObj, 3f);
    }
}
