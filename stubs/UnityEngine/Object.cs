// Stands in for the Unity engine (UnityEngine): Object, the base of every engine object, with cloning and destruction.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] internal bool m_Destroyed;
		[NonSerialized] string m_Name = "";

		public string name
		{
			get { return this is Component ? ((Component)this).gameObject.name : m_Name; }
			set
			{
				if (this is Component)
				{
					((Component)this).gameObject.name = value;
				}
				else
				{
					m_Name = value;
				}
			}
		}

		public static Object Instantiate(Object original)
		{
			// A null original throws ArgumentException in Unity. Here it reaches CloneAsset on
			// null and throws NullReferenceException.
			GameObject gameObject = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			if (gameObject == null)
			{
				Object copy = original.CloneAsset();
				copy.m_Name = original.m_Name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject clone = gameObject.CloneHierarchy(null, map);
			clone.name = gameObject.name + "(Clone)";
			clone.transform.position = gameObject.transform.position;
			clone.transform.rotation = gameObject.transform.rotation;
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (pair.Key is Component && !(pair.Key is Transform))
				{
					CopySerializedFields(pair.Key, pair.Value, map);
				}
			}
			EngineHost.Refresh(clone);
			return map[original];
		}

		internal virtual Object CloneAsset()
		{
			return (Object)MemberwiseClone();
		}

		public static void Destroy(Object obj)
		{
			if (obj != null)
			{
				EngineHost.pendingDestroy.Add(obj);
			}
		}

		public static void DestroyObject(Object obj)
		{
			Destroy(obj);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (obj != null)
			{
				EngineHost.DestroyNow(obj);
			}
		}

		public static void DontDestroyOnLoad(Object target)
		{
			// Unity accepts any Object and warns when the GameObject is not a root. Here the cast
			// throws for an Object that is neither a GameObject nor a Component, and there is no
			// check for a root object.
			GameObject gameObject = target as GameObject ?? ((Component)target).gameObject;
			gameObject.m_KeepOnLoad = true;
		}

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = (object)x == null || x.m_Destroyed;
			bool yNull = (object)y == null || y.m_Destroyed;
			if (xNull || yNull)
			{
				return xNull && yNull;
			}
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !(x == y);
		}

		public static implicit operator bool(Object exists)
		{
			return exists != null;
		}

		public override bool Equals(object other)
		{
			return other is Object ? this == (Object)other : other == null && m_Destroyed;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		// The fields Unity serializes: public or [SerializeField], not [NonSerialized], of a type it can store.
		internal static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (Type declaring = type; declaring != null && declaring != typeof(Object); declaring = declaring.BaseType)
			{
				foreach (FieldInfo field in declaring.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!field.IsDefined(typeof(NonSerializedAttribute), false) && !field.IsInitOnly && (field.IsPublic || field.IsDefined(typeof(SerializeField), false)) && IsSerializable(field.FieldType))
					{
						yield return field;
					}
				}
			}
		}

		internal static bool IsSerializable(Type type)
		{
			Type element = ElementType(type);
			if (element != null)
			{
				return ElementType(element) == null && IsSerializable(element);
			}
			if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type))
			{
				return true;
			}
			if (type.Assembly == typeof(Object).Assembly)
			{
				return type.IsValueType;
			}
			return type.IsDefined(typeof(SerializableAttribute), false) && !type.IsGenericType && !type.IsAbstract && type.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(type);
		}

		// The element type of an array or List<T>, else null.
		internal static Type ElementType(Type type)
		{
			if (type.IsArray)
			{
				return type.GetElementType();
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				return type.GetGenericArguments()[0];
			}
			return null;
		}

		internal static void CopySerializedFields(object source, object target, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo field in SerializedFields(source.GetType()))
			{
				field.SetValue(target, CopyValue(field.GetValue(source), map, 0));
			}
		}

		// Unity stores serialized data by value, to a depth of seven; references to objects inside a cloned hierarchy point at their clones.
		static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
		{
			if (value == null || depth > 7)
			{
				return null;
			}
			if (value is Object)
			{
				Object mapped;
				return map.TryGetValue((Object)value, out mapped) ? mapped : value;
			}
			Type type = value.GetType();
			if (type.IsPrimitive || type.IsEnum || value is string || type.Assembly == typeof(Object).Assembly)
			{
				return value;
			}
			if (value is Array)
			{
				Array array = (Array)value;
				Array arrayCopy = Array.CreateInstance(type.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
				{
					arrayCopy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
				}
				return arrayCopy;
			}
			if (value is IList)
			{
				IList listCopy = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value)
				{
					listCopy.Add(CopyValue(item, map, depth + 1));
				}
				return listCopy;
			}
			object copy = Activator.CreateInstance(type, true);
			foreach (FieldInfo field in SerializedFields(type))
			{
				field.SetValue(copy, CopyValue(field.GetValue(value), map, depth + 1));
			}
			return copy;
		}
	}
}
