// Stands in for the Unity engine (UnityEngine): the part of the engine a host program drives (scenes, frames, the device side) and the engine's own bookkeeping.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
	public static class EngineHost
	{
		static string dataFolder = Path.Combine(Path.GetTempPath(), "UnityEngineData");

		// Application.persistentDataPath and PlayerPrefs live here.
		public static string DataFolder
		{
			get { return dataFolder; }
			set
			{
				dataFolder = value;
				PlayerPrefs.prefs = null;
			}
		}

		// Resources.Load(path) reads <folder>/<path>.* from these folders.
		public static List<string> ResourceFolders = new List<string>();
		public static RuntimePlatform Platform = RuntimePlatform.WindowsEditor;
		public static NetworkReachability InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static List<string> OpenedUrls = new List<string>();
		public static bool QuitRequested;

		static readonly Dictionary<string, Type[]> scenes = new Dictionary<string, Type[]>();
		static readonly Dictionary<string, Action> sceneLayouts = new Dictionary<string, Action>();
		internal static readonly Dictionary<string, Action<GameObject>> prefabLayouts = new Dictionary<string, Action<GameObject>>();
		static bool loading;
		internal static readonly Dictionary<string, Func<object[], object>> javaAnswers = new Dictionary<string, Func<object[], object>>();

		internal static List<GameObject> sceneObjects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Invocation> invokes = new List<Invocation>();
		internal static List<Object> pendingDestroy = new List<Object>();
		internal static List<(string, AsyncOperation)> pendingLoads = new List<(string, AsyncOperation)>();
		internal static string loadedLevelName = "";

		internal class Invocation
		{
			public MonoBehaviour owner;
			public string methodName;
			public float time;
			public float repeatRate;
		}

		public static void RegisterScene(string name, params Type[] rootScripts)
		{
			RegisterScene(name, null, rootScripts);
		}

		// What the scene holds beyond its root scripts (objects, their scripts, tags, values): layout builds it as the
		// scene loads, before any of its objects wakes.
		public static void RegisterScene(string name, Action layout, params Type[] rootScripts)
		{
			scenes[name] = rootScripts;
			sceneLayouts[name] = layout;
		}

		// What a prefab holds (its scripts, children, tags, values): layout builds it on the prefab when a Resources path
		// or an asset bundle's asset of this name is first loaded.
		public static void RegisterPrefab(string name, Action<GameObject> layout)
		{
			prefabLayouts[name] = layout;
		}

		// A part of a scene or prefab that is not art (a grid that its script fills, say): a real object under parent
		// that holds only what the layout gives it, and, as in Unity, finds no child that it lacks.
		public static GameObject Part(Transform parent, string name)
		{
			GameObject part = new GameObject(name, parent.gameObject.m_InScene, false);
			part.m_Part = true;
			part.transform.m_Parent = parent;
			parent.m_Children.Add(part.transform);
			return part;
		}

		// A script as a scene or prefab holds it on the object: its serialized fields filled as the scene would fill them.
		public static T Hold<T>(GameObject holder) where T : Component
		{
			return (T)Hold(holder, typeof(T));
		}

		public static Component Hold(GameObject holder, Type type)
		{
			Component script = holder.AttachComponent(type);
			FillSerializedFields(script);
			Refresh(holder);
			return script;
		}

		// Every Java method of this name answers with what answer gives for the call's arguments.
		public static void SetJavaAnswer(string method, Func<object[], object> answer)
		{
			javaAnswers[method] = answer;
		}

		// What the Java side's UnitySendMessage does: calls the method on the named active object's components.
		public static void UnitySendMessage(string objectName, string method, string message)
		{
			GameObject target = sceneObjects.Find(gameObject => gameObject.name == objectName && gameObject.activeInHierarchy && !gameObject.m_Destroyed);
			if (target == null)
			{
				Debug.LogError("UnitySendMessage: object " + objectName + " not found");
				return;
			}
			SendMessage(target, method, new object[] { message }, SendMessageOptions.RequireReceiver);
		}

		// A tap on the immediate-mode GUI button of this text: one GUI event, in which the scripts' OnGUI runs with that button pressed.
		public static void ClickGuiButton(string text)
		{
			GUI.clicked = text;
			SendToAll("OnGUI", new object[0]);
			GUI.clicked = null;
		}

		// What the device does when the application goes to or comes back from the background.
		public static void Pause(bool paused)
		{
			SendToAll("OnApplicationPause", new object[] { paused });
		}

		public static void RunFrame()
		{
			Time.Advance();
			Input.Advance();
			foreach ((string scene, AsyncOperation operation) in pendingLoads.ToArray())
			{
				pendingLoads.RemoveAt(0);
				LoadScene(scene);
				operation.m_IsDone = true;
			}
			foreach (MonoBehaviour behaviour in behaviours.ToArray())
			{
				if (behaviour.m_EnabledNow && !behaviour.m_Started && !behaviour.m_Destroyed)
				{
					behaviour.m_Started = true;
					Send(behaviour, "Start");
				}
			}
			ResumeCoroutines(typeof(WaitForFixedUpdate));
			SendToStarted("Update");
			ResumeCoroutines(null);
			RunInvokes();
			SendToStarted("LateUpdate");
			ResumeCoroutines(typeof(WaitForEndOfFrame));
			DestroyPending();
		}

		// Runs frames, a few milliseconds apart, until the condition holds or the time is up.
		public static bool RunUntil(Func<bool> condition, float timeoutSeconds)
		{
			Stopwatch clock = Stopwatch.StartNew();
			while (!condition())
			{
				if (clock.Elapsed.TotalSeconds > timeoutSeconds)
				{
					return false;
				}
				RunFrame();
				Thread.Sleep(5);
			}
			return true;
		}

		// Clears the whole engine state; the registered scenes stay.
		public static void Reset()
		{
			foreach (GameObject gameObject in sceneObjects.ToArray())
			{
				if (gameObject.transform.parent == null)
				{
					DestroyNow(gameObject);
				}
			}
			sceneObjects.Clear();
			behaviours.Clear();
			coroutines.Clear();
			invokes.Clear();
			pendingDestroy.Clear();
			pendingLoads.Clear();
			loadedLevelName = "";
			PlayerPrefs.prefs = null;
			Resources.Clear();
			AndroidJavaObject.Calls.Clear();
			javaAnswers.Clear();
			OpenedUrls.Clear();
			QuitRequested = false;
			Time.Restart();
			Input.touches = new Touch[0];
			Input.keysHeld.Clear();
			Input.mouseButtonsHeld.Clear();
		}

		internal static void LoadScene(string name)
		{
			Type[] rootScripts;
			if (!scenes.TryGetValue(name, out rootScripts))
			{
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			DestroyPending();
			foreach (GameObject gameObject in sceneObjects.ToArray())
			{
				if (gameObject.transform.parent == null && !gameObject.m_KeepOnLoad)
				{
					DestroyNow(gameObject);
				}
			}
			loadedLevelName = name;
			// Every object of the scene is made before any of them wakes, as a scene's objects are; each root stands for
			// the scene's object (art and all), so it has every component asked of it, as a placeholder does.
			loading = true;
			foreach (Type script in rootScripts)
			{
				GameObject root = new GameObject(script.Name, true, true);
				FillSerializedFields(root.AttachComponent(script));
			}
			Action layout;
			if (sceneLayouts.TryGetValue(name, out layout) && layout != null)
			{
				layout();
			}
			loading = false;
			foreach (GameObject root in sceneObjects.ToArray())
			{
				if (root.transform.parent == null && !root.m_KeepOnLoad)
				{
					Refresh(root);
				}
			}
		}

		// What a scene would hold in a script's serialized fields: a blank placeholder for each reference, empty arrays and lists, "" for text.
		internal static void FillSerializedFields(Component script)
		{
			foreach (FieldInfo field in Object.SerializedFields(script.GetType()))
			{
				Type type = field.FieldType;
				object value = field.GetValue(script);
				if (value is Array && IsSceneReference(type.GetElementType()))
				{
					// A reference array the script sized itself holds, in a scene, an object in each slot.
					Array slots = (Array)value;
					for (int i = 0; i < slots.Length; i++)
					{
						if (slots.GetValue(i) == null)
						{
							slots.SetValue(Placeholder(script, field.Name, type.GetElementType()), i);
						}
					}
				}
				if (value != null || field.DeclaringType.Assembly == typeof(Object).Assembly)
				{
					continue;
				}
				Type element = Object.ElementType(type);
				if (type.IsArray)
				{
					field.SetValue(script, Array.CreateInstance(element, 0));
				}
				else if (element != null)
				{
					field.SetValue(script, Activator.CreateInstance(type));
				}
				else if (type == typeof(string))
				{
					field.SetValue(script, "");
				}
				else if (typeof(Component).IsAssignableFrom(type) && type != typeof(Transform) && Holder(script.transform.m_Parent, type) != null)
				{
					// A part of a prefab refers to the script of the object that holds it.
					field.SetValue(script, Holder(script.transform.m_Parent, type));
				}
				else if (IsSceneReference(type))
				{
					field.SetValue(script, Placeholder(script, field.Name, type));
				}
				else if (!type.IsAbstract && !typeof(MonoBehaviour).IsAssignableFrom(type))
				{
					object blank = Activator.CreateInstance(type, true);
					if (blank is Object)
					{
						((Object)blank).name = field.Name;
					}
					field.SetValue(script, blank);
				}
			}
		}

		static Component Holder(Transform transform, Type type)
		{
			for (; transform != null; transform = transform.m_Parent)
			{
				Component holder = transform.gameObject.m_Components.Find(component => type.IsInstanceOfType(component) && !component.m_Destroyed);
				if (holder != null)
				{
					return holder;
				}
			}
			return null;
		}

		static bool IsSceneReference(Type type)
		{
			return type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
		}

		// A blank child object of the script's object standing for what the field refers to.
		static object Placeholder(Component script, string name, Type type)
		{
			GameObject placeholder = new GameObject(name, script.gameObject.m_InScene, true);
			placeholder.transform.m_Parent = script.transform;
			script.transform.m_Children.Add(placeholder.transform);
			if (type == typeof(GameObject))
			{
				return placeholder;
			}
			if (type == typeof(Transform))
			{
				return placeholder.transform;
			}
			return type.IsAbstract ? null : placeholder.AttachComponent(type);
		}

		// Brings every behaviour under root in line with its object's active state: Awake once, then OnEnable/OnDisable as the state changes.
		internal static void Refresh(GameObject root)
		{
			if (!root.m_InScene || root.m_Destroyed || loading)
			{
				return;
			}
			bool active = root.activeInHierarchy;
			foreach (Component component in root.m_Components.ToArray())
			{
				MonoBehaviour behaviour = component as MonoBehaviour;
				if (behaviour == null || behaviour.m_Destroyed)
				{
					continue;
				}
				if (active && !behaviour.m_Awoken)
				{
					behaviour.m_Awoken = true;
					Send(behaviour, "Awake");
				}
				bool enable = active && behaviour.enabled && !behaviour.m_Destroyed && root.activeInHierarchy;
				if (enable != behaviour.m_EnabledNow)
				{
					behaviour.m_EnabledNow = enable;
					Send(behaviour, enable ? "OnEnable" : "OnDisable");
				}
				if (!root.activeInHierarchy)
				{
					StopCoroutines(behaviour);
				}
			}
			foreach (Transform child in root.transform.m_Children.ToArray())
			{
				Refresh(child.gameObject);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.m_Destroyed)
			{
				return;
			}
			GameObject gameObject = obj as GameObject;
			if (gameObject != null)
			{
				foreach (Transform child in gameObject.transform.m_Children.ToArray())
				{
					DestroyNow(child.gameObject);
				}
				foreach (Component component in gameObject.m_Components.ToArray())
				{
					DestroyNow(component);
				}
				Transform parent = gameObject.transform.m_Parent;
				if (parent != null)
				{
					parent.m_Children.Remove(gameObject.transform);
				}
				sceneObjects.Remove(gameObject);
				obj.m_Destroyed = true;
				return;
			}
			MonoBehaviour behaviour = obj as MonoBehaviour;
			if (behaviour != null)
			{
				if (behaviour.m_EnabledNow)
				{
					behaviour.m_EnabledNow = false;
					Send(behaviour, "OnDisable");
				}
				if (behaviour.m_Awoken)
				{
					Send(behaviour, "OnDestroy");
				}
				StopCoroutines(behaviour);
				invokes.RemoveAll(invocation => invocation.owner == behaviour);
				behaviours.Remove(behaviour);
			}
			if (obj is Component && !(obj is Transform))
			{
				((Component)obj).m_GameObject.m_Components.Remove((Component)obj);
			}
			obj.m_Destroyed = true;
		}

		static void DestroyPending()
		{
			while (pendingDestroy.Count > 0)
			{
				Object[] pending = pendingDestroy.ToArray();
				pendingDestroy.Clear();
				foreach (Object obj in pending)
				{
					DestroyNow(obj);
				}
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			Coroutine coroutine = new Coroutine { m_Owner = owner, m_Routine = routine, m_MethodName = methodName };
			coroutines.Add(coroutine);
			Step(coroutine);
			return coroutine;
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine coroutine in coroutines)
			{
				if (coroutine.m_Owner == owner)
				{
					coroutine.m_Done = true;
				}
			}
		}

		static void Step(Coroutine coroutine)
		{
			try
			{
				if (!coroutine.m_Routine.MoveNext())
				{
					coroutine.m_Done = true;
					return;
				}
			}
			catch (Exception exception)
			{
				Debug.LogException(exception);
				coroutine.m_Done = true;
				return;
			}
			object waiting = coroutine.m_Routine.Current;
			if (waiting is IEnumerator)
			{
				waiting = StartCoroutine(coroutine.m_Owner, (IEnumerator)waiting, null);
			}
			if (waiting is WaitForSeconds)
			{
				coroutine.m_ResumeTime = Time.time + ((WaitForSeconds)waiting).m_Seconds;
			}
			coroutine.m_Waiting = waiting;
			coroutine.m_Frame = Time.frameCount;
		}

		// Resumes the coroutines whose wait of this kind is over; null stands for every wait that ends in the update phase.
		static void ResumeCoroutines(Type phase)
		{
			foreach (Coroutine coroutine in coroutines.ToArray())
			{
				if (coroutine.m_Done || coroutine.m_Owner.m_Destroyed)
				{
					coroutine.m_Done = true;
					continue;
				}
				object waiting = coroutine.m_Waiting;
				Type kind = waiting is WaitForEndOfFrame || waiting is WaitForFixedUpdate ? waiting.GetType() : null;
				if (kind != phase || (coroutine.m_Frame == Time.frameCount && phase != typeof(WaitForEndOfFrame)))
				{
					continue;
				}
				bool ready = waiting is WaitForSeconds ? Time.time >= coroutine.m_ResumeTime
					: waiting is WWW ? ((WWW)waiting).isDone
					: waiting is AsyncOperation ? ((AsyncOperation)waiting).isDone
					: waiting is Coroutine ? ((Coroutine)waiting).m_Done
					: true;
				if (ready)
				{
					Step(coroutine);
				}
			}
			coroutines.RemoveAll(coroutine => coroutine.m_Done);
		}

		static void RunInvokes()
		{
			foreach (Invocation invocation in invokes.ToArray())
			{
				if (Time.time < invocation.time || !invokes.Contains(invocation))
				{
					continue;
				}
				if (invocation.repeatRate > 0f)
				{
					invocation.time += invocation.repeatRate;
				}
				else
				{
					invokes.Remove(invocation);
				}
				Send(invocation.owner, invocation.methodName);
			}
		}

		// Calls a message method, public or private, declared on the behaviour's class or a base; an exception is logged and the frame goes on.
		internal static bool Send(MonoBehaviour behaviour, string methodName, params object[] arguments)
		{
			MethodInfo method = FindMethod(behaviour.GetType(), methodName, arguments.Length);
			if (method == null && arguments.Length == 1)
			{
				method = FindMethod(behaviour.GetType(), methodName, 0);
			}
			if (method == null)
			{
				return false;
			}
			try
			{
				method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : arguments, null);
			}
			catch (Exception exception)
			{
				Debug.LogException(exception);
			}
			return true;
		}

		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

		internal static MethodInfo FindMethod(Type type, string methodName, int parameterCount)
		{
			MethodInfo found;
			if (methods.TryGetValue((type, methodName, parameterCount), out found))
			{
				return found;
			}
			for (Type declaring = type; found == null && declaring != typeof(MonoBehaviour) && declaring != null; declaring = declaring.BaseType)
			{
				found = declaring.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(method => method.Name == methodName && method.GetParameters().Length == parameterCount && !method.ContainsGenericParameters);
			}
			methods[(type, methodName, parameterCount)] = found;
			return found;
		}

		// Inactive objects get no messages; disabled behaviours do.
		internal static void SendMessage(GameObject gameObject, string methodName, object[] arguments, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component component in gameObject.m_Components.ToArray())
			{
				if (component is MonoBehaviour && !component.m_Destroyed && gameObject.activeInHierarchy)
				{
					received |= Send((MonoBehaviour)component, methodName, arguments);
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		// Update and LateUpdate go to the enabled behaviours that have started.
		static void SendToStarted(string methodName)
		{
			foreach (MonoBehaviour behaviour in behaviours.ToArray())
			{
				if (behaviour.m_EnabledNow && behaviour.m_Started && !behaviour.m_Destroyed)
				{
					Send(behaviour, methodName);
				}
			}
		}

		internal static void SendToAll(string methodName, object[] arguments)
		{
			foreach (MonoBehaviour behaviour in behaviours.ToArray())
			{
				if (behaviour.m_EnabledNow && !behaviour.m_Destroyed)
				{
					Send(behaviour, methodName, arguments);
				}
			}
		}
	}
}
