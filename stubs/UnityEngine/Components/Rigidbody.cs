// Stands in for UnityEngine.Rigidbody, ConfigurableJoint and ConfigurableJointMotion. A rigidbody
// keeps its velocities; forces change them plainly (unit mass, no inertia tensor, no gravity, no contact
// response) and each fixed step a non-kinematic body moves its transform by them.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        static Rigidbody() { Physics.Hook(); }

        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public RigidbodyConstraints constraints { get; set; }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) { velocity += Change(force, mode); }
        public void AddForce(float x, float y, float z, ForceMode mode = ForceMode.Force) { AddForce(new Vector3(x, y, z), mode); }

        public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) { AddForce(transform.TransformDirection(force), mode); }
        public void AddRelativeForce(float x, float y, float z, ForceMode mode = ForceMode.Force) { AddRelativeForce(new Vector3(x, y, z), mode); }

        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force) { angularVelocity += Change(torque, mode); }

        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force)
        {
            AddForce(force, mode);
            AddTorque(Vector3.Cross(position - transform.position, force), mode);
        }

        /// <summary>A push away from position, falling off linearly to nothing at radius (radius 0: no fall-off).</summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
        {
            Vector3 away = transform.position - explosionPosition;
            float distance = away.magnitude;
            if (explosionRadius > 0f && distance > explosionRadius) return;
            float scale = explosionRadius > 0f ? 1f - distance / explosionRadius : 1f;
            Vector3 dir = distance > 1e-5f ? away / distance : Vector3.up;
            // The upwards modifier is added to the push direction here, while Unity treats the
            // explosion as lying that far below its given position.
            AddForce((dir + Vector3.up * upwardsModifier).normalized * (explosionForce * scale), mode);
        }

        /// <summary>
        /// Sleep and WakeUp do nothing in this stub, so bodies never sleep, whereas in Unity Sleep
        /// halts the body until it is woken.
        /// </summary>
        public void Sleep() { }
        public void WakeUp() { }

        Vector3 Change(Vector3 amount, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Force: return amount * Time.fixedDeltaTime;
                case ForceMode.Acceleration: return amount * Time.fixedDeltaTime;
                case ForceMode.Impulse: return amount;
                default: return amount;
            }
        }

        /// <summary>One fixed step: move and turn by the velocities, honouring the freeze flags.</summary>
        internal void Step(float dt)
        {
            if (isKinematic) return;
            Vector3 v = velocity, w = angularVelocity;
            if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0f;
            if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0f;
            if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0f;
            if ((constraints & RigidbodyConstraints.FreezeRotationX) != 0) w.x = 0f;
            if ((constraints & RigidbodyConstraints.FreezeRotationY) != 0) w.y = 0f;
            if ((constraints & RigidbodyConstraints.FreezeRotationZ) != 0) w.z = 0f;
            velocity = v;
            angularVelocity = w;
            if (v.sqrMagnitude > 0f) transform.position += v * dt;
            if (w.sqrMagnitude > 0f) transform.rotation = Quaternion.AngleAxis(w.magnitude * dt * Mathf.Rad2Deg, w.normalized) * transform.rotation;
        }
    }

    public enum ConfigurableJointMotion { Locked, Limited, Free }

    /// <summary>
    /// The motion settings are only stored and hold nothing back, while in Unity Locked and Limited
    /// restrict how the joined bodies move.
    /// </summary>
    public class ConfigurableJoint : Component
    {
        public ConfigurableJointMotion xMotion { get; set; } = ConfigurableJointMotion.Free;
        public ConfigurableJointMotion yMotion { get; set; } = ConfigurableJointMotion.Free;
        public ConfigurableJointMotion zMotion { get; set; } = ConfigurableJointMotion.Free;
        public ConfigurableJointMotion angularXMotion { get; set; } = ConfigurableJointMotion.Free;
        public ConfigurableJointMotion angularYMotion { get; set; } = ConfigurableJointMotion.Free;
        public ConfigurableJointMotion angularZMotion { get; set; } = ConfigurableJointMotion.Free;
    }
}
