// Stand-in for Unity's physics, audio, rendering, UI, navigation and scene modules: spheres for
// colliders, a straight walk for the navmesh, a printed line for the speakers, and no drawing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    // A sphere of radius around its object's position, in place of Unity's collider shapes.
    public class Collider : Component
    {
        public float radius = 0.5f;
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public Collider collider;
        public Transform transform => collider.transform;
        public Rigidbody rigidbody => collider.GetComponent<Rigidbody>();
    }

    public static class Physics
    {
        static IEnumerable<Collider> Colliders() => Engine.scene.Where(g => g.activeSelf).SelectMany(g => g.components.OfType<Collider>());

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance)
        {
            hit = default;
            var d = direction.normalized;
            float nearest = maxDistance;
            foreach (var c in Colliders())
            {
                var toCentre = c.transform.position - origin;
                float along = Vector3.Dot(toCentre, d), off = toCentre.magnitude * toCentre.magnitude - along * along;
                float r2 = c.radius * c.radius;
                if (toCentre.magnitude <= c.radius || off > r2) continue; // holds the start, or missed
                float enter = along - MathF.Sqrt(r2 - off);
                if (enter < 0 || enter > nearest) continue;
                nearest = enter;
                hit.collider = c;
                hit.point = origin + d * enter;
                hit.normal = (hit.point - c.transform.position).normalized;
            }
            return hit.collider != null;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius) =>
            Colliders().Where(c => Vector3.Distance(c.transform.position, position) <= radius + c.radius).ToArray();
    }

    // Mass 1 and no gravity; the engine moves its object by the velocity each frame.
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public void AddForce(Vector3 force) => velocity = velocity + force * Time.deltaTime;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        // Heard at the end of the frame's updates, and only if its object is still active then.
        public void PlayOneShot(AudioClip clip, float volumeScale) => Engine.sounds.Add((this, clip));

        // Plays from a new object at position, destroyed once the clip is over.
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
            var o = new GameObject("One shot audio");
            o.transform.position = position;
            o.AddComponent<AudioSource>().PlayOneShot(clip, volume);
            Destroy(o, 1f);
        }
    }

    public class Material : Object { }

    public class Renderer : Component
    {
        public Material material;
    }

    public class ParticleSystem : Component
    {
        public void Play() { }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
        public Color color;
    }
}

namespace UnityEngine.AI
{
    // Walks straight to its destination at speed; there is no navmesh.
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        internal Vector3? destination;
        public bool SetDestination(Vector3 target) { destination = target; return true; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        internal static string active, pending;

        // Host: the code that creates the scene's objects under that name.
        public static void Register(string name, Action build) => builders[name] = build;
        public static void LoadScene(string name) => pending = name;
        public static Scene GetActiveScene() => new Scene { name = active };
    }
}
