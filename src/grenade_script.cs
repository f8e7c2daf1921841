using UnityEngine;

/// <summary>
/// Grenade: it starts a fuse when released, explodes, hides, and then respawns at its starting pose
/// four seconds later.
/// </summary>
public class grenade_script : MonoBehaviour
{

    OVRGrabbable myNade;
    OVRGrabber hand;
    OVRInput.Controller controller;
    public float damage;
    manageGame gameManage;
    public GameObject specialImpactEffect;
    public AudioSource source;
    public Vector3 OriginPosition;
    public Vector3 OriginRotation;
    public AudioClip explosion;
    public bool grabbed;
    public bool letgo;
    public bool exploded;
    public float timer;
    public int seconds;
    public float exTimer;
    public int exseconds;
    // Start is called before the first frame update
    void Start()
    {
        damage = 3f;
        grabbed = false;
        letgo = false;
        exploded = false;
        exseconds = 0;
        exTimer = 0f;
        seconds = 0;
        timer = 0f;
        myNade = this.gameObject.GetComponent<OVRGrabbable>();
        source = GetComponent<AudioSource>();
        OriginPosition = this.transform.position;
        OriginRotation = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, transform.eulerAngles.z);
    }

    // Update is called once per frame
    void Update()
    {

        hand = myNade.grabbedBy; //who holds the grenade (player's hand)

        if(!letgo && !exploded) //if the grenade is not supposed to explode right now then do the following
        {
            // This reset only runs while idle; once thrown, falling below 0.2 does not snap it
            // back, so the fuse can finish.
            if(transform.position.y <= 0.2 || (transform.position.x >= 20f || transform.position.z >= 30f)) //if the grenade falls to the ground or goes too far
            {
                this.transform.position = OriginPosition; //reset the position and rotation of the grenade
                this.transform.rotation = Quaternion.Euler(OriginRotation);
            }
        }

        if(hand && !grabbed) //if its grabbed by the player set grabbed to true
        {
            grabbed = true;
        }

        if(hand == null && grabbed) //if the grenade is let go then set that to true and grabbed to false
        {
            letgo = true;
            grabbed = false;
        }

        if(letgo && !grabbed) //if let go time the explosion
        {
            timer += Time.deltaTime;
            // Convert.ToInt32 rounds to the nearest value, so a timer of 2.6 already gives 3 and
            // the fuse fires after about 2.5 seconds.
            seconds = System.Convert.ToInt32(timer % 60);
            if (seconds == 3)//if 3 seconds then explode the grenade and deactivate it
            {
                Explode(); //run explode code
                seconds = 0;
                timer = 0f;
                // The object stops getting Update calls once inactive, so the exploded check below
                // runs only in this frame and queues one respawn.
                this.gameObject.SetActive(false);
                // Clearing letgo stops this fuse branch from running again before the respawn.
                letgo = false;
                exploded = true; //set explode to true to respawn the grenade
            }
        }

        if(exploded)
        {
            Invoke("respawn", 4f); //invoke method allows for the use of a time rather than implementing a timer
        }

    }

    void Explode()
    {

        GameObject instantiateObj = Instantiate(specialImpactEffect, transform.position, transform.rotation); //instantiate the special ability explosion effect
        // The radius is 7 units, wider than the pistol special blast of 5.
        Collider[] cols = Physics.OverlapSphere(transform.position, 7f); //collider identifier for objects close to the explosion
        foreach(Collider col in cols) //for all the objects that have a collider close to the explosion
        {
            Destructable d = col.GetComponent<Destructable>(); //check if its destructable or big
            Destructable_big db = col.GetComponent<Destructable_big>();
            if(d != null) //if its destructable enough (nut) then give nuts damage amountt
            {
                // A damage of 3 exceeds both enemy healths (1 and 2), so anything inside the
                // sphere dies.
                d.TakeDamage(damage);
            }else if(db != null) //if its destructable big (bomb) then give it the damage, enough to destroy it in two hits
            {
                db.TakeDamage(damage);
            }
        }
        AudioSource.PlayClipAtPoint(explosion, transform.position, 1f); //play explosion sound from a new object where it explodes, the grenade itself is deactivated right after
        Destroy(instantiateObj, 1f); //destroy instantiated explosion effect after one second
    }

    void respawn()
    {
        exploded = false;
        this.transform.position = OriginPosition;
        this.transform.rotation = Quaternion.Euler(OriginRotation);
        this.gameObject.SetActive(true);
    }
}
