/*
 * Caches the story definitions and the user's progress per story, each replaced wholesale from a
 * server response. Lookups go by storyId with List.Find, which returns the first match or null
 * when none exists. The static helpers judge album edges only from the id, with ids running from 1
 * up to StoryAlbumType.MAX minus one.
 */
using UnityEngine;
using System.Collections.Generic;

public class StoryAlbumService
{
	private List<StoryAlbum> storyInfos;
	public List<StoryAlbum> StroyInfos { get { return storyInfos; } }
	private List<UserStoryAlbum> userStoryInfos;
	public List<UserStoryAlbum> UserStroyInfos { get { return userStoryInfos; } }

	public StoryAlbumService()
	{
		storyInfos = new List<StoryAlbum>();
		userStoryInfos = new List<UserStoryAlbum>();
	}

	public void SetStoryAlbumInfo(ResStoryAlbumInfo storyAlbumInfoRes)
	{
		// Clear then AddRange replaces the list rather than merging into it.
		storyInfos.Clear();
		storyInfos.AddRange(storyAlbumInfoRes.storyInfo);
	}

	public void SetUserStoryAlbumInfo(ResUserStoryAlbum userStoryAlbumInfo)
	{
		userStoryInfos.Clear();
		userStoryInfos.AddRange(userStoryAlbumInfo.userStoryInfo);
	}
	
	public StoryAlbum GetStoryAlbum(StoryAlbumType storyType)
	{
		return GetStoryAlbum((int)storyType);
	}
	
	public StoryAlbum GetStoryAlbum(int storyId)
	{
		// Null when no story has that id.
		return StroyInfos.Find((StoryAlbum item) =>
		{
			return item.storyId == storyId;
		});
	}

	public UserStoryAlbum GetUserStoryAlbum(StoryAlbumType storyType)
	{
		return GetUserStoryAlbum((int)storyType);
	}
	
	public UserStoryAlbum GetUserStoryAlbum(int storyId)
	{
		return UserStroyInfos.Find((UserStoryAlbum item) =>
		{
			return item.storyId == storyId;
		});
	}

	/// <summary>
	/// True when any story is in PLAY; GetPlayingUserStory returns that same first match.
	/// </summary>
	public bool IsChallengedStory()
	{
		var notNullStory = UserStroyInfos.Find((UserStoryAlbum story) =>
		{
			return story.storyState == StoryAlbumState.PLAY;
		});
		return notNullStory != null;
	}

	public UserStoryAlbum GetPlayingUserStory()
	{
		return UserStroyInfos.Find((UserStoryAlbum story) =>
		{
			return story.storyState == StoryAlbumState.PLAY;
		});
	}

	/// <summary>
	/// Only OPEN stories, or an empty list, count as a new user.
	/// </summary>
	public bool IsNewUser()
	{
		var notNullStory = UserStroyInfos.Find((UserStoryAlbum story) =>
		{
			return story.storyState == StoryAlbumState.PLAY
				|| story.storyState == StoryAlbumState.HOLD
				|| story.storyState == StoryAlbumState.COMPLETE
				|| story.storyState == StoryAlbumState.LOCK;
		});
		return (notNullStory == null);
	}

	public static bool IsFirstStoryAlbum(int storyId)
	{
		return 1 == storyId;
	}

	public static bool IsLastStoryAlbum(int storyId)
	{
		// With MAX as 5, for instance, id 4 is the last album.
		return storyId + 1 == (int)StoryAlbumType.MAX;
	}
}	
