/// <summary>
/// A request that NetManager sends with WWW: the packed request text, the reply text and the
/// retry count. HttpCommand packs, unpacks and completes it.
/// </summary>
public abstract class HttpCommandBase
{
	// Seconds; set from the settings before login.
	public static int DefaultTimeout = 10;

	protected static int GenKey;
	protected static object GenKeyLock = new object();

	public int CommandKey = -1;

	public string URL;
	public string RequestString;
	public int TimeOut;

	protected string AES128Key = string.Empty;
	protected string ResponseStringData;

	private int retryCount = 0;

	protected void MakeKey()
	{
		lock (GenKeyLock)
		{
			++GenKey;
			CommandKey = GenKey;
		}
	}

	public void SetResponseStringData(string data)
	{
		ResponseStringData = data;
		UnPack();
	}

	public int GetRetryCount()
	{
		return retryCount;
	}

	public bool IsRetry()
	{
		return retryCount < NetManager.retryCount;
	}

	public virtual void RetryParam()
	{
		++retryCount;
	}

	public abstract void Pack();

	public abstract void UnPack();

	public abstract void Complete();
}
