// Stands in for the Unity engine (UnityEngine): Component, Behaviour and Transform with the real hierarchy maths.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		[NonSerialized] internal GameObject m_GameObject;
		[NonSerialized] internal bool m_Awoken;
		[NonSerialized] internal bool m_EnabledNow;
		[NonSerialized] internal bool m_Started;

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject.transform; } }
		public Collider collider { get { return m_GameObject.collider; } }
		public Rigidbody rigidbody { get { return m_GameObject.rigidbody; } }
		public Renderer renderer { get { return m_GameObject.renderer; } }
		public Animation animation { get { return m_GameObject.animation; } }
		public ParticleSystem particleSystem { get { return m_GameObject.GetComponent<ParticleSystem>(); } }
		public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }

		public bool CompareTag(string tag)
		{
			return m_GameObject.CompareTag(tag);
		}

		public T GetComponent<T>() where T : Component
		{
			return m_GameObject.GetComponent<T>();
		}

		public Component GetComponent(string type)
		{
			return m_GameObject.GetComponent(type);
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			return m_GameObject.GetComponentInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			return m_GameObject.GetComponentsInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
		{
			return m_GameObject.GetComponentsInChildren<T>(includeInactive);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			m_GameObject.SendMessage(methodName, value, options);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			m_GameObject.SendMessage(methodName, options);
		}
	}

	public class Behaviour : Component
	{
		[SerializeField] bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				m_Enabled = value;
				EngineHost.Refresh(m_GameObject);
			}
		}
	}

	public class Transform : Component, IEnumerable
	{
		[SerializeField] Vector3 m_LocalPosition;
		[SerializeField] Quaternion m_LocalRotation = Quaternion.identity;
		[SerializeField] Vector3 m_LocalScale = Vector3.one;
		[NonSerialized] internal Transform m_Parent;
		[NonSerialized] internal readonly List<Transform> m_Children = new List<Transform>();

		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
		public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
		public Vector3 localEulerAngles { get { return m_LocalRotation.eulerAngles; } set { m_LocalRotation = Quaternion.Euler(value); } }
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

		public Vector3 position
		{
			get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
			set { m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
			set { m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
		}

		internal Vector3 lossyScale
		{
			get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); }
		}

		public Transform parent
		{
			get { return m_Parent; }
			set { SetParent(value); }
		}

		public int childCount { get { return m_Children.Count; } }

		// A placeholder stands for art with the children asked of it: one past the last is a blank one.
		public Transform GetChild(int index)
		{
			// Unity throws for an index past the children; here only a transform that is not a
			// placeholder does.
			while (m_GameObject.m_Placeholder && index >= m_Children.Count)
			{
				Transform child = new GameObject(name, m_GameObject.m_InScene, true).transform;
				child.m_Parent = this;
				m_Children.Add(child);
			}
			return m_Children[index];
		}

		// Keeps the world position, rotation and scale, as Unity does.
		public void SetParent(Transform parent)
		{
			Vector3 worldPosition = position;
			Quaternion worldRotation = rotation;
			Vector3 worldScale = lossyScale;
			if (m_Parent != null)
			{
				m_Parent.m_Children.Remove(this);
			}
			m_Parent = parent;
			if (parent != null)
			{
				parent.m_Children.Add(this);
			}
			position = worldPosition;
			rotation = worldRotation;
			Vector3 parentScale = parent == null ? Vector3.one : parent.lossyScale;
			m_LocalScale = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
			EngineHost.Refresh(m_GameObject);
		}

		public Vector3 TransformPoint(Vector3 position)
		{
			Vector3 inParent = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, position);
			return m_Parent == null ? inParent : m_Parent.TransformPoint(inParent);
		}

		internal Vector3 InverseTransformPoint(Vector3 position)
		{
			Vector3 inParent = m_Parent == null ? position : m_Parent.InverseTransformPoint(position);
			Vector3 unscaled = Quaternion.Inverse(m_LocalRotation) * (inParent - m_LocalPosition);
			return new Vector3(Divide(unscaled.x, m_LocalScale.x), Divide(unscaled.y, m_LocalScale.y), Divide(unscaled.z, m_LocalScale.z));
		}

		static float Divide(float value, float scale)
		{
			return scale == 0f ? 0f : value / scale;
		}

		// A path nobody has is answered with blank placeholder children of those names; a layout's part has none.
		public Transform Find(string name)
		{
			Transform found = this;
			foreach (string part in name.Split('/'))
			{
				Transform child = found.m_Children.Find(candidate => candidate.name == part && !candidate.m_Destroyed);
				if (child == null && found.m_GameObject.m_Part)
				{
					return null;
				}
				// Unity's Find gives null here instead of making a child.
				if (child == null)
				{
					child = new GameObject(part, found.m_GameObject.m_InScene, true).transform;
					child.m_Parent = found;
					found.m_Children.Add(child);
				}
				found = child;
			}
			return found;
		}

		public Transform FindChild(string name)
		{
			return Find(name);
		}

		public IEnumerator GetEnumerator()
		{
			return m_Children.ToArray().GetEnumerator();
		}
	}
}
