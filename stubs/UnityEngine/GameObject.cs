// Stands in for the Unity engine (UnityEngine): GameObject, the holder of components in the scene.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_IsActive = true;
		internal bool m_InScene;
		internal bool m_Placeholder;
		internal bool m_KeepOnLoad;
		internal bool m_Part;
		string m_Tag = "Untagged";
		int m_Layer;

		public GameObject(string name) : this(name, true, false)
		{
		}

		internal GameObject(string name, bool inScene, bool placeholder)
		{
			this.name = name;
			m_InScene = inScene;
			m_Placeholder = placeholder;
			Transform transform = new Transform();
			transform.m_GameObject = this;
			m_Components.Add(transform);
			if (inScene)
			{
				EngineHost.sceneObjects.Add(this);
			}
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return (Transform)m_Components[0]; } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		public string tag { get { return m_Tag; } set { m_Tag = value; } }
		public int layer { get { return m_Layer; } set { m_Layer = value; } }
		public bool activeSelf { get { return m_IsActive; } }

		public bool activeInHierarchy
		{
			get { return m_IsActive && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public bool CompareTag(string tag)
		{
			return m_Tag == tag;
		}

		public void SetActive(bool value)
		{
			m_IsActive = value;
			EngineHost.Refresh(this);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			Component component = AttachComponent(componentType);
			EngineHost.Refresh(this);
			return component;
		}

		internal Component AttachComponent(Type componentType)
		{
			Component component = (Component)Activator.CreateInstance(componentType, true);
			component.m_GameObject = this;
			m_Components.Add(component);
			if (m_InScene && component is MonoBehaviour)
			{
				EngineHost.behaviours.Add((MonoBehaviour)component);
			}
			return component;
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			foreach (Component component in m_Components)
			{
				if (type.IsInstanceOfType(component) && !component.m_Destroyed)
				{
					return component;
				}
			}
			// A placeholder stands for art that is not here: it has every component asked of it; a game script
			// (Assembly-CSharp) gets what a scene would hold in its serialized fields.
			if (m_Placeholder && !type.IsAbstract && type != typeof(Transform))
			{
				// Unity returns null for a component the object lacks; only a placeholder differs
				// here by making one.
				Component component = AttachComponent(type);
				if (type.Assembly.GetName().Name == "Assembly-CSharp")
				{
					EngineHost.FillSerializedFields(component);
				}
				EngineHost.Refresh(this);
				return component;
			}
			return null;
		}

		public Component GetComponent(string type)
		{
			foreach (Component component in m_Components)
			{
				if (component.GetType().Name == type && !component.m_Destroyed)
				{
					return component;
				}
			}
			if (m_Placeholder)
			{
				foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
				{
					Type named = assembly.GetType(type);
					if (named != null && typeof(Component).IsAssignableFrom(named))
					{
						return GetComponent(named);
					}
				}
			}
			return null;
		}

		public T[] GetComponents<T>() where T : Component
		{
			List<T> found = new List<T>();
			foreach (Component component in m_Components)
			{
				if (component is T && !component.m_Destroyed)
				{
					found.Add((T)component);
				}
			}
			return found.ToArray();
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			T found = FindInChildren<T>(this);
			if (found == null && m_Placeholder && activeInHierarchy)
			{
				// Unity gives null here when no active child holds the type; a placeholder makes
				// and returns the component instead.
				found = GetComponent<T>();
			}
			return found;
		}

		static T FindInChildren<T>(GameObject gameObject) where T : Component
		{
			if (!gameObject.activeInHierarchy)
			{
				return null;
			}
			foreach (Component component in gameObject.m_Components)
			{
				if (component is T && !component.m_Destroyed)
				{
					return (T)component;
				}
			}
			foreach (Transform child in gameObject.transform.m_Children)
			{
				T found = FindInChildren<T>(child.gameObject);
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
		{
			List<T> found = new List<T>();
			CollectInChildren(this, includeInactive, found);
			// A placeholder with none has the one asked of it, as GetComponentInChildren gives.
			if (found.Count == 0 && m_Placeholder && (includeInactive || activeInHierarchy) && GetComponent<T>() != null)
			{
				found.Add(GetComponent<T>());
			}
			return found.ToArray();
		}

		static void CollectInChildren<T>(GameObject gameObject, bool includeInactive, List<T> found) where T : Component
		{
			if (!includeInactive && !gameObject.activeInHierarchy)
			{
				return;
			}
			foreach (Component component in gameObject.m_Components)
			{
				if (component is T && !component.m_Destroyed)
				{
					found.Add((T)component);
				}
			}
			foreach (Transform child in gameObject.transform.m_Children)
			{
				CollectInChildren(child.gameObject, includeInactive, found);
			}
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			EngineHost.SendMessage(this, methodName, new object[] { value }, options);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			EngineHost.SendMessage(this, methodName, new object[0], options);
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options)
		{
			EngineHost.SendMessage(this, methodName, new object[0], options);
			foreach (Transform child in transform.m_Children.ToArray())
			{
				child.gameObject.BroadcastMessage(methodName, options);
			}
		}

		// Active scene objects only; a name nobody has is answered with a blank placeholder of that name at the scene root.
		public static GameObject Find(string name)
		{
			int slash = name.IndexOf('/');
			if (slash >= 0)
			{
				return Find(name.Substring(0, slash)).transform.Find(name.Substring(slash + 1)).gameObject;
			}
			foreach (GameObject gameObject in EngineHost.sceneObjects)
			{
				if (gameObject.name == name && gameObject.activeInHierarchy && !gameObject.m_Destroyed)
				{
					return gameObject;
				}
			}
			// Unity returns null for a name no active object has; here the caller always gets an
			// object, added to the scene as a placeholder.
			return new GameObject(name, true, true);
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			GameObject[] found = FindGameObjectsWithTag(tag);
			if (found.Length > 0)
			{
				return found[0];
			}
			// Unity returns null when no active object has the tag; here a placeholder named and
			// tagged with it is made instead.
			GameObject placeholder = new GameObject(tag, true, true);
			placeholder.tag = tag;
			return placeholder;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return EngineHost.sceneObjects.FindAll(gameObject => gameObject.m_Tag == tag && gameObject.activeInHierarchy && !gameObject.m_Destroyed).ToArray();
		}

		// Copies this hierarchy without running any message; map gets each original object's copy.
		internal GameObject CloneHierarchy(Transform parent, Dictionary<Object, Object> map)
		{
			GameObject clone = new GameObject(name, true, m_Placeholder);
			clone.m_IsActive = m_IsActive;
			clone.m_Part = m_Part;
			clone.m_Tag = m_Tag;
			clone.m_Layer = m_Layer;
			map[this] = clone;
			map[transform] = clone.transform;
			clone.transform.m_Parent = parent;
			if (parent != null)
			{
				parent.m_Children.Add(clone.transform);
			}
			CopySerializedFields(transform, clone.transform, map);
			for (int i = 1; i < m_Components.Count; i++)
			{
				if (!m_Components[i].m_Destroyed)
				{
					map[m_Components[i]] = clone.AttachComponent(m_Components[i].GetType());
				}
			}
			foreach (Transform child in transform.m_Children)
			{
				child.gameObject.CloneHierarchy(clone.transform, map);
			}
			return clone;
		}
	}
}
