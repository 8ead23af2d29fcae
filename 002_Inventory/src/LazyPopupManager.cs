/*
 * Keeps a registry of popups by name and creates, shows, layers and closes their instances on
 * demand. Descriptions are added with AddPopup. Open builds the instance from resources or an
 * asset bundle depending on the mode, parents it under one of two anchors, re-stacks all instances
 * in depth, pauses the game if asked and plays a PopupTransition. Close plays the closing
 * transition, and PostClose then destroys or hides the instance, resumes the game and runs the
 * one-shot last action stored at Open. Observers registered with RegisterOpenEvent are called on
 * every Open of a registered name.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class LazyPopupManager : MonoBehaviour
{
	public class PopupDescription
	{
		public String Name;
		public String PrefabPath;
		public LazyMode Mode;
		public AssetStorage Storage;
		public bool GamePause; 
		public Action onLastAction;
		public bool useFixedAnchor;
		
		public PopupDescription(SolreVel.PopupName name, String path, bool gamePause = true, LazyMode mode = LazyMode.Always, AssetStorage storage = AssetStorage.Inner, bool useFixedAnchor = false)
		{
			Name = name.ToString();
			PrefabPath = path;
			Mode = mode;
			GamePause = gamePause;
			Storage = storage;

            onLastAction = null;
			
			this.useFixedAnchor = useFixedAnchor;
		}

        /// <summary>
        /// Runs the callback at most once per Open, since it is cleared after invoking; a second
        /// PostClose does nothing here.
        /// </summary>
        public void PerfomLastAction()
        {
            if(null != onLastAction)
            {
                onLastAction.Invoke();
                onLastAction = null;
            }
        }
	}
	
	public enum AssetStorage
	{
		Inner,
		AssetBundlePackage,
	};
	
	/// <summary>
	/// Open creates instances only for Always and Once. PostClose destroys Always instances and
	/// only hides the rest, so a Once instance is kept for reuse.
	/// </summary>
	public enum LazyMode
	{
		None,
		Preload,
		Once,
		Always,
	}
	
	/// <summary>
	/// Set in Awake, so the last manager to wake becomes Instance.
	/// </summary>
	static LazyPopupManager instance;
	
	#region Variable for Away
	Dictionary<String, PopupDescription> descDic = new Dictionary<string, PopupDescription>();
	Dictionary<String, GameObject> instanceDic = new Dictionary<string, GameObject>();
	/// <summary>
	/// Scratch map that CreateInstance fills and then assigns as the next instanceDic.
	/// </summary>
	Dictionary<String, GameObject> instanceSubDic = new Dictionary<string, GameObject>();
	
	List<Action<string>> openObserverList;

	readonly float layerDistance = -400f;
	GameObject fixedAnchor;
	public GameObject flexibleAnchor;
	#endregion
	
	public static LazyPopupManager Instance { get { return instance; } }
	
	void Awake()
	{
		instance = this;
		openObserverList = new List<Action<string>>();
		
		fixedAnchor = GameUtility.FindRecursively(gameObject, "Fixed Anchor");
		flexibleAnchor = GameUtility.FindRecursively(gameObject, "Flexible Anchor");
	}
	
	public void AddPopup(PopupDescription desc)
	{
		// A duplicate name keeps the first description and only logs a warning.
		if(descDic.ContainsKey(desc.Name))
		{
			OcDebug.LogWarning("Same popup already : "+desc.Name);
			return;
		}
		
		descDic.Add(desc.Name, desc);
	}

	public void RegisterOpenEvent(Action<string> action)
	{
		openObserverList.Add(action);
	}
	
	void NotifyOpenEvent(string name)
	{
		foreach(Action<string> a in openObserverList)
		{
			a.Invoke(name);
		}
	}
	
	public bool IsOpenedAny()
	{
		foreach(KeyValuePair<string, GameObject> obj in instanceDic)
		{
			if(obj.Value.activeSelf) return true;
		}
		return false;
	}
	
	public bool IsClosedAll()
	{
		return (IsOpenedAny() == false);
	}

	public virtual bool IsOpened(SolreVel.PopupName popupName)
	{
		if(instanceDic.ContainsKey(popupName.ToString()) == false)
		{
			return false;
		}
		
		return instanceDic[popupName.ToString()].activeSelf;
	}
	
	public bool IsGamePauseByAnyOpened()
	{
		foreach(KeyValuePair<string, GameObject> obj in instanceDic)
		{
			// Instances with no registered description are skipped rather than throwing.
			if(obj.Value.activeSelf && descDic.ContainsKey(obj.Key) && descDic[obj.Key].GamePause)
			{
				OcDebug.LogDebug("Game is Pause By "+obj.Key+" opened");
				return true;
			}
		}
		return false;
	}
	
	public GameObject GetOpenedPopup(SolreVel.PopupName name)
	{
		string sName = name.ToString();
		if(!instanceDic.ContainsKey(sName))
		{
			return null;
		}
		return instanceDic[sName];
	}
	
	public virtual GameObject Open(SolreVel.PopupName popupName, Action lastAction = null)
	{
		return Open(popupName, true, lastAction);
	}

	public virtual T Open<T>(SolreVel.PopupName popupName, Action lastAction = null) where T : MonoBehaviour
	{
		return Open(popupName, true, lastAction).GetComponent<T>();
	}
	
	public virtual GameObject Open(SolreVel.PopupName name, bool transitionEffect, Action lastAction = null)
	{
		string sName = name.ToString();
		if(!descDic.ContainsKey(sName))
		{
			OcDebug.LogError("Not Find Popup : " + sName);
			return null;
		}
		
		//pupup instance create
		PopupDescription desc = descDic[sName];
		// For None and Preload nothing is created here, so the instance must already be in
		// instanceDic.
		if(desc.Mode == LazyMode.Always || desc.Mode == LazyMode.Once)
		{
			CreateInstance(desc);
		}
		
		// Observers are told before the early return below, so they also hear Open for a popup
		// that is already showing.
		NotifyOpenEvent(sName);

		// Replaces any earlier last action, even when the popup is already open.
		desc.onLastAction = lastAction;
		OcDebug.LogDebug( string.Format("Popup Open : {0}", sName) );
		
		GameObject obj = instanceDic[sName];
		// An already active popup is returned as is, with no re-layering, pause or transition.
		if(obj.activeSelf) { return obj; }
		
		//Setting activating
		obj.SetActive(true);
		SortLayer();
		
		if(desc.GamePause)
		{
			GPBaseGamePause.TryGamePause();
		}
		
		PopupTransition tr = obj.GetComponent<PopupTransition>();
		
		if(null == tr)
		{
			OcDebug.LogWarning( string.Format("Not Find PopupTransition Component at {0} Popup!", name) );
			// A popup without a PopupTransition still opens, using an added UpDown transition.
			tr = obj.AddComponent<PopupTransition>();
			tr.Transition = PopupTransition.TransitionType.UpDown;
		}
		
		tr.Open();
		
		obj.SendMessage("OnOpenPopupMessage", SendMessageOptions.DontRequireReceiver);
		return obj;
	}
	
	public void Close(SolreVel.PopupName name, bool manualFinish = false)
	{
		string sName = name.ToString();
		if(!descDic.ContainsKey(sName))
		{
			return;
		}
		
		if(!instanceDic.ContainsKey(sName))
		{
			return;
		}
		
		GameObject obj = instanceDic[sName];
		
		obj.SendMessage("OnClosePopupMessage", SendMessageOptions.DontRequireReceiver);
		
		PopupTransition tr = obj.GetComponent<PopupTransition>();
		
		// With manualFinish no handler is attached, so cleanup waits until the caller invokes
		// Finish.
		if(!manualFinish)
		{
			tr.OnCloseFinished = () => { PostClose(name); };
		}
		tr.Close();
        
        if(AppEnvironment.Instance.IsSocialMode())
        {
    		GameLobby_Main.Instance.ResetGameLobbyInfo();		
        }
	}
		
	public void Finish(SolreVel.PopupName name)
	{
		PostClose(name);
	}
	
	void PostClose(SolreVel.PopupName name)
	{
		string sName = name.ToString();
		OcDebug.LogDebug(string.Format("Popup Close : {0}", sName));
				
		// A name missing from descDic, or a non-Always popup missing from instanceDic, lands in
		// the catch and is only logged.
		try
		{
		PopupDescription des = descDic[sName];
		if(des.Mode == LazyMode.Always)
		{
			DestroyInstance(des);
		}
		else
		{
			instanceDic[sName].SetActive(false);
		}
		
		BlockButtonController.UnBlock();
		
		if(des.GamePause)
		{
			GPBaseGamePause.TryGameResume();
		}
		
		des.PerfomLastAction();
        }
        catch(System.Collections.Generic.KeyNotFoundException e)
        {
            OcDebug.LogWarning(string.Format("PopupCose[{0}] : {1}", sName, e.Message));
        }
	}
	
	void CreateInstance(PopupDescription desc)
	{
		if(instanceDic.ContainsKey(desc.Name))
		{
			return;
		}
		
		GameObject instance; 
		
		if(desc.Storage == AssetStorage.Inner)
		{
			instance = GameUtility.InstantiateResources(desc.PrefabPath);
		}
		else
		{
			// Asset bundle paths are read as two segments, bundle name then asset name, e.g. "a/b"
			// loads asset b from bundle a.
			string[] path = desc.PrefabPath.Split('/');

			instance = Instantiate(AssetBundlePatchManager.Instance.Load<GameObject>(path[0], path[1])) as GameObject;
		}
		
		if(null == instance)
		{
            ErrorReporter.Instance.SendReport(string.Format("Popup Instantiate Fail({0})", desc.Name), UnityEngine.StackTraceUtility.ExtractStackTrace(), LogType.Error);
		}
		
		//부모 객체의 transform에 맞춰서 gameobject 적용후 로컬 좌표를 초기화.
		instance.transform.parent = desc.useFixedAnchor ? fixedAnchor.transform : flexibleAnchor.transform;
		instance.transform.rotation = Quaternion.identity;
		instance.transform.localScale = Vector3.one;
		instance.name = desc.Name;
		instance.SetActive(false);
		
		// Builds a fresh dictionary and swaps it in instead of adding in place, so a loop already
		// enumerating the old instanceDic is not disturbed.
		instanceSubDic = new Dictionary<string, GameObject>();
		foreach(var pair in instanceDic)
		{
			instanceSubDic.Add(pair.Key, pair.Value);
		}
		instanceSubDic.Add(desc.Name, instance);
		
		instanceDic = instanceSubDic;
	}
	
	void DestroyInstance(PopupDescription desc)
	{
		if(instanceDic.ContainsKey(desc.Name) == false)
			return;
		
		GameObject instance = instanceDic[desc.Name];
		instanceDic.Remove(desc.Name);
		// The entry is removed first so no later lookup finds the destroyed object; unused assets
		// are then unloaded to free its resources.
		NGUITools.DestroyImmediate(instance); // NGUI에서만 작동하는 리소스해제 함수
		Resources.UnloadUnusedAssets();
	}
	
	void SortLayer()
	{
		//뒤에 열린 객체가 가장 깊은 레이어로 설정됨. 
		int count = 0;
		
		foreach(var pair in instanceDic)
		{
			GameObject obj = pair.Value;
			// The n-th enumerated instance gets z = -400 × n, active or not; for example, the
			// third sits at -1200.
			obj.transform.localPosition = new Vector3(0, 0, layerDistance * ++count);
		}
	}
	
	public void Pause()
	{
		// Only active popups receive the message, and a popup without a receiver is not an error.
		foreach(GameObject obj in instanceDic.Values)
		{
			if(obj.activeSelf)
			{
				obj.SendMessage("OnPausePopup", SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	public void Resume()
	{
		foreach(GameObject obj in instanceDic.Values)
		{
			if(obj.activeSelf)
			{
				obj.SendMessage("OnResumePopup", SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
