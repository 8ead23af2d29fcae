/*
 * Opens URLs either in an in-app web view through HSPUiLauncher or in the external browser. One
 * listener, registered on the first launch, reacts when the web view closes. If that launch asked
 * for a ruby update, it requests a paid-ruby refresh, then the item list, and reloads user data
 * and button counts.
 */
using UnityEngine;

public class WebLinkManager : MonoBehaviour
{
	private static bool updateRuby = false;

	public class LauncherCallBack : HSPUiLauncher.HSPUiEventListener
	{
		private static HttpCommand<ResPaidRubyUpdate>.CompleteHandler		rh;
		private static HttpCommand<ResGetItemList>.CompleteHandler			ri;
		
		public void OnShow(){}
		public void OnHide(){}
		public void OnClose()
		{
			if( updateRuby )
			{
				SceneManager.Instance.SetSallyLoading( true, false );
				RequestPaidByRubyUpdate();
			}
		}

		private void RequestPaidByRubyUpdate()
		{
			// The loading indicator turned on in OnClose is turned off on every exit from this
			// chain.
			DORTERIOPaidRubyUpdate.Request ( string.Empty, 1, delegate( ResPaidRubyUpdate res )
			{
				if( res.dozerResult.IsError() )
				{
					SceneManager.Instance.SetSallyLoading( false, false );
					return;
				}

				DORTERIOGetItemList.Request( delegate( ResGetItemList itemRes )
				{
					SceneManager.Instance.SetSallyLoading( false, false );
					if( itemRes.dozerResult.IsError() )
					{
						return;
					}
					
					UserDataManager.LoadDataWithCMD( itemRes );
					GlobalBtnManager.Instance.ResetNum();
					
					// In social mode the lobby info is also refreshed after the item data is
					// reloaded.
					if( AppEnvironment.Instance.IsSocialMode() )
					{
						GameLobby_Main.Instance.ResetGameLobbyInfo();
					}
				});
			});
		}
	}

	private static bool checkAddEvent = false;
	public static void WepHspViewLauchAndUpdateRuby( string url )
	{
		WebHspViewLaunch( url );
		// Set after launching because WebHspViewLaunch clears the flag.
		updateRuby = true;
	}
	
	public static void WebHspViewLaunch( string url )
	{
		OcDebug.LogDebug("WebView Url : " + url );

		updateRuby = false;
		HSPUiUri uri = HSPUiFactory.GetUiUri("webview");
		uri.SetParameter("weburl",url);
		HSPUiLauncher.GetInstance().Launch( uri );
		uri.Dispose();
		// Keeps the close listener to a single registration, however many times a web view is
		// launched.
		if( !checkAddEvent )
		{
			HSPUiLauncher.GetInstance().addUiEventListener( new LauncherCallBack() );
			checkAddEvent = true;
		}
	}
	
	public static void WebView( string url )
	{
		Application.OpenURL( url );
	}
}
