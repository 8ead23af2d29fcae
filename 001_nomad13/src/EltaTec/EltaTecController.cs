/*
 * Wraps one Android plugin object behind a lazily created singleton shared by the whole app.
 * Instance builds the controller under a lock and runs initialize. initialize goes from Unity's
 * player class to the current activity and its application context, then asks the plugin class's
 * static instance method for the plugin object. The public init and showBoard methods pass their
 * arguments unchanged to the matching *_native methods. Those call the same-named Java methods on
 * that object, so they work only after initialize has reached its last step.
 */
using UnityEngine;

namespace EltaTec
{
	public class EltaTecController
	{
		/////////////////////////////////////////////
		// Android instances
		////////////////////////////////////////////
		private AndroidJavaClass mPlayer;
		private AndroidJavaObject mCurrentActivity;
		private AndroidJavaObject mApplicationContext;
		private AndroidJavaClass mLanUnityPluginClass;
		/// <summary>
		/// Target of every *_native call; it stays null until initialize has run all of its steps.
		/// </summary>
		private AndroidJavaObject mLanUnityPlugin;
		////////////////////////////////////////////

		private EltaTecController()
		{
		}

		private static EltaTecController instance = null;
		private static readonly object padlock = new object();

		public static EltaTecController Instance
		{
			get
			{
				// The lock makes sure that creation and the first initialize run only once, even
				// if several threads read Instance at the same time.
				lock (padlock)
				{
					if (instance == null)
					{
						instance = new EltaTecController();
						// initialize runs before the instance is returned, so any caller of
						// Instance gets a controller whose Java references have already been
						// looked up.
						instance.initialize();
					}
					return instance;
				}
			}
		}

		public void initialize() 
		{
			// Once the Java references are set, this guard turns repeat calls into no-ops.
			// Instance already runs initialize, so later outside calls do nothing more.
			if (mPlayer == null && mCurrentActivity == null)
			{
				mPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				mCurrentActivity = mPlayer.GetStatic<AndroidJavaObject>("currentActivity");
				Debug.Log ("initialize mCurrentActivity() called!!!!!!!!!!!!");
				mApplicationContext = mCurrentActivity.Call<AndroidJavaObject>("getApplicationContext");
				mLanUnityPluginClass = new AndroidJavaClass("com.linecorp.lanunityplugin.EltaTecPlugin");
				// The plugin object comes from a static factory on the Java class, which receives
				// the application context fetched just above.
				mLanUnityPlugin = mLanUnityPluginClass.CallStatic<AndroidJavaObject>("instance", mApplicationContext);
				Debug.Log ("initialize mLanUnityPlugin() called!!!!!!!!!!!!");
			}
		}

		public void cleanObject() 
		{

		}

		public void init(string appId, string userId, string phase)
		{
			init_native(appId, userId, phase);
		}

		public void showBoard(string category)
		{
			showBoard_native(category);
		}

		public void showBoardWithTermsId(string category, string termsId, string title)
		{
			showBoardWithTermsId_native(category, termsId, title);
		}

		//////////////////////////////////////////////
		////     Android plugin functions       ///////
		///////////////////////////////////////////////
		public void init_native(string appId, string userId, string phase)
		{
			// Arguments are passed to the Java method by position, so their order here must match
			// the Java method's parameter order.
			mLanUnityPlugin.Call("init_native", appId, userId, phase);
		}

		public void showBoard_native(string category)
		{
			mLanUnityPlugin.Call("showBoard_native", category);
		}

		public void showBoardWithTermsId_native(string category, string termsId, string title)
		{
			mLanUnityPlugin.Call("showBoardWithTermsId_native", category, termsId, title);
		}
	}
}
