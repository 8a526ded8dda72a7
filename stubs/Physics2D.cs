// Stand-in for Unity's 2D physics: boxes only, no rotation, friction or bounce. Dynamic bodies fall
// and move by their velocity, and rest on top of colliders without a body.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public RigidbodyType2D bodyType;
    }

    public class BoxCollider2D : Behaviour
    {
        public Vector2 size = new Vector2(1, 1);
        public Bounds bounds => new Bounds(transform.position, size * 0.5f);
    }

    public record struct Bounds(Vector3 center, Vector3 extents);

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public struct RaycastHit2D
    {
        public BoxCollider2D collider;
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        public static readonly List<BoxCollider2D> colliders = new List<BoxCollider2D>();

        // The nearest collider on a layer of the mask that the segment touches (direction of unit length).
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            RaycastHit2D hit = new RaycastHit2D();
            float nearest = distance;
            foreach (BoxCollider2D box in colliders)
            {
                Bounds bounds = box.bounds;
                float enter = 0, exit = nearest;
                if ((layerMask & 1 << box.gameObject.layer) != 0
                    && Slab(origin.x, direction.x, bounds.center.x, bounds.extents.x, ref enter, ref exit)
                    && Slab(origin.y, direction.y, bounds.center.y, bounds.extents.y, ref enter, ref exit))
                {
                    hit.collider = box;
                    nearest = enter;
                }
            }
            return hit;
        }

        // Narrows enter..exit to where the segment lies within the box along one axis.
        static bool Slab(float origin, float direction, float center, float extent, ref float enter, ref float exit)
        {
            if (direction == 0)
                return MathF.Abs(origin - center) <= extent;
            float near = (center - extent - origin) / direction, far = (center + extent - origin) / direction;
            enter = MathF.Max(enter, MathF.Min(near, far));
            exit = MathF.Min(exit, MathF.Max(near, far));
            return enter <= exit;
        }

        public static void Simulate(float step)
        {
            foreach (BoxCollider2D box in colliders)
            {
                Rigidbody2D body = box.GetComponent<Rigidbody2D>();
                if (body == null || body.bodyType != RigidbodyType2D.Dynamic)
                    continue;
                body.velocity += gravity * step;
                box.transform.position += body.velocity * step;
                foreach (BoxCollider2D ground in colliders)
                {
                    Bounds a = box.bounds, b = ground.bounds;
                    float top = b.center.y + b.extents.y;
                    // Falling, across it, with the bottom below its top and the centre still above.
                    if (ground.GetComponent<Rigidbody2D>() == null && body.velocity.y <= 0
                        && MathF.Abs(a.center.x - b.center.x) < a.extents.x + b.extents.x
                        && a.center.y - a.extents.y < top && a.center.y > top)
                    {
                        box.transform.position = new Vector3(a.center.x, top + a.extents.y, a.center.z);
                        body.velocity = new Vector2(body.velocity.x, 0);
                    }
                }
            }
        }
    }
}
