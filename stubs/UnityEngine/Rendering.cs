// Stand-in for the Unity engine's rendering, animation, audio and 2D physics components
// (UnityEngine), written for this project. They keep state only: nothing is drawn or heard.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A blank placeholder with a name and a size in world units.</summary>
    public class Sprite : Object
    {
        public Vector2 size;
        public Sprite(string name, float width = 1f, float height = 1f) { this.name = name; size = new Vector2(width, height); }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool enabled = true;
        public Bounds bounds
        {
            get
            {
                Vector2 s = sprite == null ? new Vector2(0, 0) : sprite.size;
                // Only the size is set, from local scale, unlike Unity, whose
                // SpriteRenderer.bounds is a world-space box centred on the renderer.
                return new Bounds { size = new Vector3(s.x * Mathf.Abs(transform.localScale.x), s.y * Mathf.Abs(transform.localScale.y), 0) };
            }
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        public Material(string name) { this.name = name; }
        public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }
        internal Vector2 GetTextureOffset(string propertyName)
        {
            return offsets.TryGetValue(propertyName, out Vector2 v) ? v : new Vector2(0, 0);
        }
    }

    public class RuntimeAnimatorController : Object
    {
        public RuntimeAnimatorController(string name) { this.name = name; }
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        internal string lastTrigger;
        Dictionary<string, bool> bools;
        public void SetTrigger(string name) { lastTrigger = name; }
        public void SetBool(string name, bool value) { (bools = bools ?? new Dictionary<string, bool>())[name] = value; }
        internal bool GetBool(string name) { return bools != null && bools.TryGetValue(name, out bool v) && v; }
    }

    public class AudioSource : Behaviour
    {
        public bool loop;
        public float volume = 1f;
        public float pitch = 1f;
        public bool isPlaying { get; internal set; }
        internal long playFrame;
        public void Play() { isPlaying = true; playFrame = Engine.frame; }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
    }

    public enum ForceMode2D { Force }

    public class Rigidbody2D : Component
    {
        public bool isKinematic;
        public float mass = 1f;
        internal Vector2 velocity;
        /// <summary>
        /// Sets the transform at once, unlike Unity, which moves the body during the next physics
        /// step.
        /// </summary>
        public void MovePosition(Vector2 position) { transform.position = position; }
        public void AddForce(Vector2 force, ForceMode2D mode) { velocity += force / mass * (1f / 60f * Time.timeScale); }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;

        internal bool Overlaps(BoxCollider2D o)
        {
            Vector3 a = transform.position, b = o.transform.position;
            Vector3 sa = transform.localScale, sb = o.transform.localScale;
            float ax = a.x + offset.x * sa.x, ay = a.y + offset.y * sa.y, bx = b.x + o.offset.x * sb.x, by = b.y + o.offset.y * sb.y;
            return Mathf.Abs(ax - bx) * 2f < size.x * Mathf.Abs(sa.x) + o.size.x * Mathf.Abs(sb.x)
                && Mathf.Abs(ay - by) * 2f < size.y * Mathf.Abs(sa.y) + o.size.y * Mathf.Abs(sb.y);
        }
    }
}
