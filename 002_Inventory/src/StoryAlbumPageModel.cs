/*
 * Keeps the selected story id for the page and wraps three album server requests. Each request
 * turns the loading indicator on, turns it off when the reply arrives, shows a network error popup
 * and stops on failure, and on success replaces all user album data in GlobalService before
 * calling onFinish. RequestGetItem is static, so it can run without a page instance.
 */
using UnityEngine;
using System;

public class StoryAlbumPageModel : MonoBehaviour
{
	[HideInInspector]
	public int SelectedStoryId;

	private void Awake()
	{
		SelectedStoryId = (int)StoryAlbumType.WORLD_TOUR;
	}

	/// <summary>
	/// Changes a story's state on the server; the controller's Start button uses it with PLAY.
	/// </summary>
	public void RequestState(int storyId, StoryAlbumState state, Action onFinish)
	{
		SceneManager.Instance.SetSallyLoading(true);
		DORTERIOSetUserStoryAlbumState.Request(storyId, state,
			(ResUserStoryAlbum res) =>
			{
				SceneManager.Instance.SetSallyLoading(false);
				
				// An error return skips both the data update and onFinish, so callers never redraw
				// from a failed reply.
				if (res.dozerResult.IsError())
				{
					PopUpManager.ShowNetworkErrorPopup(null, ServerStatus.Domain.NetworkProcessFailError);
					return;
				}
				
				GlobalService.Instance.StoryAlbum.SetUserStoryAlbumInfo(res);
				GameUtility.CallSafeDelegate(onFinish);
			}
		);
	}
	
	/// <summary>
	/// Requests the reward for one story item, identified by itemId, and refreshes user album data
	/// the same way.
	/// </summary>
	public void RequestGetItemReward(int itemId, Action onFinish)
	{
		SceneManager.Instance.SetSallyLoading(true);
		DORTERIOStoryAlbumGetItemReward.Request(itemId,
			(ResUserStoryAlbum res) =>
			{
				SceneManager.Instance.SetSallyLoading(false);
				
				if (res.dozerResult.IsError())
				{
					PopUpManager.ShowNetworkErrorPopup(null, ServerStatus.Domain.NetworkProcessFailError);
					return;
				}
				
				GlobalService.Instance.StoryAlbum.SetUserStoryAlbumInfo(res);
				GameUtility.CallSafeDelegate(onFinish);
			}
		);
	}

	public static void RequestGetItem(int itemId, long itemKey, Action onFinish)
	{
		SceneManager.Instance.SetSallyLoading(true);
		DORTERIOStoryAlbumGetItem.Request(itemId, itemKey,
			(ResUserStoryAlbum res) =>
			{
				SceneManager.Instance.SetSallyLoading(false);

				if (res.dozerResult.IsError())
				{
					PopUpManager.ShowNetworkErrorPopup(null, ServerStatus.Domain.NetworkProcessFailError);
					return;
				}
				
				GlobalService.Instance.StoryAlbum.SetUserStoryAlbumInfo(res);
				// onFinish is optional; a null callback is skipped.
				if (onFinish != null) onFinish();
			}
		);
	}
}
