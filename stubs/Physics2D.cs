// Stand-in for the Unity engine: 2D physics on axis-aligned box colliders, triggers and falling bodies.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int bits) => new LayerMask { value = bits };
    }

    // A box centred on its object, one cell unless sized; edges that only touch do not overlap.
    public class Collider2D : Component
    {
        public Vector2 size = new Vector2(1, 1);
        public bool isTrigger;

        Vector2 Gap(Vector2 point)
        {
            Vector2 centre = transform.position;
            return new Vector2(System.Math.Max(System.Math.Abs(point.x - centre.x) - size.x / 2, 0), System.Math.Max(System.Math.Abs(point.y - centre.y) - size.y / 2, 0));
        }

        internal bool OverlapsCircle(Vector2 point, float radius) { var gap = Gap(point); return gap.x * gap.x + gap.y * gap.y < radius * radius; }
        internal bool Holds(Vector2 point) => System.Math.Abs(point.x - transform.position.x) < size.x / 2 && System.Math.Abs(point.y - transform.position.y) < size.y / 2;
        internal bool Overlaps(Collider2D other) =>
            System.Math.Abs(transform.position.x - other.transform.position.x) < (size.x + other.size.x) / 2 &&
            System.Math.Abs(transform.position.y - other.transform.position.y) < (size.y + other.size.y) / 2;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public class Rigidbody2D : Component
    {
        public float gravityScale = 1f;
        public Vector2 velocity;
    }

    public static class Physics2D
    {
        internal static readonly HashSet<(Collider2D trigger, Collider2D other)> touching = new HashSet<(Collider2D, Collider2D)>();

        static IEnumerable<Collider2D> Colliders(int layerMask) =>
            Engine.ActiveObjects().Where(g => (layerMask & (1 << g.layer)) != 0).SelectMany(g => g.components).OfType<Collider2D>();

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) => OverlapCircleAll(point, radius, layerMask).FirstOrDefault();
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask) => Colliders(layerMask).Where(c => c.OverlapsCircle(point, radius)).ToArray();

        // Only the zero direction that the scripts cast: it hits a collider that holds the origin.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
            => new RaycastHit2D { collider = Colliders(layerMask).FirstOrDefault(c => c.Holds(origin)) };

        // Bodies fall; OnTriggerEnter2D goes to a trigger once when another collider starts to overlap it.
        internal static void Simulate(float deltaTime)
        {
            var objects = Engine.ActiveObjects();
            foreach (var body in objects.SelectMany(g => g.components).OfType<Rigidbody2D>())
            {
                body.velocity = new Vector2(body.velocity.x, body.velocity.y - 9.81f * body.gravityScale * deltaTime);
                // Bodies pass through solid colliders and fall by a fixed 9.81 here, whereas
                // Unity's dynamic bodies collide and follow Physics2D.gravity.
                body.transform.position += (Vector3)body.velocity * deltaTime;
            }
            var colliders = objects.SelectMany(g => g.components).OfType<Collider2D>().ToList();
            touching.RemoveWhere(p => !colliders.Contains(p.trigger) || !colliders.Contains(p.other) || !p.trigger.Overlaps(p.other));
            foreach (var trigger in colliders.Where(c => c.isTrigger))
                foreach (var other in colliders)
                    if (other.gameObject != trigger.gameObject && trigger.Overlaps(other) && touching.Add((trigger, other)))
                        foreach (var behaviour in trigger.gameObject.components.OfType<MonoBehaviour>())
                            Engine.Send(behaviour, "OnTriggerEnter2D", other);
        }
    }
}
