/*
 * Wraps the core of the Java side, and CreateInstance must run first. It starts the controller
 * that receives replies and sets the instance that GetInstance returns. A request such as Login
 * stores its callback in the controller's static sHandlerMap under a fresh handler number. It then
 * passes that same number to the native call. Listeners added here go into the controller's shared
 * sets, not into this object. Getters such as GetTicket and GetMemberNo call through to the Java
 * side on each use.
 */
using UnityEngine;
using System;

public class HSPCore
{
	public interface HSPLoginCB
	{
		void OnLogin(HSPResult result, bool isPlayable);
	}

	public interface HSPLogoutCB
	{
		void OnLogout(HSPResult result);
	}

	public interface HSPSuspendCB
	{
		void OnSuspend(HSPResult result);
	}

	public interface HSPResetAccountCB
	{
		void OnAccountReset(HSPResult result);
	}

	public interface HSPWithdrawAccountCB
	{
		void OnAccountWithdraw(HSPResult result);
	}

	public interface HSPRequestMappingToAccountCB
	{
		void OnIdpIDMap(HSPResult result);
	}

	public interface HSPRequestServerUTCCB
	{
		void OnServerUTCReceive(DateTime serverUTC, HSPResult result);
	}

	public interface HSPAfterLoginListener
	{
		void OnAfterLogin();
	}

	public interface HSPAfterLogoutListener
	{
		void OnAfterLogout();
	}

	public interface HSPAfterResetAccountListener
	{
		void OnAfterResetAccount();
	}

	public interface HSPAfterMappingToAccountListener
	{
		void OnAfterMappingToAccount();
	}

	public interface HSPBeforeLoginListener
	{
		void OnBeforeLogin();
	}

	public interface HSPBeforeLogoutListener
	{
		void OnBeforeLogout();
	}

	public interface HSPBeforeResetAccountListener
	{
		void OnBeforeResetAccount();
	}

	public interface HSPBeforeMappingToAccountListener
	{
		void OnBeforeMappingToAccount();
	}

	/// <summary>
	/// Only CreateInstance sets this, and each call there replaces it with a new HSPCore.
	/// </summary>
	private static HSPCore sInstance;

	/// <summary>
	/// Starts the plug-in's controller object when there is none yet, since the Java side sends
	/// every reply to the object named here. The core exists from this call on, whatever the Java
	/// side answers.
	/// </summary>
	public static bool CreateInstance(int gameNo, string gameId, string gameVersion)
	{
		HSPUnityPlugin.Log ("[HSPCore] CreateInstance");
		if (HSPUnityPlugin.instance.controller == null)
		{
			// The last step of this method reads the controller's name right after this line. So
			// HSPUnityPlugin.instance.controller must be set once AddComponent returns, or that
			// read throws.
			new GameObject("HSPUnityPluginController").AddComponent<HSPUnityPluginController>();
		}
		sInstance = new HSPCore();
		return HSPUnityPluginController.hsp_core_createInstance(gameNo, gameId, gameVersion, HSPUnityPlugin.instance.controller.name);
	}

	/// <summary>
	/// Null until CreateInstance has been called.
	/// </summary>
	public static HSPCore GetInstance()
	{
		return sInstance;
	}

	/// <summary>
	/// Null when the Java side has no service properties object (-1).
	/// </summary>
	public HSPServiceProperties GetServiceProperties()
	{
		HSPUnityPlugin.Log ("[HSPCore] GetServiceProperties");
		if (HSPUnityPluginController.hsp_core_getServiceProperties() == -1)
		{
			return null;
		}
		// Each call builds a new wrapper. It carries no object number, so every wrapper reaches
		// the one properties object.
		return new HSPServiceProperties();
	}

	public string GetTicket()
	{
		HSPUnityPlugin.Log ("[HSPCore] GetTicket");
		return HSPUnityPluginController.hsp_core_getTicket();
	}

	public long GetMemberNo()
	{
		HSPUnityPlugin.Log ("[HSPCore] GetMemberNo");
		return HSPUnityPluginController.hsp_core_getMemberNo();
	}

	public void Login(bool manualLogin, HSPLoginCB callback)
	{
		HSPUnityPlugin.Log ("[HSPCore] Login");
		// A handler number is taken even when callback is null, and it is still passed to the Java
		// side. In that case no callback is stored under it.
		int handlerNum = HSPUnityPluginController.getHandlerNum ();
		if (callback != null)
		{
			// sHandlerMap is static on the controller, so callbacks from every wrapper share one
			// map keyed by handler number.
			HSPUnityPluginController.sHandlerMap.Add(handlerNum, callback);
		}
		// manualLogin is passed through unchanged. The outcome comes to OnLogin together with
		// isPlayable.
		HSPUnityPluginController.hsp_core_login (manualLogin, handlerNum);
	}

	public void RequestMappingToAccount(HSPRequestMappingToAccountCB callback)
	{
		HSPUnityPlugin.Log ("[HSPCore] RequestMappingToAccount");
		// Registers its callback the same way as Login, and the reply is meant for OnIdpIDMap.
		int handlerNum = HSPUnityPluginController.getHandlerNum ();
		if (callback != null)
		{
			HSPUnityPluginController.sHandlerMap.Add(handlerNum, callback);
		}
		HSPUnityPluginController.hsp_core_requestMappingToAccount (handlerNum);
	}

	public void AddBeforeLoginListener(HSPBeforeLoginListener listener)
	{
		// The listener goes into a static set on the controller, not into this instance. So it
		// outlives a later CreateInstance that replaces sInstance.
		HSPUnityPluginController.sReceiveBeforeLoginListenerSet.Add(listener);
	}

	public void AddAfterLoginListener(HSPAfterLoginListener listener)
	{
		HSPUnityPluginController.sReceiveAfterLoginListenerSet.Add(listener);
	}

	public void AddBeforeResetAccountListener(HSPBeforeResetAccountListener listener)
	{
		// Before-reset and after-reset listeners are kept in separate sets, as the login ones are.
		HSPUnityPluginController.sReceiveBeforeResetAccountListenerSet.Add(listener);
	}

	public void AddAfterResetAccountListener(HSPAfterResetAccountListener listener)
	{
		HSPUnityPluginController.sReceiveAfterResetAccountListenerSet.Add(listener);
	}
}
