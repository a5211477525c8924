// Stand-in for Unity's 2D physics: UnityEngine.Rigidbody2D, RigidbodyConstraints2D, Collider2D,
// BoxCollider2D, Collision2D and Physics2D. Plain and axis-aligned: bodies move in fixed
// steps under Physics2D.gravity * gravityScale and their added forces; every collider is a box from
// its transform's position and scale; when two boxes start to overlap and at least one has a body,
// both objects get OnCollisionEnter2D (OnTriggerEnter2D if either is a trigger). There is no
// contact response: what happens on contact is the game's own code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints2D
    {
        None = 0,
        FreezePositionX = 1,
        FreezePositionY = 2,
        FreezeRotation = 4
    }

    public class Rigidbody2D : Component
    {
        public float gravityScale = 1;
        public float mass = 1;
        public RigidbodyConstraints2D constraints;
        Vector2 m_Velocity;
        Vector2 m_Force;
        bool m_Asleep;

        // ForceMode2D.Force: the force acts over the next step, then is cleared.
        public void AddForce(Vector2 force)
        {
            m_Force += force;
            m_Asleep = false;
        }

        // As Box2D does: a sleeping body loses its velocity and forces and is not moved
        // (not even by gravity) until a force wakes it.
        public void Sleep()
        {
            m_Asleep = true;
            m_Velocity = Vector2.zero;
            m_Force = Vector2.zero;
        }

        internal void Step(float dt)
        {
            if (m_Asleep) return;
            m_Velocity += (Physics2D.gravity * gravityScale + m_Force / mass) * dt;
            m_Force = Vector2.zero;
            if ((constraints & RigidbodyConstraints2D.FreezePositionX) != 0) m_Velocity.x = 0;
            if ((constraints & RigidbodyConstraints2D.FreezePositionY) != 0) m_Velocity.y = 0;
            if (m_Velocity != Vector2.zero)
                transform.position += (Vector3)(m_Velocity * dt);
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        // The body this collider moves with: on its own object or the nearest parent.
        internal Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();

        internal virtual Vector2 LocalSize => Vector2.zero;

        // World box: centre at position + offset, size times the scale down the hierarchy.
        internal void Box(out Vector2 min, out Vector2 max)
        {
            Vector2 scale = Vector2.one;
            for (Transform t = transform; t != null; t = t.parent)
                scale = Vector2.Scale(scale, t.localScale);
            scale = new Vector2(Math.Abs(scale.x), Math.Abs(scale.y));
            Vector2 centre = (Vector2)transform.position + Vector2.Scale(offset, scale);
            Vector2 half = Vector2.Scale(LocalSize, scale) / 2;
            min = centre - half;
            max = centre + half;
        }

        internal bool Overlaps(Vector2 min, Vector2 max)
        {
            Box(out Vector2 a, out Vector2 b);
            return a.x < max.x && min.x < b.x && a.y < max.y && min.y < b.y;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        [SerializeField] Vector2 m_Size;
        [SerializeField] bool m_SizeSet;

        // Unset, the size is the sprite's, as Unity sizes a box added beside a SpriteRenderer
        // (1 x 1 without one).
        public Vector2 size
        {
            get
            {
                if (!m_SizeSet)
                {
                    SpriteRenderer sr = GetComponent<SpriteRenderer>();
                    m_Size = sr != null && sr.sprite != null ? (Vector2)sr.sprite.bounds.size : Vector2.one;
                    m_SizeSet = true;
                }
                return m_Size;
            }
            set { m_Size = value; m_SizeSet = true; }
        }

        internal override Vector2 LocalSize => size;
    }

    public class Collision2D
    {
        internal Collider2D collider;
        internal Rigidbody2D rigidbody;
        // The incoming object: the one with its body if it has one, else the collider's.
        public GameObject gameObject => rigidbody != null ? rigidbody.gameObject : collider.gameObject;
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public static Vector2 gravity = new Vector2(0, -9.81f);

        static HashSet<(Collider2D, Collider2D)> s_Touching = new HashSet<(Collider2D, Collider2D)>();

        static List<Collider2D> Colliders()
        {
            List<Collider2D> list = new List<Collider2D>();
            foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
                if (c.enabled) list.Add(c);
            return list;
        }

        // Called by the frame loop after each fixed step's FixedUpdate messages.
        internal static void Simulate(float dt)
        {
            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
                body.Step(dt);

            List<Collider2D> cols = Colliders();
            List<Rigidbody2D> bodies = cols.ConvertAll(c => c.attachedRigidbody);
            HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
            List<int[]> started = new List<int[]>();
            for (int i = 0; i < cols.Count; i++)
            {
                cols[i].Box(out Vector2 min, out Vector2 max);
                for (int j = i + 1; j < cols.Count; j++)
                {
                    if (bodies[i] == null && bodies[j] == null) continue;
                    if (bodies[i] == bodies[j]) continue;
                    if (!cols[j].Overlaps(min, max)) continue;
                    var pair = cols[i].GetInstanceID() < cols[j].GetInstanceID() ? (cols[i], cols[j]) : (cols[j], cols[i]);
                    touching.Add(pair);
                    if (!s_Touching.Contains(pair))
                        started.Add(new[] { i, j });
                }
            }
            s_Touching = touching;

            foreach (int[] p in started)
            {
                Collider2D a = cols[p[0]], b = cols[p[1]];
                if (a.isTrigger || b.isTrigger)
                {
                    Send(a, bodies[p[0]], "OnTriggerEnter2D", b);
                    Send(b, bodies[p[1]], "OnTriggerEnter2D", a);
                }
                else
                {
                    Send(a, bodies[p[0]], "OnCollisionEnter2D", new Collision2D { collider = b, rigidbody = bodies[p[1]] });
                    Send(b, bodies[p[1]], "OnCollisionEnter2D", new Collision2D { collider = a, rigidbody = bodies[p[0]] });
                }
            }
        }

        // To the collider's object, and to its body's object when that is another one.
        static void Send(Collider2D self, Rigidbody2D body, string message, object arg)
        {
            if (self == null) return;
            self.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
            if (body != null && body.gameObject != self.gameObject)
                body.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
        }

        // The angle is ignored: boxes are axis-aligned. Triggers are found too.
        public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle, int layerMask = DefaultRaycastLayers)
        {
            Vector2 min = point - size / 2, max = point + size / 2;
            return Colliders().FindAll(c => (layerMask & (1 << c.gameObject.layer)) != 0 && c.Overlaps(min, max)).ToArray();
        }
    }
}
