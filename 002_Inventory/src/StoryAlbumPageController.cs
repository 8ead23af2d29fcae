/*
 * Drives the story album page. Start picks a story, scrolls the album to it, builds one parts row
 * per mini-game and marks earned stickers, then ChangedState shows the panel and buttons for that
 * story's state. The selection lives in the sibling StoryAlbumPageModel's SelectedStoryId, which
 * drag-centering updates and the exception popup is also given. Story data is read from
 * GlobalService.Instance.StoryAlbum. OnClickStart sends a state change through the model and
 * redraws with ChangedState once the reply arrives.
 */
using UnityEngine;
using System;

public class StoryAlbumPageController : MonoBehaviour
{
	// Constants
	////////////////////////////////////////////////////////////
	private const string ListItemNameFormatInInfoBoard = "Item_{0}";
	/// <summary>
	/// Collected over goal, e.g. 3 of 5 gives "(3/5)".
	/// </summary>
	private const string ItemAmountFormat = "({0}/{1})";
	/// <summary>
	/// Reward count shown on an uncleared row, e.g. 100 gives "x 100".
	/// </summary>
	private const string RewardAmountFormat = "x {0}";

	// Members
	////////////////////////////////////////////////////////////
	private StoryAlbumExceptionPopup exceptionPopup;
	private StoryAlbumPageModel model;
	/// <summary>
	/// Thumbnail frame that SetStartState spawns under the Start panel's FrameAnchor; it is
	/// replaced on each call.
	/// </summary>
	private GameObject frameObject;
	
	/// <summary>
	/// Selection order: WORLD_TOUR by default, then the playing story if the user has one. A new user
	/// instead gets the Christmas story during its December window. The scroll, board and sticker
	/// setup all read the final SelectedStoryId, so it must be settled before they run.
	/// </summary>
	private void Start()
	{
		model = gameObject.GetComponent<StoryAlbumPageModel>();
		// Set here as well as in the model's Awake, so a fresh page starts on WORLD_TOUR whatever was
		// selected before.
		model.SelectedStoryId = (int)StoryAlbumType.WORLD_TOUR;
		// The popup's Model and Controller are set here, right after lookup, so the How-To, Pause,
		// Release and reward popups can reach page state.
		exceptionPopup = GameUtility.FindRecursively<StoryAlbumExceptionPopup>(transform, "MoveSet/ExceptionPopup");
		exceptionPopup.Model = model;
		exceptionPopup.Controller = this;
		// IsNewUser is true when no story is in PLAY, HOLD, COMPLETE or LOCK, e.g. all stories
		// OPEN.
		if (GlobalService.Instance.StoryAlbum.IsNewUser())
		{
			SetStartStoryPopup();
		}
		else
		{
			// Returns the first story in PLAY, or null; on null the WORLD_TOUR default stays.
			UserStoryAlbum playingAlbum = GlobalService.Instance.StoryAlbum.GetPlayingUserStory();
			if (playingAlbum != null)
			{
				model.SelectedStoryId = playingAlbum.storyId;
			}
		}
		SoundDefine.PlayMusic( SoundDefine.SoundId.BGM_StoryAlbum01 );
		// Order matters: the scroll reads SelectedStoryId, the parts rows must exist before
		// ChangedState's SetPlayState looks them up, and the sticker setup attaches the UserObject
		// data that OnDragFinished reads.
		ScrollStoryPicture();
		CreateStoryPartsBoard();
		SetupStoryPictureSticker();
		ChangedState();
	}

	private void SetStartStoryPopup()
	{
		// Switches to the Christmas story only when it is still OPEN and the current date passes
		// the event check.
		UserStoryAlbum story = GlobalService.Instance.StoryAlbum.GetUserStoryAlbum(StoryAlbumType.CHRISTMAS);
		if (story.storyState == StoryAlbumState.OPEN)
		{
			DateTime today = AppEnvironment.Instance.GetNowTime();
			// The window runs from December 1 to December 26 of the year taken from
			// AppEnvironment's clock; CheckEventTime decides whether now falls inside it.
			DateTime start = new DateTime(today.Year, 12, 1);
			DateTime end = new DateTime(today.Year, 12, 26);
			if (GlobalService.Instance.SaleBonusMgr.CheckEventTime(start, end))
			{
				model.SelectedStoryId = story.storyId;
			}
		}
	}

	private void ScrollStoryPicture()
	{
		// Story ids start at 1 and grid cells at 0, so story 3 sits in cell 2.
		int story_index = model.SelectedStoryId - 1;
		
		UIDraggablePanel panel = GameUtility.FindRecursively<UIDraggablePanel>(transform, "MoveSet/ScrollView (Album)");
		UIGrid grid = GameUtility.FindRecursively<UIGrid>(transform, "MoveSet/ScrollView (Album)/Grid");
		UICenterOnChild center = GameUtility.FindRecursively<UICenterOnChild>(transform, "MoveSet/ScrollView (Album)/Grid");
		// Centering is off while the panel moves. The first MoveRelative cancels the current x
		// offset back to 0, and the second shifts left one cellWidth per index, e.g. cellWidth 600
		// and index 2 move by -1200.
		center.enabled = false;
		panel.MoveRelative(new Vector3(-panel.transform.localPosition.x, 0.0f));
		panel.MoveRelative(new Vector3(-(grid.cellWidth * story_index), 0.0f));
		center.enabled = true;
	}

	/// <summary>
	/// Builds one list item per mini-game, Brown through Leonard, named "Item_&lt;GameID&gt;".
	/// SetPlayState later finds these items by that name, so the format and the range must match
	/// there.
	/// </summary>
	private void CreateStoryPartsBoard()
	{
		UIGrid gridStates = GameUtility.FindRecursively<UIGrid>(transform, "MoveSet/State (Play)/Grid");
		GameObject itemPrefab = GameUtility.FindRecursively( transform, "MoveSet/State (Play)/ListItem" );
		// The template row stays hidden; only its clones are switched on.
		itemPrefab.SetActive(false);
		for ( SolreVel.GameID gameId = SolreVel.GameID.Brown; gameId <= SolreVel.GameID.Leonard; ++gameId )
		{
			GameObject item = NGUITools.AddChild( gridStates.gameObject, itemPrefab );
			item.name = string.Format(ListItemNameFormatInInfoBoard, gameId);
			item.SetActive(true);
		}
		// Lays out the new children, which AddChild alone does not do.
		gridStates.Reposition();
	}
	
	private void SetupStoryPictureSticker()
	{
		UICenterOnChild center = GameUtility.FindRecursively<UICenterOnChild>(transform, "MoveSet/ScrollView (Album)/Grid");
		// A finished drag is what changes the selected story after Start.
		center.onDragFinished = OnDragFinished;
		
		GameObject gridStories = GameUtility.FindRecursively(transform, "MoveSet/ScrollView (Album)/Grid");
		int storyCount = gridStories.transform.childCount;
		// Caps the loop at the smaller of the album's children and the loaded story definitions.
		// StroyInfos and UserStroyInfos are matched by list position here, not by storyId.
		storyCount = Mathf.Min(storyCount, GlobalService.Instance.StoryAlbum.StroyInfos.Count);
		for (int storyIndex = 0; storyIndex < storyCount; ++storyIndex)
		{
			// Children are named with two digits from 1, so index 0 finds "Story01".
			GameObject storyObject = GameUtility.FindRecursively(gridStories, string.Format("Story{0:00}", storyIndex + 1));
			UserObject user = storyObject.GetComponent<UserObject>();
			
			StoryAlbum storyAlbum = GlobalService.Instance.StoryAlbum.StroyInfos[storyIndex];
			UserStoryAlbum userStoryAlbum = GlobalService.Instance.StoryAlbum.UserStroyInfos[storyIndex];
			// OnDragFinished reads this back to learn which story is centered.
			user.Data = userStoryAlbum;
			
			for (int itemIndex = 0, itemCount = storyAlbum.storyItemInfo.Count; itemIndex < itemCount; ++itemIndex)
			{
				UISprite spriteSticker = GameUtility.FindRecursively<UISprite>(storyObject, string.Format("Sprite (Sticker{0:00})", itemIndex + 1));
				// A sticker shows only once the collected amount reaches the goal, e.g. 5 of 5
				// shows it and 4 of 5 hides it.
				spriteSticker.enabled = userStoryAlbum.userStoryItemInfo[itemIndex].curItemAmount >= storyAlbum.storyItemInfo[itemIndex].goalAmount;
			}
		}
	}

	/// <summary>
	/// Fills one parts row; all three sub-states are hidden first, then exactly one of Accept,
	/// Clear or Play is switched back on.
	/// </summary>
	private void SetStagePerParts(GameObject obj, SolreVel.GameID gameId, StoryAlbumItem storyAlbumItem, UserStoryAlbumItem userStoryAlbumItem)
	{
		GameObject separator = GameUtility.FindRecursively(obj, "Sprite (Separator)");
		// The first row, Brown, gets no separator above it.
		separator.SetActive(gameId != SolreVel.GameID.Brown);

		UISprite spriteBG = GameUtility.FindRecursively<UISprite>(obj, "Sprite (Background)");
		GameUtility.SetSpriteProperty(spriteBG, string.Format("frame_{0}", gameId));
		
		UISprite spriteCharacter = GameUtility.FindRecursively<UISprite>(obj, "Sprite (Character)");
		GameUtility.SetSpriteProperty(spriteCharacter, string.Format("character_{0}", gameId) );

		UISprite spriteParts = GameUtility.FindRecursively<UISprite>(obj, "Sprite (Parts)");
		GameUtility.SetSpriteProperty(spriteParts, string.Format("parts_{0}", storyAlbumItem.storyItemId) );
		
		UILabel labelItemAmount = GameUtility.FindRecursively<UILabel>(obj, "Label (ItemAmount)");
		labelItemAmount.text = string.Format(ItemAmountFormat, userStoryAlbumItem.curItemAmount, storyAlbumItem.goalAmount);
		
		GameObject stateAccept = GameUtility.FindRecursively(obj, "State (Accept)");
		GameObject stateClear = GameUtility.FindRecursively(obj, "State (Clear)");
		GameObject statePlay = GameUtility.FindRecursively(obj, "State (Play)");
		stateAccept.SetActive(false);
		stateClear.SetActive(false);
		statePlay.SetActive(false);

		// The accept button carries this item so OnClickGatheringRewardAccept can read its
		// storyItemId.
		UserObject user = GameUtility.FindRecursively<UserObject>( obj, "State (Accept)/Button (Accept)" );
		user.Data = userStoryAlbumItem;

		// If reached and rewardYn is true, Clear shows. If reached and rewardYn is false, Accept
		// shows. If not reached, Play shows with the reward preview.
		bool clear = userStoryAlbumItem.curItemAmount >= storyAlbumItem.goalAmount;
		if (clear)
		{
			if (userStoryAlbumItem.rewardYn)
			{
				stateClear.SetActive(true);
			}
			else
			{
				stateAccept.SetActive(true);
			}
		}
		else
		{
			statePlay.SetActive(true);
			UILabel labelRewardAmount = GameUtility.FindRecursively<UILabel>(statePlay, "Label (RewardAmount)");
			labelRewardAmount.text = string.Format(RewardAmountFormat, storyAlbumItem.rewardAmount);
			UISprite spriteReward = GameUtility.FindRecursively<UISprite>(statePlay, "Sprite (Reward)");
			// rewardItemId is cast to the item enum only to choose the goods sprite.
			GameUtility.SetSpriteProperty(spriteReward, GameUtility.GetGoodsSpriteName((SolreVel.EItemNum)storyAlbumItem.rewardItemId));
		}
	}

	/// <summary>
	/// When a drag settles, the centered child's UserObject.Data gives its story id; the page is
	/// redrawn only if that id differs from the current one.
	/// </summary>
	private void OnDragFinished()
	{
		UICenterOnChild center = GameUtility.FindRecursively<UICenterOnChild>(transform, "MoveSet/ScrollView (Album)/Grid");
		// Nothing happens if no child ended up centered.
		if (center.centeredObject)
		{
			UserStoryAlbum storyAlbum = center.centeredObject.GetComponent<UserObject>().Data as UserStoryAlbum;
			if (model.SelectedStoryId != storyAlbum.storyId)
			{
				model.SelectedStoryId = storyAlbum.storyId;
				ChangedState();
			}
		}
	}
		
	/// <summary>
	/// Maps the selected story's state to one panel and a button set. PLAY shows the Play panel
	/// with the Hold and Info buttons. HOLD shows the Hold panel with the Play and Info buttons.
	/// COMPLETE shows the Complete panel with no buttons. OPEN and LOCK share the Start panel with
	/// only Info. A state outside these cases leaves panels unchanged, though the arrows still
	/// update.
	/// </summary>
	public void ChangedState()
	{
		UserStoryAlbum story = GlobalService.Instance.StoryAlbum.GetUserStoryAlbum(model.SelectedStoryId);
		switch (story.storyState)
		{
		case StoryAlbumState.PLAY:
			SetActiveStates(false, true, false, false);
			SetActiveButton(false, true, true);
			SetPlayState();
			break;
		case StoryAlbumState.HOLD:
			SetActiveStates(false, false, true, false);
			SetActiveButton(true, false, true);
			SetHoldState();
			break;
		case StoryAlbumState.COMPLETE:
			SetActiveStates(true, false, false, false);
			SetActiveButton(false, false, false);
			SetCompleteState();
			break;
		case StoryAlbumState.OPEN:
		case StoryAlbumState.LOCK:
			SetActiveStates(false, false, false, true);
			SetActiveButton(false, false, true);
			SetStartState();
			break;
		}
		
		// Arrows hide at the album edges: left at story id 1, right when id + 1 equals
		// StoryAlbumType.MAX.
		GameObject spriteAlphaArrowLeft = GameUtility.FindRecursively(transform, "MoveSet/Background/Sprite (ArrowLeft)");
		GameObject spriteAlphaArrowRight = GameUtility.FindRecursively(transform, "MoveSet/Background/Sprite (ArrowRight)");
		spriteAlphaArrowLeft.SetActive(!StoryAlbumService.IsFirstStoryAlbum(model.SelectedStoryId));
		spriteAlphaArrowRight.SetActive(!StoryAlbumService.IsLastStoryAlbum(model.SelectedStoryId));
	}

	/// <summary>
	/// Every panel is set on each call, so nothing from the previous state stays visible.
	/// </summary>
	private void SetActiveStates(bool isComplete, bool isPlay, bool isHold, bool isStart)
	{
		GameObject stateComplete = GameUtility.FindRecursively(transform, "MoveSet/State (Complete)");
		GameObject statePlay = GameUtility.FindRecursively(transform, "MoveSet/State (Play)");
		GameObject stateHold = GameUtility.FindRecursively(transform, "MoveSet/State (Hold)");
		GameObject stateStart = GameUtility.FindRecursively(transform, "MoveSet/State (Start)");
		stateComplete.SetActive(isComplete);
		statePlay.SetActive(isPlay);
		stateHold.SetActive(isHold);
		stateStart.SetActive(isStart);
	}

	/// <summary>
	/// Like SetActiveStates, all three buttons are set each time.
	/// </summary>
	private void SetActiveButton(bool isPlay, bool isHold, bool isInfo)
	{
		GameObject buttonPlay = GameUtility.FindRecursively(transform, "MoveSet/Button (Play)");
		GameObject buttonHold = GameUtility.FindRecursively(transform, "MoveSet/Button (Hold)");
		GameObject buttonInfo = GameUtility.FindRecursively(transform, "MoveSet/Button (Info)");
		buttonPlay.SetActive(isPlay);
		buttonHold.SetActive(isHold);
		buttonInfo.SetActive(isInfo);
	}

	private void SetPlayState()
	{
		UserStoryAlbum userStoryAlbum = GlobalService.Instance.StoryAlbum.GetUserStoryAlbum(model.SelectedStoryId);

		UIGrid gridStates = GameUtility.FindRecursively<UIGrid>(transform, "MoveSet/State (Play)/Grid");
		StoryAlbum storyAlbum = GlobalService.Instance.StoryAlbum.GetStoryAlbum(userStoryAlbum.storyId);
		for (SolreVel.GameID game_id = SolreVel.GameID.Brown; game_id <= SolreVel.GameID.Leonard; ++game_id)
		{
			GameObject obj = GameUtility.FindRecursively(gridStates.transform, string.Format(ListItemNameFormatInInfoBoard, game_id));
			// The item index is the enum value minus one, so storyItemInfo and userStoryItemInfo
			// need an entry at that position for each id from Brown to Leonard.
			int index = (int)game_id - 1;
			SetStagePerParts(obj, game_id, storyAlbum.storyItemInfo[index], userStoryAlbum.userStoryItemInfo[index]);
		}
	}

	private void SetHoldState()
	{
		UISysFontLabel3 labelTitle = GameUtility.FindRecursively<UISysFontLabel3>(transform, "MoveSet/State (Hold)/Label (Title)");
		UISysFontLabel3 labelTitleShadow = GameUtility.FindRecursively<UISysFontLabel3>(transform, "MoveSet/State (Hold)/Label (TitleShadow)");
		labelTitle.Text = labelTitleShadow.Text = MessageStr.GetLocalizationText(460);
		UISysFontLabel3 labelDesc = GameUtility.FindRecursively<UISysFontLabel3>(transform, "MoveSet/State (Hold)/Label (Description)");
		labelDesc.Text = MessageStr.GetLocalizationText(452);
		
		StoryAlbum storyAlbum = GlobalService.Instance.StoryAlbum.GetStoryAlbum(model.SelectedStoryId);
		UserStoryAlbum userStoryAlbum = GlobalService.Instance.StoryAlbum.GetUserStoryAlbum(model.SelectedStoryId);

		// Sums goals and collected amounts over all items, e.g. collected 2 + 4 against goals 10 +
		// 10 gives 6 / 20 = 0.3.
		int totalGoalAmount = 0;
		int totalUserAmount = 0;
		for (int i = 0; i < storyAlbum.storyItemInfo.Count; ++i)
		{
			totalGoalAmount += storyAlbum.storyItemInfo[i].goalAmount;
			totalUserAmount += userStoryAlbum.userStoryItemInfo[i].curItemAmount;
		}
		UISlider sliderProcess = GameUtility.FindRecursively<UISlider>(transform, "MoveSet/State (Hold)/Slider (Process)");
		sliderProcess.sliderValue = (float)totalUserAmount / totalGoalAmount;
		UILabel labelValue = GameUtility.FindRecursively<UILabel>(transform, "MoveSet/State (Hold)/Slider (Process)/Label (Value)");
		// "{0:0}" rounds to a whole number, so 0.3 displays as "30%".
		labelValue.text = string.Format("{0:0}%", sliderProcess.sliderValue * 100f);
	}

	private void SetCompleteState()
	{
		// Title and description text ids come from the "StoryInfo" data table, keyed by the
		// selected story id.
		string themeName = MessageStr.GetLocalizationText(DataMap.GetInstance().GetIntData("StoryInfo", "TitleID", model.SelectedStoryId));
		string description = MessageStr.GetLocalizationText(DataMap.GetInstance().GetIntData("StoryInfo", "DescriptionID", model.SelectedStoryId));
		
		UISysFontLabel3 labelDescription = GameUtility.FindRecursively<UISysFontLabel3>(transform, "MoveSet/State (Complete)/Label (Description)");
		labelDescription.Text = description;
		
		UISysFontLabel3 labelTitle = GameUtility.FindRecursively<UISysFontLabel3>(transform, "MoveSet/State (Complete)/Label (Title)");
		UISysFontLabel3 labelTitleShadow = GameUtility.FindRecursively<UISysFontLabel3>(transform, "MoveSet/State (Complete)/Label (TitleShadow)");
		labelTitle.Text = labelTitleShadow.Text = themeName;

		UISysFontLabel3 labelComment = GameUtility.FindRecursively<UISysFontLabel3>(transform, "MoveSet/State (Complete)/Label (CompleteComment)");
		labelComment.Text = MessageStr.GetLocalizationText(444);
		
		GameObject gridStories = GameUtility.FindRecursively(transform, "MoveSet/ScrollView (Album)/Grid");
		// Story id 3 looks for "Story03" in the album grid; its animation plays only if one is
		// found.
		Animation animStory = GameUtility.FindRecursively<Animation>(gridStories, string.Format("Story{0:00}", model.SelectedStoryId));
		if (animStory != null)
		{
			animStory.Play();
		}
	}
	
	private void SetStartState()
	{
		string themeName = MessageStr.GetLocalizationText(DataMap.GetInstance().GetIntData("StoryInfo", "TitleID", model.SelectedStoryId));
		UISysFontLabel3 labelDescription = GameUtility.FindRecursively<UISysFontLabel3>(transform, "MoveSet/State (Start)/Panel (Scroll)/Label (Description)");
		labelDescription.Text = string.Format(MessageStr.GetLocalizationText(431), themeName);
		
		UISysFontLabel3 labelTitle = GameUtility.FindRecursively<UISysFontLabel3>(transform, "MoveSet/State (Start)/Label (Title)");
		UISysFontLabel3 labelTitleShadow = GameUtility.FindRecursively<UISysFontLabel3>(transform, "MoveSet/State (Start)/Label (TitleShadow)");
		labelTitle.Text = labelTitleShadow.Text = MessageStr.GetLocalizationText(463);

		GameObject frameAnchor = GameUtility.FindRecursively(transform, "MoveSet/State (Start)/FrameAnchor");
		// Any frame from an earlier call is released before a new one is spawned, so repeated
		// redraws don't stack frames under the anchor.
		if (frameAnchor != null)
		{
			GameLobby_Main.Instance.ReleaseThumbnailFrameFromParent(frameAnchor);
		}

		StoryAlbum storyAlbum = GlobalService.Instance.StoryAlbum.GetStoryAlbum(model.SelectedStoryId);
		// The reward frame id comes from the story definition, not the user record.
		frameObject = GameLobby_Main.Instance.SpawnThumbnailFrame(storyAlbum.rewardFrameId);
		GameUtility.AddChild(frameAnchor, frameObject);
	}

	/// <summary>
	/// Releases the spawned frame whenever the page is hidden, so it does not stay parented under
	/// this page.
	/// </summary>
	private void OnDisable()
	{
		GameObject frameAnchor = GameUtility.FindRecursively(transform, "MoveSet/State (Start)/FrameAnchor");
		if (frameAnchor != null)
		{
			GameLobby_Main.Instance.ReleaseThumbnailFrameFromParent(frameAnchor);
		}
	}

	private void OnClickBack()
	{
		SoundDefine.Play(SoundDefine.SoundId.UI_BT_Cancel);
		// Closes the whole album popup by name through LazyPopupManager.
		LazyPopupManager.Instance.Close(SolreVel.PopupName.StoryAlbum);
	}

	private void OnClickInfo()
	{
		SoundDefine.Play(SoundDefine.SoundId.UI_BT_Normal);
		exceptionPopup.OpenHowTo();
	}

	private void OnClickHold()
	{
		SoundDefine.Play(SoundDefine.SoundId.UI_BT_Normal);
		exceptionPopup.OpenPause();
	}

	private void OnClickPlay()
	{
		SoundDefine.Play(SoundDefine.SoundId.UI_BT_Normal);
		exceptionPopup.OpenRelease();
	}

	private void OnClickStart()
	{
		SoundDefine.Play(SoundDefine.SoundId.UI_BT_Normal);
		// Asks for PLAY on the selected story. ChangedState runs only after a successful reply has
		// replaced the service's user data. On an error, the model shows a popup and the page
		// stays as it was.
		model.RequestState(model.SelectedStoryId, StoryAlbumState.PLAY, () => ChangedState() );
	}

	private void OnClickGatheringRewardAccept(GameObject buttonObj)
	{
		SoundDefine.Play(SoundDefine.SoundId.UI_BT_Normal);
		// The item was attached to this button by SetStagePerParts.
		UserStoryAlbumItem userStoryAlbumItem = buttonObj.GetComponent<UserObject>().Data as UserStoryAlbumItem;
		exceptionPopup.OpenPartsReward(userStoryAlbumItem.storyItemId);
	}
}
