/*
 * Turns lobby button messages into actions. Each handler either opens a popup or forwards to the
 * GameLobbyButton it finds by the name GameLobby_Button at click time. Most handlers pass
 * BlockCheck first, but the play, stage-gate, coin-info and costume handlers do not. Handlers that
 * fetch server data raise the loading overlay and lower it first thing in the response callback.
 */
using System;
using SolreVel;
using UnityEngine;

public class GameLobbyButtonMessageHandler : BlockButtonController
{
	/// <summary>
	/// On success the item data is loaded and the Collection popup opens at the selected game and
	/// at the card index held by GameGateDetailInfo.
	/// </summary>
	private void OpenCollectionPopup()
	{
		SceneManager.Instance.SetSallyLoading(true);
		DORTERIOGetItemList.Request(delegate(ResGetItemList res)
		{
			SceneManager.Instance.SetSallyLoading(false);
            if (!res.dozerResult.IsError())
            {
                UserDataManager.LoadDataWithCMD(res);
                GlobalBtnManager.Instance.ResetNum();
                UnBlock();
                GameObject gameObject = LazyPopupManager.Instance.Open(SolreVel.PopupName.Collection);
                GameObject gameObject2 = GameUtility.FindFast("GameGateDetailInfo");
                GameGateDetailInfoController component = gameObject2.GetComponent<GameGateDetailInfoController>();
                CollectionMainController component2 = gameObject.GetComponent<CollectionMainController>();
                GameLobbyButton component3 = GameObject.Find("GameLobby_Button").GetComponent<GameLobbyButton>();
                component2.OpenManual(component3.GetSelectGameId(), component.CurrentCollectionCardIndex);
            }
		});
	}

	/// <summary>
	/// Play starts only when the clicked gate is the centred one, matched by object name, and is
	/// not locked. Clicks on any other gate do nothing.
	/// </summary>
	private void OnClickStageGate(GameObject go)
	{
		GameLobbyButton component = GameObject.Find("GameLobby_Button").GetComponent<GameLobbyButton>();
		GameObject selectGame = component.GetSelectedGame();
		if (null == selectGame || !selectGame.name.Equals(go.name))
		{
			return;
		}
		BaseStageGate component2 = go.GetComponent<BaseStageGate>();
		if (MachineManager.Instance.IsLockedGameGate(component2.Type))
		{
			return;
		}
		component.GamePlay(selectGame);
	}

	/// <summary>
	/// An error shows the network error popup. Success loads the friend data and then switches to
	/// the ranking page.
	/// </summary>
	private void RequsetFriendList()
	{
		SceneManager.Instance.SetSallyLoading(true);
		DORTERIOGetFriendList.Request(delegate(ResGetFriendList res)
		{
			SceneManager.Instance.SetSallyLoading(false);
			if (res.dozerResult.IsError())
			{
				PopUpManager.ShowNetworkErrorPopup();
			}
			else
			{
				UserDataManager.LoadDataWithCMD(res);
				GameLobbyButton component = GameObject.Find("GameLobby_Button").GetComponent<GameLobbyButton>();
				component.SetSocialPage();
			}
		});
	}

	private void OpenUnlockStagePopup(GameObject obj)
	{
		GameObject gameObject = GameUtility.FindFast("Panel (GameGateSelector)");
		if (!(gameObject == null))
		{
			GameGateSelectController component = gameObject.GetComponent<GameGateSelectController>();
			component.OnOpenCollectionPopUp(obj);
		}
	}

	/// <summary>
	/// Nothing happens when the grid or a centred gate is missing. An unlocked gate starts play,
	/// and a locked one goes to GameGateSelectController's collection popup.
	/// </summary>
	public void OnClickPlay()
	{
		GameObject gameObject = GameObject.Find("U_GamePanel/Grid");
		if (!(gameObject == null))
		{
			GameObject centeredObject = gameObject.GetComponent<UICenterOnChild>().centeredObject;
			if (null == centeredObject)
			{
				return;
			}
			GameLobbyButton component = GameObject.Find("GameLobby_Button").GetComponent<GameLobbyButton>();
			BaseStageGate component2 = centeredObject.GetComponent<BaseStageGate>();
			if (MachineManager.Instance.IsUnlockGameGate(component2.Type))
			{
				component.GamePlay(centeredObject);
			}
			else
			{
				OpenUnlockStagePopup(centeredObject);
			}
		}
	}

	public void OnClickCollection()
	{
		if (!BlockCheck(null))
		{
			return;
		}
		SoundDefine.Play(SoundDefine.SoundId.UI_BT_Collect);
		GameLobbyButton component = GameObject.Find("GameLobby_Button").GetComponent<GameLobbyButton>();
		SolreVel.GameID selectGameId = component.GetSelectGameId();
		// GetSelectGameId returns Brown when no gate is centred, so this check only stops a gate
		// whose own type is Null.
		if (selectGameId != SolreVel.GameID.Null)
		{
			OpenCollectionPopup();
		}
	}

	private void OnClickInviteFriend()
	{
		if (BlockCheck(null))
		{
			SoundDefine.Play(SoundDefine.SoundId.UI_BT_Normal);
			// Guest players go to account mapping instead of the invite popup.
			if (AppEnvironment.Instance.IsGuestMode())
			{
				LD_HSPController.Instance.RequestMappingToAccount();
			}
			else
			{
				LazyPopupManager.Instance.Open(SolreVel.PopupName.InviteFriend);
			}
		}
	}

	private void OnClickStoryAlbum()
	{
		if (BlockCheck(null))
		{
			SoundDefine.Play(SoundDefine.SoundId.UI_BT_Normal);
			// Recording StoryAlbum as shown stops ChangeStateStoryAlbumButton from showing the new
			// badge the next time it runs.
			AppEnvironment.Instance.AlreadyShowPopupFlag.AddToEtc(SolreVel.PopupName.StoryAlbum.ToString());
			AppEnvironment.Instance.AlreadyShowPopupFlag.Save();
			UnBlock();
			LazyPopupManager.Instance.Open(SolreVel.PopupName.StoryAlbum);
		}
	}

	private void OnClickGotcha()
	{
		if (BlockCheck(null))
		{
			SoundDefine.Play(SoundDefine.SoundId.UI_BT_Normal);
			GameLobbyButton component = GameObject.Find("GameLobby_Button").GetComponent<GameLobbyButton>();
			component.SetGachaPage();
		}
	}

	private void OnClickSocial()
	{
		if (BlockCheck(null))
		{
			SoundDefine.Play(SoundDefine.SoundId.UI_BT_Normal);
			GameLobbyButton component = GameObject.Find("GameLobby_Button").GetComponent<GameLobbyButton>();
			component.SetStageSelectPage();
		}
	}

	private void OnClickFriendList()
	{
		if (BlockCheck(null))
		{
			SoundDefine.Play(SoundDefine.SoundId.UI_BT_Normal);
			// When no request can be sent, the page switches at once without fetching.
			if (DORTERIOGetFriendList.IsSendable())
			{
				RequsetFriendList();
			}
			else
			{
				GameLobbyButton component = GameObject.Find("GameLobby_Button").GetComponent<GameLobbyButton>();
				component.SetSocialPage();
			}
		}
	}

	private void OnClickMessageBox()
	{
		if (BlockCheck(null))
		{
			SoundDefine.Play(SoundDefine.SoundId.UI_BT_Normal);
			LazyPopupManager.Instance.Open(SolreVel.PopupName.Message);
		}
	}

	private void OnClickSetting()
	{
		if (BlockCheck(null))
		{
			SoundDefine.Play(SoundDefine.SoundId.UI_BT_Normal);
			GameObject gameObject = GameObject.Find("Setting_Button");
			if (gameObject != null)
			{
				gameObject.GetComponent<SettingMain>().SettingInit();
			}
			LazyPopupManager.Instance.Open(SolreVel.PopupName.Setting);
		}
	}

	private void OnClickGetCoinInfo()
	{
		SoundDefine.Play(SoundDefine.SoundId.UI_BT_Normal);
		LazyPopupManager.Instance.Open(SolreVel.PopupName.CoinGetInfo);
	}

	private void OnClickCostume()
	{
		SoundDefine.Play(SoundDefine.SoundId.UI_BT_Normal);
		GameLobbyButton gamelobbyBtn = GameObject.Find("GameLobby_Button").GetComponent<GameLobbyButton>();
		SolreVel.GameID selectGameId = gamelobbyBtn.GetSelectGameId();
		if (selectGameId != SolreVel.GameID.Null)
		{
			GameObject gameObject = LazyPopupManager.Instance.Open(SolreVel.PopupName.SelectTheme);
			// The selected gate is looked up again when the popup reports a change, so the theme
			// change goes to whichever gate is centred at that moment.
			gameObject.GetComponent<ThemeSelectPopup>().OpenManual(selectGameId, delegate(bool changed)
			{
				if (changed)
				{
					gamelobbyBtn.GetSelectedGame().GetComponent<BaseStageGate>().ChangeTheme();
				}
			});
		}
	}
}
