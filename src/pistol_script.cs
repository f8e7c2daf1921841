using UnityEngine;

/// <summary>
/// Grabbable pistol. It fires on the trigger of the hand holding it and switches to an area blast
/// while the special is on.
/// </summary>
public class pistol_script : MonoBehaviour
{
    OVRGrabbable myPistol; //grabbable object
    OVRGrabber hand; //hand that holds the grabbable
    OVRInput.Controller controller;
    public GameObject pistol_offset; //pistol offset so bullets fire from the tip of the gun
    manageGame gameManage;
    Material current; //original material
    public Material alertPower; //alert for special power
    public float specialDamage; //damage with special power active
    public float damage; //damage with regular bullets
    public float range;
    public float fireRate;
    public float nextFire;
    public float timer;
    public int seconds;
    public ParticleSystem muzzleFlash; //particle effect when you shoot the gun (smoke)
    public GameObject impactEffect; //effect for regular bullet
    public GameObject specialImpactEffect; //effect for special
    public AudioClip gunFire;
    public AudioSource source;
    public Vector3 OriginPosition;
    public AudioClip explosion;
    Renderer p_mat; //object to change color
    Renderer p_mat2; //object to change color

    // Start is called before the first frame update
    void Start()
    {
        myPistol = this.gameObject.GetComponent<OVRGrabbable>();
        specialDamage = 2f;
        damage = 1f;
        range = 100f;
        fireRate = 2f;
        nextFire = 0f;
        timer = 0;
        seconds = 0;
        source = GetComponent<AudioSource>();
        GameObject gM = GameObject.Find("Game Manager");
        gameManage = gM.GetComponent<manageGame>();
        OriginPosition = this.transform.position;
        // Every pistol instance looks up these same two renderers by name, so each one recolours
        // both pistol models.
        GameObject p1 = GameObject.Find("default_p");
        GameObject p2 = GameObject.Find("default_p1");
        p_mat = p1.GetComponent<Renderer>();
        p_mat2 = p2.GetComponent<Renderer>();
        // Only the first model's material is saved, and both models are restored to it.
        current = p_mat.material;

    }

    // Update is called once per frame
    void Update()
    {
        
        // Only the position is restored; the rotation stays as it fell.
        if(transform.position.y < 0.2) //if objects falls on the ground (in VR photon cannon pistol) then reset the position
        {
            transform.position = OriginPosition;
        }

        hand = myPistol.grabbedBy; //who grabs the pistol

        if (hand) //set controller to who creates the gun
        {
            controller = hand.controls; //who controls gun
        }else //else it can't do anything (like if it doesn't get picked up)
        {
            // Remote stands for "not held". Neither branch below matches it, so an unheld pistol
            // never fires.
            controller = OVRInput.Controller.Remote;
        }

        if (controller == OVRInput.Controller.LTouch) //if the left controller has it then use left index trigger, right has the same
        {
            // With Controller.Active, Primary is the left index trigger and Secondary is the
            // right.
            if (OVRInput.GetDown(OVRInput.Button.PrimaryIndexTrigger, OVRInput.Controller.Active) && Time.time >= nextFire)
            {
                // With fireRate 2, the next shot is allowed 0.5 seconds later, so at most two
                // shots per second.
                nextFire = Time.time + 1f / fireRate;
                Shoot();
            }
        }else if(controller == OVRInput.Controller.RTouch)
        {
            if (OVRInput.GetDown(OVRInput.Button.SecondaryIndexTrigger, OVRInput.Controller.Active) && Time.time >= nextFire)
            {
                nextFire = Time.time + 1f / fireRate;
                Shoot();
            }
        }

        if (gameManage.power_up) //if a pistol materials power level is up then signal that on both physical pistol guns 
        {
            timer += Time.deltaTime; //count time; flicker for two seconds and then set back to original color. Basically a timer
            // Rounding gives 1 for a timer of 0.5–1.5, then 2 resets it. So the alert material
            // shows from 0.5 s to 1.5 s of each cycle.
            seconds = System.Convert.ToInt32(timer % 60);
            if (seconds == 1)
            {
                p_mat.material = alertPower;
                p_mat2.material = alertPower;
            }else if(seconds == 2)
            {
                p_mat.material = current;
                p_mat2.material = current;
                timer = 0f;
                seconds = 0;
            }

        }else if(gameManage.special) //if special then keep bright color
        {
            p_mat.material = alertPower;
            p_mat2.material = alertPower;
        }else //else original color
        {
            p_mat.material = current;
            p_mat2.material = current;
        }
    }

    public void Shoot()
    {
        muzzleFlash.Play(); //play muzzle flash always when you shoot gun
        RaycastHit hit; //to know where you raycast has hit (where the bullet strikes)
        // The ray goes along the local right axis. Damage, sound and special-round use all happen
        // only on a hit within range; a miss only shows the flash.
        if (Physics.Raycast(transform.position, transform.right, out hit, range)) //bullet range

        {
            Destructable d = hit.transform.GetComponent<Destructable>(); //check if it's destructable to do raycast stuff
            Destructable_big db = hit.transform.GetComponent<Destructable_big>();

            if (d != null) //if normal destructable then take regular damage
            {
                // The direct hit takes regular damage even in special mode, on top of the blast
                // damage below.
                d.TakeDamage(damage);
            }else if(db != null) //if big destructable then take the same damage, it just has more health
            {
                db.TakeDamage(damage);
            }

            if (hit.rigidbody != null) //add forces
            {
                hit.rigidbody.AddForce(-hit.normal * 10f);
            }

            if(!gameManage.special) //if special isn't activated then do normal things
            {
                source.PlayOneShot(gunFire, 0.5f); //play gun fire
                GameObject impactObj = Instantiate(impactEffect, hit.point, Quaternion.LookRotation(hit.normal)); //create impact of bullet
                Destroy(impactObj, 1f); //destry the instantiated bullet after one second 
            }else
            {
                // manageGame watches for this reaching 0 or less to end the special. With two pistols,
                // both draw from the same pool.
                gameManage.specialRounds -= 1; //take away special round
                GameObject impactObj = Instantiate(specialImpactEffect, hit.point, Quaternion.LookRotation(hit.normal)); //instantiate special effect
                // The radius is 5 units around the hit point.
                Collider[] cols = Physics.OverlapSphere(hit.point, 5f); //check for all objects with a collider nearby to the area OverlapSphere creates sphere and takes in vector3 and range of that sphere
                foreach (Collider col in cols) //loop through cols
                {
                    Destructable dss = col.GetComponent<Destructable>(); //get nut and bomb destructable and give bomb some damage. 
                    Destructable_big dds = col.GetComponent<Destructable_big>();
                    if (dss != null)
                    {
                        // specialDamage 2 kills both enemy types in one blast.
                        dss.TakeDamage(specialDamage);
                    }
                    else if (dds != null)
                    {
                        dds.TakeDamage(specialDamage);
                    }
                }
                source.PlayOneShot(explosion, 0.7f); //play explosion sound
                Destroy(impactObj, 1f); //destry after one second
            }
          
        }
    }
}
