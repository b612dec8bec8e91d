// Stand-in for Unity's physics: Rigidbody integration (no gravity, no collisions), a ground plane for Physics.Raycast, and colliders that hold values.
using System;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }
    public enum CollisionDetectionMode { Discrete = 0, Continuous = 1, ContinuousDynamic = 2 }
    public enum RigidbodyInterpolation { None = 0, Interpolate = 1, Extrapolate = 2 }
    public enum PhysicMaterialCombine { Average = 0, Multiply = 1, Minimum = 2, Maximum = 3 }

    /// <summary>Velocities move the Transform each fixed step. Nothing pulls or pushes it vertically: the body keeps its height.</summary>
    public sealed class Rigidbody : Component
    {
        Vector3 mAccel, mChange, mAngAccel, mAngChange;
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public float mass { get; set; } = 1;
        public float angularDrag { get; set; } = 0.05f;
        public Vector3 centerOfMass { get; set; }
        public float maxAngularVelocity { get; set; } = 7;
        public float maxDepenetrationVelocity { get; set; } = 1e10f;
        public CollisionDetectionMode collisionDetectionMode { get; set; }
        public RigidbodyInterpolation interpolation { get; set; }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) => Accumulate(force, mode, ref mAccel, ref mChange);
        public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) => AddForce(transform.TransformDirection(force), mode);
        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force) => Accumulate(torque, mode, ref mAngAccel, ref mAngChange);

        /// <summary>Force: F/m per second, Acceleration: F per second, Impulse: F/m at once, VelocityChange: F at once; applied at the next fixed step.</summary>
        void Accumulate(Vector3 f, ForceMode mode, ref Vector3 perSecond, ref Vector3 once)
        {
            float m = mass > 0 ? mass : 1;
            switch (mode)
            {
                case ForceMode.Force: perSecond += f / m; break;
                case ForceMode.Acceleration: perSecond += f; break;
                case ForceMode.Impulse: once += f / m; break;
                default: once += f; break;
            }
        }

        internal void Integrate(float dt)
        {
            Vector3 v = velocity + mAccel * dt + mChange;
            Vector3 w = (angularVelocity + mAngAccel * dt + mAngChange) * Mathf.Clamp01(1 - angularDrag * dt);
            mAccel = mChange = mAngAccel = mAngChange = Vector3.zero;
            v.y = 0;
            if (w.magnitude > maxAngularVelocity) w = w.normalized * maxAngularVelocity;
            velocity = v;
            angularVelocity = w;
            Transform t = transform;
            t.position += v * dt;
            if (w != Vector3.zero) t.rotation = Quaternion.AngleAxis(w.magnitude * dt * Mathf.Rad2Deg, w) * t.rotation;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
    }

    public class Physics
    {
        public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);

        /// <summary>The only thing to hit is the ground plane y = 0 on layer 0 (Default).</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            Vector3 d = direction.normalized;
            if ((layerMask & 1) == 0 || Math.Abs(d.y) < 1e-6f) return false;
            float dist = -origin.y / d.y;
            if (dist < 0 || dist > maxDistance) return false;
            // The hit carries only its point, with no collider, normal or distance, which Unity's
            // RaycastHit also fills in.
            hitInfo = new RaycastHit { point = origin + d * dist };
            return true;
        }
    }

    public class PhysicMaterial : Object
    {
        public PhysicMaterial(string name) { this.name = name; }
        public float bounciness { get; set; }
        public float dynamicFriction { get; set; } = 0.6f;
        public float staticFriction { get; set; } = 0.6f;
        public PhysicMaterialCombine frictionCombine { get; set; }
        public PhysicMaterialCombine bounceCombine { get; set; }
    }

    public class Collider : Component
    {
        public PhysicMaterial material { get; set; }
    }

    public sealed class SphereCollider : Collider
    {
        public float radius { get; set; } = 0.5f;
    }

    public sealed class BoxCollider : Collider { }

    public sealed class MeshCollider : Collider
    {
        public bool convex { get; set; }
    }

    public struct ContactPoint
    {
        public Collider thisCollider { get; set; }
    }

    /// <summary>Never raised by the stand-in (no collision physics); constructible for tests that send OnCollisionEnter.</summary>
    public class Collision
    {
        public ContactPoint[] contacts { get; set; } = new ContactPoint[0];
        public GameObject gameObject { get; set; }
    }
}
