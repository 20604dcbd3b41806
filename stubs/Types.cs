// Stand-in for the Unity engine, not Unity itself: the values, physics, rendering, sound, input and saves
// that the game's scripts call, plain but real where a result rests on them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 forward => new Vector3(0, 0, 1);
        public float this[int i] => i == 0 ? x : i == 1 ? y : z;
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        internal static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        public override string ToString() => $"({x:0.#}, {y:0.#}, {z:0.#})";
    }

    public struct Vector2
    {
        public float x, y;
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public static Quaternion identity => new Quaternion { w = 1 };
        internal Quaternion Inverse() => new Quaternion { x = -x, y = -y, z = -z, w = w };

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion
        {
            x = a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            y = a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            z = a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            w = a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z,
        };

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var u = new Vector3(q.x, q.y, q.z);
            var t = Vector3.Cross(u, v) * 2;
            return v + t * q.w + Vector3.Cross(u, t);
        }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1);
        public static Color gray => new Color(0.5f, 0.5f, 0.5f);
        public static Color clear => new Color(0, 0, 0, 0);
        public static Color red => new Color(1, 0, 0);
        public static Color green => new Color(0, 1, 0);
        public static Color yellow => new Color(1, 0.92f, 0.016f);

        public static Color Lerp(Color a, Color b, float t)
        {
            t = Math.Clamp(t, 0, 1);
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }
    }

    public static class Mathf
    {
        public static float Floor(float f) => MathF.Floor(f);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int minInclusive, int maxExclusive) => maxExclusive <= minInclusive ? minInclusive : random.Next(minInclusive, maxExclusive);
        /// <summary>
        /// The result here never reaches max, since NextDouble stays below 1, while Unity's float
        /// Range can return max.
        /// </summary>
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
        public static float value => (float)random.NextDouble();
    }

    public static class Application
    {
        /// <summary>
        /// This is ignored here: the host always runs frames of 1/30 s.
        /// </summary>
        public static int targetFrameRate;

        public static void Quit()
        {
            Console.WriteLine("Application quits");
            Engine.quit = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public enum KeyCode { F }

    /// <summary>The keys held down this frame and the axes are set by the host from the player's input.</summary>
    public static class Input
    {
        public static readonly HashSet<string> down = new HashSet<string>();
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static bool GetKeyDown(KeyCode key) => down.Contains(key.ToString().ToLower());
        public static bool GetKey(string name) => down.Contains(name);
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0;
    }

    /// <summary>Saved values live for the run; saved is open so that the host can show them.</summary>
    public static class PlayerPrefs
    {
        public static readonly SortedDictionary<string, int> saved = new SortedDictionary<string, int>();
        public static int GetInt(string key, int defaultValue = 0) => saved.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetInt(string key, int value) => saved[key] = value;
        public static void DeleteAll() => saved.Clear();
    }

    public struct RaycastHit
    {
        public Transform transform;
        public Rigidbody rigidbody;
        public Vector3 normal;
    }

    public static class Physics
    {
        /// <summary>Tests the ray against each enabled BoxCollider of an active object, as a box of its size around it.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            foreach (var go in Engine.objects)
            {
                var box = go.GetComponent<BoxCollider>();
                if (box == null || !box.enabled || !go.activeInHierarchy)
                    continue;
                // Boxes here are axis-aligned around the object's position, with no rotation,
                // scale or collider centre, and only BoxColliders count, unlike Unity's colliders.
                Vector3 low = go.transform.position - box.size * 0.5f, high = go.transform.position + box.size * 0.5f, normal = default;
                // near starts at 0, so a ray starting inside a box hits it at distance 0. Unity's
                // Raycast ignores a collider that contains the origin.
                float near = 0, far = maxDistance;
                for (int i = 0; i < 3 && near <= far; i++)
                {
                    if (direction[i] == 0)
                    {
                        if (origin[i] < low[i] || origin[i] > high[i])
                            far = -1;
                        continue;
                    }
                    float t1 = (low[i] - origin[i]) / direction[i], t2 = (high[i] - origin[i]) / direction[i];
                    if (Math.Min(t1, t2) > near)
                    {
                        near = Math.Min(t1, t2);
                        normal = new Vector3(i == 0 ? 1 : 0, i == 1 ? 1 : 0, i == 2 ? 1 : 0) * (direction[i] > 0 ? -1 : 1);
                    }
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near <= far)
                {
                    maxDistance = near;
                    hitInfo = new RaycastHit { transform = go.transform, rigidbody = go.GetComponent<Rigidbody>(), normal = normal };
                }
            }
            return hitInfo.transform != null;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);
    }

    /// <summary>Forces add to the velocity, which the frame loop moves the object by.</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        /// <summary>
        /// The force is added to the velocity whole, with no mass or time step, and nothing adds
        /// gravity or collisions, unlike Unity's Rigidbody.
        /// </summary>
        public void AddForce(Vector3 force) => velocity += force;

        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
        {
            var away = transform.position - explosionPosition;
            if (away.magnitude > 0 && away.magnitude < explosionRadius)
                velocity += away * (explosionForce * (1 - away.magnitude / explosionRadius) / away.magnitude);
        }
    }

    public class Camera : Behaviour { }
    public class Light : Behaviour { }
    public class AudioListener : Behaviour { }

    public class AudioSource : Behaviour
    {
        public bool loop;
        public void Play() => Console.WriteLine("sound: " + gameObject.name);
    }

    public class ParticleSystem : Component
    {
        public void Play() => Console.WriteLine("effect: " + gameObject.name);
    }

    /// <summary>Plays one clip at a time for its length in clips; prints the clip when it changes.</summary>
    public class Animation : Behaviour
    {
        public Dictionary<string, float> clips = new Dictionary<string, float>();
        string clip;
        float end;

        public void Play(string animation)
        {
            if (animation != clip || Time.time >= end)
                Console.WriteLine("animation: " + gameObject.name + " " + animation);
            clip = animation;
            // An unknown clip name throws here, where Unity's Play returns false.
            end = Time.time + clips[animation];
        }

        public bool IsPlaying(string name) => clip == name && Time.time < end;
    }

    public class Animator : Behaviour
    {
        public readonly Dictionary<string, int> integers = new Dictionary<string, int>();
        public void SetInteger(string name, int value) => integers[name] = value;
    }

    public class Material : Object
    {
        public readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public void SetColor(string name, Color value) => colors[name] = value;
    }

    public class Sprite : Object { }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0], normals = new Vector3[0];
        public Vector2[] uv = new Vector2[0];
        public int[] triangles = new int[0];
        /// <summary>
        /// There is one submesh, fixed, and GetTriangles ignores its argument. Unity reports the
        /// mesh's real submeshes.
        /// </summary>
        public int subMeshCount => 1;
        public int[] GetTriangles(int submesh) => triangles;
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] materials = new Material[0];

        public Material material
        {
            // The getter returns the shared material itself, while Unity's material getter gives
            // the renderer its own copy.
            get => materials[0];
            set => materials = new[] { value };
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh;
    }

    public enum FogMode { Linear }

    public static class RenderSettings
    {
        public static Material skybox;
        public static bool fog;
        public static FogMode fogMode;
        public static Color fogColor;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    public class SpaceAttribute : Attribute { }
}
