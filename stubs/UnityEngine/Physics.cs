// Stand-in for the game engine's physics (UnityEngine): plain bodies moved by velocity and
// gravity, and axis-aligned boxes whose new overlaps EngineLoop reports. No bounce, no push-out.
using System;

namespace UnityEngine
{
    public enum ForceMode
    {
        Impulse
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true;

        /// <summary>
        /// An impulse on a body of mass 1 adds to its velocity.
        /// </summary>
        public void AddForce(float x, float y, float z, ForceMode mode)
        {
            velocity += new Vector3(x, y, z);
        }
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    /// <summary>
    /// An axis-aligned box of size around center, placed at its object's position.
    /// </summary>
    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);
        public Vector3 center;

        internal bool Overlaps(BoxCollider other)
        {
            Vector3 distance = transform.position + center - other.transform.position - other.center;
            Vector3 reach = (size + other.size) / 2;
            return Math.Abs(distance.x) < reach.x && Math.Abs(distance.y) < reach.y && Math.Abs(distance.z) < reach.z;
        }
    }

    public class Collision
    {
        public Collision(GameObject gameObject)
        {
            this.gameObject = gameObject;
        }

        public GameObject gameObject { get; private set; }
    }
}
