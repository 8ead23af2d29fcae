/*
 * Drives a two-level gacha popup: a horizontally scrolling list of machines and, for the selected
 * machine, a scrolling list of prizes, both built by cloning template items under the popup and
 * then reused. Start, or the first Get call, links the UI objects and builds the machine list;
 * pressing a machine's illustration shows loading and requests the machine list, and ActivePrize
 * clears loading and builds or reuses that machine's prize panel, centered on its last obtained
 * reward. The back button steps from prizes to machines, or closes the popup and restores BGM
 * volume. Drag press and release hide and refresh the info area under the centered item, and the
 * remaining public methods forward button, slider and heart effects to components on the current
 * objects. Shared state is the static instance, the active list type, the cached prize panels and
 * the last reward per machine id.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The component is reached through the static Instance, which Awake sets, so callers get whichever
/// popup awoke last and null before any has.
/// </summary>
public class GotchaPopup : MonoBehaviour
{
	/// <summary>
	/// マシンの色　
	/// </summary>
	private enum MachineColor
	{
		/// <summary>
		/// These values index mShadowColor, so their order must match that array; Max equals its
		/// length of two.
		/// </summary>
		Red = 0,
		Yellow,
		Max
	}

	/// <summary>
	/// Byte alpha values on the 0 to 255 scale, where 255 is fully opaque.
	/// </summary>
	private const byte mUnfocusedApla = 60;
	private const byte mFocusedApla = 255;

	/// <summary>
	/// リストの画面種類　
	/// </summary>
	private enum ListType
	{
		Machine,
		Prize
	}

	/// <summary>
	/// リスト終端オブジェクトの場所　
	/// </summary>
	private enum ListObjectPos
	{
		/// <summary>
		/// Chooses which of an item's LeftEndSet and RightEndSet children SetListEndObject shows;
		/// Center hides both.
		/// </summary>
		LeftEnd,
		RightEnd,
		BothEnd,
		Center
	}

	/// <summary>
	/// インスタンス　
	/// </summary>
	private static GotchaPopup instance;

	/// <summary>
	/// UIオブジェクト　
	/// </summary>
	private GameObject mGoMachineSet;
	/// <summary>
	/// The grids parent the cloned list items; a null mGoMachineGrid is what marks the popup as not
	/// yet linked and built.
	/// </summary>
	private GameObject mGoMachineGrid;
	private GameObject mGoPrizeSet;
	private GameObject mGoPrizeGrid;
	private GameObject mGoPrizeDraggablePanel;
	private GameObject mGoGotchaButton;
	/// <summary>
	/// SetActiveList reassigns this to the InteractionAlphaApplySet under whichever list is
	/// showing, so the slider, prize-info and show/hide calls act on the current list's info area.
	/// </summary>
	private GameObject mGoInteractionAlphaApplySet;
	private GameObject mGoButtonInfo;
	private UISprite mUiSpriteGachaTitle;

	/// <summary>
	/// SetPrizeObjectLink fills this with one entry per heart part, and SetPrizeObjectInfo reads
	/// it.
	/// </summary>
	private List<PartsStatus> mGoPrizeStatusList;		// [商品の部品状況]

	/// <summary>
	/// Keyed by machine id; OpenPrizeList centers on the stored reward, and SetPrizeObjectInfo uses
	/// its part id for the new mark.
	/// </summary>
	private Dictionary<int, GachaRewardPartInfo> mLastGetFigure;//　抽選で得た報酬
	/// <summary>
	/// One cloned prize panel per machine id, created on first open and only hidden afterwards, so
	/// reopening a machine skips rebuilding its items.
	/// </summary>
	private Dictionary<int, GameObject> mGoPrizePanel;

	/// <summary>
	/// 現在開いてるリスト　
	/// </summary>
	private ListType mCurListType;

	/// <summary>
	/// 影の色　
	/// </summary>
	private static readonly Color32[] mShadowColor = new Color32[]
	{
		new Color32(255,109,114,0),
		new Color(255,185,114,0)
	};

	/// <summary>
	/// インスタンス取得　
	/// </summary>
	public static GotchaPopup Instance
	{
		get { return instance; }
	}

	/// <summary>
	/// [商品部品ステータスリスト]
	/// </summary>
	public List<PartsStatus> GoPrizeStatusList
	{
		// Created empty on first read, so loops over it do nothing until SetPrizeObjectLink fills
		// it.
		get
		{
			if (mGoPrizeStatusList == null)
			{
				mGoPrizeStatusList = new List<PartsStatus>();
			}
			return mGoPrizeStatusList;
		}
		set { mGoPrizeStatusList = value; }
	}

	/// <summary>
	///前回抽選で獲得された報酬
	/// </summary>
	public Dictionary<int, GachaRewardPartInfo> LastGetFigure
	{
		// Setting it to null, as the closing back button does, drops every entry, and the next
		// read starts a fresh empty dictionary.
		get
		{
			if (mLastGetFigure == null)
			{
				mLastGetFigure = new Dictionary<int, GachaRewardPartInfo>();
			}
			return mLastGetFigure;
		}
		set
		{
			mLastGetFigure = value;
		}
	}

	/// <summary>
	/// リスト画面ｾｯﾄ処理　
	/// </summary>
	private void SetActiveList(ListType listType)
	{
		// Afterwards exactly one of the two sets is active, and the interaction set is looked up
		// again under the one now shown; the default case changes nothing.
		mCurListType = listType;
		switch (mCurListType)
		{
			case ListType.Machine:
				mGoPrizeSet.SetActive(false);
				mGoMachineSet.SetActive(true);
				mGoInteractionAlphaApplySet = GameUtility.FindRecursively(mGoMachineSet, "InteractionAlphaApplySet");
				break;
			case ListType.Prize:
				mGoPrizeSet.SetActive(true);
				mGoMachineSet.SetActive(false);
				mGoInteractionAlphaApplySet = GameUtility.FindRecursively(mGoPrizeSet, "InteractionAlphaApplySet");
				break;
			default:
				break;
		}
	}

	private void Awake()
	{
		instance = this;
	}

	private void Start()
	{
		//　初回設定
		if (null == mGoMachineGrid)
		{
			SetUILink();//リンク付け
			OpenMachineList();//獲得リストを開く
		}
		// BGM plays at 70% of the player's setting while the popup is open, for example a setting
		// of 1.0 gives 0.7; closing from the machine list restores the full value.
		AudioController.SetCategoryVolume("BGM", 
															AppEnvironment.Instance.PlayerPref.BGMVolum * 0.7f);//ガチャ中は、ちょっとBGM下げる
	}

	private void SetUILink()
	{
		// Only these named children are found here; OpenMachineList links the machine grid itself.
		mGoMachineSet = GameUtility.FindRecursively(transform, "Popup (Machine)");
		mGoPrizeSet = GameUtility.FindRecursively(transform, "Popup (ItemList)");
		mGoGotchaButton = GameUtility.FindRecursively(mGoMachineSet.transform, "Button (Gotcha)");
		mGoButtonInfo = GameUtility.FindRecursively(transform, "Button (Info)");
		mUiSpriteGachaTitle = GameUtility.FindRecursively<UISprite>(transform, "Sprite (gotcha_title)");
	}

	/// <summary>
	/// 現在のガシャマシン表示ﾘｽﾄを取得する　
	/// </summary>
	public GameObject GetCurrentGotchaMachine()
	{
		//リンク付け,リストがあるかどうかのチェック　
		if (null == mGoMachineGrid)
		{
			SetUILink();//リンク付け
			OpenMachineList();//獲得リストを開く
		}
		// Returns the item UICenterOnChild reports as centered, which can be null; callers such as
		// OnClickBackButton and PlayFlyHeart check for that.
		return mGoMachineGrid.GetComponent<UICenterOnChild>().centeredObject;
	}

	/// <summary>
	/// 現在の商品表示ﾘｽﾄを取得する　
	/// </summary>
	public GameObject GetCurrentPrize()
	{
		//リンク付け,リストがあるかどうかのチェック　
		if (null == mGoPrizeGrid)
		{
			SetUILink();//リンク付け
			OpenPrizeList(GotchaManager.Instance.GetSelectedGotchaMachine());//獲得リストを開く
		}

		// Recentering first makes centeredObject reflect the current scroll position rather than
		// the last snap.
		mGoPrizeGrid.GetComponent<UICenterOnChild>().Recenter();
		return mGoPrizeGrid.GetComponent<UICenterOnChild>().centeredObject;
	}

    private void OnClickBackButton()
    {
        SoundDefine.Play(SoundDefine.SoundId.UI_BT_Cancel);
		// With the prize list showing, this returns to the machines; otherwise it closes the whole
		// popup.
		if (mGoPrizeSet.activeSelf)//景品リストを開いているなら
		{
			OpenMachineList();//景品リストを閉じる
            
            
           
			// OnPrizeInfoButton turned interaction off on the centered machine, and it is restored
			// here.
			GameObject tgtGotchaMachine = Instance.GetCurrentGotchaMachine();
			if(null != tgtGotchaMachine)
			{
				tgtGotchaMachine.GetComponent<GotchaMachine>().SetInteractionEnable (true);
			}
			// Plays the direction animations backwards from their end, undoing the forward play
			// started when the prize list was requested.
			SetOnDirectionSet(true, true);
			
			// Removing this machine's last reward makes the next opening of its prize list center
			// on the first item.
			int machineId = GotchaManager.Instance.GetSelectedGotchaMachine().machineId;
			if (Instance.LastGetFigure.ContainsKey(machineId))
			{
				Instance.LastGetFigure.Remove(machineId);
			}
		}
		else
		{
			// Shortens the popup transition before LazyPopupManager is asked to close it.
			GetComponent<PopupTransition>().TransitionTime = 0.3f;
			GameLobbyButton gamelobbyBtn = GameObject.Find("GameLobby_Button").GetComponent<GameLobbyButton>();
			gamelobbyBtn.GoGachaToSotial();
			LazyPopupManager.Instance.Close(SolreVel.PopupName.Gotcha, false);

			// Full BGM volume, undoing the 70% set in Start.
			AudioController.SetCategoryVolume("BGM", AppEnvironment.Instance.PlayerPref.BGMVolum);
			// The lobby's OpenWait runs only once the closing transition has finished.
			GetComponent<PopupTransition>().OnCloseFinished += () => gamelobbyBtn.OpenWait();

			// Clears the last rewards of all machines because the popup is closing.
			Instance.LastGetFigure = null;
		}
    }

    private void OnClickInfoButton()
    {
        SoundDefine.Play(SoundDefine.SoundId.UI_BT_Normal);
        LazyPopupManager.Instance.Open(SolreVel.PopupName.GotchaDescription);
    }

	private void OnPrizeInfoButton()
    {
        SoundDefine.Play(SoundDefine.SoundId.UI_BT_Normal);
		// With no selected machine, the press only plays the sound.
		GachaMachineInfo machine = GotchaManager.Instance.GetSelectedGotchaMachine();
        if (machine == null)
        {
			return;
		}
        var go = Instance.GetCurrentGotchaMachine();
        if (null != go)
        {
            go.GetComponent<GotchaMachine>().SetInteractionEnable(false);
        }
        // Loading stays on until ActivePrize turns it off.
        SceneManager.Instance.SetSallyLoading(true);

        // The forward direction animation starts only in the completion callback of the machine
        // list request.
        GotchaManager.Instance.RequestMachineList(() =>
        {
            SetOnDirectionSet(true, false);
        });


    }

	public IEnumerator ActiveMachine()
	{
		yield return new WaitForEndOfFrame();//ｵﾌﾞｼﾞｪｸﾄの状態がActiveになるまで待つ

		// Returns the centered machine to its plain AlphaApplySet and hides the direction objects.
		SetOnDirectionSet(false, false);
	}

	public IEnumerator ActivePrize()
	{
		yield return new WaitForEndOfFrame(); //ｵﾌﾞｼﾞｪｸﾄの状態がActiveになるまで待つ

		// Ends the loading state that OnPrizeInfoButton turned on and hides the direction objects
		// before the prize list appears.
		SceneManager.Instance.SetSallyLoading(false);
		SetOnDirectionSet(false, false);

		GachaMachineInfo gachaMachineInfo = GotchaManager.Instance.GetSelectedGotchaMachine();

		if (gachaMachineInfo != null)
		{
	        GameObject machineBack = GameUtility.FindRecursively(this.gameObject, "MachineBack");
	        UISprite uiSpriteMachineHide = GameUtility.FindRecursively<UISprite>(machineBack, "Sprite (gotcha_Machine_hide)");
	        // The hide sprite under MachineBack takes the machine's color, for example color "red"
	        // gives gotcha_Machine_red_hide.
	        uiSpriteMachineHide.spriteName = string.Format("gotcha_Machine_{0}_hide", gachaMachineInfo.color);
	        uiSpriteMachineHide.MakePixelPerfect();
		}

		if (gachaMachineInfo != null)
		{
			OpenPrizeList(gachaMachineInfo);
		}
		else
		{
			// A null selection only logs and leaves the prize list unbuilt.
			OcDebug.LogInfomation("gachaMachineInfo is null");
		}
	}


	/// <summary>
    /// マシンの背景表示　
    /// </summary>
    /// <param name="isEnable"></param>
	private void SetMainBackActive(bool isEnable)
	{
        GameObject machineBack = GameUtility.FindRecursively(this.gameObject, "MachineBack");
        machineBack.SetActive(isEnable);
    }

	/// <summary>
	/// isEnable swaps the centered machine's AlphaApplySet for the alpha and push direction
	/// objects; rewind chooses which way their clips play.
	/// </summary>
	private void SetOnDirectionSet(bool isEnable, bool rewind = false)
	{
		GameObject currentMachine = GetCurrentGotchaMachine();
		GameObject alphaApplySetMachine = GameUtility.FindRecursively(currentMachine, "AlphaApplySet");
		GameObject directionSetMachine = GameUtility.FindRecursively(currentMachine, "AlphaApplySet_alpha");
		GameObject directionSetMachinePush = GameUtility.FindRecursively(currentMachine, "AlphaApplySet_push");
		alphaApplySetMachine.SetActive(!isEnable);
		directionSetMachine.SetActive(isEnable);
		directionSetMachinePush.SetActive(isEnable);

		if (rewind)
		{
			// A negative speed, with time set just below the clip length, plays each clip
			// backwards from its end.
			directionSetMachine.animation["A_gotcha_alpha"].speed = -1.0f;
			directionSetMachinePush.animation["Gotcha_push_01"].speed = -1.0f;
			directionSetMachine.animation["A_gotcha_alpha"].time = directionSetMachine.animation["A_gotcha_alpha"].length - 0.001f;
			directionSetMachinePush.animation["Gotcha_push_01"].time = directionSetMachine.animation["A_gotcha_alpha"].length - 0.001f;
		}
		else
		{
			directionSetMachine.animation["A_gotcha_alpha"].speed = 1.0f;
			directionSetMachinePush.animation["Gotcha_push_01"].speed = 1.0f;
			// Forward play starts 0.001 seconds into each clip.
			directionSetMachine.animation["A_gotcha_alpha"].time = 0.001f;
			directionSetMachinePush.animation["Gotcha_push_01"].time = 0.001f;
		}
	}

	/// <summary>
	/// 獲得個別リストオープン　
	/// </summary>
	private void OpenMachineList()
	{
		SetActiveList(ListType.Machine);
		// The handlers are assigned again each time the machine list opens.
		UIButtonMessageOptional ButtonMessageBack = GameUtility.FindRecursively<UIButtonMessageOptional>(mGoMachineSet.transform, "Button (Back)");
		UIButtonMessage ButtonMessageInfo = GameUtility.FindRecursively<UIButtonMessage>(mGoMachineSet.transform, "Button (Info)");
        ButtonMessageBack.onAction = OnClickBackButton;
        ButtonMessageInfo.onAction = OnClickInfoButton;

		GameObject goListItemMachine;
		GameObject goListComingSoon;

		GameObject goMachine = null;
		GameObject goLeftEnd = null;
		GameObject goRightEnd = null;
		UISprite spriteMachineBodyShadow = null;
		UISprite spriteMachine = null;
		UISprite spriteMachineHide = null;
		UISprite spriteMachineTopLeftPush = null;
		UISprite spriteMachineTopRightPush = null;
		UIButtonMessage ButtonMessageOpen = null;
		int ComingSoomMachineColote = 0;


		UIAtlas atlas = null;

		// An empty grid is built from the templates; a grid that already has items is only sorted
		// again and recentered.
		mGoMachineGrid = GameUtility.FindRecursively(mGoMachineSet, "Grid");
		{
			if (mGoMachineGrid.transform.childCount == 0)//まだリストが作成されていなかったら
			{
				goListItemMachine = GameUtility.FindRecursively(mGoMachineSet, "ListItem (GotchaMachine)");//ExtensionData内にある原型を作る
				goListComingSoon = GameUtility.FindRecursively(mGoMachineSet, "ListItem (ComeingSoon)");//ExtensionData内にある原型を作る
				// One item is cloned from the GotchaMachine template for each entry in
				// GotchaMachineInfoList.
				foreach (var tmpMachineInfo in GotchaManager.Instance.GotchaMachineInfoList)//獲得できる数分回す
				{
					goMachine = NGUITools.AddChild(mGoMachineGrid, goListItemMachine);

                    // Each machine's atlas is loaded by its color, for example "yellow" loads
                    // AssetBundle/GotchaMachine/Atlas_GotchaMachineyellow, and is passed to
                    // ChangeAtlasInChildren with the template's red atlas name.
                    atlas = GameUtility.LoadResources<UIAtlas>(string.Format("AssetBundle/GotchaMachine/Atlas_GotchaMachine{0}", tmpMachineInfo.color));
                    GameUtility.ChangeAtlasInChildren(goMachine, "Atlas_GotchaMachineRed" , atlas);

                    spriteMachineBodyShadow = GameUtility.FindRecursively<UISprite>(goMachine, "Sprite (gotcha_MachineShadow)");
                    spriteMachineHide = GameUtility.FindRecursively<UISprite>(goMachine, "Sprite (gotcha_Machine_hide)");
                    spriteMachine = GameUtility.FindRecursively<UISprite>(goMachine, "Sprite (gotcha_Machine_push)");
                    spriteMachineTopLeftPush = GameUtility.FindRecursively<UISprite>(goMachine, "Sprite (gotcha_top_left_push)");
                    spriteMachineTopRightPush = GameUtility.FindRecursively<UISprite>(goMachine, "Sprite (gotcha_top_right_push)");

                    // 各リストにイラスト設定									
					GameUtility.SetSpriteProperty(
						GameUtility.FindRecursively<UISprite>(goMachine, "Sprite (gotcha_illust)"), 
											string.Format("gotcha_illust_{0:00}", tmpMachineInfo.machineId), false);

					GameUtility.SetSpriteProperty(
						GameUtility.FindRecursively<UISprite>(goMachine, "Sprite (gotcha_band)"), 
											string.Format("gotcha_{0}_small", tmpMachineInfo.gachaGrade.ToString()), false);

					// Colors other than "red" and "yellow" keep the template's shadow color.
					switch (tmpMachineInfo.color)
					{
						case "red":
							spriteMachineBodyShadow.color = mShadowColor[(int)MachineColor.Red];
							break;
						case "yellow":
							spriteMachineBodyShadow.color = mShadowColor[(int)MachineColor.Yellow];
							break;
					}
					
					// The machine id suffix makes the name the sort key once sorted is set on the
					// UIGrid; the ComingSoon item's letter suffix orders after the numeric ones.
					goMachine.name = "ListIten (GotchaMachine)_" + tmpMachineInfo.machineId.ToString();
					spriteMachine.spriteName = "gotcha_Machine_" + tmpMachineInfo.color;
					spriteMachineHide.spriteName = string.Format("gotcha_Machine_{0}_hide", tmpMachineInfo.color);
					spriteMachineTopLeftPush.spriteName = "gotcha_top_" + tmpMachineInfo.color;
					spriteMachineTopRightPush.spriteName = "gotcha_top_" + tmpMachineInfo.color;
					
			        ButtonMessageOpen = GameUtility.FindRecursively<UIButtonMessage>(goMachine, "Button (Illust)");
        			ButtonMessageOpen.onAction = OnPrizeInfoButton;

					// The left end marker goes by machine id 1, not by position in the list.
					if (tmpMachineInfo.machineId == 1)//一番目だけ左をPushにする
					{
						SetListEndObject(ref goMachine, ListObjectPos.LeftEnd);
					}
					else
					{
						SetListEndObject(ref goMachine, ListObjectPos.Center);
					}
				}
				// The ComingSoon item is added last and carries the right end marker.
				AddComingSoomMachine(goListComingSoon, ref goMachine, ref spriteMachineBodyShadow, ref goLeftEnd, ref goRightEnd);//ComingSoonのリストを追加する


				// The templates are hidden only after cloning, so the clones start active while
				// the templates stay out of the list.
				goListItemMachine.SetActive(false);
				goListComingSoon.SetActive(false);
				mGoMachineGrid.GetComponent<UIGrid>().sorted = true;
				mGoMachineGrid.GetComponent<UIGrid>().Reposition();

				mGoMachineGrid.GetComponent<UICenterOnChild>().Recenter();

				// ComingSoomMachineColote is 0, so the panel is shifted only by its parent's x
				// offset and the list starts at its first item.
				RepositionList(mGoMachineGrid, GotchaManager.Instance.GotchaMachineInfoList.Count - 1, ComingSoomMachineColote);

				GameObject centeredObject = mGoMachineGrid.GetComponent<UICenterOnChild>().centeredObject;
				GameObject alphaApplySet = GameUtility.FindRecursively(centeredObject, "AlphaApplySet");
				// Fixed local position for the centered machine's AlphaApplySet; the prize list
				// gives every item the same value.
				alphaApplySet.transform.localPosition = new Vector3(0.0f, 109.8946f, 0.0f);
                // The built grid stays hidden until StartOpenAni activates it and plays the open
                // animations.
                mGoMachineGrid.SetActive(false);
			}
            else
            {
                mGoMachineGrid.GetComponent<UIGrid>().sorted = true;
                mGoMachineGrid.GetComponent<UIGrid>().Reposition();
                mGoMachineGrid.GetComponent<UICenterOnChild>().Recenter();
            }
		}
		// Runs on both paths so the title, description and duration match the selected machine.
		OnReleaseListObject();
	}

	private void RepositionList(GameObject goGrid , int listCount , int centerIndex)
	{
		// listCount is the last valid index, so for example 5 items give listCount 4, and a
		// centerIndex of 7 becomes 4.
		centerIndex = Mathf.Clamp(centerIndex, 0, listCount);

		UIGrid grid = goGrid.GetComponent<UIGrid>();
		
		UIDraggablePanel uiDraggablePanel = goGrid.transform.parent.GetComponent<UIDraggablePanel>();

		float cellWidth = grid.cellWidth;
		
		// The grid's parent local x is the offset the first move undoes.
		float panelWidthHalf = grid.transform.parent.transform.localPosition.x;


		uiDraggablePanel.MoveRelative(new Vector3(-panelWidthHalf, 0, 0));
		// The second move scrolls by whole cells, for example cellWidth 200 and centerIndex 2 move
		// the panel 400 units left, and then Recenter snaps to the nearest item.
		uiDraggablePanel.MoveRelative(new Vector3((cellWidth * -centerIndex), 0, 0));
		grid.GetComponent<UICenterOnChild>().Recenter();
	}
	
	public void StartOpenAni()
	{
		mGoMachineGrid.SetActive(true);
		for (int i = 0; i < mGoMachineGrid.transform.childCount; ++i)
		{
			// The AlphaApplySet animation plays only where an animation component exists, and
			// every item's alpha is then set through DragPanelContentsAlpha.
			GameObject itemGameObject = GameUtility.FindRecursively(mGoMachineGrid.transform.GetChild(i), "AlphaApplySet");
			if(itemGameObject.animation != null)
			{
				itemGameObject.animation.Play();
			}
			mGoMachineGrid.transform.GetChild(i).GetComponent<DragPanelContentsAlpha>().SetAlpha();
		}
	}
	/// <summary>
	/// Clones one prize item into mGoPrizeGrid, chooses its atlas from digital status and remaining
	/// stock, and sets its end markers from index.
	/// </summary>
	private void AdjustPrizeListItemInfo(int index ,
											GameObject listItemPrefab , 
											GachaRewardpartStatus partStatus , 
											GachaMachineInfo gachaMachineInfo , 
											List<GachaRewardpartStatus> rewardPartsStatus)
	{
		// 必要ではあるがAwakeに入れるのは問題なのでリストが呼ばれる度に設定する
		GotchaManager.Instance.SetAtlasPrizeInfo();
		partStatus.SetExtraInfo(gachaMachineInfo.machineId);
		GameObject goPartsList = NGUITools.AddChild(mGoPrizeGrid, listItemPrefab);
		goPartsList.name = string.Format("ListItem ({0})", partStatus.itemKey);
		//スプライトをガチャのレアリティに合わせてAtlasを作る
		if (partStatus.isDigitalItem)
		{
			// A digital item uses the second AtlasPrize entry whatever the machine grade, and its
			// sprite's parent scale is reset to one.
			GameUtility.SetSpriteProperty(
				GameUtility.FindRecursively<UISprite>(goPartsList, "Sprite (Prize)"),
				partStatus.imageName, true, GotchaManager.AtlasPrize[1]);
			GameUtility.FindRecursively<UISprite>(goPartsList, "Sprite (Prize)").transform.parent.localScale = Vector3.one;
		}
		else if(GotchaManager.Instance.GetPrizeRemainCount(gachaMachineInfo.machineId, partStatus.rewardId) > 0)
		{
			// A physical prize with stock left uses the grade's normal atlas.
			GameUtility.SetSpriteProperty(
				GameUtility.FindRecursively<UISprite>(goPartsList, "Sprite (Prize)"),
				partStatus.imageName, true, GotchaManager.AtlasPrize[(int)gachaMachineInfo.gachaGrade]);
		}
		else
		{
			// A sold-out physical prize uses the grade's disabled atlas.
			GameUtility.SetSpriteProperty(
				GameUtility.FindRecursively<UISprite>(goPartsList, "Sprite (Prize)"),
				partStatus.imageName, true, GotchaManager.AtlasPrizeDisable[(int)gachaMachineInfo.gachaGrade]);
		}

		// Index 0 takes the left marker even when the item is digital; a digital item anywhere
		// else takes the right marker, as does the last index.
		if (index == 0)
		{
			SetListEndObject(ref goPartsList, ListObjectPos.LeftEnd);
		}
		else if (index == (rewardPartsStatus.Count - 1) || partStatus.isDigitalItem)
		{
			SetListEndObject(ref goPartsList, ListObjectPos.RightEnd);
		}
		else
		{
			SetListEndObject(ref goPartsList, ListObjectPos.Center);
		}
		
		// Explicit activation is needed because OpenPrizeList hides the template after its first
		// build, so later clones start inactive.
		goPartsList.SetActive(true);
	}

	/// <summary>
	/// 商品リストオープン　
	/// </summary>
	private void OpenPrizeList(GachaMachineInfo gachaMachineInfo)
	{
		int cnt = 0;//デジタルアイテムの数を調べるため
		SetActiveList(ListType.Prize);

		// Returns right after switching to the prize set when the machine has no reward entry.
		List<GachaRewardpartStatus> rewardPartsStatus = GameUtility.GetDictionaryValueSecurely<int, List<GachaRewardpartStatus>>(GotchaManager.Instance.GachaRewardpartsDictionary, gachaMachineInfo.machineId);
		if (rewardPartsStatus == null)
		{
			return;
		}
		//ｲﾍﾞﾝﾄ処理
		UIButtonMessageOptional ButtonMessage = GameUtility.FindRecursively<UIButtonMessageOptional>(mGoPrizeSet, "Button (Back)");
		ButtonMessage.onAction = OnClickBackButton;

		// The Panel (Grid) template is hidden and serves only as the source of the per-machine
		// clones.
		mGoPrizeDraggablePanel = GameUtility.FindRecursively(mGoPrizeSet, "Panel (Grid)");
		mGoPrizeDraggablePanel.SetActive(false);
		//　景品リストプレハブの生成
		if (mGoPrizePanel == null)
		{
			mGoPrizePanel = new Dictionary<int, GameObject>();
		}

		// Every cached panel is hidden so that only the selected machine's panel shows.
		foreach (var panel in mGoPrizePanel)
		{
			panel.Value.SetActive(false);
		}

		// The clone is placed under the prize set with an identity local transform, so it sits
		// where the template does.
		if (!mGoPrizePanel.ContainsKey(gachaMachineInfo.machineId))
		{
			mGoPrizePanel.Add(gachaMachineInfo.machineId, Instantiate(mGoPrizeDraggablePanel) as GameObject);
			mGoPrizePanel[gachaMachineInfo.machineId].transform.parent = mGoPrizeSet.transform;
			mGoPrizePanel[gachaMachineInfo.machineId].transform.localPosition = Vector3.zero;
			mGoPrizePanel[gachaMachineInfo.machineId].transform.localRotation = Quaternion.identity;
			mGoPrizePanel[gachaMachineInfo.machineId].transform.localScale = Vector3.one;
			mGoPrizeGrid = GameUtility.FindRecursively(mGoPrizePanel[gachaMachineInfo.machineId], "Grid");

			GameObject goListItemPrefab = GameUtility.FindRecursively(mGoPrizeSet, "ListItem (Prize)");
			
			// Every physical part is listed, but the cnt counter skips digital items after the
			// first.
			foreach (var tmpPartsStatus in rewardPartsStatus)
			{
				tmpPartsStatus.SetExtraInfo(gachaMachineInfo.machineId);
				if (!tmpPartsStatus.isDigitalItem)
				{
					// rewardIndex is treated as 1-based, so rewardIndex 1 becomes index 0 and gets
					// the left marker.
					AdjustPrizeListItemInfo(
							tmpPartsStatus.rewardIndex - 1 ,
							goListItemPrefab ,
							tmpPartsStatus ,
							gachaMachineInfo ,
							rewardPartsStatus);
				}
				else if (cnt == 0)
				{
					AdjustPrizeListItemInfo(
							tmpPartsStatus.rewardIndex - 1 ,
							goListItemPrefab ,
							tmpPartsStatus ,
							gachaMachineInfo ,
							rewardPartsStatus);
					cnt += 1;
				}
			}
			// Because the template is hidden here, AdjustPrizeListItemInfo has to activate each
			// clone.
			goListItemPrefab.SetActive(false);
		}

		// Looked up again here because a cached panel skips the branch above.
		mGoPrizeGrid = GameUtility.FindRecursively(mGoPrizePanel[gachaMachineInfo.machineId], "Grid");
		mGoPrizePanel[gachaMachineInfo.machineId].SetActive(true);
		
		
		mGoPrizeGrid.GetComponent<UIGrid>().sorted = true;
		mGoPrizeGrid.GetComponent<UIGrid>().Reposition();
		mGoPrizeGrid.GetComponent<UICenterOnChild>().enabled = true;
		mGoPrizeGrid.GetComponent<UICenterOnChild>().Recenter();

		// The info area is pointed at the selected machine before its first refresh, and is
		// refreshed again at the end after recentering.
		mGoInteractionAlphaApplySet.GetComponent<GotchaPrizeInfo>().GachaMachineInfo = GotchaManager.Instance.GetSelectedGotchaMachine();
		mGoInteractionAlphaApplySet.GetComponent<GotchaPrizeInfo>().AdjustPrizeInfo();
		
		// For example a last reward with rewardId 3 centers index 2; without one the list starts
		// at index 0.
		int centerIndex = 0;
		if (Instance.LastGetFigure.ContainsKey(gachaMachineInfo.machineId))
		{
			centerIndex = (int)Instance.LastGetFigure[gachaMachineInfo.machineId].rewardId - 1;
		}

		// The last index comes from the full reward list count, and RepositionList clamps
		// centerIndex to it.
		RepositionList(mGoPrizeGrid , rewardPartsStatus.Count - 1 , centerIndex);
		// Each item's AlphaApplySet animation plays, and the item gets the same offset used for
		// the centered machine.
		for (int i = 0; i < mGoPrizeGrid.transform.childCount; ++i)
		{
			GameObject itemGameObject = GameUtility.FindRecursively(mGoPrizeGrid.transform.GetChild(i), "AlphaApplySet");
			itemGameObject.animation.Play();
			itemGameObject.transform.localPosition = new Vector3(0.0f, 109.8946f, 0.0f);
		}

		// The second refresh after recentering makes the info match the item now centered.
		mGoInteractionAlphaApplySet.GetComponent<GotchaPrizeInfo>().AdjustPrizeInfo();
	}

	//Comming Soonのマシンを追加する　
	private void AddComingSoomMachine(GameObject goListItem , 
									ref GameObject goMachine , 
									ref UISprite spriteMachineBodyShadow , 
									ref GameObject goLeftEnd, 
									ref GameObject goRightEnd)
	{
		// The caller's ref variables end up pointing at the ComingSoon item.
		goMachine = NGUITools.AddChild(mGoMachineGrid, goListItem);
		spriteMachineBodyShadow = GameUtility.FindRecursively<UISprite>(goMachine, "Sprite (gotcha_MachineShadow)");
		spriteMachineBodyShadow.color = Color.white;
		goMachine.name = "ListIten (GotchaMachine)_ComingSoon";

		//一台も実装されていないなら、両方終端にする
		if (GotchaManager.Instance.GotchaMachineInfoList == null || GotchaManager.Instance.GotchaMachineInfoList.Count == 0)
		{
			// With no machines the ComingSoon item is both first and last, so it shows both
			// markers.
			SetListEndObject(ref goMachine, ListObjectPos.BothEnd);
		}
		else
		{
			SetListEndObject(ref goMachine, ListObjectPos.RightEnd);
		}
	}

	/// <summary>
	/// 現在のリストに終端オブジェクトをセットする　
	/// </summary>
	private void SetListEndObject(ref GameObject goListItem , ListObjectPos listObjectPos)
    {
        // Both children must exist under the item, and every case sets both, so no earlier marker
        // state is left over.
        GameObject goLeftEnd = null;
        GameObject goRightEnd = null;

		goLeftEnd = GameUtility.FindRecursively(goListItem, "LeftEndSet");
		goRightEnd = GameUtility.FindRecursively(goListItem, "RightEndSet");
	  
        switch(listObjectPos)
        {
            case ListObjectPos.LeftEnd:
                goLeftEnd.SetActive(true);
                goRightEnd.SetActive(false);
                break;
            case ListObjectPos.RightEnd:
                goLeftEnd.SetActive(false);
                goRightEnd.SetActive(true);
                break;
            case ListObjectPos.BothEnd:
                goLeftEnd.SetActive(true);
                goRightEnd.SetActive(true);
                break;
            default:
                goLeftEnd.SetActive(false);
                goRightEnd.SetActive(false);
                break;
        }
    }

	/// <summary>
	///リストをドラッグしてる時の処理　
	/// </summary>
	public void OnPressListObject()
	{
		// While dragging, the info area is hidden and the Gotcha button's type is reset;
		// OnReleaseListObject shows the area again.
		mGoInteractionAlphaApplySet.SetActive(false);
		mGoGotchaButton.GetComponent<GotchaButtonInfo>().ResetButtonType();
	}

	/// <summary>
	///リストのドラック終了時の処理　
	/// </summary>
	public void OnReleaseListObject()
	{
		// The Machine branch refreshes from the selected machine; the Prize branch only refreshes
		// the prize info.
		switch (mCurListType)
		{
			case ListType.Machine:
				GachaMachineInfo tgtGachaMachineInfo = GotchaManager.Instance.GetSelectedGotchaMachine();
				SetBelowInfo(tgtGachaMachineInfo , GameUtility.FindRecursively<UISysFontLabel3>(mGoMachineSet.transform, "Label (DescBelow)"));
				SetGachaTitle(tgtGachaMachineInfo);
                SetGotchaDurationInfo(tgtGachaMachineInfo);
				// Each setter above clears its own display for a null machine, but returning here
				// skips the activation at the end, so the info area stays hidden.
				if (tgtGachaMachineInfo == null)
				{
					return;
                }
                // Button info is refreshed only when the machine is unavailable.
                if (!tgtGachaMachineInfo.IsGotchaAvalable())
                {
                    RefreshButtonInfo(false);
                }
				
				break;
			case ListType.Prize:
				mGoInteractionAlphaApplySet.GetComponent<GotchaPrizeInfo>().AdjustPrizeInfo();
				break;
			default:
				break;
		}

		mGoInteractionAlphaApplySet.SetActive(true);
	}

    public void SetGotchaDurationInfo(GachaMachineInfo info)
    {
        // The label and its shadow always get the same text, which is empty when there is no
        // machine.
        UISysFontLabel3 goDuration = GameUtility.FindRecursively<UISysFontLabel3>(mGoMachineSet, "Label (gotchaRange)");
        UISysFontLabel3 goDurationShadow = GameUtility.FindRecursively<UISysFontLabel3>(mGoMachineSet, "Label (gotchaRangeShadow)");
        if (info == null)
        {
            goDurationShadow.Text = goDuration.Text = string.Empty;
        }
        else
        {
            string durationText = AppEnvironment.Instance.GetDurationText(info.startDate, info.endDate, MessageStr.LocalizationId.EventDuration);
            goDuration.Text = durationText;
            goDurationShadow.Text = durationText;
        }
    }
	/// <summary>
	/// 残り回数の説明ラベルに内容を設定する　
	/// </summary>
	/// <param name="info"></param>
	public void SetBelowInfo(GachaMachineInfo info , UISysFontLabel3 sysLabelDescBelow)
	{
		if (info == null)
		{
			sysLabelDescBelow.Text = string.Empty;
			return;
		}
		// Minutes since GotchaManager's getInfoTime, truncated, for example 125 seconds gives
		// TotalMinutes 2.08 and then 2.
		var timeSpan = AppEnvironment.Instance.GetNowTime() - GotchaManager.Instance.getInfoTime;
		int remainReWard = info.CheckRemainReward();
        int minutes = (int)timeSpan.TotalMinutes;
        // Grade and type texts come from per-machine localization ids in the GachaInfo data; the
        // format gets grade, type, remaining rewards and minutes in that order.
        string grade = MessageStr.GetLocalizationText(DataMap.GetInstance().GetIntData("GachaInfo", "GachaTextGrade", info.machineId), false);
        string type = MessageStr.GetLocalizationText(DataMap.GetInstance().GetIntData("GachaInfo", "GachaTextType", info.machineId), false);		sysLabelDescBelow.Text = string.Format(MessageStr.GetLocalizationText(MessageStr.LocalizationId.GachaRemainRewardInfo), grade , type , remainReWard, minutes);
	}

	/// <summary>
	/// ガチャ(gacha_title_{0})のタイトルをセットする　
	/// </summary>
	public void SetGachaTitle(GachaMachineInfo info)
	{
		if (info == null)
		{
			mUiSpriteGachaTitle.gameObject.SetActive(false);
			return;
		}
		mUiSpriteGachaTitle.gameObject.SetActive(true);
		// The title sprite name is built from the string form of gachaType.
		GameUtility.SetSpriteProperty(mUiSpriteGachaTitle, string.Format("gacha_title_{0}", info.gachaType), true);
		//普通ﾊﾞｰｼﾞｮﾝのときだけガチャ概要の場所をちょっと下にずらす
		if ((int)info.gachaType == 0)
		{
			// Only the x position changes: type 0 puts the info button at -162, and any other type
			// at -182.
			mGoButtonInfo.transform.SetLocalPosX(-162f);
		}
		else
		{
			mGoButtonInfo.transform.SetLocalPosX(-182f);
		}
	}

	/// <summary>
	/// ハートを飛ばす　
	/// </summary>
	public void PlayFlyHeart(int prizeId, bool isNewPart)//:抽選終了後、ガチャが鳴った後にハートを飛ばす
	{
		// Does nothing when no machine is centered.
		GameObject tgtGotchaMachine = GetCurrentGotchaMachine();
		if (null != tgtGotchaMachine)
		{
			tgtGotchaMachine.GetComponent<GotchaMachine>().PlayFlyHeart(prizeId , isNewPart);
		}
	}

	public void FreePointRunDemo()
	{
		// This method and the next three forward to the GotchaButtonInfo on the Gotcha button, so
		// SetUILink must have run first.
		mGoGotchaButton.GetComponent<GotchaButtonInfo>().FreePointRunDemo();
	}

	/// <summary>
	/// 完成1個体が現れた時
	/// </summary>
	public void Complete1PrizeRunDemo()
	{
		mGoGotchaButton.GetComponent<GotchaButtonInfo>().Complete1PrizeRunDemo();
	}

	public void RefreshButtonInfo(bool refleshBubbleOnly = false)
	{
		mGoGotchaButton.GetComponent<GotchaButtonInfo>().RefreshInfo(refleshBubbleOnly);
	}

	public void StartFreeButtonPunch()
	{
		// The null check lets this be called before SetUILink has linked the button.
		if (null != mGoGotchaButton)
		{
			mGoGotchaButton.GetComponent<GotchaButtonInfo>().StartFreeButtonPunch();
		}
	}

	/// <summary>
	/// スライダーの値を更新する　
	/// </summary>
	public void RefreshSliderInfo()
	{
		// Acts on the slider of whichever list SetActiveList showed last.
		mGoInteractionAlphaApplySet.GetComponent<GotchaSliderInfo>().IncreaseSliderValue();
	}

	public void EmptySlider()
	{
		mGoInteractionAlphaApplySet.GetComponent<GotchaSliderInfo>().EmptySlider();
	}

	/// <summary>
	/// 下にパーツ数の出るリストに選択した時
	/// </summary>
	public bool SetPrizeObjectInfo(GameObject goPrizePartSet , GachaRewardpartStatus gachaRewardpartStatus , int machineId, bool newMarkOn = false)
	{
		// Returns true when the prize is complete, and a digital item counts as complete.
		if (gachaRewardpartStatus.isDigitalItem)//デジタルなら、パーツは消す
		{
			goPrizePartSet.SetActive(false);
			return true;
		}
		goPrizePartSet.SetActive(true);

		// All hearts and new marks are cleared first so nothing from the previously shown prize
		// remains.
		foreach (var part in GoPrizeStatusList)
		{
			part.SetHeartOn(false);
			part.SetNewMark(false);
		}

		// Entries at index partsCount and above are switched off, for example partsCount 3 hides
		// entries 3 onward; lower entries are not switched back on here.
		for (int i = 0; i < GoPrizeStatusList.Count; ++i)
		{
			if (i >= gachaRewardpartStatus.partsCount)
			{
				GoPrizeStatusList[i].SetObjectOff();
			}
		}
		
		float initPos = 210;//パーツｾｯﾄの初期位置
		float adJust = 30;//1ﾊﾟｰﾂのｻｲｽﾞ
		// Shifts the set left by one part width per part, for example partsCount 4 gives 210 - 4 ×
		// 30 = 90.
		goPrizePartSet.transform.SetLocalPosX(initPos - (float)gachaRewardpartStatus.partsCount * adJust);
		
		// Stays 0 unless newMarkOn is set and this machine has a last reward, in which case that
		// reward's part id gets the new mark.
		int newPartId = 0;
		//新規パーツ取得時、新規マークをつける
		if (newMarkOn && Instance.LastGetFigure.ContainsKey(machineId))
		{
			newPartId = Instance.LastGetFigure[machineId].rewardPartId;
		}

		foreach (var partsId in gachaRewardpartStatus.rewardPartList)
		{
			// Only the last two digits pick the slot: partsId 1203 gives 3, formatted "03", which
			// is compared with the stored PartID strings.
			int partsIdAfterModulo = partsId % 100;
			string partIdConvertedString = string.Format("{0:00}", partsIdAfterModulo);
			
			foreach (var part in GoPrizeStatusList)
			{
				if (part.PartID == partIdConvertedString)
				{
					part.SetHeartOn(true);
					// The new mark compares the full partsId, not the two-digit slot.
					if (partsId == newPartId)
					{
						part.SetNewMark(true);
					}
				}
			}
		}

		// True once the owned parts reach partsCount, for example 2 owned of 3 returns false.
		if (gachaRewardpartStatus.rewardPartList.Count < gachaRewardpartStatus.partsCount)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// ﾊｰﾄゲージのパーツリンク　
	/// </summary>
    public void SetPrizeObjectLink(GameObject goPrizePartSet)
	{
		string strSplitStr = "Part";
		string partID = string.Empty;
        // Replaces the whole list on each call, so the previous links are dropped.
        mGoPrizeStatusList = new List<PartsStatus>();

		// Children are looked up by the names Part01, Part02 and so on up to the child count, for
		// example three children give Part01 to Part03.
		for (int j = 0; j < goPrizePartSet.transform.childCount; j++)//パーツの数だけ
		{
			var goParts = GameUtility.FindRecursively(goPrizePartSet, string.Format("Part{0:00}", j + 1));
			var goFull = GameUtility.FindRecursively(goParts, "Full");
			var goEmpty = GameUtility.FindRecursively(goParts, "Empty");
			var goNewMark = GameUtility.FindRecursively(goParts, "NewMark");

			// PartID is the child's name after RemoveSubString takes out "Part", and
			// SetPrizeObjectInfo matches against that string.
			partID = GameUtility.RemoveSubString(goParts.name, strSplitStr);
			PartsStatus part = new PartsStatus(partID , goFull , goEmpty , goNewMark);
			part.SetHeartOn(false);
			GoPrizeStatusList.Add(part);
		}
	}
}
