// Stand-in for UnityEngine's plain parts: camera, sprites and renderers (nothing is drawn), audio
// (state kept, no sound), 2D colliders (overlap only, for triggers), a 3D raycast that hits
// nothing, the Android bridge (never reached off Android) and the editor attributes.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
    }

    public class Sprite : Object
    {
        public Bounds bounds;
    }

    public class Renderer : Behaviour
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class LineRenderer : Renderer
    {
        public float widthMultiplier = 1;
    }

    public class Material : Object
    {
    }

    public class Shader : Object
    {
        /// <summary>
        /// Always null in this stub; Unity returns the named shader when it exists.
        /// </summary>
        public static Shader Find(string name) => null;
    }

    /// <summary>Sounds are missing art: every clip is a blank placeholder of one second.</summary>
    public class AudioClip : Object
    {
        internal float length = 1;
    }

    /// <summary>With no clip it plays nothing; unless it loops, it stops when its clip has run (in real time: audio ignores timeScale).</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool mute;
        bool playing;
        float startTime;
        public bool isPlaying => playing && clip != null && (loop || Host.realTime - startTime < clip.length);
        public void Play() { playing = true; startTime = Host.realTime; }
        public void Stop() { playing = false; }
    }

    public abstract class Collider2D : Behaviour
    {
        public Vector2 offset;
        public bool isTrigger;

        internal Vector2 Center => transform.TransformPoint(offset);
        internal abstract Vector2 HalfSize { get; }

        /// <summary>Circles and axis-aligned boxes in world space.</summary>
        internal bool Overlaps(Collider2D other)
        {
            if (this is CircleCollider2D a && other is CircleCollider2D b)
            {
                return (Center - b.Center).magnitude < a.HalfSize.x + b.HalfSize.x;
            }
            if (this is CircleCollider2D)
            {
                return other.Overlaps(this);
            }
            Vector2 d = other.Center - Center, h = HalfSize;
            if (other is CircleCollider2D)
            {
                Vector2 nearest = new Vector2(Mathf.Clamp(d.x, -h.x, h.x), Mathf.Clamp(d.y, -h.y, h.y));
                return (d - nearest).magnitude < other.HalfSize.x;
            }
            return Math.Abs(d.x) < h.x + other.HalfSize.x && Math.Abs(d.y) < h.y + other.HalfSize.y;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override Vector2 HalfSize
        {
            get
            {
                Vector3 s = transform.lossyScale;
                float r = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
                return new Vector2(r, r);
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal override Vector2 HalfSize => new Vector2(Math.Abs(size.x * transform.lossyScale.x) / 2, Math.Abs(size.y * transform.lossyScale.y) / 2);
    }

    public class Collision2D
    {
    }

    public struct Ray
    {
        /// <summary>
        /// Both arguments are ignored here, so the ray holds nothing; Unity's Ray stores the origin
        /// and a normalized direction.
        /// </summary>
        public Ray(Vector3 origin, Vector3 direction)
        {
        }
    }

    public struct RaycastHit
    {
        public Component collider => null;
        public Transform transform => null;
    }

    /// <summary>There is no 3D physics here: every ray misses.</summary>
    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
        {
            hit = new RaycastHit();
            return false;
        }
    }

    public class AndroidJavaObject
    {
        public void Call(string methodName, params object[] args) { }
        /// <summary>
        /// Returns the type's default without calling anything; Unity on Android calls the named
        /// Java method and returns its result.
        /// </summary>
        public T Call<T>(string methodName, params object[] args) => default(T);
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }
        public T GetStatic<T>(string fieldName) => default(T);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        /// <summary>
        /// The limits are ignored here; Unity keeps them in the attribute's min and max fields.
        /// </summary>
        public RangeAttribute(float min, float max) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ExecuteInEditMode : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public readonly Type type;
        public RequireComponent(Type type) { this.type = type; }
    }
}
