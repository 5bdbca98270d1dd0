// Stand-in for the Unity engine: rendering, animation, audio, particles and 2D physics keep the
// state that src/ sets and reads; nothing is drawn, played or simulated.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object { }
    public class RuntimeAnimatorController : Object { }
    public class Material : Object
    {
        public Color color = Color.white;
        public Vector2 mainTextureOffset;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material ownMaterial;

        public Material material { get { return ownMaterial ?? (ownMaterial = new Material()); } }

        /// <summary>
        /// The bounds are a box at the transform's position, sized by the absolute lossy scale,
        /// unlike Unity, which takes the bounds from the rendered mesh or sprite.
        /// </summary>
        public Bounds bounds { get { return new Bounds(transform.position, Engine.Abs(transform.lossyScale)); } }

        public bool isVisible
        {
            get
            {
                // Visibility is tested only against the main camera's orthographic view, unlike
                // Unity, which counts any camera, including the editor's scene view.
                Camera cam = Camera.main;
                if (!enabled || !gameObject.activeInHierarchy || cam == null) return false;
                Bounds b = bounds;
                Vector3 c = cam.transform.position;
                float h = cam.orthographicSize, w = h * cam.aspect;
                return Math.Abs(b.center.x - c.x) <= w + b.size.x / 2 && Math.Abs(b.center.y - c.y) <= h + b.size.y / 2;
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public string sortingLayerName = "Default";
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    public static class Screen
    {
        public static int width = 800, height = 480;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public float aspect { get { return Screen.width / (float)Screen.height; } }

        public static Camera main
        {
            get { return Engine.SceneObjects().Where(g => g.tag == "MainCamera" && g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            float h = orthographicSize, w = h * aspect;
            return new Vector3((p.x - c.x) / w * Screen.width / 2 + Screen.width / 2f, (p.y - c.y) / h * Screen.height / 2 + Screen.height / 2f, p.z - c.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            float h = orthographicSize, w = h * aspect;
            return new Vector3(c.x + (p.x - Screen.width / 2f) / (Screen.width / 2f) * w, c.y + (p.y - Screen.height / 2f) / (Screen.height / 2f) * h, c.z + p.z);
        }
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        readonly HashSet<string> triggers = new HashSet<string>();
        public void SetTrigger(string name) { triggers.Add(name); }
        public void ResetTrigger(string name) { triggers.Remove(name); }
        /// <summary>
        /// This reads back the names set by SetTrigger, and nothing ever consumes them, unlike
        /// Unity, where GetBool reads bool parameters and triggers reset once a transition uses
        /// them.
        /// </summary>
        public bool GetBool(string name) { return triggers.Contains(name); }
    }

    public class AudioClip : Object
    {
        public float length = 1f;
    }

    public class AudioListener : Behaviour { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool playOnAwake = true;
        bool playing;
        double endTime;

        public bool isPlaying
        {
            get
            {
                if (playing && !loop && Engine.now >= endTime) playing = false;
                return playing;
            }
        }

        public void Play()
        {
            playing = true;
            endTime = Engine.now + (clip == null ? 0 : clip.length);
        }

        public void Stop() { playing = false; }
        public void Pause() { playing = false; }
    }

    public class ParticleSystem : Component
    {
        public float duration = 5f;
        bool playing;
        double endTime;

        public bool isPlaying
        {
            get
            {
                if (playing && Engine.now >= endTime) playing = false;
                return playing;
            }
        }

        public void Play()
        {
            playing = true;
            // Playback always ends after duration here, while Unity keeps a looping system
            // playing, and new systems loop by default.
            endTime = Engine.now + duration;
        }

        public void Stop() { playing = false; }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1f;
        public float mass = 1f;
        public float angularVelocity;

        /// <summary>
        /// The force changes velocity at once, as one 0.02 s step, unlike Unity, which gathers
        /// forces and applies them in the next physics step.
        /// </summary>
        public void AddForce(Vector2 force) { velocity += force / mass * 0.02f; }
        public void AddTorque(float torque) { angularVelocity += torque / mass * 0.02f; }
        /// <summary>A sleeping body keeps no velocity, and waking does not give it back.</summary>
        public void Sleep() { velocity = Vector2.zero; angularVelocity = 0; }
        public void WakeUp() { }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        internal virtual Vector3 LocalSize { get { return Vector3.one; } }
        internal virtual Vector3 LocalOffset { get { return Vector3.zero; } }

        public Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Bounds(transform.position + Vector3.Scale(LocalOffset, s), Engine.Abs(Vector3.Scale(LocalSize, s)));
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;
        internal override Vector3 LocalSize { get { return size; } }
        internal override Vector3 LocalOffset { get { return offset; } }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override Vector3 LocalSize { get { return new Vector3(radius * 2, radius * 2, 0); } }
    }

    /// <summary>A unit box.</summary>
    public class PolygonCollider2D : Collider2D { }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public float fraction;
    }

    public static class Physics2D
    {
        static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();

        internal static void Clear() { ignored.Clear(); }

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            var pair = (Math.Min(layer1, layer2), Math.Max(layer1, layer2));
            if (ignore) ignored.Add(pair); else ignored.Remove(pair);
        }

        public static bool GetIgnoreLayerCollision(int layer1, int layer2) { return ignored.Contains((Math.Min(layer1, layer2), Math.Max(layer1, layer2))); }

        /// <summary>The nearest enabled collider of an active object on the ray; fraction is the distance (0 from inside).</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            // No layer is tested here, so colliders on the Ignore Raycast layer are hit too,
            // unlike Unity's default layer mask.
            Vector3 d = ((Vector3)direction).normalized;
            RaycastHit2D best = new RaycastHit2D();
            float bestT = float.MaxValue;
            foreach (GameObject go in Engine.SceneObjects().Where(g => g.activeInHierarchy))
                foreach (Collider2D c in go.GetComponents().OfType<Collider2D>().Where(c => c.enabled))
                {
                    Bounds b = c.bounds;
                    float tMin = 0, tMax = float.MaxValue;
                    if (Slab(origin.x, d.x, b.center.x - b.size.x / 2, b.center.x + b.size.x / 2, ref tMin, ref tMax)
                        && Slab(origin.y, d.y, b.center.y - b.size.y / 2, b.center.y + b.size.y / 2, ref tMin, ref tMax) && tMin < bestT)
                    {
                        bestT = tMin;
                        best = new RaycastHit2D { collider = c, fraction = tMin };
                    }
                }
            return best;
        }

        static bool Slab(float o, float d, float min, float max, ref float tMin, ref float tMax)
        {
            if (Math.Abs(d) < 1e-6f) return o >= min && o <= max;
            float t1 = (min - o) / d, t2 = (max - o) / d;
            tMin = Math.Max(tMin, Math.Min(t1, t2));
            tMax = Math.Min(tMax, Math.Max(t1, t2));
            return tMin <= tMax;
        }
    }

    public static class LayerMask
    {
        static readonly Dictionary<string, int> builtIn = new Dictionary<string, int> { { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 } };
        static readonly Dictionary<string, int> user = new Dictionary<string, int>();

        internal static void Clear() { user.Clear(); }

        public static int NameToLayer(string layerName)
        {
            if (builtIn.TryGetValue(layerName, out int layer)) return layer;
            // An unknown name gets a new layer, counting up from 8, unlike Unity, which returns
            // -1.
            if (!user.TryGetValue(layerName, out layer)) user[layerName] = layer = 8 + user.Count;
            return layer;
        }
    }
}
