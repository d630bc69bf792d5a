// Stand-in for the Unity engine: 2D physics with axis-aligned boxes, written from the game's calls and Unity's
// public documentation: bodies moved by MovePosition and stopped by solid colliders, raycasts, layers,
// and the trigger and collision messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Bounds
    {
        public Vector3 center;
        public Vector3 size;

        public Bounds(Vector3 p_Center, Vector3 p_Size) { center = p_Center; size = p_Size; }

        public Vector3 min { get { return center - size * 0.5f; } }
        public Vector3 max { get { return center + size * 0.5f; } }
    }

    public class Collider2D : Behaviour
    {
        private static int nextId;
        [NonSerialized]
        internal int id = nextId++;

        public bool isTrigger;

        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

        internal Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody2D body = t.gameObject.GetComponent<Rigidbody2D>();
                    if (body != null)
                        return body;
                }
                return null;
            }
        }

        internal bool Live { get { return !destroyed && enabled && gameObject.InWorld && gameObject.activeInHierarchy; } }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        public Vector2 offset;

        public override Bounds bounds
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                Vector3 center = transform.position + new Vector3(offset.x * scale.x, offset.y * scale.y, 0f);
                // Rotation is ignored here, so a turned box keeps its unrotated extents, while
                // Unity's bounds of a rotated box is the larger axis-aligned box around it.
                return new Bounds(center, new Vector3(Math.Abs(size.x * scale.x), Math.Abs(size.y * scale.y), 0f));
            }
        }
    }

    /// <summary>
    /// There is no velocity, gravity or force in this stub, so a body moves only through
    /// MovePosition, while Unity also integrates velocity and gravity at each step.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public bool isKinematic;
        [NonSerialized]
        internal bool moving;
        [NonSerialized]
        internal Vector2 target;

        public Vector2 position { get { return transform.position; } }

        /// <summary>The move is made at the next physics step.</summary>
        public void MovePosition(Vector2 p_Position)
        {
            moving = true;
            target = p_Position;
        }
    }

    /// <summary>
    /// Only the other collider is kept here, while Unity's Collision2D also gives otherCollider,
    /// contacts, rigidbody and relativeVelocity.
    /// </summary>
    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public float distance { get; internal set; }

        public static implicit operator bool(RaycastHit2D p_Hit) { return p_Hit.collider != null; }
    }

    public struct LayerMask
    {
        private static readonly string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };
        private static Dictionary<string, int> userLayers = new Dictionary<string, int>();

        public int value;

        public static implicit operator int(LayerMask p_Mask) { return p_Mask.value; }
        public static implicit operator LayerMask(int p_Value) { return new LayerMask { value = p_Value }; }

        /// <summary>Unity's built-in layers by their names; any other name gets its own user layer the first time it is asked for.</summary>
        public static int NameToLayer(string p_Name)
        {
            int index = Array.IndexOf(builtIn, p_Name);
            if (index >= 0)
                return index;
            if (!userLayers.TryGetValue(p_Name, out int layer))
            {
                // Unity returns -1 for a name that is not set up as a layer, and GetMask then
                // leaves that name out. Here each new name takes the next layer from 8 upward,
                // with no cap at 31.
                layer = 8 + userLayers.Count;
                userLayers[p_Name] = layer;
            }
            return layer;
        }

        public static int GetMask(params string[] p_Names)
        {
            int mask = 0;
            foreach (string name in p_Names)
                mask |= 1 << NameToLayer(name);
            return mask;
        }

        internal static void Reset() { userLayers = new Dictionary<string, int>(); }
    }

    public static class Physics2D
    {
        /// <summary>The distance bodies keep from what stops them, as Unity's default contact offset.</summary>
        internal const float ContactOffset = 0.01f;
        internal const int DefaultRaycastLayers = ~(1 << 2);

        private static HashSet<Tuple<Collider2D, Collider2D>> triggers = new HashSet<Tuple<Collider2D, Collider2D>>();
        private static HashSet<Tuple<Collider2D, Collider2D>> collisions = new HashSet<Tuple<Collider2D, Collider2D>>();

        public static RaycastHit2D Raycast(Vector2 p_Origin, Vector2 p_Direction, float p_Distance = float.PositiveInfinity, int p_LayerMask = DefaultRaycastLayers)
        {
            Vector2 direction = p_Direction.normalized;
            RaycastHit2D nearest = new RaycastHit2D();
            float nearestDistance = float.PositiveInfinity;
            foreach (Collider2D collider in Colliders())
            {
                if ((p_LayerMask & (1 << collider.gameObject.layer)) == 0)
                    continue;
                // Every collider is tested as its axis-aligned bounds rather than its true shape
                // as in Unity, and the hit carries no normal or fraction.
                if (RayBox(p_Origin, direction, collider.bounds, out float distance) && distance <= p_Distance && distance < nearestDistance)
                {
                    nearestDistance = distance;
                    nearest = new RaycastHit2D { collider = collider, point = p_Origin + direction * distance, distance = distance };
                }
            }
            return nearest;
        }

        // Slab test; a ray starting inside (or on the edge of) a box hits it at its origin.
        private static bool RayBox(Vector2 p_Origin, Vector2 p_Direction, Bounds p_Box, out float p_Distance)
        {
            float enter = 0f, exit = float.PositiveInfinity;
            float[] origin = { p_Origin.x, p_Origin.y }, direction = { p_Direction.x, p_Direction.y };
            float[] min = { p_Box.min.x, p_Box.min.y }, max = { p_Box.max.x, p_Box.max.y };
            p_Distance = 0f;
            for (int axis = 0; axis < 2; axis++)
            {
                if (Math.Abs(direction[axis]) < 1e-8f)
                {
                    if (origin[axis] < min[axis] || origin[axis] > max[axis])
                        return false;
                    continue;
                }
                float t1 = (min[axis] - origin[axis]) / direction[axis];
                float t2 = (max[axis] - origin[axis]) / direction[axis];
                enter = Math.Max(enter, Math.Min(t1, t2));
                exit = Math.Min(exit, Math.Max(t1, t2));
            }
            p_Distance = enter;
            return enter <= exit;
        }

        private static List<Collider2D> Colliders()
        {
            return Engine.FindAll<Collider2D>().Where(c => c.Live).ToList();
        }

        /// <summary>One physics step: the bodies' moves, then the trigger and collision messages.</summary>
        internal static void Simulate()
        {
            foreach (Rigidbody2D body in Engine.FindAll<Rigidbody2D>().Where(b => b.moving).ToList())
                MoveBody(body);
            List<Collider2D> colliders = Colliders().OrderBy(c => c.id).ToList();
            Dictionary<Collider2D, Rigidbody2D> bodies = colliders.ToDictionary(c => c, c => c.attachedRigidbody);
            HashSet<Tuple<Collider2D, Collider2D>> nowTriggers = new HashSet<Tuple<Collider2D, Collider2D>>();
            HashSet<Tuple<Collider2D, Collider2D>> nowCollisions = new HashSet<Tuple<Collider2D, Collider2D>>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (bodies[a] == bodies[b])
                        continue;
                    if (a.isTrigger || b.isTrigger)
                    {
                        if (Overlap(a.bounds, b.bounds, 0f))
                            nowTriggers.Add(Tuple.Create(a, b));
                    }
                    else if (Overlap(a.bounds, b.bounds, -2.5f * ContactOffset))
                    {
                        nowCollisions.Add(Tuple.Create(a, b));
                    }
                }
            }
            HashSet<Tuple<Collider2D, Collider2D>> oldTriggers = triggers, oldCollisions = collisions;
            triggers = nowTriggers;
            collisions = nowCollisions;
            foreach (Tuple<Collider2D, Collider2D> pair in nowTriggers)
                SendBoth(pair, oldTriggers.Contains(pair) ? "OnTriggerStay2D" : "OnTriggerEnter2D", false);
            foreach (Tuple<Collider2D, Collider2D> pair in oldTriggers.Where(p => !nowTriggers.Contains(p)))
                SendBoth(pair, "OnTriggerExit2D", false);
            // No OnCollisionStay2D is ever sent here, though Unity sends it at each step while two
            // colliders stay in contact.
            foreach (Tuple<Collider2D, Collider2D> pair in nowCollisions.Where(p => !oldCollisions.Contains(p)))
                SendBoth(pair, "OnCollisionEnter2D", true);
            foreach (Tuple<Collider2D, Collider2D> pair in oldCollisions.Where(p => !nowCollisions.Contains(p)))
                SendBoth(pair, "OnCollisionExit2D", true);
        }

        private static void SendBoth(Tuple<Collider2D, Collider2D> p_Pair, string p_Message, bool p_Collision)
        {
            Send(p_Pair.Item1, p_Pair.Item2, p_Message, p_Collision);
            Send(p_Pair.Item2, p_Pair.Item1, p_Message, p_Collision);
        }

        private static void Send(Collider2D p_Self, Collider2D p_Other, string p_Message, bool p_Collision)
        {
            if (p_Self.destroyed || !p_Self.gameObject.InWorld)
                return;
            object argument = p_Collision ? new Collision2D { collider = p_Other } : (object)p_Other;
            Engine.SendToObject(p_Self.gameObject, p_Message, argument);
        }

        /// <summary>True where the boxes overlap by more than p_Margin (a negative margin counts boxes that close as touching).</summary>
        private static bool Overlap(Bounds p_A, Bounds p_B, float p_Margin)
        {
            return p_A.min.x < p_B.max.x - p_Margin && p_B.min.x < p_A.max.x - p_Margin
                && p_A.min.y < p_B.max.y - p_Margin && p_B.min.y < p_A.max.y - p_Margin;
        }

        private static void MoveBody(Rigidbody2D p_Body)
        {
            p_Body.moving = false;
            Transform transform = p_Body.transform;
            float z = transform.position.z;
            // Only a collider on the body's own object counts here. A body whose colliders sit
            // only on its children goes straight to its target, while Unity moves and stops the
            // body with all of its attached colliders.
            Collider2D own = p_Body.GetComponent<Collider2D>();
            if (p_Body.isKinematic || own == null || !own.Live || own.isTrigger)
            {
                transform.position = new Vector3(p_Body.target.x, p_Body.target.y, z);
                return;
            }

            List<Bounds> obstacles = Colliders().Where(c => !c.isTrigger && c.attachedRigidbody != p_Body).Select(c => c.bounds).ToList();
            Bounds box = own.bounds;
            Vector2 start = transform.position;
            Vector2 offset = (Vector2)box.center - start;
            Vector2 position = Depenetrate(box, obstacles) - offset;
            Vector2 delta = p_Body.target - position;
            position.x += Sweep(position + offset, box.size, delta.x, 0, obstacles);
            position.y += Sweep(position + offset, box.size, delta.y, 1, obstacles);
            transform.position = new Vector3(position.x, position.y, z);
        }

        // Pushes a box out of the boxes it is inside, along the axis of least penetration.
        private static Vector2 Depenetrate(Bounds p_Box, List<Bounds> p_Obstacles)
        {
            Vector2 center = p_Box.center;
            foreach (Bounds obstacle in p_Obstacles)
            {
                Bounds box = new Bounds(center, p_Box.size);
                if (!Overlap(box, obstacle, 1e-4f))
                    continue;
                float right = obstacle.max.x - box.min.x, left = box.max.x - obstacle.min.x;
                float up = obstacle.max.y - box.min.y, down = box.max.y - obstacle.min.y;
                float least = Math.Min(Math.Min(right, left), Math.Min(up, down));
                if (least == up) center.y += up;
                else if (least == down) center.y -= down;
                else if (least == right) center.x += right;
                else center.x -= left;
            }
            return center;
        }

        // How far a box can move along one axis before it comes within the contact offset of an obstacle.
        private static float Sweep(Vector2 p_Center, Vector3 p_Size, float p_Delta, int p_Axis, List<Bounds> p_Obstacles)
        {
            if (p_Delta == 0f)
                return 0f;
            Bounds box = new Bounds(p_Center, p_Size);
            int other = 1 - p_Axis;
            float allowed = p_Delta;
            foreach (Bounds obstacle in p_Obstacles)
            {
                if (!(Get(box.min, other) < Get(obstacle.max, other) && Get(obstacle.min, other) < Get(box.max, other)))
                    continue;
                if (p_Delta > 0f && Get(obstacle.min, p_Axis) >= Get(box.max, p_Axis) - 1e-4f)
                    allowed = Math.Min(allowed, Math.Max(0f, Get(obstacle.min, p_Axis) - Get(box.max, p_Axis) - ContactOffset));
                else if (p_Delta < 0f && Get(obstacle.max, p_Axis) <= Get(box.min, p_Axis) + 1e-4f)
                    allowed = Math.Max(allowed, Math.Min(0f, Get(obstacle.max, p_Axis) - Get(box.min, p_Axis) + ContactOffset));
            }
            return allowed;
        }

        private static float Get(Vector3 p_V, int p_Axis) { return p_Axis == 0 ? p_V.x : p_V.y; }

        internal static void Reset()
        {
            triggers = new HashSet<Tuple<Collider2D, Collider2D>>();
            collisions = new HashSet<Tuple<Collider2D, Collider2D>>();
        }
    }
}
