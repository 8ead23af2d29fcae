/*
 * Checks URLs and runs them through the native web client. Process stores its callback under a new
 * handler number before the native call, and the result handler later passes back a JavaScript
 * string and a result code.
 */
using UnityEngine;

public class HSPWebClient
{
    public static bool IsSupportedURI(string url)
    {
        HSPUnityPlugin.Log("[HSPWebClient] IsSupportedURI");
        return HSPUnityPluginController.hsp_webClient_isSupportedURI(url);
    }

    public interface HSPWebClientCB
    {
        void OnResult(string javaScript, HSPResult result);
    }
    public static void Process(string url, HSPWebClientCB callback)
    {
        HSPUnityPlugin.Log("[HSPWebClient] Process");
        int handlerNum = HSPUnityPluginController.getHandlerNum();
        if (callback != null) 
        {
            // A null callback is skipped, but the native request is still sent with its handler
            // number.
            HSPUnityPluginController.sHandlerMap.Add(handlerNum, callback);
        }
        HSPUnityPluginController.hsp_webClient_process(url, handlerNum);
    }
}
