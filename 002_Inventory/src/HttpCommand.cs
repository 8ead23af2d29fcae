/*
 * Wraps one typed server call. MakeCommand builds the command with its request and callback, sets
 * the URL, timeout and AES key, and hands it to NetManager, which packs and posts it. Pack
 * serialises the request to JSON and AES-encrypts it when the key is not empty. UnPack turns the
 * response text back into a RES_TYPE, or an empty one on any failure. Complete checks the result
 * through PreCheck and then calls the callback.
 */
using System;
using JsonFx.Json;

public class HttpCommand<RES_TYPE> : HttpCommandBase
	where RES_TYPE : ResBase, new()
{
	public delegate void  CompleteHandler(RES_TYPE res);
	
	public CompleteHandler OnComplete;
	
	public ReqBase req;
	public ResBase res;
	
	public static HttpCommand<RES_TYPE> MakeCommand(ReqBase req, string url, CompleteHandler callback) {
		NetManager nm = DontDestroy_Set.Instance.NetManager;
		// The key comes from GetPacketKey, which is empty when encryption is off. The command is
		// pushed before it is returned, so the caller gets it back even if NetManager refused to
		// send it.
		var result = new HttpCommand<RES_TYPE>() { req = req, OnComplete = callback }.MakeParam(nm.URL + url).AES128(nm.GetPacketKey());
		nm.PushHttpCommand(result);
		return result;
	}
	
	// Key Setting (Empty일경우 암호화하지 않음)
	public HttpCommand<RES_TYPE>  AES128(string key) {
		AES128Key = key;
		return this;
	}
	
	public HttpCommand<RES_TYPE>  MakeParam(string url) {
		// Every command starts with the shared default timeout; NetManager's custom timeout can
		// override it while waiting.
		TimeOut = HttpCommandBase.DefaultTimeout;
		URL = url;
		MakeKey();
		return this;
	}
	
	public override void RetryParam() {
		base.RetryParam();
		
		// The retry flag is set before the request is serialised again, so the resent body carries
		// it.
		req.retryReq = true;
		
		try
		{
			RequestString = JsonWriter.Serialize(req);
			if(!String.IsNullOrEmpty(AES128Key))
				RequestString = DaldaRo.AESWrapper.AESEncrypt128(RequestString, AES128Key);
		}
		catch(Exception e)
		{
			OcDebug.LogWarning(string.Format("HttpCommand.RetryParam Exception({0})", e.ToString()));
		}
	}
	
	public override void Pack() {
		try
		{
			RequestString = JsonWriter.Serialize(req);
			// The plain JSON is logged before encryption replaces RequestString.
			OcDebug.LogInfomation(string.Format("HttpCommand.Pack({0}) =>  \n{1}", URL, RequestString));
			if(!String.IsNullOrEmpty(AES128Key))
				RequestString = DaldaRo.AESWrapper.AESEncrypt128(RequestString, AES128Key);
		}
		catch(Exception e)
		{
			OcDebug.LogWarning(string.Format("HttpCommand.Pack Exception({0})", e.ToString()));
		}
	}
	
	public override void UnPack() {
		// An empty response gives a fresh default RES_TYPE rather than null.
		if (String.IsNullOrEmpty (ResponseStringData))
		{
			res = Activator.CreateInstance<RES_TYPE>();
			OcDebug.LogWarning(string.Format("HttpCommand.UnPack Fail({0}) => \nInvalid length 0 ", URL));
			return;
		}
		
		try {
			object ObjectRes = null;
			if (String.IsNullOrEmpty (AES128Key))
			{
				OcDebug.LogInfomation(string.Format("HttpCommand.UnPack Decrypt({0}) => \n{1} ", URL, ResponseStringData));
				ObjectRes = JsonReader.Deserialize<RES_TYPE>(ResponseStringData);
			}
			else
			{
				string decryptData = DaldaRo.AESWrapper.AESDecrypt128(ResponseStringData, AES128Key);
				OcDebug.LogInfomation(string.Format("HttpCommand.UnPack Decrypt({0}) => \n{1} ", URL, decryptData));
				ObjectRes = JsonReader.Deserialize<RES_TYPE>(decryptData);
			}
			
			// A null deserialisation result, like any exception below, also leaves res as a
			// default instance.
			if (ObjectRes != null)
				res = (ResBase)((RES_TYPE)ObjectRes);
			else
				res = Activator.CreateInstance<RES_TYPE>();
		} 
		catch (Exception e)
		{
			OcDebug.LogWarning(string.Format("HttpCommand.UnPack Exception({0}) => \n{1} ", URL, e.ToString()));
			res = Activator.CreateInstance<RES_TYPE>();
		}
	}
	
	public override void Complete() {
		if(OnComplete == null || OnComplete.Equals(null))
		{
			OcDebug.LogWarning(string.Format("HttpCommand.Complete is Null"));
			return;
		}
		
		// A destroyed Unity object reports Equals(null) as true even though the reference is set,
		// so a callback whose owner was destroyed is skipped with a warning.
		if(OnComplete.Target != null && OnComplete.Target.Equals(null))
		{
			OcDebug.LogWarning(string.Format("HttpCommand.Complete Delegate.Target is Equal Null[{0}]", OnComplete.Method.ToString()));
			return;
		}

		// The result is attached before the callback runs. Errors are only logged, so the callback
		// runs for them too.
		res.dozerResult = PreCheck();
		if(res.dozerResult.IsError())
		{
			OcDebug.LogWarning(string.Format("{0} ({1})", res.dozerResult.GetMessage(), res.dozerResult.Code));
		}

		OnComplete((RES_TYPE)res);
	}

	private DozerResult PreCheck()
	{
		// A missing response, or an empty result string, is resolved as GetResult(null).
		if(res == null || string.IsNullOrEmpty(res.result)){
			return DORTERIOBase.GetResult(null);			
		}

		var result = DORTERIOBase.GetResult(res);
			
		// A failed session-token check also disconnects, but the result still reaches the
		// callback.
		if(result.IsEqual(ServerStatus.Code.ValidateSessionTokenFail)){
			AppEnvironment.Instance.Disconnected(true, ServerStatus.Domain.NetworkError);
		}

		return result;
	}
}
