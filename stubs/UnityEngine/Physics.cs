// Stand-in for the Unity engine, not Unity's code: 2D physics on axis-aligned boxes, only as far as the
// game's scripts call it.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct LayerMask
    {
        public int value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public class Collider2D : Behaviour
    {
        public Vector2 size = new Vector2(1, 1);
        public bool isTrigger;

        internal Rigidbody2D body => GetComponent<Rigidbody2D>();

        // La boîte dans le monde, à l'échelle de l'objet.
        internal (Vector2 min, Vector2 max) Box()
        {
            Vector3 p = transform.position, s = transform.lossyScale;
            Vector2 half = new Vector2(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y)) / 2;
            return ((Vector2)p - half, (Vector2)p + half);
        }
    }

    public class BoxCollider2D : Collider2D { }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        public bool isKinematic;
        internal Vector2 force;

        public void AddForce(Vector2 f) => force += f;
    }

    public class Collision2D
    {
        public readonly GameObject gameObject;
        internal Collision2D(GameObject other) { gameObject = other; }
    }

    public static class Physics2D
    {
        const float gravity = 9.81f, contact = 0.0001f;
        static readonly HashSet<(Collider2D, Collider2D)> ignored = new HashSet<(Collider2D, Collider2D)>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static HashSet<(Collider2D, Collider2D)> overlapping = new HashSet<(Collider2D, Collider2D)>();

        public static void IgnoreCollision(Collider2D a, Collider2D b)
        {
            ignored.Add((a, b));
            ignored.Add((b, a));
        }

        public static Collider2D OverlapCircle(Vector2 point, float radius, LayerMask layerMask) => OverlapCircleAll(point, radius, layerMask).FirstOrDefault();

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, LayerMask layerMask) => InLayers(layerMask).Where(c =>
        {
            var (min, max) = c.Box();
            float dx = Mathf.Clamp(point.x, min.x, max.x) - point.x, dy = Mathf.Clamp(point.y, min.y, max.y) - point.y;
            return dx * dx + dy * dy <= radius * radius;
        }).ToArray();

        public static Collider2D[] OverlapAreaAll(Vector2 pointA, Vector2 pointB, LayerMask layerMask)
        {
            var area = (new Vector2(System.Math.Min(pointA.x, pointB.x), System.Math.Min(pointA.y, pointB.y)),
                        new Vector2(System.Math.Max(pointA.x, pointB.x), System.Math.Max(pointA.y, pointB.y)));
            return InLayers(layerMask).Where(c => Touch(c.Box(), area, 0)).ToArray();
        }

        static IEnumerable<Collider2D> InLayers(LayerMask layerMask) => Engine.Live<Collider2D>().Where(c => (layerMask.value & 1 << c.gameObject.layer) != 0);

        static bool Touch((Vector2 min, Vector2 max) a, (Vector2 min, Vector2 max) b, float margin) =>
            a.min.x <= b.max.x + margin && b.min.x <= a.max.x + margin && a.min.y <= b.max.y + margin && b.min.y <= a.max.y + margin;

        // Après FixedUpdate: forces, gravité, déplacement, puis les messages de contact.
        internal static void Step()
        {
            List<Collider2D> all = Engine.Live<Collider2D>();
            // Only colliders without a Rigidbody2D block movement here, unlike Unity, where two
            // dynamic bodies also push each other apart.
            List<Collider2D> walls = all.Where(c => !c.isTrigger && c.body == null).ToList();
            foreach (Rigidbody2D rb in Engine.Live<Rigidbody2D>())
            {
                rb.velocity += rb.force * 0.02f;
                rb.force = new Vector2(0, 0);
                if (!rb.isKinematic) rb.velocity.y -= gravity * rb.gravityScale * Time.deltaTime;
                List<Collider2D> own = rb.gameObject.components.OfType<Collider2D>().Where(c => !c.isTrigger).ToList();
                Move(rb, new Vector2(rb.velocity.x * Time.deltaTime, 0), own, walls);
                Move(rb, new Vector2(0, rb.velocity.y * Time.deltaTime), own, walls);
            }

            var nowTouching = new HashSet<(Collider2D, Collider2D)>();
            var nowOverlapping = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    if (a.gameObject == b.gameObject || a.body == null && b.body == null || !Touch(a.Box(), b.Box(), contact)) continue;
                    if (a.isTrigger || b.isTrigger)
                    {
                        string message = overlapping.Contains((a, b)) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
                        nowOverlapping.Add((a, b));
                        a.SendMessage(message, b);
                        b.SendMessage(message, a);
                    }
                    else if (!ignored.Contains((a, b)))
                    {
                        // Only OnCollisionEnter2D is sent for solid contacts here; unlike Unity,
                        // no OnCollisionStay2D or OnCollisionExit2D follows.
                        if (!touching.Contains((a, b)))
                        {
                            a.SendMessage("OnCollisionEnter2D", new Collision2D(b.gameObject));
                            b.SendMessage("OnCollisionEnter2D", new Collision2D(a.gameObject));
                        }
                        nowTouching.Add((a, b));
                    }
                }
            foreach (var (a, b) in overlapping.Where(p => !nowOverlapping.Contains(p) && all.Contains(p.Item1) && all.Contains(p.Item2)))
            {
                a.SendMessage("OnTriggerExit2D", b);
                b.SendMessage("OnTriggerExit2D", a);
            }
            touching = nowTouching;
            overlapping = nowOverlapping;
        }

        // Un corps qui avance sur un axe est repoussé hors des collisions solides sans corps, et y perd sa vitesse.
        static void Move(Rigidbody2D rb, Vector2 step, List<Collider2D> own, List<Collider2D> walls)
        {
            rb.transform.position += (Vector3)step;
            if (rb.isKinematic) return;
            foreach (Collider2D wall in walls)
                foreach (Collider2D c in own)
                {
                    var (min, max) = c.Box();
                    var (wallMin, wallMax) = wall.Box();
                    if (ignored.Contains((c, wall)) || !Touch((min, max), (wallMin, wallMax), -contact)) continue;
                    rb.transform.position += (Vector3)new Vector2(
                        step.x > 0 ? wallMin.x - max.x : step.x < 0 ? wallMax.x - min.x : 0,
                        step.y > 0 ? wallMin.y - max.y : step.y < 0 ? wallMax.y - min.y : 0);
                    if (step.x != 0) rb.velocity.x = 0;
                    if (step.y != 0) rb.velocity.y = 0;
                }
        }
    }
}
