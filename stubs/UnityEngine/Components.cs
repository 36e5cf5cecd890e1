// Stand-in for the Unity engine's built-in components and 2D physics: Camera, AudioSource, AudioClip,
// AudioListener, SpriteRenderer, Sprite, BoxCollider2D, Rigidbody2D, Physics2D and RaycastHit2D.
// Physics is axis-aligned boxes (size x scale): raycasts, and trigger enter/exit by overlap.
// There is no renderer or speaker: sprites, colours and clips are only kept.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public Color backgroundColor;

        /// <summary>The enabled camera on the first active object tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Host.objects)
                    if (go.tag == "MainCamera" && go.activeInHierarchy && go.GetComponent<Camera>() is Camera c && c.enabled) return c;
                return null;
            }
        }

        /// <summary>Orthographic: the screen's height spans twice the size, centred on the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unitsPerPixel = 2 * orthographicSize / Screen.height;
            Vector3 centre = transform.position;
            return new Vector3(centre.x + (position.x - Screen.width / 2f) * unitsPerPixel,
                centre.y + (position.y - Screen.height / 2f) * unitsPerPixel, centre.z);
        }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool ignoreListenerVolume;

        public void Play() { }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Rigidbody2D : Component
    {
        public bool isKinematic;
        /// <summary>Bodies are moved by their transforms here, never by forces.</summary>
        public Vector2 velocity { get { return Vector2.zero; } }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal Vector2 Centre { get { return transform.position; } }
        internal Vector2 Half { get { Vector3 s = transform.lossyScale; return new Vector2(Math.Abs(size.x * s.x) / 2, Math.Abs(size.y * s.y) / 2); } }

        internal bool Overlaps(BoxCollider2D other)
        {
            Vector2 d = Centre - other.Centre, h = Half + other.Half;
            return Math.Abs(d.x) < h.x && Math.Abs(d.y) < h.y;
        }

        internal Rigidbody2D Body
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    if (t.GetComponent<Rigidbody2D>() is Rigidbody2D body) return body;
                return null;
            }
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public float distance;
        public Transform transform { get { return collider == null ? null : collider.transform; } }
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~4;
        internal static readonly List<(BoxCollider2D, BoxCollider2D)> contacts = new List<(BoxCollider2D, BoxCollider2D)>();

        static List<BoxCollider2D> Colliders()
        {
            var list = new List<BoxCollider2D>();
            foreach (GameObject go in Host.objects)
                if (go.activeInHierarchy && go.GetComponent<BoxCollider2D>() is BoxCollider2D c && c.enabled) list.Add(c);
            return list;
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            return Raycast(origin, direction, float.PositiveInfinity, DefaultRaycastLayers);
        }

        /// <summary>The nearest box within distance on the mask's layers; a box holding the origin is hit at 0;
        /// of equally near boxes, the one made last (drawn on top).</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var best = new RaycastHit2D { distance = float.PositiveInfinity };
            float length = direction.magnitude;
            foreach (BoxCollider2D c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Vector2 lo = c.Centre - c.Half, hi = c.Centre + c.Half;
                float enter = 0, exit = length == 0 ? 0 : distance;
                if (!Slab(origin.x, length == 0 ? 0 : direction.x / length, lo.x, hi.x, ref enter, ref exit)) continue;
                if (!Slab(origin.y, length == 0 ? 0 : direction.y / length, lo.y, hi.y, ref enter, ref exit)) continue;
                if (enter <= best.distance) best = new RaycastHit2D { collider = c, distance = enter };
            }
            if (best.collider == null) best.distance = 0;
            return best;
        }

        static bool Slab(float o, float d, float lo, float hi, ref float enter, ref float exit)
        {
            if (d == 0) return o > lo && o < hi;
            float t1 = (lo - o) / d, t2 = (hi - o) / d;
            enter = Math.Max(enter, Math.Min(t1, t2));
            exit = Math.Min(exit, Math.Max(t1, t2));
            return enter <= exit;
        }

        /// <summary>Sends OnTriggerExit2D for pairs that stopped overlapping, then OnTriggerEnter2D for new ones.</summary>
        internal static void Step()
        {
            var now = new List<(BoxCollider2D, BoxCollider2D)>();
            List<BoxCollider2D> all = Colliders();
            bool[] bodied = all.ConvertAll(c => c.Body != null).ToArray();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    BoxCollider2D a = all[i], b = all[j];
                    if ((a.isTrigger || b.isTrigger) && (bodied[i] || bodied[j]) && a.Overlaps(b)) now.Add((a, b));
                }
            foreach (var pair in contacts.ToArray())
                if (!now.Contains(pair)) Message("OnTriggerExit2D", pair);
            foreach (var pair in now)
                if (!contacts.Contains(pair)) Message("OnTriggerEnter2D", pair);
            contacts.Clear();
            contacts.AddRange(now);
        }

        static void Message(string message, (BoxCollider2D a, BoxCollider2D b) pair)
        {
            Host.SendTo(pair.a.gameObject, message, pair.b);
            Host.SendTo(pair.b.gameObject, message, pair.a);
        }
    }
}
