// Stands in for the Unity engine (UnityEngine): assets (textures, materials, text), Resources and asset bundles; missing art is a blank placeholder.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		internal byte[] m_Bytes = new byte[0];

		public byte[] bytes { get { return m_Bytes; } }
		public string text { get { return WWW.Decode(m_Bytes); } }
	}

	public class Texture : Object
	{
		internal int m_Width;
		internal int m_Height;

		public int width { get { return m_Width; } }
		public int height { get { return m_Height; } }
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
	}

	public class Texture2D : Texture
	{
		internal byte[] m_Png;

		// A blank texture encodes as the empty image it is.
		public byte[] EncodeToPNG()
		{
			return m_Png ?? new byte[0];
		}
	}

	public class Material : Object
	{
		Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
		Dictionary<string, Vector2> m_Offsets = new Dictionary<string, Vector2>();

		public Texture mainTexture { get; set; }
		public Shader shader { get; set; } = Shader.Find("Diffuse");

		public Vector2 mainTextureOffset
		{
			get { return GetTextureOffset("_MainTex"); }
			set { SetTextureOffset("_MainTex", value); }
		}

		public Color GetColor(string propertyName)
		{
			Color color;
			return m_Colors.TryGetValue(propertyName, out color) ? color : new Color(0f, 0f, 0f, 0f);
		}

		public void SetColor(string propertyName, Color color)
		{
			m_Colors[propertyName] = color;
		}

		public Vector2 GetTextureOffset(string propertyName)
		{
			Vector2 offset;
			return m_Offsets.TryGetValue(propertyName, out offset) ? offset : Vector2.zero;
		}

		public void SetTextureOffset(string propertyName, Vector2 offset)
		{
			m_Offsets[propertyName] = offset;
		}

		internal override Object CloneAsset()
		{
			Material copy = (Material)base.CloneAsset();
			copy.m_Colors = new Dictionary<string, Color>(m_Colors);
			copy.m_Offsets = new Dictionary<string, Vector2>(m_Offsets);
			return copy;
		}
	}

	// Shaders are art, so a shader is a blank one of the asked name, the same one each time.
	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

		public static Shader Find(string name)
		{
			Shader shader;
			if (!shaders.TryGetValue(name, out shader))
			{
				shader = new Shader { name = name };
				shaders[name] = shader;
			}
			return shader;
		}
	}

	public class Mesh : Object
	{
		public Bounds bounds { get; set; }
	}

	public class Sprite : Object
	{
	}

	public class PhysicMaterial : Object
	{
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		// A text file in one of the host's resource folders is a TextAsset; anything else is a blank placeholder, the same one each time.
		public static Object Load(string path, Type systemTypeInstance)
		{
			string key = path + ":" + systemTypeInstance.FullName;
			Object asset;
			if (!loaded.TryGetValue(key, out asset) || asset == null)
			{
				asset = LoadText(path, systemTypeInstance) ?? Placeholder(Path.GetFileName(path), systemTypeInstance, path);
				loaded[key] = asset;
			}
			return asset;
		}

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static T Load<T>(string path) where T : Object
		{
			return (T)Load(path, typeof(T));
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			return new T[0];
		}

		public static void UnloadAsset(Object assetToUnload)
		{
			foreach (KeyValuePair<string, Object> pair in new List<KeyValuePair<string, Object>>(loaded))
			{
				if (pair.Value == assetToUnload)
				{
					loaded.Remove(pair.Key);
				}
			}
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			return new AsyncOperation { m_IsDone = true };
		}

		internal static void Clear()
		{
			loaded.Clear();
		}

		static TextAsset LoadText(string path, Type type)
		{
			if (!type.IsAssignableFrom(typeof(TextAsset)))
			{
				return null;
			}
			foreach (string folder in EngineHost.ResourceFolders)
			{
				string directory = Path.GetDirectoryName(Path.Combine(folder, path));
				if (Directory.Exists(directory))
				{
					foreach (string file in Directory.GetFiles(directory, Path.GetFileName(path) + ".*"))
					{
						return new TextAsset { name = Path.GetFileName(path), m_Bytes = File.ReadAllBytes(file) };
					}
				}
			}
			return null;
		}

		// A blank asset of the asked type; a GameObject (the prefab of a component type) that is not in the scene, holding
		// what the host registered for the prefab of this key.
		internal static Object Placeholder(string name, Type type, string key)
		{
			if (type == typeof(GameObject) || type.IsAssignableFrom(typeof(GameObject)) || typeof(Component).IsAssignableFrom(type))
			{
				GameObject prefab = new GameObject(name, false, true);
				Action<GameObject> layout;
				if (EngineHost.prefabLayouts.TryGetValue(key, out layout))
				{
					layout(prefab);
				}
				return typeof(Component).IsAssignableFrom(type) ? (Object)prefab.GetComponent(type) : prefab;
			}
			Object blank = (Object)Activator.CreateInstance(type, true);
			blank.name = name;
			if (blank is Material)
			{
				// A material stands with the blank texture it would show.
				((Material)blank).mainTexture = new Texture2D { name = name };
			}
			return blank;
		}
	}

	// A bundle is a zip archive: an entry named as the asset (with any extension) is a TextAsset, any other name a blank placeholder.
	public class AssetBundle : Object
	{
		internal Dictionary<string, byte[]> m_Entries = new Dictionary<string, byte[]>();
		readonly Dictionary<string, Object> m_Loaded = new Dictionary<string, Object>();

		internal AssetBundle(byte[] zip)
		{
			using (ZipArchive archive = new ZipArchive(new MemoryStream(zip), ZipArchiveMode.Read))
			{
				foreach (ZipArchiveEntry entry in archive.Entries)
				{
					using (MemoryStream content = new MemoryStream())
					{
						entry.Open().CopyTo(content);
						m_Entries[entry.FullName] = content.ToArray();
					}
				}
			}
		}

		public Object Load(string name, Type type)
		{
			string key = name + ":" + type.FullName;
			Object asset;
			if (!m_Loaded.TryGetValue(key, out asset))
			{
				byte[] bytes = null;
				foreach (KeyValuePair<string, byte[]> entry in m_Entries)
				{
					if (entry.Key == name || Path.ChangeExtension(entry.Key, null) == name)
					{
						bytes = entry.Value;
						break;
					}
				}
				asset = bytes != null && type.IsAssignableFrom(typeof(TextAsset)) ? new TextAsset { name = name, m_Bytes = bytes } : Resources.Placeholder(name, type, name);
				m_Loaded[key] = asset;
			}
			return asset;
		}

		public void Unload(bool unloadAllLoadedObjects)
		{
			m_Entries.Clear();
			if (unloadAllLoadedObjects)
			{
				foreach (Object asset in m_Loaded.Values)
				{
					Object.DestroyImmediate(asset);
				}
			}
			m_Loaded.Clear();
		}
	}
}
