// Stands in for the Unity engine (UnityEngine): physics queries and collision data; nothing is simulated, so rays and spheres touch nothing.
namespace UnityEngine
{
	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			return false;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			return false;
		}

		public static RaycastHit[] RaycastAll(Ray ray)
		{
			return new RaycastHit[0];
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			return new Collider[0];
		}

		// Nothing collides here, so there is nothing to ignore.
		public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore)
		{
		}
	}

	public struct RaycastHit
	{
		public Collider collider { get; set; }
		public Vector3 point { get; set; }
		public float distance { get; set; }
	}

	// What a caller that stands for the physics engine hands to OnCollisionEnter/OnCollisionStay.
	public class Collision
	{
		public Collider collider { get; set; }
		public ContactPoint[] contacts { get; set; } = new ContactPoint[0];
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
		public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
	}

	public struct ContactPoint
	{
		public Vector3 point { get; set; }
	}
}
