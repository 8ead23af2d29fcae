/*
 * Persistent scene object that exposes itself through a static Instance, holds the NetManager and
 * MissionManager components and draws debug UI. Instance and both manager properties are filled
 * only in Awake, which also starts a two-minute repeating log save. Outside the real launching
 * zone, Start enables debug logging and OnGUI adds log-sending and user-data buttons. OnGUI then
 * stacks title and serial labels through AutoLabel, which advances a shared row index.
 */
using UnityEngine;

public class DontDestroy_Set : MonoBehaviour
{
	static DontDestroy_Set instance;
	
	public bool isLowSystem = false;

	public static DontDestroy_Set Instance
	{
		get { return instance; }
	}

	public static DataMap GetDataMap()
	{
		return DataMap.GetInstance();
	}

	NetManager netManager;
	public NetManager NetManager
	{
		get { return netManager; }
	}

	MissionManager missionManager;
	public MissionManager MissionManager
	{
		get { return missionManager; }
	}

	void Awake()
	{
		instance = this;
		DontDestroyOnLoad(this.gameObject);
		AppEnvironment.Instance.Initialize();

		// GameObject.Find returns null when no active object has that name, and GetComponent on
		// null then throws, so both manager objects must be in the scene when Awake runs.
		netManager = GameObject.Find("NetManager").GetComponent<NetManager>();

		missionManager = GameObject.Find("MissionManager").GetComponent<MissionManager>();
		
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			GetiPhoneDevice();
		}	

		// SaveLog is called by name, first after 120 seconds and then every 120 seconds, so
		// renaming it needs this string changed too.
		InvokeRepeating("SaveLog",120f,120f);
	}

	void Start()
	{
		OcDebug.Instance.ActiveDebug = !LD_HSPController.Instance.IsRealLaunchingZone();
	}

	void SaveLog()
	{
		OcDebug.Instance.Save();
	}

	void GetiPhoneDevice()
	{
	}

	void Update()
	{
	}

	void OnGUI()
	{
		// debug server
		if( !LD_HSPController.Instance.IsRealLaunchingZone() )
		{
			// With a 1000-pixel screen y is 950, so the 50-pixel buttons end at the bottom edge.
			float height = (float)Screen.height - Screen.height * 0.05f;
			if( GUI.Button(new Rect( Screen.width-100, height, 100f, 50f), "Send Log") ) OcDebug.Instance.SendMail();
			// 刪除 user data
			if( GUI.Button(new Rect( Screen.width-250, height, 100f, 50f), "UserData Clear") ) AppEnvironment.Instance.DeleteUserData();
		}

		// DebugTools未亮出則不顯示DebugMode
		if( GameUtility.IsMobileDevice() && !AppEnvironment.IsShowDebugTools())
			return;

		int index = 0;
		AutoLabel(ref index, AppEnvironment.GetDebugTitle());
		AutoLabel(ref index, AppEnvironment.GetDebugSno());
	}

	// convenient function
	void AutoLabel(ref int index, string text)
	{
		float spacing = 10f;
		float topMargin = 2f;
		float width = Screen.width - 2f * spacing;
		float height = 25f;

		float x = spacing;
		// Rows are 25 pixels tall with a 2-pixel gap before each: index 0 gives y 2, index 1 gives
		// y 29.
		float y = topMargin * (index + 1) + index * height;

		GUI.skin.label.fontSize = 20;
		GUI.Label(new Rect(x, y, width, height), text);
		index++;
	}

	void ShowTimeOutSliderbar()
	{
		float width = Screen.width;
		float height = Screen.height * 0.05f;
		GUI.BeginGroup(new Rect( (Screen.width-width)*0.5f, Screen.height-height, width, width));
		NetManager.Instance.IsCustomizeTimeOut = GUI.Toggle(new Rect(0, 0, 100, 20), NetManager.Instance.IsCustomizeTimeOut, "Customize");
		float ct = NetManager.Instance.CustomizeTimeOut;
		ct = GUI.HorizontalSlider(new Rect(150, 0, width*0.4f, 20), ct, 0f, 20f);
		GUI.Label(new Rect(100, 0, 50, 25), string.Format("{0:0.0}",ct));
		NetManager.Instance.CustomizeTimeOut = ct;
		GUI.EndGroup();		
	}
}
