/*
 * Static entry points for utility queries. The getters log and return the controller's string
 * directly. The device checks and the age-requirement alert report back later through callbacks.
 * Each callback-based call takes a new handler number, stores a non-null callback in sHandlerMap
 * under it, and passes the number to the native call. The matching receive handler later finds the
 * callback by that number, invokes it and removes it.
 */
using UnityEngine;

public class HSPUtil
{
    public static string GetHSPVersion()
    {
        HSPUnityPlugin.Log("[HSPUtil] GetHSPVersion");
        return HSPUnityPluginController.hsp_util_getHSPVersion();
    }

    /// <summary>
    /// The age result handler casts the received int straight to this enum, so these numbers fix
    /// the meaning of each value.
    /// </summary>
    public enum HSPAgeRequirement
    {
        HSP_KID_NOT_PERMITTED_BY_PARENTS = 0,
        HSP_KID_PERMITTED_BY_PARENTS = 1,
        HSP_ADULT = 2,
        HSP_ALREADY_AUTHENTICATED_AS_ADULT = 3
    }

    public interface HSPCheckCrackedDeviceCB
    {
        void OnCrackedDeviceCheck(bool isCracked, HSPResult result);
    }
    public static void CheckCrackedDevice(HSPCheckCrackedDeviceCB callback)
    {
        HSPUnityPlugin.Log("[HSPUtil] CheckCrackedDevice");
        int handlerNum = HSPUnityPluginController.getHandlerNum();
        // A null callback is not stored, but the native call is still made with the handler
        // number, so no callback is registered to receive that result.
        if (callback != null)
        {
            // The callback is stored before the native call, so it is already in the map when a
            // result can arrive.
            HSPUnityPluginController.sHandlerMap.Add(handlerNum, callback);
        }
        HSPUnityPluginController.hsp_util_checkCrackedDevice(handlerNum);
    }

    public interface HSPCheckCheatingCB
    {
        void OnCheatingCheck(bool isCheated, HSPResult result);
    }
    public static void CheckCheating(HSPCheckCheatingCB callback)
    {
        HSPUnityPlugin.Log("[HSPUtil] CheckCheating");
        int handlerNum = HSPUnityPluginController.getHandlerNum();
        if (callback != null)
        {
            // Same order as the cracked-device check: store the callback, then start the native
            // check.
            HSPUnityPluginController.sHandlerMap.Add(handlerNum, callback);
        }
        HSPUnityPluginController.hsp_util_checkCheating(handlerNum);
    }

    public static string GetUniqueDeviceID()
    {
        HSPUnityPlugin.Log("[HSPUtil] GetUniqueDeviceID");
        return HSPUnityPluginController.hsp_util_getUniqueDeviceID();
    }

    public static string GetCountryCode()
    {
        HSPUnityPlugin.Log("[HSPUtil] GetCountryCode");
        return HSPUnityPluginController.hsp_util_getCountryCode();
    }

    public static string GetCarrierName()
    {
        HSPUnityPlugin.Log("[HSPUtil] GetCarrierName");
        return HSPUnityPluginController.hsp_util_getCarrierName();
    }
    
    public static string GetCarrierCode()
    {
        HSPUnityPlugin.Log("[HSPUtil] GetCarrierCode");
        return HSPUnityPluginController.hsp_util_getCarrierCode();
    }

    public interface HSPAlertViewWithAgeRequirementCB
    {
        void OnCheckResult(HSPAgeRequirement ageRequirement);
    }

    public static void AlertViewWithAgeRequirement(HSPAlertViewWithAgeRequirementCB callback)
    {
        HSPUnityPlugin.Log("[HSPUtil] AlertViewWithAgeRequirement()");
        int handlerNum = HSPUnityPluginController.getHandlerNum();
        if (callback != null)
        {
            // The receive handler for this request reads only an age value and passes it on with
            // no HSPResult.
            HSPUnityPluginController.sHandlerMap.Add(handlerNum, callback);
        }
        HSPUnityPluginController.hsp_util_alertViewWithAgeRequirement(handlerNum);
    }
}
