// Stand-in for the Unity engine's physics (UnityEngine): axis-aligned collider boxes, ray and line
// casts, and a character controller on level ground (no terrain here: SimpleMove keeps its height).
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 center;

        internal virtual Vector3 dimensions => Vector3.zero;

        /// <summary>
        /// The box ignores rotation and localScale, unlike Unity's world-space bounds.
        /// </summary>
        public Bounds bounds => new Bounds(transform.position + center, dimensions);
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);

        internal override Vector3 dimensions => size;
    }

    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f;
        public float height = 2;

        internal override Vector3 dimensions => new Vector3(radius * 2, height, radius * 2);
    }

    public class CharacterController : Collider
    {
        public float radius = 0.5f;
        public float height = 2;
        public bool isGrounded;

        internal override Vector3 dimensions => new Vector3(radius * 2, height, radius * 2);

        /// <summary>
        /// Unlike Unity's SimpleMove, nothing applies gravity or stops the move at colliders, and
        /// isGrounded is always set true.
        /// </summary>
        public bool SimpleMove(Vector3 speed)
        {
            transform.position += new Vector3(speed.x, 0, speed.z) * Time.deltaTime;
            isGrounded = true;
            return isGrounded;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            return cast(ray, float.PositiveInfinity, out hit);
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hit)
        {
            return cast(new Ray(start, end - start), Vector3.Distance(start, end), out hit);
        }

        // The nearest collider crossed, skipping one that the ray starts inside, as the engine does.
        private static bool cast(Ray ray, float maxDistance, out RaycastHit hit)
        {
            hit = new RaycastHit();
            foreach (Collider collider in EngineHost.colliders())
            {
                if (!collider.bounds.contains(ray.origin) && collider.bounds.raycast(ray, out float distance) && distance <= maxDistance)
                {
                    maxDistance = distance;
                    hit.collider = collider;
                }
            }
            return hit.collider != null;
        }
    }
}
