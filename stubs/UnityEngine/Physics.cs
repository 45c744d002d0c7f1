// A plain stand-in for Unity's engine, written from the scripts' calls and Unity's documented
// behaviour, not from Unity's code: vectors and a 2D physics step of falling bodies, box
// colliders that stand on scenery, triggers and circle overlaps.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);

        /// <summary>Eases toward the target as a critically damped spring that takes about smoothTime.</summary>
        public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime)
        {
            // Unity's SmoothDamp also limits the speed and keeps the result from passing the
            // target; this one does neither.
            float omega = 2f / smoothTime, x = omega * Time.deltaTime;
            float decay = 1f / (1f + x + 0.48f * x * x + 0.235f * x * x * x);
            float Ease(float from, float to, ref float velocity)
            {
                float change = from - to, push = (velocity + omega * change) * Time.deltaTime;
                velocity = (velocity - omega * push) * decay;
                return to + (change + push) * decay;
            }
            return new Vector3(Ease(current.x, target.x, ref currentVelocity.x), Ease(current.y, target.y, ref currentVelocity.y), Ease(current.z, target.z, ref currentVelocity.z));
        }
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    /// <summary>Mass 1: a force adds force × fixedDeltaTime to the velocity.</summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;

        public void AddForce(Vector2 force)
        {
            velocity.x += force.x * Time.fixedDeltaTime;
            velocity.y += force.y * Time.fixedDeltaTime;
        }
    }

    /// <summary>A box of size about its object's position moved by offset.</summary>
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        /// <summary>
        /// Unity's Collider2D has no size; here every collider is a box with size and offset, as
        /// Unity's BoxCollider2D is.
        /// </summary>
        public Vector2 size = new Vector2(1, 1), offset;

        internal float Left => transform.position.x + offset.x - size.x / 2;
        internal float Right => Left + size.x;
        internal float Bottom => transform.position.y + offset.y - size.y / 2;
        internal float Top => Bottom + size.y;
        internal Rigidbody2D Body => GetComponent<Rigidbody2D>() ?? transform.parent?.GetComponent<Rigidbody2D>();

        internal bool Overlaps(Collider2D other) =>
            Left < other.Right && other.Left < Right && Bottom < other.Top && other.Bottom < Top;

        internal float Distance(Vector2 point)
        {
            float dx = Math.Max(Math.Max(Left - point.x, point.x - Right), 0);
            float dy = Math.Max(Math.Max(Bottom - point.y, point.y - Top), 0);
            return (float)Math.Sqrt(dx * dx + dy * dy);
        }
    }

    public static class Physics2D
    {
        const float gravity = 9.81f;
        internal static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        static List<Collider2D> Colliders() =>
            Engine.objects.Where(o => o.Live).SelectMany(o => o.components.OfType<Collider2D>()).Where(c => c.enabled).ToList();

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask) =>
            Colliders().Where(c => (layerMask & 1 << c.gameObject.layer) != 0 && c.Distance(point) <= radius).ToArray();

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) =>
            OverlapCircleAll(point, radius, layerMask).FirstOrDefault();

        /// <summary>
        /// Bodies fall and move; a solid box that crosses the top of solid scenery while falling stands
        /// on it. Then triggers that start or stop overlapping are told so.
        /// </summary>
        internal static void Step()
        {
            var all = Colliders();
            var scenery = all.Where(c => !c.isTrigger && c.Body == null).ToList();
            foreach (var body in Engine.objects.Where(o => o.Live).Select(o => o.GetComponent<Rigidbody2D>()).Where(b => b != null))
            {
                var feet = all.Where(c => c.gameObject == body.gameObject && !c.isTrigger).ToList();
                var before = feet.Select(c => c.Bottom).ToList();
                var step = Time.fixedDeltaTime;
                body.velocity.y -= gravity * step;
                body.transform.position += new Vector3(body.velocity.x * step, body.velocity.y * step, 0);
                // Unlike Unity, which keeps solid colliders apart on every side, this step only
                // stops a falling box on top of scenery. Walls and ceilings block nothing.
                for (int i = 0; i < feet.Count; i++)
                    foreach (var ground in scenery)
                        if (body.velocity.y < 0 && before[i] >= ground.Top - 0.01f && feet[i].Bottom < ground.Top && feet[i].Left < ground.Right && ground.Left < feet[i].Right)
                        {
                            body.transform.position += new Vector3(0, ground.Top - feet[i].Bottom, 0);
                            body.velocity.y = 0;
                        }
            }

            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                    if ((all[i].isTrigger || all[j].isTrigger) && all[i].Body != all[j].Body && all[i].Overlaps(all[j]))
                        now.Add((all[i], all[j]));
            var (entered, left) = (now.Except(touching).ToList(), touching.Except(now).ToList());
            touching = now;
            foreach (var (a, b) in entered) Tell(a, b, "OnTriggerEnter2D");
            foreach (var (a, b) in left) Tell(a, b, "OnTriggerExit2D");
        }

        static void Tell(Collider2D a, Collider2D b, string message)
        {
            a.gameObject.Send(message, b);
            b.gameObject.Send(message, a);
        }
    }
}
