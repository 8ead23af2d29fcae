/*
 * Sends HTTP requests through HttpWebRequest. It turns typed request and response objects into
 * bytes or JSON strings and back, and can AES-encrypt the JSON text. AsyncHttpCommandBase runs the
 * asynchronous exchange: AsyncRequest starts getting the request stream, OnAsyncRequestComplete
 * writes the body and starts the response, and OnAsyncResponseComplete reads the body and signals
 * the static allDone event that the JSON path waits on. The generic commands supply Pack, which
 * fills the string or buffer that OnAsyncRequestComplete sends, and UnPack, which builds res from
 * the received data. Failures are not thrown; each stage stores an ExceptionType and the exception
 * on the command.
 */
using UnityEngine;
using System;
using System.Net;
using System.IO;
using System.Text;
using System.Runtime;
using System.Threading;
using JsonFx.Json;
using System.Linq;

namespace DaldaRo
{
	/// <summary>
	/// Adds the asynchronous send and receive path on top of SyncHttpCommand; the command itself is
	/// passed as the async state to both Begin calls.
	/// </summary>
	public class AsyncHttpCommandBase : SyncHttpCommand
	{
		public AsyncHttpCommandBase() : base() 
		{
		}
		/// <summary>
		/// Static, so one event is shared by every command: OnAsyncRequestComplete on the JSON path
		/// blocks on it until an OnAsyncResponseComplete calls Set.
		/// </summary>
		public static ManualResetEvent allDone = new ManualResetEvent(false);
		
		/// <summary>
		/// The response callback is stored before the request stream is requested, because
		/// OnAsyncRequestComplete reads it when it starts the response; respCallback is expected to
		/// lead to OnAsyncResponseComplete.
		/// </summary>
		public virtual void AsyncRequest(
			AsyncCallback requestCallback,
			AsyncCallback respCallback)
		{
			ReesponseCallback = respCallback;
			Request.BeginGetRequestStream(requestCallback, this);
		}
		
		/// <summary>
		/// Run by the thread pool when the wait registered in OnAsyncRequestComplete ends. On a
		/// timeout, Abort makes EndGetResponse throw a WebException with status RequestCanceled,
		/// which OnAsyncResponseComplete records as ExceptionType.Timeout.
		/// </summary>
		private static void TimeoutCallback(object state, bool timedOut)
		{
			if (timedOut) {
				HttpWebRequest request = state as HttpWebRequest;
				if (request != null) {
					request.Abort();
				}
			}
		}
		
		/// <summary>
		/// Ends the request-stream operation, writes the packed body and starts the response; only
		/// the JSON branch arms a timeout and then waits for the response handler.
		/// </summary>
		public virtual void OnAsyncRequestComplete(IAsyncResult ar)
		{
			try {
				Stream stream = Request.EndGetRequestStream(ar); //called after RequestGetCallback
				if (this.RequestType == RequestDataType.Binary) {
					// With a null buffer nothing is written and no response is requested.
					if (RequestBinaryBuffer != null) {
						stream.Write(RequestBinaryBuffer, 0, RequestBinaryBuffer.Count());
						OcDebug.LogInfomation("AsyncHttpCommand.OnAsyncRequestComplete[ Binary ]( " + this.URL + "?" + RequestBinaryBuffer.Count() + ")");						
						stream.Close();
						OcDebug.LogInfomation("AsyncHttpCommand.BeginGetResponse( " + this.URL + ")");
						Request.BeginGetResponse(this.ReesponseCallback, this);
					}
				} else {
					// JSON bodies go out as the UTF-8 bytes of RequestStringData, which Pack has
					// already encrypted when AES128Key is set.
					byte[] cmdArr = Encoding.UTF8.GetBytes(RequestStringData);
					stream.Write(cmdArr, 0, cmdArr.Length);
					if(string.IsNullOrEmpty(AES128Key)) {
						OcDebug.LogInfomation("AsyncHttpCommand.OnAsyncRequestComplete[ Json ]( " + this.URL + "?" + RequestStringData + ")");
					}
					stream.Close();	
					
					IAsyncResult result = Request.BeginGetResponse(this.ReesponseCallback, this);
					// DefaultTimeout is multiplied by 1000, so it is taken as seconds: 30 gives a
					// 30000 ms wait. The final true makes the wait fire once; if the response
					// finishes first, the handle is signalled and TimeoutCallback sees timedOut
					// false.
					ThreadPool.RegisterWaitForSingleObject(result.AsyncWaitHandle, 
						new WaitOrTimerCallback(TimeoutCallback), Request, DefaultTimeout * 1000, true); 
					
					// wait for wake and wake out after OnAsyncResponseComplete called ///////
					allDone.WaitOne(); //AsyncRequest 에서 호출되는 만큼  OnAsyncResponseComplete 에서 allDone.Set(); 을 호출해 놓아야 함
				}
			} catch (WebException we) {
				ExceptionTypeValue = ExceptionType.Request;
				ExceptionValue = we;
				OcDebug.LogWarning("AsyncHttpCommand.OnAsyncRequestComplete WebExeption Fail( " + we.ToString() + ")");
				// A timeout, or the cancellation left by TimeoutCallback's Abort, is reported as
				// ExceptionType.Timeout instead of Request.
				if (we.Status == WebExceptionStatus.Timeout || we.Status == WebExceptionStatus.RequestCanceled)
					ExceptionTypeValue = ExceptionType.Timeout;
			} catch (Exception e) {
				ExceptionTypeValue = ExceptionType.Request;
				ExceptionValue = e;
				OcDebug.LogWarning("AsyncHttpCommand.OnAsyncRequestComplete Exception Fail( " + e.ToString() + ")");
			}
		}
		
		/// <summary>
		/// Stores the body in ResponseBinaryBuffer or ResponseStringData according to ResponseType.
		/// allDone is set after the try/catch, so a waiting request thread wakes even when reading
		/// fails.
		/// </summary>
		public virtual void OnAsyncResponseComplete(IAsyncResult ar)
		{
			try {
				WebResponse response = Request.EndGetResponse(ar); //called after ResponseGetCallback
				Stream responseStream = response.GetResponseStream();
				StreamReader responseReader = new StreamReader(responseStream);
				
				if (this.ResponseType == ResponseDataType.Binary) {
					using (var ms = new MemoryStream()) 
					{
						// Called as a static method so the MemoryStream overload below is chosen;
						// where Stream has its own CopyTo instance method, an instance-style call
						// would bind to that instead. BaseStream gives the raw bytes with no text
						// decoding.
						StreamExtensions.CopyTo(responseReader.BaseStream, ms);
						ResponseBinaryBuffer = ms.ToArray();
					}
					
					OcDebug.LogInfomation("AsyncHttpCommand.OnAsyncResponseComplete[ Binary ]( " + ResponseBinaryBuffer.Length + " )");		
				} else {				
					ResponseStringData = responseReader.ReadToEnd();
					if(string.IsNullOrEmpty(AES128Key)) {
						OcDebug.LogInfomation("AsyncHttpCommand.OnAsyncResponseComplete[ Json ]( " + ResponseStringData + " )");		
					}
				}
				responseReader.Close();						
				responseStream.Close();						
				response.Close();
			} catch (WebException we) {
				ExceptionTypeValue = ExceptionType.Response;
				ExceptionValue = we;
				OcDebug.LogWarning("AsyncHttpCommand.OnAsyncResponseComplete WebExeption Fail( " + we.ToString() + ")");
				if (we.Status == WebExceptionStatus.Timeout || we.Status == WebExceptionStatus.RequestCanceled)
					ExceptionTypeValue = ExceptionType.Timeout;
			} catch (Exception e) {
				ExceptionTypeValue = ExceptionType.Response;
				ExceptionValue = e;
				OcDebug.LogWarning ("AsyncHttpCommand.OnAsyncResponseComplete Exception Fail( " + e.ToString() + ")");
			}

			// wake up AsyncRequest 
			allDone.Set();
		}		
	}
	
	/// <summary>
	/// Typed synchronous command: Pack serializes req into the outgoing data and UnPack rebuilds
	/// res from the received data.
	/// </summary>
	public class SyncHttpCommand<REQ_TYPE, RES_TYPE > : SyncHttpCommand
		where REQ_TYPE : new()
		where RES_TYPE : new() {
		public SyncHttpCommand() : base() {
		}
		
		public REQ_TYPE req;
		public RES_TYPE res;
		
		public new SyncHttpCommand<REQ_TYPE, RES_TYPE> MakeParam (string url,
		                                RequestDataType req = RequestDataType.Binary,
		                                ResponseDataType res = ResponseDataType.Binary) {
			// The cast succeeds only when the base MakeParam returns an object of this type, such
			// as this same instance.
			return (SyncHttpCommand<REQ_TYPE, RES_TYPE>)base.MakeParam (url, req, res);
		}
		
		public override void RetryData ()
		{
			base.RetryData ();
			
			// Clears the previous result so a retried call does not expose stale data.
			res = default(RES_TYPE);		
		}
		
		public override void Pack () {
			try {			
				if (RequestType == RequestDataType.Binary) {	
					// A request that does not implement IBinaryWriteContract leaves
					// RequestBinaryBuffer unchanged; binary bodies are not encrypted.
					IBinaryWriteContract rd = req as IBinaryWriteContract; 
					if (rd != null) {
						using (var ms = new MemoryStream()) {
							using (BinaryWriter writer = new BinaryWriter(ms)) {
								rd.Write(writer);
								RequestBinaryBuffer = ms.ToArray();
							}
						}
						
						// The JSON form is built only for the log line.
						var stringData = JsonWriter.Serialize(req);
						OcDebug.LogInfomation(string.Format("SyncHttpCommand.Pack =>  {0} ", stringData));
					}										
				} else {
					// With a key, either path ends encrypted exactly once: the else branch
					// encrypts directly, and a contract result is encrypted by the check below.
					IJsonReadContract rd = req as IJsonReadContract;
					if (rd != null) {
						RequestStringData = rd.ReadJson();					
					} else {						
						if(string.IsNullOrEmpty(AES128Key)) {
							RequestStringData = JsonWriter.Serialize(req);
						} else {
							var drString = JsonWriter.Serialize(req);
							RequestStringData =  AESWrapper.AESEncrypt128(drString, AES128Key);		
						}
					}
					if (rd != null && !string.IsNullOrEmpty(AES128Key)) {
						RequestStringData =  AESWrapper.AESEncrypt128(RequestStringData, AES128Key);
					}
					// The string logged here is the final, possibly encrypted, one.
					OcDebug.LogInfomation(string.Format("SyncHttpCommand.Pack({0}) =>  \n{1} ", this.URL, RequestStringData));				
				}
			} catch (Exception e) {
				ExceptionTypeValue = ExceptionType.Pack;
				ExceptionValue = e;
				OcDebug.LogWarning ("HttpCommand.Pack Exception Fail( " + e.ToString() + ")");
			}
		}
		

		public override void UnPack ()
		{
			try {
				if (ResponseType == ResponseDataType.Binary) {
					res = new RES_TYPE();
					// If RES_TYPE does not implement IBinaryReadContract, res stays a freshly
					// constructed, unfilled object.
					IBinaryReadContract rd = res as IBinaryReadContract;
					if (rd != null) {
						using (var br = new BinaryReader(new MemoryStream(ResponseBinaryBuffer, 0, ResponseBinaryBuffer.Length))) {
							// The payload starts with a 4-byte Int32 that is consumed here and not
							// passed on: a 12-byte buffer leaves the last 8 bytes for the
							// contract.
							int isSuccess = br.ReadInt32 ();
							rd.Read(br);
						}
						
						if( string.IsNullOrEmpty(AES128Key) ) {
							string stringData = JsonWriter.Serialize(res);
							OcDebug.LogInfomation(string.Format("SyncHttpCommand.UnPack =>  {0} ", stringData));
						}
					}
				} else {
					object drJS = null;
					// Without a key the string is parsed as it is; with one it is first decrypted
					// with that key.
					if(string.IsNullOrEmpty(AES128Key)) {
						drJS = JsonReader.Deserialize<RES_TYPE>(ResponseStringData);
						OcDebug.LogInfomation(string.Format("SyncHttpCommand.UnPack =>  {0} ", ResponseStringData));
					} else {
						var decryptString = AESWrapper.AESDecrypt128(ResponseStringData, AES128Key);
						drJS = JsonReader.Deserialize<RES_TYPE>(decryptString);
						OcDebug.LogInfomation(string.Format("SyncHttpCommand.UnPack Decrypt({0}) =>  \n{1} ", this.URL, decryptString));
					}					
					
					// A null parse result leaves the previous res in place.
					if (drJS != null) {
						this.res = (RES_TYPE)drJS;		
					}
				}			
			} catch (Exception e) {
				ExceptionTypeValue = ExceptionType.UnPack;
				ExceptionValue = e;
				OcDebug.LogWarning ("HttpCommand.UnPack Exception Fail( " + e.ToString() + ")");
			}
		}
	}
	
	/// <summary>
	/// Asynchronous typed command. req must derive from ReqBase so RetryData can flag it, and
	/// Complete raises OnComplete.
	/// </summary>
	public class AsyncHttpCommand<REQ_TYPE, RES_TYPE > : AsyncHttpCommandBase
		where REQ_TYPE : ReqBase 
		where RES_TYPE : new() {

		public delegate void CompleteHandler(AsyncHttpCommand<REQ_TYPE, RES_TYPE> cmd);
		
		public CompleteHandler OnComplete = null;
		
		public AsyncHttpCommand() : base () {
		}
		
		
		public REQ_TYPE req;
		public RES_TYPE res;
		
		public new AsyncHttpCommand<REQ_TYPE, RES_TYPE> AES128(string key)
		{
			return (AsyncHttpCommand<REQ_TYPE, RES_TYPE>)base.AES128(key);		
		}			
		
		public new AsyncHttpCommand<REQ_TYPE, RES_TYPE> MakeParam (string url,
		                                RequestDataType req = RequestDataType.Binary,
		                                ResponseDataType res = ResponseDataType.Binary) {
			return (AsyncHttpCommand<REQ_TYPE, RES_TYPE>)base.MakeParam (url, req, res);
		}
		
		public override void RetryData ()
		{
			// Prepares the same request for resending: clears res, marks req as a retry and packs
			// it again. The flag is set before packing, so anything that serializes req sees it
			// set.
			base.RetryData ();
			
			res = default(RES_TYPE);
			
			ReqBase reqBase = (ReqBase)req;
			reqBase.retryReq = true;	
			try {
				
				if (RequestType == RequestDataType.Binary) {	
					IBinaryWriteContract rd = req as IBinaryWriteContract; 
					if (rd != null) {
						using (var ms = new MemoryStream()) {
							using (BinaryWriter writer = new BinaryWriter(ms)) {
								rd.Write(writer);
								RequestBinaryBuffer = ms.ToArray();
							}
						}
					}										
				} else {
					IJsonReadContract rd = req as IJsonReadContract;
					if (rd != null) {
						RequestStringData = rd.ReadJson();					
					} else {
						RequestStringData = JsonWriter.Serialize(req);
					}
					
					if(!string.IsNullOrEmpty(AES128Key)) {
						RequestStringData =  AESWrapper.AESEncrypt128(RequestStringData, AES128Key);		
					}					
				}
			} catch (Exception e) {
				ExceptionTypeValue = ExceptionType.Pack;
				ExceptionValue = e;
				OcDebug.LogWarning ("AsyncHttpCommand.Pack Exception Fail( " + e.ToString() + ")");
			}
		}

		public override void Pack () {
			try {			
				if (RequestType == RequestDataType.Binary) {	
					IBinaryWriteContract rd = req as IBinaryWriteContract; 
					if (rd != null) {
						using (var ms = new MemoryStream()) {
							using (BinaryWriter writer = new BinaryWriter(ms)) {
								rd.Write(writer);
								RequestBinaryBuffer = ms.ToArray();
							}
						}
						
						var stringData = JsonWriter.Serialize(req);
						OcDebug.LogInfomation(string.Format("AsyncHttpCommand.Pack =>  {0} ", stringData));
					}										
				} else {
					IJsonReadContract rd = req as IJsonReadContract;
					if (rd != null) {
						RequestStringData = rd.ReadJson();					
					} else {
						RequestStringData = JsonWriter.Serialize(req);
					}
					// Unlike the synchronous Pack, this logs the plain text before encryption.
					OcDebug.LogInfomation(string.Format("AsyncHttpCommand.Pack({0}) =>  \n{1}", this.URL, RequestStringData));
					
					if(!string.IsNullOrEmpty(AES128Key)) {
						RequestStringData =  AESWrapper.AESEncrypt128(RequestStringData, AES128Key);		
					}					
				}
			} catch (Exception e) {
				ExceptionTypeValue = ExceptionType.Pack;
				ExceptionValue = e;
				OcDebug.LogWarning ("AsyncHttpCommand.Pack Exception Fail( " + e.ToString() + ")");
			}
		}

		public override void UnPack ()
		{
			try {
				if (ResponseType == ResponseDataType.Binary) {
					res = new RES_TYPE();
					IBinaryReadContract rd = res as IBinaryReadContract;
					if (rd != null) {
						using (var br = new BinaryReader(new MemoryStream(ResponseBinaryBuffer, 0, ResponseBinaryBuffer.Length))) {
							// The same leading 4-byte Int32 is skipped before the contract reads
							// its fields.
							int isSuccess = br.ReadInt32 ();
							rd.Read(br);
						}
						
						string stringData = JsonWriter.Serialize(res);
						OcDebug.LogInfomation(string.Format("AsyncHttpCommand.UnPack =>  {0} ", stringData));
					}
				} else {
					object drJS = null;
					if(string.IsNullOrEmpty(AES128Key)) {
						drJS = JsonReader.Deserialize<RES_TYPE>(ResponseStringData);
						OcDebug.LogInfomation(string.Format("SyncHttpCommand.UnPack =>  {0} ", ResponseStringData));
					} else {
						var decryptString = AESWrapper.AESDecrypt128(ResponseStringData, AES128Key);
						drJS = JsonReader.Deserialize<RES_TYPE>(decryptString);
						OcDebug.LogInfomation(string.Format("SyncHttpCommand.UnPack Decrypt({0}) => \n{1} ", this.URL, decryptString));
					}										
					
					if (drJS != null) {
						this.res = (RES_TYPE)drJS;		
					}
				}			
			} catch (Exception e) {
				ExceptionTypeValue = ExceptionType.UnPack;
				ExceptionValue = e;
				OcDebug.LogWarning ("AsyncHttpCommand.UnPack Exception Fail( " + e.ToString() + ")");
			}
		}
		
		public override void Complete()
		{
			if(OnComplete != null)
			{
				// UnityEngine.Object overrides Equals so that a destroyed object equals null; a
				// handler whose target has been destroyed is skipped with a warning. Static
				// handlers have a null Target and are called.
				if (OnComplete.Target!=null && OnComplete.Target.Equals(null))
				{
					OcDebug.LogWarning(string.Format("Delegate.Target is Equal Null[{0}]", OnComplete.Method.ToString()));
					return;
				}
				else 
					OnComplete(this);
			}				
		}
	}
}

/// <summary>
/// Copies the rest of a stream, from its current position, into another stream.
/// </summary>
public static class StreamExtensions
{
    public static void CopyTo(this Stream src, Stream dest)
    {
        // Seekable sources get a buffer no larger than what remains: 3000 bytes left gives a
        // 3000-byte buffer, 50000 left gives 0x2000 (8192). The loop stops on the first zero-byte
        // read.
        int size = (src.CanSeek) ? Math.Min((int)(src.Length - src.Position), 0x2000) : 0x2000;
        byte[] buffer = new byte[size];
        int n;
        do
        {
            n = src.Read(buffer, 0, buffer.Length);
            dest.Write(buffer, 0, n);
        } while (n != 0);
    }

    /// <summary>
    /// For a seekable source, dest is lengthened to its position plus the bytes remaining, and the
    /// source reads straight into its internal buffer: position 100 with 5000 bytes left gives
    /// length 5100, filled from index 100. The cast to Stream selects the chunked overload rather
    /// than this one.
    /// </summary>
    public static void CopyTo(this Stream src, MemoryStream dest)
    {
        if (src.CanSeek)
        {
			int pos = (int)dest.Position;
            int length = (int)(src.Length - src.Position) + pos;
            dest.SetLength(length);

            while (pos < length)
                pos += src.Read(dest.GetBuffer(), pos, (int)length - pos);
        }
        else
            src.CopyTo((Stream)dest);
    }
}
