using UnityEngine;
using System.Collections.Generic;

public class ReqUserStoryAlbum : ReqBase
{
	public int storyId;
	public StoryAlbumState storyState;
}

/// <summary>
/// Shared by GetItem and GetItemReward; the reward call sets only itemId, so itemKey keeps its
/// default of 0 there.
/// </summary>
public class ReqUserStoryAlbumItem : ReqBase
{
	public int itemId;
	public long itemKey;
}

public class ResStoryAlbumInfo : ResBase
{
	public List<StoryAlbum> storyInfo;
}

/* -------------------------------------------------
	스토리 앨범 정보
 ---------------------------------------------------- */
public class StoryAlbum
{
	public int storyId;
	/// <summary>
	/// Typed as StoryAlbumType although the field is named productId.
	/// </summary>
	public StoryAlbumType productId;		// 스토리 이벤트 유형
	public int rewardFrameId;
	public List<StoryAlbumItem> storyItemInfo;
}

public class StoryAlbumItem
{
	public int storyItemId;		// 스토리 이벤트 아이템 ID
	public int storyId;			// 스토리 이벤트 ID
	public int gameNo;			// 해당 스토리 조각 ID
	public int goalAmount;		// 돌파해야할 포인트
	public int rewardItemId;		// 보상 아이템 ID
	public int rewardAmount;		// 보상 아이템 수량
}

public class ResUserStoryAlbum : ResBase
{
	public List<UserStoryAlbum> userStoryInfo;
}

/* -------------------------------------------------
	유저의 스토리 앨범 정보
 ---------------------------------------------------- */
public class UserStoryAlbum
{
	public int storyId;
	public StoryAlbumState storyState;			// 현재 스토리 이벤트 상태
	public bool completeYn;						// 스토리 이벤트 완료 여부
	public bool rewardYn;						// 스토리 이벤트 보상 수령 여부
	public List<UserStoryAlbumItem> userStoryItemInfo;
}

public class UserStoryAlbumItem
{
	public int storyItemId;						// 스토리 이벤트 아이템 ID
	public int storyId;							// 스토리 이벤트 ID
	public int curItemAmount;					// 현재 스토리 이벤트 아이템 수량
	public bool completeYn;						// 스토리 이벤트 아이템 완료 여부
	public bool rewardYn;						// 스토리 이벤트 아이템 보상 수령 여부
}

public class DORTERIOGetStoryAlbumInfo : DORTERIOBase
{
	private const string apiUrl = "/api/storyalbum/getStoryAlbumInfo";

	public static void Request(HttpCommand<ResStoryAlbumInfo>.CompleteHandler callback)
	{
		// No request fields are needed, so a bare ReqBase is sent.
		HttpCommand<ResStoryAlbumInfo>.MakeCommand(new ReqBase(), apiUrl, callback);
	}
}

public class DORTERIOGetUserStoryAlbumList : DORTERIOBase
{
	private const string apiUrl = "/api/storyalbum/getUserStoryAlbumList";

	public static void Request(HttpCommand<ResUserStoryAlbum>.CompleteHandler callback)
	{
		HttpCommand<ResUserStoryAlbum>.MakeCommand(new ReqBase(), apiUrl, callback);
	}
}

public class DORTERIOSetUserStoryAlbumState : DORTERIOBase
{
	private const string apiUrl = "/api/storyalbum/setUserStoryAlbumState";

	/// <summary>
	/// State changes, item pickups and reward claims all answer with ResUserStoryAlbum, the same
	/// shape as the user album list.
	/// </summary>
	public static void Request(int storyId, StoryAlbumState storyState, HttpCommand<ResUserStoryAlbum>.CompleteHandler callback)
	{
		var param = new ReqUserStoryAlbum { storyId = storyId, storyState = storyState };
		HttpCommand<ResUserStoryAlbum>.MakeCommand(param, apiUrl, callback);
	}
}

public class DORTERIOStoryAlbumGetItem : DORTERIOBase
{
	private const string apiUrl = "/api/storyalbum/getItem";

	/// <summary>
	/// Both itemId and itemKey identify the item being taken.
	/// </summary>
	public static void Request(int itemId, long itemKey, HttpCommand<ResUserStoryAlbum>.CompleteHandler callback)
	{
		var param = new ReqUserStoryAlbumItem { itemId = itemId, itemKey = itemKey };
		HttpCommand<ResUserStoryAlbum>.MakeCommand(param, apiUrl, callback);
	}
}

public class DORTERIOStoryAlbumGetItemReward : DORTERIOBase
{
	private const string apiUrl = "/api/storyalbum/getItemReward";

	public static void Request(int itemId, HttpCommand<ResUserStoryAlbum>.CompleteHandler callback)
	{
		// itemKey is not set here and goes out as 0.
		var param = new ReqUserStoryAlbumItem { itemId = itemId };
		HttpCommand<ResUserStoryAlbum>.MakeCommand(param, apiUrl, callback);
	}
}
