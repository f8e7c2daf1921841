// The engine's part of the game, in place of the Unity scene and player: it creates the arena's
// objects with their inspector values, runs the frames at 60 a second and takes typed commands
// for the Touch controllers.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Example
{
    public static void Main()
    {
        // Start runs one frame first, so the arena exists before the first command. Input ends
        // when ReadLine returns null at end of stream.
        Start();
        for (string line; (line = Console.ReadLine()) != null;) Run(line);
    }

    public static void Start()
    {
        SceneManager.Register("arena", Arena);
        SceneManager.LoadScene("arena");
        // LoadScene only records the name. This frame runs the arena builder at its end, so the
        // objects exist afterwards, but their scripts first run in the next frame.
        Engine.Frame();
    }

    static GameObject Make(string name, float x = 0, float y = 0, float z = 0)
    {
        var o = new GameObject(name);
        o.transform.position = new Vector3(x, y, z);
        return o;
    }

    /// <summary>
    /// An inactive object is skipped by Find, by the frame's script calls and by movement. It only
    /// serves as a template for Instantiate, whose copies start active.
    /// </summary>
    static GameObject Prefab(string name)
    {
        var o = Make(name);
        o.SetActive(false);
        return o;
    }

    static GameObject Enemy(string name)
    {
        var o = Prefab(name);
        o.AddComponent<enemy_ai>();
        // Speed 1 means one unit a second, so a nut starting 2.5 units away has covered about 1
        // unit after one second.
        o.AddComponent<NavMeshAgent>().speed = 1f;
        o.AddComponent<Collider>();
        o.AddComponent<Rigidbody>();
        return o;
    }

    // The scene: every object that the scripts use, art as named blank objects.
    public static void Arena()
    {
        var explosion = new AudioClip { name = "explosion" };
        var plain = new Material { name = "plain" };
        var alert = new Material { name = "alert" };
        var impact = Prefab("impact");
        var specialImpact = Prefab("special impact");
        var nut = Enemy("nut");
        nut.AddComponent<Destructable>().broken_Enemy = Prefab("broken nut");
        var bomb = Enemy("bomb");
        bomb.AddComponent<Destructable_big>().broken_Enemy = Prefab("broken bomb");

        var game = Make("Game Manager").AddComponent<manageGame>();
        game.gameObject.AddComponent<AudioSource>();
        game.ready = new AudioClip { name = "ready" };
        game.spawned = new AudioClip { name = "spawned" };

        var floor = Make("floor").AddComponent<spawn_enemies>();
        // The frame loop calls neither Start nor Update on a disabled behaviour, so no enemies
        // appear until something sets enabled.
        floor.enabled = false;
        floor.enemies = new[] { nut, bomb };
        // The points sit at distances 15, 18 and 20 from the origin.
        floor.spawnPoints = new[] { Make("spawn 1", 15, 0, 0), Make("spawn 2", 0, 0, 18), Make("spawn 3", -12, 0, -16) }.Select(p => p.transform).ToArray();
        game.floor = floor.gameObject;

        var player = Make("player");
        player.AddComponent<playerManager>().player = player;
        game.you = player;
        game.tutorial = Make("tutorial", 0, 1.5f, 2);
        game.table = Make("table", 0, 0.8f, 0.6f);
        // All four boards share one position and differ only in name and text.
        Text Board(string name) => Make(name, 0, 1.5f, 2).AddComponent<Text>();
        game.canvas1 = Board("score board 1");
        game.canvas2 = Board("score board 2");
        game.canvas3 = Board("score board 3");
        game.healthCanvas = Board("health board");

        // Each weapon gets its own audio source and particle system but shares the impact prefabs,
        // materials and explosion clip with the others. The x offset lines the weapons up on the
        // table at height 1, z 0.6.
        GameObject Pistol(string name, float x)
        {
            var o = Make(name, x, 1, 0.6f);
            o.AddComponent<OVRGrabbable>();
            o.AddComponent<AudioSource>();
            var p = o.AddComponent<pistol_script>();
            p.muzzleFlash = o.AddComponent<ParticleSystem>();
            p.impactEffect = impact;
            p.specialImpactEffect = specialImpact;
            p.alertPower = alert;
            p.gunFire = new AudioClip { name = "gunFire" };
            p.explosion = explosion;
            return o;
        }
        game.pistol_1 = Pistol("pistol_1", -0.3f);
        game.pistol_2 = Pistol("pistol_2", 0);
        game.rifle = Pistol("rifle", 0.3f);
        // These two markers stand at the same spots as pistol_1 and pistol_2. Only their material
        // name changes between plain and alert.
        Make("default_p", -0.3f, 1, 0.6f).AddComponent<Renderer>().material = plain;
        Make("default_p1", 0, 1, 0.6f).AddComponent<Renderer>().material = plain;

        game.grenade = Make("grenade", 0.6f, 1, 0.6f);
        game.grenade.AddComponent<OVRGrabbable>();
        game.grenade.AddComponent<AudioSource>();
        var g = game.grenade.AddComponent<grenade_script>();
        g.specialImpactEffect = Prefab("explosion");
        g.explosion = explosion;

        var cube = Make("cube", 3, 0.5f, 3);
        cube.AddComponent<cube_script>();
        cube.AddComponent<Rigidbody>();

        // The hands are named "left hand" and "right hand", the names Hand looks up. Each is tied
        // to its Touch controller.
        foreach (var (side, controls) in new[] { ("left", OVRInput.Controller.LTouch), ("right", OVRInput.Controller.RTouch) })
        {
            var hand = Make(side + " hand");
            hand.AddComponent<OVRGrabber>().controls = controls;
            hand.AddComponent<OvrAvatarTouchController>();
        }
    }

    /// <summary>
    /// Gives null for an unknown or inactive hand. Run then throws a NullReferenceException on it,
    /// and the command is reported as not understood.
    /// </summary>
    static OVRGrabber Hand(string side) => GameObject.Find(side + " hand")?.GetComponent<OVRGrabber>();
    /// <summary>
    /// Invariant culture makes "0.5" parse the same on any system locale.
    /// </summary>
    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    /// <summary>
    /// Each recognised command returns once done. Unknown words, wrong word counts, unknown names
    /// and bad numbers all fall through to the message at the end.
    /// </summary>
    public static void Run(string line)
    {
        var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return;
        try
        {
            switch (w[0])
            {
                case "wait" when w.Length == 2:
                    // Seconds become frames at 60 a second, rounded: "wait 0.05" runs 3 frames and
                    // "wait 1.7" runs 102. Zero or a negative time runs none.
                    for (int i = (int)Math.Round(Number(w[1]) * 60); i > 0; i--) Engine.Frame();
                    return;
                // TryParse also accepts a number such as "9" that names no button, and IsDefined
                // turns that away.
                case "press" when w.Length == 2 && Enum.TryParse(w[1], out OVRInput.Button button) && Enum.IsDefined(button):
                    OVRInput.Press(button);
                    return;
                case "grab" when w.Length > 2:
                    // Every word after the hand is the object's name, so names with spaces still
                    // work.
                    Hand(w[1]).Grab(GameObject.Find(string.Join(" ", w[2..])).GetComponent<OVRGrabbable>());
                    return;
                case "release" when w.Length == 2:
                    Hand(w[1]).Release();
                    return;
                case "move" when w.Length > 4:
                    // The last three words are x, y and z, and all words between make the name:
                    // "move spawn 1 3 0 4" moves "spawn 1" to (3, 0, 4).
                    GameObject.Find(string.Join(" ", w[1..^3])).transform.position = new Vector3(Number(w[^3]), Number(w[^2]), Number(w[^1]));
                    return;
                case "aim" when w.Length == 3: // the right axis, a gun's barrel, points at the target
                    var gun = GameObject.Find(w[1]).transform;
                    // The Euler(0, -90, 0) turn maps local right (1, 0, 0) to local forward (0, 0,
                    // 1), and LookRotation then turns forward toward the target.
                    gun.rotation = Quaternion.LookRotation(GameObject.Find(w[2]).transform.position - gun.position) * Quaternion.Euler(0, -90, 0);
                    return;
                case "show" when w.Length == 1:
                    // Lists active objects in scene order. Each line shows the position to two
                    // decimals, a board's quoted text and colour, and a renderer's material name.
                    foreach (var o in Engine.scene.Where(o => o.activeSelf))
                        Console.WriteLine($"{o.name} {o.transform.position}{(o.GetComponent<Text>() is Text t ? $" \"{t.text}\" {t.color}" : "")}{(o.GetComponent<Renderer>() is Renderer r ? " " + r.material.name : "")}");
                    return;
            }
        }
        catch (Exception e) when (e is NullReferenceException or FormatException) { }
        // Only NullReferenceException and FormatException are turned into this message. Any other
        // exception still leaves Run.
        Console.WriteLine("not understood: " + line);
    }
}
