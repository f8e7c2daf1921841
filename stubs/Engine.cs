// Stand-in for the Unity player loop: the host's call that runs one frame of the scene.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.AI;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly List<(MonoBehaviour target, string method, float at)> invokes = new();
        internal static readonly List<(GameObject target, float at)> destroys = new();
        internal static readonly List<(AudioSource source, AudioClip clip)> sounds = new();

        static void Call(object target, string method) =>
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(target, null);

        static void Gone(GameObject g)
        {
            g.destroyed = true;
            g.components.ForEach(c => c.destroyed = true);
        }

        static bool Runs(MonoBehaviour b) => b.gameObject.activeSelf && !b.destroyed;

        // Runs 1/60 s: Awake, Start and Update, the sounds of sources still active, then movement,
        // due Invokes, due Destroys and a scene load.
        public static void Frame()
        {
            // Each frame advances exactly 1/60 s here, whereas Unity's deltaTime is the measured
            // length of the last frame.
            Time.deltaTime = 1f / 60f;
            Time.time += Time.deltaTime;
            Time.frameCount++;
            OVRInput.NextFrame();

            var behaviours = scene.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            foreach (var b in behaviours.Where(b => Runs(b) && !b.awoken))
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            foreach (var b in behaviours.Where(b => Runs(b) && b.enabled && !b.started))
            {
                b.started = true;
                Call(b, "Start");
            }
            foreach (var b in behaviours)
                if (Runs(b) && b.enabled && b.started) Call(b, "Update"); // one made active meanwhile starts next frame

            foreach (var (source, clip) in sounds)
                if (source.gameObject.activeSelf) System.Console.WriteLine("sound: " + clip.name);
            sounds.Clear();

            foreach (var g in scene.Where(g => g.activeSelf))
            {
                var body = g.GetComponent<Rigidbody>();
                if (body) g.transform.position = g.transform.position + body.velocity * Time.deltaTime;
                var agent = g.GetComponent<NavMeshAgent>();
                // The agent moves straight at its full speed and stops exactly on the destination,
                // unlike Unity's agent, which follows a navmesh path with acceleration.
                if (agent && agent.enabled && agent.destination is Vector3 to)
                {
                    var way = to - g.transform.position;
                    float step = agent.speed * Time.deltaTime;
                    g.transform.position = way.magnitude <= step ? to : g.transform.position + way.normalized * step;
                }
            }

            foreach (var i in invokes.Where(i => i.at <= Time.time).ToList())
            {
                invokes.Remove(i);
                if (!i.target.destroyed) Call(i.target, i.method);
            }

            foreach (var d in destroys.Where(d => d.at <= Time.time).ToList())
            {
                destroys.Remove(d);
                scene.Remove(d.target);
                Gone(d.target);
            }

            if (SceneManager.pending != null)
            {
                scene.ForEach(Gone);
                scene.Clear();
                invokes.Clear();
                destroys.Clear();
                SceneManager.active = SceneManager.pending;
                SceneManager.pending = null;
                SceneManager.builders[SceneManager.active]();
            }
        }
    }
}
