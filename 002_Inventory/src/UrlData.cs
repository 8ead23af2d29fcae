/*
 * Holds one image entry's id, URL, loaded texture and shape; the constructor starts it Unloaded
 * with a ROUND shape, and IsLoaded is true only in the Loaded state.
 */
using UnityEngine;

public class UrlData
{
	public string id;

	public string imageURL;

	public Texture2D texture;

	public UrlIdType idType;

	public IMAGE_STATE imageState;

	public LoadState loadState;

	public UrlData()
	{
		this.loadState   = LoadState.Unloaded;
		this.imageState = IMAGE_STATE.ROUND;
	}

	public UrlIdType IdType{
		get{ return idType; }
		set{ idType = value; }
	}

	public bool IsLoaded()
	{
		return this.loadState == LoadState.Loaded;
	}

	public enum IMAGE_STATE
	{
		ROUND,
		RECT
	}

	public enum LoadState
	{
		Unloaded,
		Loading,
		Loaded
	}

	public enum UrlIdType{
		MemberNo,
		Mid,
		BannerId
	}
}
