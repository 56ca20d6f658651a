// Stand-in for Unity's 2D physics (UnityEngine): bodies moved by their velocity in fixed steps, and
// trigger enter messages when two enabled colliders on active objects, one of them with a body, start
// to overlap. A circle is a capsule whose segment has no length.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public void AddForce(Vector2 force) => velocity += force * Time.fixedDeltaTime;
    }

    public abstract class Collider2D : Behaviour
    {
        // The collider as a segment and a radius, in world space.
        internal abstract (Vector2 a, Vector2 b, float radius) Shape();
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override (Vector2, Vector2, float) Shape() => (transform.position, transform.position, radius);
    }

    // Upright capsule of the given width and height, turned with the object.
    public class CapsuleCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(0.5f, 1);

        internal override (Vector2, Vector2, float) Shape()
        {
            float half = MathF.Max(0, size.y - size.x) / 2, r = transform.rotation.angle * MathF.PI / 180;
            Vector2 center = transform.position, axis = new Vector2(-MathF.Sin(r), MathF.Cos(r)) * half;
            return (center - axis, center + axis, size.x / 2);
        }
    }

    internal static class Physics2D
    {
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        internal static void Step(float dt)
        {
            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
                body.transform.position += (Vector3)(body.velocity * dt);

            Collider2D[] colliders = Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled).ToArray();
            var shapes = colliders.Select(c => c.Shape()).ToArray();
            bool[] moving = colliders.Select(c => c.GetComponent<Rigidbody2D>() != null).ToArray();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Length; i++)
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    if (!moving[i] && !moving[j]) continue;
                    var (a0, a1, ar) = shapes[i];
                    var (b0, b1, br) = shapes[j];
                    float gap = MathF.Min(MathF.Min(Distance(a0, b0, b1), Distance(a1, b0, b1)), MathF.Min(Distance(b0, a0, a1), Distance(b1, a0, a1)));
                    if (gap < ar + br) now.Add((colliders[i], colliders[j]));
                }
            foreach (var (a, b) in now.Except(touching).ToArray())
            {
                if (a.enabled && a.gameObject.activeInHierarchy) PlayerLoop.Send("OnTriggerEnter2D", a.gameObject, b);
                if (b.enabled && b.gameObject.activeInHierarchy) PlayerLoop.Send("OnTriggerEnter2D", b.gameObject, a);
            }
            touching = now;
        }

        // From point p to the segment a-b.
        static float Distance(Vector2 p, Vector2 a, Vector2 b)
        {
            Vector2 ab = b - a;
            float lengthSquared = Vector2.Dot(ab, ab);
            float t = lengthSquared == 0 ? 0 : MathF.Max(0, MathF.Min(1, Vector2.Dot(p - a, ab) / lengthSquared));
            return Vector2.Distance(p, a + ab * t);
        }
    }
}
