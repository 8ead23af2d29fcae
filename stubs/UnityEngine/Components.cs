// Stands in for the Unity engine (UnityEngine): the built-in components (renderers, colliders, bodies, cameras, animation, particles); they hold their values and render nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		[SerializeField] bool m_Enabled = true;
		[SerializeField] Material[] m_Materials;
		[SerializeField] string m_SortingLayerName = "Default";
		[SerializeField] int m_SortingOrder;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public string sortingLayerName { get { return m_SortingLayerName; } set { m_SortingLayerName = value; } }
		public int sortingOrder { get { return m_SortingOrder; } set { m_SortingOrder = value; } }

		public Material material
		{
			get { return materials[0]; }
			set { m_Materials = new Material[] { value }; }
		}

		public Material[] materials
		{
			get
			{
				if (m_Materials == null)
				{
					// Without its art, one blank material showing its blank texture.
					m_Materials = new Material[] { new Material { name = name, mainTexture = new Texture2D { name = name } } };
				}
				return m_Materials;
			}
			set { m_Materials = value; }
		}

		public Material[] sharedMaterials
		{
			// The same array as materials: Unity hands out per-renderer copies from materials and
			// the shared ones from here, but this stub makes no copies.
			get { return materials; }
			set { materials = value; }
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SpriteRenderer : Renderer
	{
		[SerializeField] Sprite m_Sprite;
		[SerializeField] Color m_Color = Color.white;

		public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
		public Color color { get { return m_Color; } set { m_Color = value; } }
	}

	public class LineRenderer : Renderer
	{
		[SerializeField] List<Vector3> m_Positions = new List<Vector3>();

		public void SetPosition(int index, Vector3 position)
		{
			// Grows the list to fit the index, where Unity wants the count set first and reports
			// an error for an index past it.
			while (m_Positions.Count <= index)
			{
				m_Positions.Add(Vector3.zero);
			}
			m_Positions[index] = position;
		}
	}

	public class MeshFilter : Component
	{
		[SerializeField] Mesh m_Mesh;

		public Mesh mesh
		{
			get
			{
				if (m_Mesh == null)
				{
					m_Mesh = new Mesh { name = name };
				}
				return m_Mesh;
			}
			set { m_Mesh = value; }
		}
	}

	public class Collider : Component
	{
		[SerializeField] bool m_Enabled = true;
		[SerializeField] PhysicMaterial m_Material;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public PhysicMaterial material { get { return m_Material; } set { m_Material = value; } }

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform holder = transform; holder != null; holder = holder.parent)
				{
					foreach (Component component in holder.gameObject.m_Components)
					{
						if (component is Rigidbody && !component.m_Destroyed)
						{
							return (Rigidbody)component;
						}
					}
				}
				return null;
			}
		}

		/// <summary>
		/// An axis-aligned box at the transform's position, sized by the collider's size and the
		/// lossy scale; a box collider's center and the rotation are left out, unlike Unity.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, Vector3.Scale(Size, transform.lossyScale)); } }

		internal virtual Vector3 Size { get { return Vector3.zero; } }

		// A ray against this collider's own box (bounds), within distance: the point where it enters.
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			Bounds box = bounds;
			float[] origin = { ray.origin.x, ray.origin.y, ray.origin.z };
			float[] direction = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] min = { box.min.x, box.min.y, box.min.z };
			float[] max = { box.max.x, box.max.y, box.max.z };
			float near = 0f;
			float far = distance;
			for (int axis = 0; axis < 3; axis++)
			{
				if (direction[axis] == 0f)
				{
					if (origin[axis] < min[axis] || origin[axis] > max[axis])
					{
						return false;
					}
					continue;
				}
				float enter = (min[axis] - origin[axis]) / direction[axis];
				float leave = (max[axis] - origin[axis]) / direction[axis];
				near = Math.Max(near, Math.Min(enter, leave));
				far = Math.Min(far, Math.Max(enter, leave));
				if (near > far)
				{
					return false;
				}
			}
			// A ray that starts inside the box hits here at distance 0, at its own origin; Unity
			// reports no hit for that.
			hitInfo = new RaycastHit { collider = this, point = ray.origin + ray.direction * near, distance = near };
			return true;
		}
	}

	public class BoxCollider : Collider
	{
		[SerializeField] Vector3 m_Center;
		[SerializeField] Vector3 m_Size = Vector3.one;

		public Vector3 center { get { return m_Center; } set { m_Center = value; } }
		public Vector3 size { get { return m_Size; } set { m_Size = value; } }

		internal override Vector3 Size { get { return m_Size; } }
	}

	// Forces change the velocities it holds; it never moves on its own.
	public class Rigidbody : Component
	{
		[SerializeField] Vector3 m_Velocity;
		[SerializeField] Vector3 m_AngularVelocity;
		[SerializeField] Vector3 m_CenterOfMass;
		[SerializeField] float m_Mass = 1f;
		[SerializeField] bool m_IsKinematic;
		[SerializeField] RigidbodyInterpolation m_Interpolation;
		[SerializeField] CollisionDetectionMode m_CollisionDetectionMode;
		[NonSerialized] bool m_Sleeping;

		public Vector3 velocity { get { return m_Velocity; } set { m_Velocity = value; } }
		public Vector3 angularVelocity { get { return m_AngularVelocity; } set { m_AngularVelocity = value; } }
		public Vector3 centerOfMass { get { return m_CenterOfMass; } set { m_CenterOfMass = value; } }
		public float mass { get { return m_Mass; } set { m_Mass = value; } }
		public bool isKinematic { get { return m_IsKinematic; } set { m_IsKinematic = value; } }
		public RigidbodyInterpolation interpolation { get { return m_Interpolation; } set { m_Interpolation = value; } }
		public CollisionDetectionMode collisionDetectionMode { get { return m_CollisionDetectionMode; } set { m_CollisionDetectionMode = value; } }

		public void AddForce(Vector3 force)
		{
			AddForce(force, ForceMode.Force);
		}

		public void AddForce(float x, float y, float z)
		{
			AddForce(new Vector3(x, y, z), ForceMode.Force);
		}

		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (!m_IsKinematic)
			{
				m_Velocity += VelocityChange(force, mode);
				m_Sleeping = false;
			}
		}

		public void AddTorque(Vector3 torque)
		{
			if (!m_IsKinematic)
			{
				// Torque is divided by mass, not by Unity's inertia tensor.
				m_AngularVelocity += VelocityChange(torque, ForceMode.Force);
				m_Sleeping = false;
			}
		}

		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
		{
			Vector3 away = transform.position - explosionPosition;
			float distance = away.magnitude;
			if (distance <= explosionRadius)
			{
				// Pushed as an impulse from the object's position, where Unity's three-argument
				// call uses ForceMode.Force.
				AddForce(away.normalized * explosionForce * (1f - distance / explosionRadius), ForceMode.Impulse);
			}
		}

		Vector3 VelocityChange(Vector3 force, ForceMode mode)
		{
			switch (mode)
			{
				case ForceMode.VelocityChange: return force;
				case ForceMode.Impulse: return force / m_Mass;
				case ForceMode.Acceleration: return force * Time.fixedDeltaTime;
				default: return force * Time.fixedDeltaTime / m_Mass;
			}
		}

		public void MoveRotation(Quaternion rotation)
		{
			transform.rotation = rotation;
		}

		public void Sleep()
		{
			m_Sleeping = true;
			m_Velocity = Vector3.zero;
			m_AngularVelocity = Vector3.zero;
		}

		public void WakeUp()
		{
			m_Sleeping = false;
		}
	}

	public class Camera : Behaviour
	{
		[SerializeField] Color m_BackgroundColor = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0f);
		[SerializeField] Matrix4x4 m_ProjectionMatrix = new Matrix4x4 { m00 = 1f, m11 = 1f, m22 = 1f, m33 = 1f };

		public Color backgroundColor { get { return m_BackgroundColor; } set { m_BackgroundColor = value; } }
		public Matrix4x4 projectionMatrix { get { return m_ProjectionMatrix; } set { m_ProjectionMatrix = value; } }

		// The camera tagged MainCamera; without one, a placeholder camera of that tag.
		public static Camera main
		{
			get { return GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>(); }
		}

		// An orthographic view one unit high each way from its centre, the screen's height spanning two units.
		static float PixelsPerUnit { get { return Screen.height / 2f; } }

		/// <summary>
		/// A fixed orthographic mapping that ignores projectionMatrix: with the camera at the
		/// origin and unrotated, a point at (1, 0, 5) lands at x 1 * 568 + 320 = 888, y 568.
		/// </summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			return new Vector3(local.x * PixelsPerUnit + Screen.width / 2f, local.y * PixelsPerUnit + Screen.height / 2f, local.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 local = new Vector3((position.x - Screen.width / 2f) / PixelsPerUnit, (position.y - Screen.height / 2f) / PixelsPerUnit, position.z);
			return transform.position + transform.rotation * local;
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0f)), transform.rotation * Vector3.forward);
		}

		internal Plane[] FrustumPlanes()
		{
			float halfWidth = Screen.width / 2f / PixelsPerUnit;
			Vector3[] normals = { new Vector3(1f, 0f, 0f), new Vector3(-1f, 0f, 0f), Vector3.up, -Vector3.up, Vector3.forward, -Vector3.forward };
			float[] distances = { halfWidth, halfWidth, 1f, 1f, -0.3f, 1000f };
			Plane[] planes = new Plane[6];
			for (int i = 0; i < 6; i++)
			{
				Vector3 normal = transform.rotation * normals[i];
				planes[i] = new Plane(normal, distances[i] - Vector3.Dot(normal, transform.position));
			}
			return planes;
		}
	}

	public class GUILayer : Behaviour
	{
	}

	public class GUITexture : Behaviour
	{
		[SerializeField] Color m_Color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		[SerializeField] Rect m_PixelInset;

		public Color color { get { return m_Color; } set { m_Color = value; } }
		public Rect pixelInset { get { return m_PixelInset; } set { m_PixelInset = value; } }
	}

	// Nothing is drawn, so a clip plays for its length of game time and then stops, unless it loops.
	public class Animation : Behaviour
	{
		[SerializeField] AnimationClip m_Clip;
		[NonSerialized] readonly Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();
		[NonSerialized] AnimationState m_Playing;

		public AnimationClip clip
		{
			get
			{
				if (m_Clip == null)
				{
					m_Clip = new AnimationClip { name = name };
				}
				return m_Clip;
			}
			set { m_Clip = value; }
		}

		public AnimationState this[string name]
		{
			get
			{
				AnimationState state;
				// An unknown name makes a blank clip of length 0, unlike Unity, which gives null.
				if (!m_States.TryGetValue(name, out state))
				{
					state = new AnimationState { clip = name == clip.name ? clip : new AnimationClip { name = name } };
					m_States[name] = state;
				}
				return state;
			}
		}

		public bool isPlaying
		{
			get
			{
				if (m_Playing == null)
				{
					return false;
				}
				m_Playing.Follow();
				return m_Playing.clip.wrapMode == WrapMode.Loop || (m_Playing.speed > 0f ? m_Playing.time < m_Playing.length : m_Playing.time > 0f);
			}
		}

		public bool Play()
		{
			return Play(clip.name);
		}

		public bool Play(string animation)
		{
			m_Playing = this[animation];
			m_Playing.Start();
			return true;
		}

		public void Stop()
		{
			m_Playing = null;
			foreach (AnimationState state in m_States.Values)
			{
				state.time = 0f;
			}
		}
	}

	public class AnimationState
	{
		internal AnimationClip clip;
		float m_Time;
		float m_Since;

		public float speed { get; set; } = 1f;
		public float length { get { return clip.length; } }

		public float time
		{
			get { return m_Time; }
			set
			{
				m_Time = value;
				m_Since = Time.time;
			}
		}

		// Playing from the end (or the start, backwards) begins again.
		internal void Start()
		{
			if (speed > 0f ? m_Time >= length : m_Time <= 0f)
			{
				m_Time = speed > 0f ? 0f : length;
			}
			m_Since = Time.time;
		}

		internal void Follow()
		{
			m_Time += (Time.time - m_Since) * speed;
			m_Since = Time.time;
		}
	}

	public class AnimationClip : Object
	{
		public float length { get; set; }
		public WrapMode wrapMode { get; set; }
	}

	public class Animator : Behaviour
	{
		[NonSerialized] internal readonly List<string> triggers = new List<string>();

		public void SetTrigger(string name)
		{
			// Only recorded for the host; no state machine runs.
			triggers.Add(name);
		}
	}

	public class ParticleSystem : Component
	{
		[SerializeField] bool m_Loop = true;
		[NonSerialized] bool m_Playing;
		[NonSerialized] float m_Time;

		public bool loop { get { return m_Loop; } set { m_Loop = value; } }
		public float time { get { return m_Time; } set { m_Time = value; } }

		public void Play()
		{
			m_Playing = true;
		}

		public void Stop()
		{
			m_Playing = false;
		}

		public void Pause()
		{
			// Same as Stop here, and nothing advances time while playing.
			m_Playing = false;
		}

		public void Clear(bool withChildren = true)
		{
			m_Time = 0f;
			if (withChildren)
			{
				foreach (ParticleSystem child in GetComponentsInChildren<ParticleSystem>())
				{
					child.m_Time = 0f;
				}
			}
		}
	}
}
