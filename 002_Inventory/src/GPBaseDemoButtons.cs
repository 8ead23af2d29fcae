/*
 * Draws an on-screen cheat menu while AppEnvironment.IsShowCheatButton() is true, and runs a timed
 * coin drain. OnGUI is a state machine on mDemoButtonState: each page draws its own column of
 * buttons through AutoButton. Buttons that name a sub-page only change the state, which is drawn
 * on the next OnGUI pass. The other buttons call straight into GPBaseMain, NormalStageController,
 * the popup managers and the slot control. Start attaches the bot and the three cheat toggle
 * components that the Action page later flips. Update runs apart from the menu: once the Etc page
 * switches the jackpot-letter timer on, it spends 100 coins each time the timer fires.
 */
using UnityEngine;

public class GPBaseDemoButtons : MonoBehaviour
{
	/// <summary>
	/// Seconds between jackpot-letter coin drops. AutoLabel also reuses this value, 10, as its
	/// horizontal margin in pixels.
	/// </summary>
	const float jackpotLetterMaxTime = 10f;

	/// <summary>
	/// Menu pages for OnGUI. Values are only compared for equality, so the explicit numbers just
	/// have to stay distinct. Unnumbered members continue from the one before, so Resume is 16, Etc
	/// 18, SlotMachine 19, RareDirection 142 and WinSellyEvent 143.
	/// </summary>
	protected enum DemoButtonState
	{
		Normal = 0,
		GameMenu,
		Coin = 11,
		CoinRewardShower = 113,
		CoinDailyReward = 112,
		CoinObstacle = 111,
		Action = 12,
		Cheat = 13,
		Direction = 14,
		Pause = 15,
		Resume,
		Physic,
		Etc,
		SlotMachine,
		Shower = 123,
		RarePopup = 141,
		RareDirection,
		WinSellyEvent,
	}
	#region Public Variable
	protected int random_int_x = 0;
	protected float random_float_x = 0;
	protected int random_int_z = 0;
	protected float random_float_z = 0;
	protected float pointx = 0;
	protected float pointz = 0;
	protected int UIState = 0;
	#endregion

	#region Private Variable
	/// <summary>
	/// Current menu page. It starts collapsed, so only the Show button is drawn.
	/// </summary>
	protected DemoButtonState mDemoButtonState = DemoButtonState.Normal;
	/// <summary>
	/// Gate for RequestCapsule: false while a capsule stamp request is in flight, so repeated
	/// clicks do not send overlapping requests.
	/// </summary>
	private bool mCallbackArrive = true;

	/// <summary>
	/// Created in Start and toggled from the Action page, so OnGUI relies on Start having run
	/// before these buttons are clicked.
	/// </summary>
	private CheatToggleChoice choice = null;
	private CheatChainComboChoice chainComboChoice = null;
	private CheatToggleTidyUpChoice tidyUpChoice = null;
	/// <summary>
	/// Next OpenCondition value used by the ChracterOpen button; it cycles from 0 to 4.
	/// </summary>
	private int characterOpenCondition = 0;

	/// <summary>
	/// Set by the Etc page's Toggle Letter button. Update only runs the drain timer while this is
	/// true.
	/// </summary>
	private bool enableJackpotLetter = false;
	/// <summary>
	/// Starts at the full interval, so the first Update after enabling fires at once: 10 +
	/// deltaTime is not below 10.
	/// </summary>
	private float jackpotLetterElapsedTime = jackpotLetterMaxTime;
	#endregion

	/// <summary>
	/// Components are added to this same GameObject. DozerBot.Instance is used later by the Bot
	/// button.
	/// </summary>
	void Start()
	{
		gameObject.AddComponent<DozerBot>();

		choice = gameObject.AddComponent<CheatToggleChoice>();
		chainComboChoice = gameObject.AddComponent<CheatChainComboChoice>();
		tidyUpChoice = gameObject.AddComponent<CheatToggleTidyUpChoice>();
	}

	void OnGUI()
	{
		// Nothing is drawn or handled while cheat buttons are switched off, so the menu state is
		// left as it was.
		if (AppEnvironment.IsShowCheatButton() == false)
		{
			return;
		}

		if (mDemoButtonState == DemoButtonState.Normal)
		{
			// Each page restarts the index at 0 so its first button sits at the bottom of the
			// column. AutoButton advances it on each call.
			int i = 0;
			if (AutoButton(ref i, "Show"))
			{
				mDemoButtonState = DemoButtonState.GameMenu;
			}
		}
		else if (mDemoButtonState == DemoButtonState.GameMenu)
		{
			// A page change only alters the field, so the remaining buttons of the current page
			// are still drawn and handled during this pass.
			int i = 0;
			if (AutoButton(ref i, "Hide"))
			{
				mDemoButtonState = DemoButtonState.Normal;
			}
			if (AutoButton(ref i, "Coin Func"))
			{
				mDemoButtonState = DemoButtonState.Coin;
			}
			if (AutoButton(ref i, "Action Func"))
			{
				mDemoButtonState = DemoButtonState.Action;
			}
			if (AutoButton(ref i, "Cheat Func"))
			{
				mDemoButtonState = DemoButtonState.Cheat;
			}
			if (AutoButton(ref i, "Direction"))
			{
				mDemoButtonState = DemoButtonState.Direction;
			}
			if (AutoButton(ref i, "Pause Game"))
			{
				GPBaseMain.Instance.OpenPausePopup();
			}
			if (AutoButton(ref i, "Resume Game"))
			{
				GPBaseGamePause.TryGameResume();
			}
			if (AutoButton(ref i, "Bot"))
			{
				// Toggles the DozerBot component attached in Start.
				DozerBot.Instance.Toggle();
			}
			if (AutoButton(ref i, "etc"))
			{
				mDemoButtonState = DemoButtonState.Etc;
			}
			if (AutoButton(ref i, "SlotMachine"))
			{
				mDemoButtonState = DemoButtonState.SlotMachine;
			}
		}
		else if (mDemoButtonState == DemoButtonState.Coin)
		{
			int i = 0;
			// Back buttons go up one level: Coin's sub-pages return to Coin, Direction's sub-pages
			// to Direction, Shower to Action, and the top pages to GameMenu.
			if (AutoButton(ref i, "Back"))
			{
				mDemoButtonState = DemoButtonState.GameMenu;
			}
			if (AutoButton(ref i, "LevelupBig"))
			{
				// Plain special coins are made with -1 and 0 as the last two arguments. Exchange
				// and the capsule callback pass other values.
				GPBaseMain.Instance.gamePlay_CoinQueue.MakeSpecialCoinObject(SolreVel.CoinType.O_Coin_LevelupBig, -1, 0);
			}
			if (AutoButton(ref i, "CapsuleSelly"))
			{
				// Capsule requests are skipped while the game is paused.
				if (GPBaseMain.Instance.gamePlay_GamePause.isGamePaused == false)
				{
					RequestCapsule();
				}
			}
			if (AutoButton(ref i, "SpinJuwel"))
			{
				GPBaseMain.Instance.gamePlay_CoinQueue.MakeSpecialCoinObject(SolreVel.CoinType.O_Coin_SpinJewely, -1, 0);
			}
			if (AutoButton(ref i, "ChipBox"))
			{
				GPBaseMain.Instance.gamePlay_CoinQueue.MakeSpecialCoinObject(SolreVel.CoinType.O_Coin_ChipBox, -1, 0);
			}
			if (AutoButton(ref i, "GachaTicket"))
			{
				// The ticket coin's key is generated after creation, through the CoinGachaTicket
				// component on the returned object.
				GameObject coinObject = GPBaseMain.Instance.gamePlay_CoinQueue.MakeSpecialCoinObject(SolreVel.CoinType.O_Coin_Ticket_20052, -1, 0);
				coinObject.GetComponent<CoinGachaTicket>().GenerateKey();
			}
			if (AutoButton(ref i, "Magnet"))
			{
				GPBaseMain.Instance.gamePlay_CoinQueue.MakeSpecialCoinObject(SolreVel.CoinType.O_Coin_Magnet, -1, 0);
			}
			if (AutoButton(ref i, "Obstacle"))
			{
				mDemoButtonState = DemoButtonState.CoinObstacle;
			}
			if (AutoButton(ref i, "DailyReward"))
			{
				mDemoButtonState = DemoButtonState.CoinDailyReward;
			}
			if (AutoButton(ref i, "Exchange"))
			{
				Debug.Log("Make Rabbit");
				GPBaseMain.Instance.gamePlay_CoinQueue.MakeSpecialCoinObject(SolreVel.CoinType.O_Coin_SallyGiftExchangeItem, 54101, 0);
			}
		}
		else if (mDemoButtonState == DemoButtonState.CoinObstacle)
		{
			int i = 0;
			if (AutoButton(ref i, "Back"))
			{
				mDemoButtonState = DemoButtonState.Coin;
			}
			if (AutoButton(ref i, "Moon"))
			{
				// Takes the matching obstacle coin from the queue and sets its reward key, passing
				// the ObstacleType value as the second argument.
				var obstacle = GPBaseMain.Instance.gamePlay_CoinQueue.GetObstacle(SolreVel.CoinType.O_Coin_Obstacle_Moon).GetComponent<CoinBaseObstacle>();
				obstacle.SetRewardKey(0, (int)ObstacleType.Moon);
			}
			if (AutoButton(ref i, "Cony"))
			{
				var obstacle = GPBaseMain.Instance.gamePlay_CoinQueue.GetObstacle(SolreVel.CoinType.O_Coin_Obstacle_Cony).GetComponent<CoinBaseObstacle>();
				obstacle.SetRewardKey(0, (int)ObstacleType.Cony);
			}
			if (AutoButton(ref i, "James"))
			{
				var obstacle = GPBaseMain.Instance.gamePlay_CoinQueue.GetObstacle(SolreVel.CoinType.O_Coin_Obstacle_James).GetComponent<CoinBaseObstacle>();
				obstacle.SetRewardKey(0, (int)ObstacleType.James);
			}
			if (AutoButton(ref i, "Jessica"))
			{
				var obstacle = GPBaseMain.Instance.gamePlay_CoinQueue.GetObstacle(SolreVel.CoinType.O_Coin_Obstacle_Jessica).GetComponent<CoinBaseObstacle>();
				obstacle.SetRewardKey(0, (int)ObstacleType.Jessica);
			}
			if (AutoButton(ref i, "Leonard"))
			{
				var obstacle = GPBaseMain.Instance.gamePlay_CoinQueue.GetObstacle(SolreVel.CoinType.O_Coin_Obstacle_Leonard).GetComponent<CoinBaseObstacle>();
				obstacle.SetRewardKey(0, (int)ObstacleType.Leonard);
			}
		}
		else if (mDemoButtonState == DemoButtonState.CoinDailyReward)
		{
			int i = 0;
			if (AutoButton(ref i, "Back"))
			{
				mDemoButtonState = DemoButtonState.Coin;
			}

			if (AutoButton(ref i, "CoinBox100"))
			{
				GPBaseMain.Instance.gamePlay_CoinQueue.MakeSpecialCoinObject(SolreVel.CoinType.O_Coin_ChipBox100, -1, 0);
			}
			if (AutoButton(ref i, "Item_BigBasket"))
			{
				GPBaseMain.Instance.gamePlay_CoinQueue.MakeSpecialCoinObject(SolreVel.CoinType.O_Coin_Item_BigBasket, -1, 0);
			}
			if (AutoButton(ref i, "Item_Choice"))
			{
				GPBaseMain.Instance.gamePlay_CoinQueue.MakeSpecialCoinObject(SolreVel.CoinType.O_Coin_Item_Choice, -1, 0);
			}
			if (AutoButton(ref i, "Item_LongPush"))
			{
				GPBaseMain.Instance.gamePlay_CoinQueue.MakeSpecialCoinObject(SolreVel.CoinType.O_Coin_Item_LongPush, -1, 0);
			}
			if (AutoButton(ref i, "Item_Wall"))
			{
				GPBaseMain.Instance.gamePlay_CoinQueue.MakeSpecialCoinObject(SolreVel.CoinType.O_Coin_Item_Wall, -1, 0);
			}
			if (AutoButton(ref i, "GoldBar100"))
			{
				GPBaseMain.Instance.gamePlay_CoinQueue.MakeSpecialCoinObject(SolreVel.CoinType.O_Coin_GoldBar100, -1, 0);
			}
			if (AutoButton(ref i, "Ruby2"))
			{
				GPBaseMain.Instance.gamePlay_CoinQueue.MakeSpecialCoinObject(SolreVel.CoinType.O_Coin_Ruby2, -1, 0);
			}
		}

		else if (mDemoButtonState == DemoButtonState.Action)
		{
			int i = 0;
			if (AutoButton(ref i, "Back"))
			{
				mDemoButtonState = DemoButtonState.GameMenu;
			}
			if (AutoButton(ref i, "Wall Appear"))
			{
				GPBaseMain.Instance.gamePlay_Wall.StartManualWallAppear();
			}
			if (AutoButton(ref i, "Wall Disappear"))
			{
				GPBaseMain.Instance.gamePlay_Wall.StartManualWallDisappear();
			}
			if (AutoButton(ref i, "AddSlotPoint"))
			{
				GPBaseMain.Instance.gamePlay_SlotControl.AddSlotPoint();
			}
			if (AutoButton(ref i, "Toggle Basket"))
			{
				GPBaseMain.Instance.gamePlayMovingBasket.Toggle();
			}
			if (AutoButton(ref i, "Toggle Choice"))
			{
				choice.Toggle();
			}
			if (AutoButton(ref i, "Toggle Combo Choice"))
			{
				chainComboChoice.Toggle();
			}
			if (AutoButton(ref i, "Toggle TidyUp Choice"))
			{
				tidyUpChoice.Toggle();
			}
			if (AutoButton(ref i, "Shower"))
			{
				mDemoButtonState = DemoButtonState.Shower;
			}
			// The label shows the current push-bar speed to two decimals. Each click steps it by
			// 0.01, and no bound is applied here.
			if (AutoButton(ref i, "SpDn:" + GPBaseMain.Instance.gamePlay_PushBar.moveSpeed.ToString("0.00")))
			{
				GPBaseMain.Instance.gamePlay_PushBar.moveSpeed -= 0.01f;
			}
			if (AutoButton(ref i, "SpUp:" + GPBaseMain.Instance.gamePlay_PushBar.moveSpeed.ToString("0.00")))
			{
				GPBaseMain.Instance.gamePlay_PushBar.moveSpeed += 0.01f;
			}
		}
		else if (mDemoButtonState == DemoButtonState.Cheat)
		{
			int i = 0;
			if (AutoButton(ref i, "Back"))
			{
				mDemoButtonState = DemoButtonState.GameMenu;
			}
			if (AutoButton(ref i, "Medal Plus50"))
			{
				GPBaseMain.Instance.myCoinBox.AddCoin(50);
			}
			if (AutoButton(ref i, "Coin Reset"))
			{
				// Clears the plate before regenerating, so the plate is rebuilt from empty.
				GPBaseMain.Instance.dozerPlate.ClearCoins();
				GPBaseMain.Instance.GenerateCoinsInPlate();
			}
			if (AutoButton(ref i, "Long Change"))
			{
				int i_stringIndex = DontDestroy_Set.GetDataMap().GetIntData("GameInfo", "Value", (int)GameInfoData.SpecialCoin_BigLong_Signal);	// 특수코인 텍스트키 - LONG
				GPBaseMain.Instance.dozerPlate.ChangeCoinsState(SolreVel.CoinState.Long, i_stringIndex);
			}
			if (AutoButton(ref i, "Big Change"))
			{
				int i_stringIndex = DontDestroy_Set.GetDataMap().GetIntData("GameInfo", "Value", (int)GameInfoData.SpecialCoin_BigShort_Signal);	// 특수코인 텍스트키 - BIG
				GPBaseMain.Instance.dozerPlate.ChangeCoinsState(SolreVel.CoinState.Big, i_stringIndex);
			}
		}
		else if (mDemoButtonState == DemoButtonState.Direction)
		{
			int i = 0;
			if (AutoButton(ref i, "Back"))
			{
				mDemoButtonState = DemoButtonState.GameMenu;
			}
			if (AutoButton(ref i, "SpinDirection"))
			{
				NormalStageController.ChildInstance.gamePlay_SpinDirection.PushSpin();
			}
			if (AutoButton(ref i, "UserJackpot"))
			{
				NormalStageController.ChildInstance.gamePlay_JackpotManager.ShowJackpot(200L, false);
			}
			if (AutoButton(ref i, "FriendJackpot"))
			{
				NormalStageController.ChildInstance.gamePlay_JackpotManager.ShowFriendJackpot(new DORTERIOJackpotWinnger());
			}
			if (AutoButton(ref i, "CollectComp"))
			{
				var obj = LazyPopupManager.Instance.Open<CollectionCompletePopup>(SolreVel.PopupName.CollectionComplete, null);
				obj.OpenManual((SolreVel.GameID)GlobalService.Instance.CurrentGameId, 0);
			}
			if (AutoButton(ref i, "ChracterOpen"))
			{
				// Builds an unlock condition for the current game from the cycling OpenCondition,
				// with UnlockValue 0, and hands it to StageUnlockData to show the character-open
				// popup.
				var param = new StageUnlockDataBase.StageUnlockCondition();
				param.UnlockGameID = (SolreVel.GameID)GlobalService.Instance.CurrentGameId;
				param.OpenCondition = (StageOpenPopup.OpenCondition)characterOpenCondition;
				param.UnlockValue = 0;
				StageUnlockData.Instance.SetCharacterOpenPopupOn(param);

				// Successive presses use conditions 0, 1, 2, 3 and 4, then wrap back to 0.
				characterOpenCondition++;
				if (characterOpenCondition > 4)
				{
					characterOpenCondition = 0;
				}
			}
			if (AutoButton(ref i, "Level Up"))
			{
				GPBaseMain.Instance.gamePlay_LevelManager.SetLevelUpProcess();
			}
			if (AutoButton(ref i, "Oh MyCoin"))
			{
				GPBaseMain.Instance.gamePlay_FullPopup.OpenFirstRefillPopup(0, 0, 0);
			}
			if (AutoButton(ref i, "Gacha Hooking"))
			{
				LazyPopupManager.Instance.Open(SolreVel.PopupName.GotchaInHookingPopup, null);
			}
			if (AutoButton(ref i, "MoonOpenBonus"))
			{
				NormalStageController.ChildInstance.ShowMoonGateOpenBonus();
			}
			if (AutoButton(ref i, "RareItemPopup"))
			{
				mDemoButtonState = DemoButtonState.RarePopup;
			}
			if (AutoButton(ref i, "WinSellyEvent"))
			{
				mDemoButtonState = DemoButtonState.WinSellyEvent;
			}
			if (AutoButton(ref i, "OpenGamePopup"))
			{
				// Clearing the already-shown set lets OpenNotAlreadyGamePopup treat every
				// character-open popup as not yet shown.
				AppEnvironment.Instance.AlreadyShowPopupFlag.CharacterOpenPopup.Clear();
				StageUnlockData.Instance.OpenNotAlreadyGamePopup();
			}
		}
		else if (mDemoButtonState == DemoButtonState.WinSellyEvent)
		{
			int i = 0;
			if (AutoButton(ref i, "Back"))
			{
				mDemoButtonState = DemoButtonState.Direction;
			}
			if (AutoButton(ref i, "Parcial"))
			{
				NormalStageController.ChildInstance.gamePlay_ParcialPopup.ShowParcialPopup(GPBaseParcialPopup.ParcialContentsType.WinSellyEvent);
			}
		}
		else if (mDemoButtonState == DemoButtonState.Etc)
		{
			int i = 0;
			if (AutoButton(ref i, "Back"))
			{
				mDemoButtonState = DemoButtonState.GameMenu;
			}
			if (AutoButton(ref i, "DimCheat"))
			{
				AppEnvironment.Instance.ShowCheat = false;
			}
			if (AutoButton(ref i, "OneShot CoinShower"))
			{
				NormalStageController.ChildInstance.gamePlay_CoinShower.StartCoinShowerOneShot(15, SolreVel.CoinType.O_Coin_1);
			}
			if (AutoButton(ref i, "MoveToLogo"))
			{
				SceneManager.Instance.MoveToGameLogo();
			}
			if (AutoButton(ref i, "Toggle Letter"))
			{
				// Flipping this does not reset jackpotLetterElapsedTime, so switching the timer
				// back on resumes from where it stopped.
				enableJackpotLetter = !enableJackpotLetter;
			}
			if (AutoButton(ref i, "Once Sale"))
			{
				LazyPopupManager.Instance.Open(SolreVel.PopupName.SurpriseSaleChance, null);
			}
			if (AutoButton(ref i, "SendState"))
			{
				GlobalService.Instance.GameStateLog.SendGameStateToMail();
			}
			if (AutoButton(ref i, "Disconnect"))
			{
				AppEnvironment.Instance.Disconnected(true, ServerStatus.Domain.NetworkError);
			}
			if (AutoButton(ref i, "SurpriseRuby"))
			{
				LazyPopupManager.Instance.Open(SolreVel.PopupName.SurpriseSaleChance, null);
			}
		}
		else if (mDemoButtonState == DemoButtonState.SlotMachine)
		{
			int i = 0;
			if (AutoButton(ref i, "Back"))
			{
				mDemoButtonState = DemoButtonState.GameMenu;
			}
			if (AutoButton(ref i, "Normal Spin"))
			{
				// Normal Spin turns spin debug mode off. The other buttons on this page turn it on
				// with the chosen SlotMachineResultType.
				GPBaseMain.Instance.gamePlay_SlotControl.SetSpinDebugMode(false, SlotMachineResultType.LOSE);
			}
			if (AutoButton(ref i, "capsule"))
			{
				GPBaseMain.Instance.gamePlay_SlotControl.SetSpinDebugMode(true, SlotMachineResultType.SLOT_CAPSULE);
			}
			if (AutoButton(ref i, "jackpot Juwel"))
			{
				GPBaseMain.Instance.gamePlay_SlotControl.SetSpinDebugMode(true, SlotMachineResultType.SLOT_JACKPOT_SPIN);
			}
			if (AutoButton(ref i, "Juwel"))
			{
				GPBaseMain.Instance.gamePlay_SlotControl.SetSpinDebugMode(true, SlotMachineResultType.SLOT_JUWEL);
			}
			if (AutoButton(ref i, "chance"))
			{
				GPBaseMain.Instance.gamePlay_SlotControl.SetSpinDebugMode(true, SlotMachineResultType.SLOT_CHANCE);
			}
			if (AutoButton(ref i, "obstacle"))
			{
				GPBaseMain.Instance.gamePlay_SlotControl.SetSpinDebugMode(true, SlotMachineResultType.SLOT_EVENT);
			}
			if (AutoButton(ref i, "Long"))
			{
				GPBaseMain.Instance.gamePlay_SlotControl.SetSpinDebugMode(true, SlotMachineResultType.SLOT_LONG);
			}
			if (AutoButton(ref i, "Big"))
			{
				GPBaseMain.Instance.gamePlay_SlotControl.SetSpinDebugMode(true, SlotMachineResultType.SLOT_BIG);
			}
			if (AutoButton(ref i, "chip change"))
			{
				GPBaseMain.Instance.gamePlay_SlotControl.SetSpinDebugMode(true, SlotMachineResultType.SLOT_CHIPCHANGE);
			}
			if (AutoButton(ref i, "777"))
			{
				GPBaseMain.Instance.gamePlay_SlotControl.SetSpinDebugMode(true, SlotMachineResultType.JACKPOT);
			}
			if (AutoButton(ref i, "detective"))
			{
				GPBaseMain.Instance.gamePlay_SlotControl.SetSpinDebugMode(true, SlotMachineResultType.SLOT_DETECTIVE_SALLY_ITEM);
			}
			if (AutoButton(ref i, "storyalbum"))
			{
				GPBaseMain.Instance.gamePlay_SlotControl.SetSpinDebugMode(true, SlotMachineResultType.SLOT_STORY_ALBUM_ITEM);
			}
		}
		else if (mDemoButtonState == DemoButtonState.RarePopup)
		{
			int i = 0;
			if (AutoButton(ref i, "Back"))
			{
				mDemoButtonState = DemoButtonState.Direction;
			}
			if (AutoButton(ref i, "shower100"))
			{
				NormalStageController.ChildInstance.gamePlay_RareItemManager.UseItem(GPBaseRareItemManager.RareItemType.Shower);
			}
			if (AutoButton(ref i, "3set"))
			{
				NormalStageController.ChildInstance.gamePlay_RareItemManager.UseItem(GPBaseRareItemManager.RareItemType.ThreeSet);
			}
			if (AutoButton(ref i, "shake"))
			{
				NormalStageController.ChildInstance.gamePlay_RareItemManager.UseItem(GPBaseRareItemManager.RareItemType.Shake);
			}
			if (AutoButton(ref i, "show button"))
			{
				NormalStageController.ChildInstance.gamePlay_RareItemManager.RareItemBtnOn(GPBaseRareItemManager.RareItemType.None);
			}
			if (AutoButton(ref i, "random_BtnOn"))
			{
				NormalStageController.ChildInstance.gamePlay_RareItemManager.OnButtonTime();
			}
			if (AutoButton(ref i, "shower100_BtnOn"))
			{
				NormalStageController.ChildInstance.gamePlay_RareItemManager.RareItemBtnOn(GPBaseRareItemManager.RareItemType.Shower);
			}
			if (AutoButton(ref i, "showerLetter_BtnOn"))
			{
				NormalStageController.ChildInstance.gamePlay_RareItemManager.RareItemBtnOn(GPBaseRareItemManager.RareItemType.LetterShower);
			}
			if (AutoButton(ref i, "3set_BtnOn"))
			{
				NormalStageController.ChildInstance.gamePlay_RareItemManager.RareItemBtnOn(GPBaseRareItemManager.RareItemType.ThreeSet);
			}
			if (AutoButton(ref i, "shake_BtnOn"))
			{
				NormalStageController.ChildInstance.gamePlay_RareItemManager.RareItemBtnOn(GPBaseRareItemManager.RareItemType.Shake);
			}
		}
		else if (mDemoButtonState == DemoButtonState.Shower)
		{
			int i = 0;
			if (AutoButton(ref i, "Back"))
			{
				mDemoButtonState = DemoButtonState.Action;
			}
			if (AutoButton(ref i, "CoinOnBar"))
			{
				// Each shower button starts two showers of 50, one on the bar and one on the
				// plate.
				GPBaseMain.Instance.gamePlay_CoinShower.StartCoinShowerOnBar(50);
				GPBaseMain.Instance.gamePlay_CoinShower.StartCoinShowerOnPlate(50);
			}
			if (AutoButton(ref i, "ChipOnBar"))
			{
				GPBaseMain.Instance.gamePlay_CoinShower.StartChipShowerOnBar(50);
				GPBaseMain.Instance.gamePlay_CoinShower.StartChipShowerOnPlate(50);
			}
		}
	}

	/// <summary>
	/// Lays out full-width labels from the top. The x margin is 10, and y = 2 * (index + 1) + 25 *
	/// index, so index 0 sits at y 2 and index 1 at y 29. Like AutoButton, it advances the index.
	/// </summary>
	void AutoLabel(ref int index, string text)
	{
		float _marginX = jackpotLetterMaxTime;
		float _marginY = 2;
		float _width = Screen.width - (2 * _marginX);
		float _height = 25;
		
		float xPos = _marginX;
		float yPos = _marginY * (index + 1) + (_height * index);
		
		GUI.contentColor = Color.black;
		GUI.Label(new Rect(xPos, yPos, _width, _height), text);
		index++;
	}
	
	/// <summary>
	/// Draws one 100x50 button and returns whether it was clicked on this pass. Buttons stack
	/// upward from 70% of the screen height, and yPos uses the index before the post-increment. On
	/// a 1000-pixel-high screen, indices 0, 1 and 2 land at y 700, 650 and 600, touching because
	/// the step equals the height. The x position is fixed 210 pixels from the right edge.
	/// </summary>
	bool AutoButton(ref int index, string text)
	{
		float top_offsetY = Screen.height - (Screen.height * 0.3f);

		float _marginY = 50;
		float _width = 100;
		float _height = 50;
		
		GUI.contentColor = Color.white;
		
		float xPos = Screen.width - _width*2 - 10;
		float yPos = top_offsetY - _marginY * index++;

		return GUI.Button(new Rect(xPos, yPos, _width, _height), text);
	}

	/// <summary>
	/// Requests a capsule stamp for the current game and, on success, spawns a capsule coin with
	/// the returned prizeId and itemKey. The flag is cleared before sending and set again in both
	/// the error and success paths of the callback, so the next click is accepted only after a
	/// reply arrives.
	/// </summary>
	void RequestCapsule()
	{
		if (mCallbackArrive)
		{
			mCallbackArrive = false;
			DORTERIOTestGetStamp.Request((int)GlobalService.Instance.CurrentGameId, DORTERIOTestGetStamp.StampType.CAPSULE, (res) =>
			{
				if (res.dozerResult.IsError())
				{
					mCallbackArrive = true;
					return;
				}

				GPBaseMain.Instance.gamePlay_CoinQueue.MakeSpecialCoinObject(SolreVel.CoinType.O_Coin_Capsule, res.stamp.prizeId, res.stamp.itemKey);
				mCallbackArrive = true;
			});
		}
	}

	void Update()
	{
		if (enableJackpotLetter == true)
		{
			UpdateJackpotLetter();
		}
	}

	/// <summary>
	/// Accumulates frame time and fires once the total reaches 10 seconds. It then resets to 0
	/// rather than subtracting 10, so any time past 10 is dropped.
	/// </summary>
	void UpdateJackpotLetter()
	{
		jackpotLetterElapsedTime += Time.deltaTime;
		if (jackpotLetterElapsedTime < jackpotLetterMaxTime)
		{
			return;
		}
		jackpotLetterElapsedTime = 0;

		// The timer has already been reset when coins run short, so the next check waits another
		// full interval.
		if (GlobalService.Instance.Goods.GetCoinAmount() < 100)
		{
			return;
		}
		
		// Records 100 put-down coins in GameSave, takes 100 from the coin box, then saves
		// GameSave.
		GameSave.Instance.AddPutDownCoin(100);
		GPBaseMain.Instance.myCoinBox.AddCoin(-100);
		GameSave.Instance.Save();
	}
}
