/*
 * Handles the game's HTTP traffic. PushHttpCommand checks for a session token and network
 * reachability, packs the command and POSTs it with WWW, and a coroutine per request waits for
 * completion or timeout. A non-empty response is handed to the command and completed; timeouts,
 * errors and empty bodies are queued for retry. A 0.1-second loop started by StartNetwork drains
 * that queue through a retry popup, or disconnects once the front command can no longer retry. The
 * same loop also disconnects when the device loses reachability.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class NetManager : MonoBehaviour {
    public static string UrlLineAlpha = "http://203.0.113.10";
    public static string UrlQa            = "http://qa.api.game.example";
    public static string UrlStage            = "http://203.0.113.20";
    public static string UrlLocal            = "http://localhost:8080";
    public static string UrlDevKihun    = "http://10.77.31.55:8080";
    public static string UrlDevChulsoon = "http://10.77.31.78:8080";
    public static string UrlSunghee        = "http://10.77.31.47:8080";
    public static string UrlDevTallafen    = "http://198.51.100.31:8080";
    public static string UrlDevDorrofen    = "http://198.51.100.32:8080";
    
    // HTTP 재시도 횟수
    public const int retryCount = 3;
    
    private static NetManager instance;
    
    public static NetManager Instance
    {
        get { return instance; }
    }
    
    public string URL;
    /// <summary>
    /// When IsCustomizeTimeOut is true, this is used for every request in place of each command's
    /// TimeOut.
    /// </summary>
    public float CustomizeTimeOut = 10.0f;
    public bool IsCustomizeTimeOut = false;
    
    /// <summary>
    /// True while the retry popup is open; ProcessRetry does nothing until the popup's confirm
    /// callback clears it.
    /// </summary>
    private bool showRetryPopup = false;
    
    private bool encryptOn = true;
    
    public string PacketKey
    {
        get { return packetKey; }
        set { packetKey = value; }
    }
    
    public bool EncryptOn
    {
        get { return encryptOn; }
        set { encryptOn = value; }
    }
    
    private string packetKey = "PACKET_KEY_HERE_";
    
    // Retry Queue
    private Queue retryQueue = new Queue();

    void Awake()
    {
        instance = this;

		URL = UrlStage;
		AppEnvironment.Instance.Zone = AppEnvironment.ServerZone.Stage;
        
        // WWW class requests will call an exception when sending a "Expect" header
        System.Net.ServicePointManager.Expect100Continue = false;
    }
    
    public void StartNetwork()
	{
        StartCoroutine("CRNetworkProcess");
    }
    
    public void StopNetwork()
	{
        StopAllCoroutines();
    }
    
    IEnumerator CRNetworkProcess()
	{
        while (true)
		{
            // A tick runs every 0.1 seconds. During a UI event the whole tick is skipped,
            // including the reachability check.
            yield return new WaitForSeconds(0.1f);

			//UI연출 도중이거나 BGM Loading중일때는 Retry를 잠시 잠근다.(안그러면 연출 도중에 팝업이 뜰 수 있음.)
			if(LD_HSPController.Instance.IsUiEvent()){
				continue;
			}

            ProcessRetry();

            // NetworkReachable 상태체크 코드
            // NetworkReachable이 false상태라서 단절상태로 감지되면 Offline Mode로 전환
            if(Application.internetReachability == NetworkReachability.NotReachable && AppEnvironment.Instance.Connected)
			{
                AppEnvironment.Instance.Disconnected(true, ServerStatus.Domain.NetworkError);
            }
        }
    }
    
    /// <summary>
    /// An empty key makes HttpCommand skip AES on both the request and the response.
    /// </summary>
    public string GetPacketKey()
	{
        return EncryptOn ? packetKey : string.Empty;
    }
    
    public void PushHttpCommand(HttpCommandBase cmd) {
        // HTTP 통신을 시도하면 안되는 시점(SessionToken 없음)에 통신 시도를 한 경우 Log를 남기고 통신하지 않는다.
        
        if (string.IsNullOrEmpty(UserDataManager.sessionToken))
        {
            OcDebug.LogWarning("SessionToken is Null!");
            return;
        }

		// With no network the app disconnects at once, and the command is dropped rather than
		// queued for retry.
		if(Application.internetReachability == NetworkReachability.NotReachable)
		{
			AppEnvironment.Instance.Disconnected(true, ServerStatus.Domain.NetworkError);
			OcDebug.LogWarning("Login Fail, " + StackTraceUtility.ExtractStackTrace());

			return;
        }
        
        // Pack must run before POST, because POST reads RequestString.
        cmd.Pack();
        POST(cmd);
    }
    
    private WWW POST(HttpCommandBase cmd) {
        Dictionary<string, string> header = new Dictionary<string, string>();
        
        header.Add("Content-Type", "application/json");
        // The length is the UTF-8 byte count, which matches the bytes sent as the body.
        header.Add("Content-Length", Encoding.UTF8.GetByteCount(cmd.RequestString).ToString());
        
        WWW www = new WWW(cmd.URL, Encoding.UTF8.GetBytes(cmd.RequestString), header);
        if (string.IsNullOrEmpty(www.url))
        {
            OcDebug.LogDebug(string.Format("Wrong Url = {0}", cmd.URL));
        }
        
        StartCoroutine(WaitForRequest(www, cmd));
        
        return www;
    }
    
    IEnumerator WaitForRequest(WWW www, HttpCommandBase cmd)
	{
        yield return null;
        
        float elapsedTime = 0.0f;
        bool isTimeOut = false;
        
        while (!www.isDone && string.IsNullOrEmpty(www.error))
		{
			// Time is summed from frame deltas and the timeout is read again each frame. A
			// 10-second timeout therefore ends on the first frame where about 10 seconds have
			// passed.
			float timeout = (IsCustomizeTimeOut) ? CustomizeTimeOut : cmd.TimeOut;
            if (elapsedTime >= timeout)
			{
                isTimeOut = true;
                break;
            }
            
            elapsedTime += Time.deltaTime;
            yield return null;
        }
        
        // Timeout, transport error and empty body all go to OnRetry; only a non-empty body reaches
        // Complete.
        if (isTimeOut)
		{
            OcDebug.LogWarning(string.Format("Http Timeout({0}), Retry({1})", www.url, cmd.GetRetryCount()));
            OnRetry(cmd);
        }
        else if (!string.IsNullOrEmpty(www.error))
		{
            OcDebug.LogWarning(string.Format("Http Error({0}), Retry({1}) : {2}", www.url, cmd.GetRetryCount(),www.error));
            OnRetry(cmd);
        }
        else if (string.IsNullOrEmpty(www.text))
		{
            OcDebug.LogWarning(string.Format("Http Error({0}), Retry({1}) : Response Data length 0 or null", www.url, cmd.GetRetryCount()));
            OnRetry(cmd);
        }
        else
		{
            cmd.SetResponseStringData(www.text);
            cmd.Complete();
        } 
    }

    private void OnRetry(HttpCommandBase cmd)
	{
		// While disconnected, a failed command is dropped instead of queued.
		if (!AppEnvironment.Instance.Connected){
			return;
		}

		lock(retryQueue.SyncRoot){
       		retryQueue.Enqueue(cmd);
		}
	}
    
    private void ProcessRetry()
    {
        if (!AppEnvironment.Instance.Connected)
        {
			lock(retryQueue.SyncRoot){
            	retryQueue.Clear();
			}

            return;
        }
        
        if (showRetryPopup){
            return;
        }
		

        HttpCommandBase cmd = null;

		lock(retryQueue.SyncRoot){
			if (retryQueue.Count == 0){
				return;
			}
            
			// The front command's retry count decides for the whole queue, and the command stays
			// queued until the popup is confirmed.
			cmd = retryQueue.Peek() as HttpCommandBase;
		}
        
        // Retry 가능
        if (cmd.IsRetry())
        {
            showRetryPopup = true;
            // On confirm, every command then queued, including any added while the popup was open,
            // is rebuilt by RetryParam and posted again. A command that fails again goes back into
            // the queue through OnRetry.
            PopUpManager.ShowNetworkRetryPopup(() => {
				showRetryPopup = false;
				lock(retryQueue.SyncRoot){
					while(retryQueue.Count >0){
						cmd = retryQueue.Dequeue() as HttpCommandBase;
						cmd.RetryParam();
						
						POST(cmd);
					}
				}
			}, ServerStatus.Domain.TryAgainError);
			
			// 재시도 횟수 초과
			// 재시도가 불가능하면 Disconnected처리
			// Disconnected처리에서는 로비일경우 Notice 팝업,
			// 게임중일경우 OnBack으로 나가는 동작을 합니다.
        }
        else 
		{
			//재시도 가능한 횟수를 넘어갔으니 Queue를 청소하고,
			lock(retryQueue.SyncRoot){
				retryQueue.Clear();
			}

			// Once the retry limit is passed, the queue is cleared and the app is disconnected.
			AppEnvironment.Instance.Disconnected(true, ServerStatus.Domain.NetworkError);
		}
    }
}
