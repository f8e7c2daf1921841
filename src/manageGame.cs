using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Central game state, found by name as "Game Manager". Score unlocks weapons, count charges the
/// special, and health at zero reloads the scene.
/// </summary>
public class manageGame : MonoBehaviour
{

    public GameObject pistol_1;
    public GameObject pistol_2;
    public GameObject rifle;
    public GameObject grenade;
    public GameObject table;
    public GameObject you;
    public GameObject tutorial;
    public GameObject floor;
    public float score;
    public float count;
    public float user_health;
    public bool power_up;
    public bool pistol2On;
    public bool rifleOn;
    public bool grenadeOn;
    public bool setoff;
    public bool gameStart;
    public float specialRounds;
    public bool special;
    public Text healthCanvas;
    public Text canvas1;
    public Text canvas2;
    public Text canvas3;
    public Text bulletcanvas;
    public AudioClip ready;
    public AudioClip spawned;
    public AudioSource source;

    // Start is called before the first frame update
    void Start()
    {
        score = 0;
        count = 0;
        user_health = 10f;
        specialRounds = 5f;
        power_up = false;
        pistol2On = false;
        rifleOn = false;
        grenadeOn = false;
        setoff = true;
        special = false;
        gameStart = false;
        source = GetComponent<AudioSource>();
        pistol_1.SetActive(true);
        pistol_2.SetActive(false);
        rifle.SetActive(false);
        grenade.SetActive(false);
        
       
    }

    // Update is called once per frame
    void Update()
    {

        if(OVRInput.GetDown(OVRInput.Button.Two, OVRInput.Controller.Active)) //if the a key on the oculus user interface is pressed then start the game
        {
            gameStart = true;
        }

        if(gameStart) //if the game has started then set the tutorial window that u see in the first screen to be disabled and set the spawn enemies to enabled
        {
            tutorial.SetActive(false);
            floor.GetComponent<spawn_enemies>().enabled = true;
        }

        if (user_health <= 0) //if you're health is 0 then restart the game
        {
            // Reloading rebuilds every object, so all fields, including score and unlocks, return
            // to their Start values.
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }

        table.transform.rotation = Quaternion.Euler(table.transform.eulerAngles.x, you.transform.eulerAngles.y, table.transform.eulerAngles.z); //since the score and health tables are in world space
        //this aligns it to the player so you can still view the ui

        if (count >= 15) //if you get enough points (15) then make the special ready and create a ready sound once. (only use ready once while count is >= 15
        {
            power_up = true;
            // setoff is only re-armed when the special rounds run out, so recharging while the
            // special is on plays no sound.
            if(setoff)
            {
                source.PlayOneShot(ready, 0.5f);
                setoff = false;
            }
        }

        if(OVRInput.GetDown(OVRInput.Button.One, OVRInput.Controller.Active) && power_up) //if special is ready and you press a on oculus then activate special (colors pistol)
        {
            // If power_up recharged while the special is on, it stays on and its rounds go on.
            special = true;
            power_up = false;
            count = 0;
        }

        // Each flag makes its unlock happen once per scene. The thresholds are 5 for the second
        // pistol, 10 for the rifle and 30 for the grenade.
        if(score >= 5 && !pistol2On) //if score is greater than a number then create a new gun and set it to active, then only play spawn once
        {
            pistol_2.SetActive(true);
            pistol2On = true;
            source.PlayOneShot(spawned, 1f);
        }

        if (score >= 10 && !rifleOn)
        {
            rifle.SetActive(true);
            rifleOn = true;
            source.PlayOneShot(spawned, 1f);
        }

        if(score >= 30 && !grenadeOn)
        {
            grenade.SetActive(true);
            grenadeOn = true;
            source.PlayOneShot(spawned, 1f);
        }

        // Two pistols firing the last round in one frame take the rounds below 0.
        if(specialRounds <= 0) //if special rounds are used up then turn special off and set the rounds and count to the original values.
        {
            specialRounds = 5f;
            // Rounds only drop while the special is on, so this toggle turns it off.
            special = !special;
            count = 0;
            setoff = true;
        }

        if(gameStart) //if the game is started then display the score and health and the color of health
        {
            canvas1.text = "SCORE: " + score;
            canvas2.text = "SCORE: " + score;
            canvas3.text = "SCORE: " + score;
            // Starting from 10, health 7–10 shows green, 5–6 amber, and 4 or less red.
            if(user_health > 6)
            {
                healthCanvas.color = new Color32(78, 234, 85, 255);
            }else if(user_health > 4)
            {
                healthCanvas.color = new Color32(255, 197, 71, 255);
            }else
            {
                healthCanvas.color = Color.red;
            }
            healthCanvas.text = "HEALTH: " + user_health;
        }

    }
}
