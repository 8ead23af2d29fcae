using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The normal stage, started as the lobby starts it, driven through its own scripts.
public class StageTests
{
	internal static List<CoinBase> Coins(List<GameObject> list)
	{
		return list.Select(coin => coin.GetComponent<CoinBase>()).ToList();
	}

	internal static List<GameServer.RecordedRequest> Sent(GameHost host, string apiUrl)
	{
		return host.Server.Requests.Where(request => request.ApiUrl == apiUrl).ToList();
	}

	static int Amount(GameServer.RecordedRequest request, string list, int itemId)
	{
		return request.Json[list].Where(item => (int)item["itemId"] == itemId).Sum(item => (int)item["amount"]);
	}

	static Touch TouchAt(float worldX)
	{
		return new Touch { phase = TouchPhase.Began, position = new Vector2(worldX * Screen.height / 2f + Screen.width / 2f, Screen.height / 2f) };
	}

	// A touch on the screen for one frame, as the player taps where the coin should fall.
	internal static void Tap(float worldX)
	{
		Input.touches = new[] { TouchAt(worldX) };
		EngineHost.RunFrame();
		Input.touches = new Touch[0];
	}

	// Saves a board for the stage to start from: the given coins on the plate.
	static void SaveBoard(SolreVel.GameID gameId, params SerializeCoin[] plate)
	{
		SaveGameState board = new SaveGameState { version = 2, gameId = gameId };
		board.coinListInPlate.AddRange(plate);
		GameUtility.SaveFile(board, GameStatePath(gameId), false);
	}

	// What the physics does when coins fall off the front edge: each enters the front collider's trigger.
	internal static void DropOffTheFront(IEnumerable<CoinBase> coins)
	{
		GameObject front = GameObject.Find("CoinColliderFrontController");
		foreach (CoinBase coin in coins)
		{
			front.SendMessage("OnTriggerEnter", coin.collider, SendMessageOptions.RequireReceiver);
		}
	}

	// What the physics does when a coin falls into the moving basket: it enters the trigger of the basket's checker, which feeds the slot machine.
	static void DropIntoTheBasket(CoinBase coin)
	{
		Transform checker = GameUtility.FindFast("Basket", "FastFind").transform.Find("BasketChecker");
		checker.GetComponent<CoinColliderBasketChecker>().SendMessage("OnTriggerEnter", coin.collider, SendMessageOptions.RequireReceiver);
	}

	static string SlotRunReply(SlotMachineType slotType, SlotMachineResultType resultType)
	{
		return "{\"result\": \"0\", \"key\": 5, \"slotType\": \"" + slotType + "\", \"resultType\": \"" + resultType + "\", \"itemList\": [], \"sallyGiftDropList\": []}";
	}

	// The event list the sign-in loads, with one event of this type on every stage from yesterday to tomorrow.
	static string[] EventReply(UserEventType eventType)
	{
		return new[] { "/api/event/list", "{\"result\": \"0\", \"eventInfo\": [{\"gameId\": \"All\", \"eventType\": \"" + eventType + "\", \"eventId\": 1, \"markId\": \"\", \"startDate\": \""
			+ DateTime.Now.AddDays(-1).ToString("s") + "\", \"endDate\": \"" + DateTime.Now.AddDays(1).ToString("s") + "\"}]}" };
	}

	static CoinBase ChainCoin(NormalStageController stage)
	{
		return Coins(stage.dozerPlate.CoinListOnDozerbar).Concat(Coins(stage.dozerPlate.CoinListOnPlate)).SingleOrDefault(coin => coin.coinType == SolreVel.CoinType.O_Coin_Chain);
	}

	static SerializeCoin LetterCoin(long key, SolreVel.JackpotAlphabetType letter)
	{
		return new SerializeCoin { type = "O_Coin_JackpotLetter", uniqueKey = key, stampId = (int)letter, stampGrade = -1 };
	}

	static string JackpotReply(long amount, string letters, string winner = null)
	{
		return "{\"result\": \"0\", \"jackpotAmount\": " + amount + ", \"jackpotLetter\": {\"letterMap\": {" + letters + "}}" + (winner == null ? "" : ", \"winner\": " + winner) + "}";
	}

	// The newest popup under the notice anchor, where the popup manager puts its text popups.
	internal static GameObject NoticePopup()
	{
		Transform anchor = PopUpManager.GetNoticePopupAnchor().transform;
		return anchor.childCount == 0 ? null : anchor.GetChild(anchor.childCount - 1).gameObject;
	}

	static Transform PopupRoot()
	{
		return GameObject.Find("GamePlayScene/UI Root (2D)/Anchor").transform;
	}

	static string ChanceReply(int itemId, int amount)
	{
		return "{\"result\": \"0\", \"type\": \"ITEM\", \"item\": {\"itemId\": " + itemId + ", \"amount\": " + amount + "}, \"stamp\": {\"stampId\": 20101}, \"letter\": {\"letterId\": 100}}";
	}

	static string GameStatePath(SolreVel.GameID gameId)
	{
		return "gamestate_" + gameId;
	}

	[Fact]
	public void BoardIsRestoredFromAVersionOneSaveAndBuiltAfreshForAnotherGamesSave()
	{
		using (GameHost host = StageStart.Boot())
		{
			// An old save: coins 5 units right of centre, names from before the rename, one name no longer known.
			SaveGameState old = new SaveGameState { version = 1, gameId = SolreVel.GameID.Moon };
			old.coinListInDozerbar.Add(new SerializeCoin { type = "O_Coin_Jewely" });
			old.coinListInDozerbar.Add(new SerializeCoin { type = "O_Coin_3" });
			old.coinListInDozerbar.Add(new SerializeCoin { type = "O_Coin_Gone" });
			old.coinListInDozerbar[0].position.SetVector3(new Vector3(5.2f, 0f, 2f));
			old.coinListInDozerbar[1].position.SetVector3(new Vector3(5.5f, 0f, 2f));
			old.coinListInPlate.Add(new SerializeCoin { type = "O_Coin_Chain" });
			GameUtility.SaveFile(old, GameStatePath(SolreVel.GameID.Moon), false);
			// A save under Cony's name that holds Moon's board.
			GameUtility.SaveFile(new SaveGameState { version = 2, gameId = SolreVel.GameID.Moon }, GameStatePath(SolreVel.GameID.Cony), false);

			StageStart.Load(SolreVel.GameID.Moon);

			DozerPlateController plate = GPBaseMain.Instance.dozerPlate;
			List<CoinBase> bar = Coins(plate.CoinListOnDozerbar);
			Assert.Equal(new[] { SolreVel.CoinType.O_Coin_SpinJewely, SolreVel.CoinType.O_Coin_3 }, bar.Select(coin => coin.coinType));
			Assert.Equal(0.2f, bar[0].transform.position.x, 3);
			Assert.Equal(0.5f, bar[1].transform.position.x, 3);
			Assert.Equal(SolreVel.CoinType.O_Coin_Chain, Coins(plate.CoinListOnPlate).Single().coinType);
			SaveGameState rewritten = null;
			Assert.True(GameUtility.LoadFile(ref rewritten, GameStatePath(SolreVel.GameID.Moon), false));
			Assert.Equal(2, rewritten.version);
			Assert.Equal(0.2f, rewritten.coinListInDozerbar[0].position.x, 3);

			StageStart.Load(SolreVel.GameID.Cony);

			plate = GPBaseMain.Instance.dozerPlate;
			Assert.Equal(11, Coins(plate.CoinListOnDozerbar).Count(coin => coin.coinType == SolreVel.CoinType.O_Coin_1));
			Assert.Equal(50, Coins(plate.CoinListOnPlate).Count(coin => coin.coinType == SolreVel.CoinType.O_Coin_1));
			Assert.Single(Coins(plate.CoinListOnDozerbar).Concat(Coins(plate.CoinListOnPlate)), coin => coin.coinType == SolreVel.CoinType.O_Coin_Chain);
		}
	}

	[Fact]
	public void SavesInFlightAreBatchedAndTheItemsComeFromTheReply()
	{
		using (GameHost host = StageStart.Start(SolreVel.GameID.Moon))
		{
			host.Server.SetReply("/api/ongame/save", "{\"result\": \"0\", \"haveItemList\": [{\"itemId\": 10003, \"amount\": 777}, {\"itemId\": 10002, \"amount\": 12}]}");
			int before = Sent(host, "/api/ongame/save").Count;
			List<GameSave.RequestQueueState> answers = new List<GameSave.RequestQueueState>();
			GameSave.Instance.AddObtainCoin(5);
			GameSave.Instance.AddPutDownCoin(2);
			GameSave.Instance.Save((state, res) => answers.Add(state));
			// While that one is on its way, two more saves wait for one send.
			GameSave.Instance.AddObtainCoin(3);
			GameSave.Instance.Save((state, res) => answers.Add(state));
			GameSave.Instance.AddObtainChip(4);
			GameSave.Instance.Save((state, res) => answers.Add(state));
			Assert.True(EngineHost.RunUntil(() => answers.Count == 3, 10f));

			List<GameServer.RecordedRequest> saves = Sent(host, "/api/ongame/save").Skip(before).ToList();
			Assert.Equal(2, saves.Count);
			Assert.Equal(5, Amount(saves[0], "obtainItemList", 10003));
			Assert.Equal(2, Amount(saves[0], "putdownItemList", 10003));
			Assert.Equal(3, Amount(saves[1], "obtainItemList", 10003));
			Assert.Equal(4, Amount(saves[1], "obtainItemList", 10002));
			Assert.All(answers, state => Assert.Equal(GameSave.RequestQueueState.Success, state));
			Assert.Equal(777, GlobalService.Instance.Goods.GetCoinAmount());
			Assert.Equal(12, GlobalService.Instance.Goods.GetChipAmount());

			// Nothing new to save: it goes out all the same (the best combo is compared before the
			// snapshot holds it), the items come from its reply, and play is unlocked again.
			host.Server.SetReply("/api/ongame/save", "{\"result\": \"0\", \"haveItemList\": [{\"itemId\": 10003, \"amount\": 700}, {\"itemId\": 20052, \"amount\": 3}]}");
			List<ItemData> items = null;
			GameSave.Instance.SaveAndGetItemList(list => items = list);
			Assert.True(EngineHost.RunUntil(() => items != null, 10f));
			Assert.Equal(3, Sent(host, "/api/ongame/save").Count - before);
			Assert.Equal(700, GlobalService.Instance.Goods.GetCoinAmount());
			Assert.Equal(3, GlobalService.Instance.Goods.GetItemAmount(20052));
			Assert.False(GPBaseMain.Instance.gamePlay_GamePause.isGamePaused);
		}
	}

	[Fact]
	public void TapsDropCoinsUpToTheBurstLimit()
	{
		using (GameHost host = StageStart.Start(SolreVel.GameID.Moon))
		{
			NormalStageController stage = NormalStageController.ChildInstance;
			GlobalService.Instance.Goods.SetCoinAmount(40);
			int onBar = stage.dozerPlate.CoinListOnDozerbar.Count;

			Tap(0.2f);
			Tap(0.45f);
			Assert.Equal(38, stage.myCoinBox.CurrentCoinCount);
			List<CoinBase> dropped = Coins(stage.dozerPlate.CoinListOnDozerbar).Skip(onBar).ToList();
			Assert.Equal(2, dropped.Count);
			Assert.Equal(0.2f, dropped[0].transform.position.x, 3);
			Assert.Equal(0.39f, dropped[1].transform.position.x, 3);
			Assert.Equal("38", GameUtility.FindRecursively<UILabel>(GameUtility.FindFast("CoinBox", "FastFind").transform, "Amount/Label (Amount)").text);

			// A tap beside the drop area drops nothing.
			Tap(0.8f);
			Assert.Equal(38, stage.myCoinBox.CurrentCoinCount);

			// The traffic light lets 30 coins go in a burst, then refuses until it refills.
			for (int i = 0; i < 30; i++)
			{
				Tap(0f);
			}
			Assert.Equal(10, stage.myCoinBox.CurrentCoinCount);
			dropped = Coins(stage.dozerPlate.CoinListOnDozerbar).Skip(onBar).ToList();
			Assert.Equal(30, dropped.Count);
			// Moon's medals are those up to O_Coin_4.
			Assert.All(dropped, coin => Assert.InRange(coin.coinType, SolreVel.CoinType.O_Coin_1, SolreVel.CoinType.O_Coin_4));
			Assert.True(EngineHost.RunUntil(() => { Tap(0f); return stage.myCoinBox.CurrentCoinCount == 9; }, 5f));
		}
	}

	static void Click(GameObject button)
	{
		button.SendMessage("OnClick", SendMessageOptions.RequireReceiver);
	}

	[Fact]
	public void OutOfCoinsAsksForTheFirstRefillOnceThenOffersTheShop()
	{
		using (GameHost host = StageStart.Start(SolreVel.GameID.Moon))
		{
			NormalStageController stage = NormalStageController.ChildInstance;
			GlobalService.Instance.Goods.SetCoinAmount(0);

			// The first ask fails: the refill stays unclaimed and is asked for again on the next empty tap.
			host.Server.SetReply("/api/item/getReservedItemKey", "{\"result\": \"-1\"}");
			Tap(0f);
			Assert.True(EngineHost.RunUntil(() => Sent(host, "/api/item/getReservedItemKey").Count == 1, 10f));
			EngineHost.RunUntil(() => false, 0.3f);
			host.Server.SetReply("/api/item/getReservedItemKey", "{\"result\": \"0\", \"itemId\": 10003, \"itemKey\": 77, \"amount\": 30, \"rewardYn\": false}");
			Tap(0f);
			Assert.True(EngineHost.RunUntil(() => Sent(host, "/api/item/getReservedItemKey").Count == 2, 10f));
			Assert.Equal(ReqGetReservedItemKey.ItemReservationType.FIRST_REFILL.ToString(), Sent(host, "/api/item/getReservedItemKey")[1].Json["itemReservationType"].ToString());

			// The coin button lights up over the paused game; tapping it opens the refill popup, whose button claims the coins.
			Assert.True(EngineHost.RunUntil(() => stage.gamePlay_GamePause.isGamePaused, 10f));
			Click(GameObject.Find("Opacity Root").transform.FindChild("Camera/Anchor/Panel (Center)/Masking1 (Texture)").gameObject);
			Assert.True(LazyPopupManager.Instance.IsOpened(SolreVel.PopupName.FirstRefill));
			host.Server.SetReply("/api/item/getReservedItem", "{\"result\": \"0\", \"item\": {\"itemId\": 10003, \"amount\": 30}}");
			Click(LazyPopupManager.Instance.GetOpenedPopup(SolreVel.PopupName.FirstRefill).transform.FindChild("U_btn_confirm_S").gameObject);
			Assert.True(EngineHost.RunUntil(() => stage.myCoinBox.CurrentCoinCount == 30, 10f));
			Assert.Equal(77, (long)Sent(host, "/api/item/getReservedItem").Single().Json["itemKey"]);
			Assert.True(AppEnvironment.Instance.PlayerPref.IsUsedReservedItem(ReqGetReservedItemKey.ItemReservationType.FIRST_REFILL));

			// Out of coins again: the out-of-coin popup, no new ask.
			GlobalService.Instance.Goods.SetCoinAmount(0);
			Assert.True(EngineHost.RunUntil(() => { Tap(0f); return LazyPopupManager.Instance.IsOpened(SolreVel.PopupName.OutOfCoinPopup); }, 10f));
			Assert.Equal(2, Sent(host, "/api/item/getReservedItemKey").Count);
		}
	}

	[Fact]
	public void CoinsOffTheFrontPayTheirValueTimesTheirSizeAndTheThirdExpLevelsUp()
	{
		using (GameHost host = StageStart.Boot())
		{
			SaveBoard(SolreVel.GameID.Moon, new SerializeCoin { type = "O_Coin_1" }, new SerializeCoin { type = "O_Coin_3", state = SolreVel.CoinState.Big },
				new SerializeCoin { type = "O_Coin_Chip" }, new SerializeCoin { type = "O_Coin_Chain" });
			GlobalService.Instance.Player.Level = 1;
			GlobalService.Instance.Player.Exp.Value = 7;
			StageStart.Load(SolreVel.GameID.Moon);
			NormalStageController stage = NormalStageController.ChildInstance;
			int coins = stage.myCoinBox.CurrentCoinCount;
			int saves = Sent(host, "/api/ongame/save").Count;

			List<CoinBase> falling = Coins(stage.dozerPlate.CoinListOnPlate).Where(coin => coin.coinType != SolreVel.CoinType.O_Coin_Chain).ToList();
			// The plain coin touches the trigger twice; it pays once.
			DropOffTheFront(falling.Concat(falling.Take(1)));
			Assert.True(EngineHost.RunUntil(() => stage.myCoinBox.CurrentCoinCount == coins + 7, 10f));
			Assert.Equal("Big", falling[1].coinState.ToString());

			// The third exp reaches level 2 (10 exp): saved first, then the level and its big coin.
			Assert.True(EngineHost.RunUntil(() => GlobalService.Instance.Player.Level == 2, 10f));
			GameServer.RecordedRequest save = Sent(host, "/api/ongame/save").Skip(saves).Single();
			Assert.Equal(7, Amount(save, "obtainItemList", 10003));
			Assert.Equal(1, Amount(save, "obtainItemList", 10002));
			Assert.Equal(3, (int)save.Json["exp"]);
			Assert.Equal(10, GlobalService.Instance.Player.Exp.Value);
			Assert.Contains(Coins(stage.dozerPlate.CoinListOnDozerbar), coin => coin.coinType == SolreVel.CoinType.O_Coin_LevelupBig);
		}
	}

	[Fact]
	public void CoinsInTheBasketSpinTheReelsAndPayTheServersPrize()
	{
		using (GameHost host = StageStart.Start(SolreVel.GameID.Moon))
		{
			NormalStageController stage = NormalStageController.ChildInstance;
			Time.timeScale = 5f;
			List<CoinBase> plate = Coins(stage.dozerPlate.CoinListOnPlate);
			int putDown = 0;
			stage.gamePlay_CoinQueue.RegiesterAfterGetCoin(coin => putDown++);

			// A reply for another machine than Moon's is a loss; the second coin waits in the gauge meanwhile.
			host.Server.SetReply("/api/slotmachine/v2/run", SlotRunReply(SlotMachineType.SLOT_DEFAULT_3, SlotMachineResultType.SLOT_25));
			DropIntoTheBasket(plate[0]);
			Assert.True(EngineHost.RunUntil(() => Sent(host, "/api/slotmachine/v2/run").Count == 1, 5f));
			host.Server.SetReply("/api/slotmachine/v2/run", SlotRunReply(SlotMachineType.SLOT_DEFAULT_2, SlotMachineResultType.SLOT_25));
			DropIntoTheBasket(plate[1]);
			Assert.Equal(1, stage.gamePlay_SlotControl.SlotPoint);
			Assert.Equal(SlotMachineType.SLOT_DEFAULT_2.ToString(), Sent(host, "/api/slotmachine/v2/run")[0].Json["slotType"].ToString());

			Assert.True(EngineHost.RunUntil(() => Sent(host, "/api/slotmachine/v2/run").Count == 2, 20f));
			Assert.Equal(0, putDown);
			Assert.True(EngineHost.RunUntil(() => putDown == 25, 20f));
			Transform reels = GameObject.Find("SlotMachine").transform;
			Assert.All(new[] { "Reel0", "Reel1", "Reel2" }, reel => Assert.Equal("Slot25", GameUtility.FindRecursively<UISprite>(reels.Find(reel), "Sprite (Main)").spriteName));
			Assert.False(stage.gamePlay_SlotControl.IsSlotWorking);

			// Back on the stage with one point saved in the gauge: that point runs one spin, no more.
			SaveGameState saved = new SaveGameState { version = 2, gameId = SolreVel.GameID.Moon, slotPoint = 1 };
			saved.coinListInPlate.Add(new SerializeCoin { type = "O_Coin_Chain" });
			GameUtility.SaveFile(saved, GameStatePath(SolreVel.GameID.Moon), false);
			StageStart.Load(SolreVel.GameID.Moon);
			BaseSlotMachine slot = GPBaseMain.Instance.gamePlay_SlotControl;
			Assert.True(EngineHost.RunUntil(() => Sent(host, "/api/slotmachine/v2/run").Count == 3 && !slot.IsSlotWorking, 20f));
			EngineHost.RunUntil(() => false, 1f);
			Assert.Equal(3, Sent(host, "/api/slotmachine/v2/run").Count);
		}
	}

	[Fact]
	public void RewardsShowerAHundredCreditTheRestTimesTheBonusAndChangeBoardCoins()
	{
		using (GameHost host = StageStart.Boot(EventReply(UserEventType.COIN_DOUBLE_OBTAIN)))
		{
			SerializeCoin[] board = Enumerable.Range(0, 8).Select(i => new SerializeCoin { type = i < 4 ? "O_Coin_1" : "O_Coin_2" })
				.Append(new SerializeCoin { type = "O_Coin_1", state = SolreVel.CoinState.Long }).Append(new SerializeCoin { type = "O_Coin_Chain" }).ToArray();
			SaveBoard(SolreVel.GameID.Moon, board);
			StageStart.Load(SolreVel.GameID.Moon);
			NormalStageController stage = NormalStageController.ChildInstance;
			Time.timeScale = 10f;
			List<CoinBase> dropped = new List<CoinBase>();
			stage.gamePlay_CoinQueue.RegiesterAfterGetCoin(coin => dropped.Add(coin));
			int coins = stage.myCoinBox.CurrentCoinCount;
			int saves = Sent(host, "/api/ongame/save").Count;

			// 250 letter coins: 100 showered on the bar, the other 150 doubled by the coin event into the box.
			stage.ProcessReward(SolreVel.RewardType.JackpotAlphabet, 250);
			Assert.Equal(coins + 300, stage.myCoinBox.CurrentCoinCount);
			// 20 slot coins or fewer fall at once.
			stage.ProcessReward(SolreVel.RewardType.SlotMachineCoin, 20);
			Assert.Equal(20, dropped.Count);
			Assert.True(EngineHost.RunUntil(() => dropped.Count == 120, 10f));
			Assert.All(dropped, coin => Assert.Equal(SolreVel.CoinType.O_Coin_1, coin.coinType));
			GameSave.Instance.Save();
			Assert.True(EngineHost.RunUntil(() => Sent(host, "/api/ongame/save").Count > saves, 5f));
			Assert.Equal(120, Amount(Sent(host, "/api/ongame/save").Last(), "putdownItemList", 10003));

			// Two chips take the place of two of the four plain 1-coins of normal size.
			List<CoinBase> plate = Coins(stage.dozerPlate.CoinListOnPlate);
			List<Vector3> ones = plate.Where(coin => coin.coinType == SolreVel.CoinType.O_Coin_1 && coin.coinState == SolreVel.CoinState.Normal).Select(coin => coin.transform.position).ToList();
			dropped.Clear();
			stage.dozerPlate.ChangeCoinsType(SolreVel.CoinType.O_Coin_Chip, 2);
			Assert.Equal(2, dropped.Count);
			Assert.All(dropped, chip => Assert.Equal(SolreVel.CoinType.O_Coin_Chip, chip.coinType));
			Assert.All(dropped, chip => Assert.Contains(chip.transform.position, ones));
			Assert.Equal(2, Coins(stage.dozerPlate.CoinListOnPlate).Count(coin => coin.coinType == SolreVel.CoinType.O_Coin_1 && coin.coinState == SolreVel.CoinState.Normal));

			// As many coins grow as there are plain 1-coins of normal size left: 10 asked, 2 there; the long one stays long.
			plate = Coins(stage.dozerPlate.CoinListOnPlate);
			stage.dozerPlate.ChangeCoinsState(SolreVel.CoinState.Big, 10);
			Assert.Equal(2, plate.Count(coin => coin.coinState == SolreVel.CoinState.Big));
			Assert.Single(plate, coin => coin.coinState == SolreVel.CoinState.Long);
		}
	}

	[Fact]
	public void TheFifthChainCoinPaysTheTracksShowerAndTheSixthComesNextASideDropStartsOver()
	{
		using (GameHost host = StageStart.Boot())
		{
			SaveGameState board = new SaveGameState { version = 2, gameId = SolreVel.GameID.Moon, chainCombo = 5 };
			board.coinListInPlate.Add(new SerializeCoin { type = "O_Coin_Chain" });
			GameUtility.SaveFile(board, GameStatePath(SolreVel.GameID.Moon), false);
			StageStart.Load(SolreVel.GameID.Moon);
			NormalStageController stage = NormalStageController.ChildInstance;
			Time.timeScale = 5f;
			int chips = GlobalService.Instance.Goods.GetChipAmount();
			int showered = 0;
			stage.gamePlay_CoinQueue.RegiesterAfterGetCoin(coin => showered += coin.coinType == SolreVel.CoinType.O_Coin_1 ? 1 : 0);

			// Chain coin 5 pays 5 chips; the track's reward after it (ChainChipReward: 20 coins at 5) showers and is asked of the server.
			CoinBase chain = ChainCoin(stage);
			DropOffTheFront(new[] { chain });
			Assert.True(EngineHost.RunUntil(() => ChainCoin(stage) != null && showered == 20, 10f));
			Assert.Equal(6, stage.gamePlay_ChainCombo.GetChainCoinID());
			Assert.Equal(5, (int)Sent(host, "/api/shortgoal/reward").Single().Json["orderNo"]);
			Assert.True(EngineHost.RunUntil(() => GlobalService.Instance.Goods.GetChipAmount() == chips + 5, 5f));
			GameSave.Instance.Save();
			Assert.True(EngineHost.RunUntil(() => Sent(host, "/api/ongame/save").Any(save => (int)save.Json["maxCombo"] == 5), 5f));

			// Chain coin 6 falls off the side: the track starts over with chain coin 1.
			chain = ChainCoin(stage);
			GameObject.Find("CoinColliderSideOutController").SendMessage("OnTriggerEnter", chain.collider, SendMessageOptions.RequireReceiver);
			Assert.True(EngineHost.RunUntil(() => ChainCoin(stage) != null && ChainCoin(stage) != chain, 5f));
			Assert.Equal(1, stage.gamePlay_ChainCombo.GetChainCoinID());
		}
	}

	[Fact]
	public void LetterCoinsClaimTheirLettersAndTheWinningOnePaysTheJackpot()
	{
		using (GameHost host = StageStart.Boot())
		{
			SaveBoard(SolreVel.GameID.Moon, LetterCoin(31, SolreVel.JackpotAlphabetType.Coin_JackpotLetter_L), LetterCoin(32, SolreVel.JackpotAlphabetType.Coin_JackpotLetter_N),
				LetterCoin(34, SolreVel.JackpotAlphabetType.Coin_JackpotLetter_J), LetterCoin(35, SolreVel.JackpotAlphabetType.Coin_JackpotLetter_A),
				LetterCoin(33, SolreVel.JackpotAlphabetType.Coin_JackpotLetter_E), new SerializeCoin { type = "O_Coin_Chain" });
			long me = GlobalService.Instance.Player.MemberNo;
			const long friend = 4105000000000777;
			GlobalService.Instance.Player.Level = 5;
			// Moon is open to this player (its open item is held), so no stage-open popup stops play.
			GlobalService.Instance.Goods.SetItemAmount(StageUnlockDataBase.GetOpenStageItemIdForGameId(SolreVel.GameID.Moon), 1);
			// The board's first look at the letters: a friend holds the I.
			host.Server.SetReply("/api/jackpot/get", JackpotReply(500, "\"101\": " + friend));
			StageStart.Load(SolreVel.GameID.Moon);
			NormalStageController stage = NormalStageController.ChildInstance;
			Time.timeScale = 5f;
			Assert.True(EngineHost.RunUntil(() => JackpotManager.Instance.jackpotScore == 500, 5f));
			Transform letters = GameUtility.FindFast("label_jackpotLetterSet", "FastFind").transform;
			Func<int, UIFont> font = index => letters.FindChild("label_jackpotSpell_" + index).GetComponent<UILabel>().font;
			UIFont mine = GameUtility.LoadResources("AssetBundle/JackpotFont/F_main_jackpot_user").GetComponent<UIFont>();
			UIFont friends = GameUtility.LoadResources("AssetBundle/JackpotFont/F_main_jackpot_friend").GetComponent<UIFont>();
			Assert.Same(friends, font(1));
			List<CoinBase> coins = Coins(stage.dozerPlate.CoinListOnPlate).Where(coin => coin.coinType == SolreVel.CoinType.O_Coin_JackpotLetter).ToList();

			// The L is the player's once its popup has flown the letter to the board.
			host.Server.SetReply("/api/jackpot/get", JackpotReply(600, "\"100\": " + me + ", \"101\": " + friend));
			DropOffTheFront(coins.Take(1));
			Assert.True(EngineHost.RunUntil(() => LazyPopupManager.Instance.IsOpened(SolreVel.PopupName.JackpotLetterGetPopup), 5f));
			Assert.True(EngineHost.RunUntil(() => font(0) == mine, 10f));
			GameServer.RecordedRequest claim = Sent(host, "/api/jackpot/get").Last();
			Assert.Equal(31, (long)claim.Json["key"]);
			Assert.Equal(100, (int)claim.Json["letterId"]);
			Assert.Same(friends, font(1));

			// The N was taken meanwhile: no popup, the letters stay.
			host.Server.SetReply("/api/jackpot/get", "{\"result\": \"" + (int)ServerStatus.Code.ValidateNotFoundJackpotLetter + "\"}");
			int claims = Sent(host, "/api/jackpot/get").Count;
			DropOffTheFront(coins.Skip(1).Take(1));
			Assert.True(EngineHost.RunUntil(() => Sent(host, "/api/jackpot/get").Count > claims, 5f));
			EngineHost.RunUntil(() => false, 0.3f);
			Assert.False(LazyPopupManager.Instance.IsOpened(SolreVel.PopupName.JackpotLetterGetPopup));

			// Two letters at once and the server fails the first: the second is still asked for.
			host.Server.SetReply("/api/jackpot/get", "{\"result\": \"-1\"}");
			DropOffTheFront(coins.Skip(2).Take(2));
			Assert.True(EngineHost.RunUntil(() => Sent(host, "/api/jackpot/get").Any(request => (long)request.Json["key"] == 35), 5f));
			Assert.Single(Sent(host, "/api/jackpot/get"), request => (long)request.Json["key"] == 34);

			// The E completes the word: the player's jackpot of 250 pays when the winner popup closes.
			host.Server.SetReply("/api/jackpot/get", JackpotReply(0, "", "{\"memberNo\": " + me + ", \"jackpotAmount\": 250}"));
			int coinsBefore = stage.myCoinBox.CurrentCoinCount;
			DropOffTheFront(coins.Skip(4));
			Assert.True(EngineHost.RunUntil(() => LazyPopupManager.Instance.IsOpened(SolreVel.PopupName.JackpotWinner), 15f));
			Click(GameUtility.FindRecursively(LazyPopupManager.Instance.GetOpenedPopup(SolreVel.PopupName.JackpotWinner).transform, "Button (Close)"));
			Assert.Equal(coinsBefore + 150, stage.myCoinBox.CurrentCoinCount);
			Assert.True(stage.gamePlay_CoinShower.IsJackpotCoinShower());
			Assert.Same(GameUtility.LoadResources("AssetBundle/JackpotFont/F_main_jackpot_base").GetComponent<UIFont>(), font(0));
		}
	}

	// Waits for the spin wheel's bet buttons, which rise for a second before they can be pressed.
	static Transform BetButtons()
	{
		GameObject buttons = null;
		Assert.True(EngineHost.RunUntil(() => (buttons = GameUtility.FindRecursively(PopupRoot(), "Normal Buttons", false)) != null && buttons.activeInHierarchy, 10f));
		EngineHost.RunUntil(() => false, 0.2f);
		return buttons.transform;
	}

	[Fact]
	public void SpinJewelsSpinTheWheelAndTheBetMultipliesThePrize()
	{
		using (GameHost host = StageStart.Boot())
		{
			SaveBoard(SolreVel.GameID.Moon, new SerializeCoin { type = "O_Coin_SpinJewely" }, new SerializeCoin { type = "O_Coin_SpinJewely" }, new SerializeCoin { type = "O_Coin_Chain" });
			StageStart.Load(SolreVel.GameID.Moon);
			NormalStageController stage = NormalStageController.ChildInstance;
			Time.timeScale = 10f;
			int showered = 0;
			stage.gamePlay_CoinQueue.RegiesterAfterGetCoin(coin => showered += coin.coinType == SolreVel.CoinType.O_Coin_1 ? 1 : 0);
			GlobalService.Instance.Goods.SetFreeRuby(0);
			GlobalService.Instance.Goods.SetPaidRuby(0);
			host.Server.SetReply("/api/item/getReservedItemKey", "{\"result\": \"0\", \"rewardYn\": true}");
			host.Server.SetReply("/api/slotmachine/v2/run", "{\"result\": \"0\", \"key\": 88, \"slotType\": \"SPIN_DEFAULT\", \"resultType\": \"SPIN_3\", \"spinRubyPrice\": 3, \"orgSpinRubyPrice\": 3}");

			// Each jewel flies up to the wheel in turn; the spin button asks the server, and the wheel stops on segment 3 (SpinRate: 20 coins).
			DropOffTheFront(Coins(stage.dozerPlate.CoinListOnPlate).Where(coin => coin.coinType == SolreVel.CoinType.O_Coin_SpinJewely));
			Assert.True(EngineHost.RunUntil(() => stage.gamePlay_SpinDirection.IsShowSpin(), 10f));
			Click(GameUtility.FindRecursively(PopupRoot(), "Button (Spin)"));
			Transform bet = BetButtons();
			Assert.Equal("SPIN_DEFAULT", Sent(host, "/api/slotmachine/v2/run").Single().Json["slotType"].ToString());
			Assert.Equal("spin_center_coin_20", GameUtility.FindRecursively<UISprite>(PopupRoot(), "Sprite (spin_center_coin_num)").spriteName);
			Assert.Equal("3", GameUtility.FindRecursively<UILabel>(bet, "Label (Amount)").text);

			// One more spin costs 3 rubies: without them the shop is offered and nothing is asked; stopping pays the 20 as they are.
			Click(GameUtility.FindRecursively(bet, "Button (OneMore)"));
			Assert.NotNull(NoticePopup().GetComponent<PopUp_Text_OK>());
			NoticePopup().SendMessage("PopUpExit", SendMessageOptions.RequireReceiver);
			Click(GameUtility.FindRecursively(bet, "Button (Stop)"));
			Assert.True(EngineHost.RunUntil(() => !stage.gamePlay_SpinDirection.IsShowSpin(), 10f));
			Assert.Empty(Sent(host, "/api/slotmachine/secondaryRun"));
			Assert.Equal(88, (long)Sent(host, "/api/slotmachine/reward").Single().Json["key"]);

			// With the rubies the second jewel's bet wheel stops on 10 (SpinBetRate: x5): the 20 and 100 coins shower once the camera is back down.
			Assert.True(EngineHost.RunUntil(() => stage.gamePlay_SpinDirection.IsShowSpin(), 10f));
			GlobalService.Instance.Goods.SetFreeRuby(3);
			host.Server.SetReply("/api/slotmachine/secondaryRun", "{\"result\": \"0\", \"key\": 88, \"slotType\": \"SPIN_BET\", \"resultType\": \"SPIN_BET_10\"}");
			Click(GameUtility.FindRecursively(PopupRoot(), "Button (Spin)"));
			Click(GameUtility.FindRecursively(BetButtons(), "Button (OneMore)"));
			Assert.True(EngineHost.RunUntil(() => !stage.gamePlay_SpinDirection.IsShowSpin() && showered == 120, 20f));
			Assert.Equal("SPIN_BET", Sent(host, "/api/slotmachine/secondaryRun").Single().Json["secondarySlotType"].ToString());
			Assert.Single(Sent(host, "/api/item/getReservedItemKey"));

			// On a device that has not spun yet the server's reserved item is not claimed (its default reply): one more shows 0 and goes out without rubies.
			AppEnvironment.Instance.PlayerPref = new PlayerPreference();
			host.Server.SetReply("/api/item/getReservedItemKey", "{\"result\": \"0\"}");
			SaveBoard(SolreVel.GameID.Moon, new SerializeCoin { type = "O_Coin_SpinJewely" }, new SerializeCoin { type = "O_Coin_Chain" });
			StageStart.Load(SolreVel.GameID.Moon);
			stage = NormalStageController.ChildInstance;
			GlobalService.Instance.Goods.SetFreeRuby(0);
			DropOffTheFront(Coins(stage.dozerPlate.CoinListOnPlate).Where(coin => coin.coinType == SolreVel.CoinType.O_Coin_SpinJewely));
			Assert.True(EngineHost.RunUntil(() => stage.gamePlay_SpinDirection.IsShowSpin(), 10f));
			Click(GameUtility.FindRecursively(PopupRoot(), "Button (Spin)"));
			bet = BetButtons();
			Assert.Equal("0", GameUtility.FindRecursively<UILabel>(bet, "Label (Amount)").text);
			Click(GameUtility.FindRecursively(bet, "Button (OneMore)"));
			Assert.True(EngineHost.RunUntil(() => Sent(host, "/api/slotmachine/secondaryRun").Count == 2, 10f));
		}
	}


	[Fact]
	public void AChanceCardAndOneMoreBoughtWithRubiesPayTheirPrizes()
	{
		using (GameHost host = StageStart.Start(SolreVel.GameID.Moon))
		{
			NormalStageController stage = NormalStageController.ChildInstance;
			Time.timeScale = 5f;
			List<CoinBase> showered = new List<CoinBase>();
			stage.gamePlay_CoinQueue.RegiesterAfterGetCoin(coin => showered.Add(coin));
			GlobalService.Instance.Goods.SetFreeRuby(0);
			GlobalService.Instance.Goods.SetPaidRuby(0);

			// A chance from the slot machine: the first card is free.
			host.Server.SetReply("/api/slotmachine/v2/chanceCard", ChanceReply(10003, 30));
			stage.gamePlayChanceDirection.StartChoice(41);
			Assert.True(EngineHost.RunUntil(() => LazyPopupManager.Instance.IsOpened(SolreVel.PopupName.Chance), 10f));
			Transform panel = LazyPopupManager.Instance.GetOpenedPopup(SolreVel.PopupName.Chance).transform;
			Transform cards = panel.Find("MoveSet/Board");
			Assert.True(EngineHost.RunUntil(() => GameUtility.FindRecursively(cards, "Card2/Button (Card)").collider.enabled, 10f));
			Assert.Equal(41, (long)Sent(host, "/api/slotmachine/v2/chanceCard").Single().Json["key"]);
			Click(GameUtility.FindRecursively(cards, "Card2/Button (Card)"));
			Transform buttons = GameUtility.FindRecursively(panel, "Normal Buttons").transform;
			// The card turns over and the buttons slide up to their place.
			Assert.True(EngineHost.RunUntil(() => buttons.localPosition.y == -340f, 10f));

			// One more card costs 3 rubies: without them the shop is offered and nothing is asked.
			Click(GameUtility.FindRecursively(buttons, "Button (OneMore)"));
			NoticePopup().SendMessage("PopUpExit", SendMessageOptions.RequireReceiver);
			Assert.Empty(Sent(host, "/api/slotmachine/v2/chanceCardOneMore"));

			// With them a second card is bought; after it both prizes pay: 30 coins and 5 chips shower.
			GlobalService.Instance.Goods.SetFreeRuby(4);
			host.Server.SetReply("/api/slotmachine/v2/chanceCardOneMore", ChanceReply(10002, 5));
			Click(GameUtility.FindRecursively(buttons, "Button (OneMore)"));
			Assert.True(EngineHost.RunUntil(() => Sent(host, "/api/slotmachine/v2/chanceCardOneMore").Count == 1 && GameUtility.FindRecursively(cards, "Card1/Button (Card)", false).collider.enabled, 10f));
			Assert.Equal(1, GlobalService.Instance.Goods.GetAllRuby());
			Click(GameUtility.FindRecursively(cards, "Card1/Button (Card)"));
			Assert.True(EngineHost.RunUntil(() => showered.Count == 35, 15f));
			Assert.Equal(30, showered.Count(coin => coin.coinType == SolreVel.CoinType.O_Coin_1));
			Assert.False(LazyPopupManager.Instance.IsOpened(SolreVel.PopupName.Chance));
		}
	}

	[Fact]
	public void CapsulesStampTheirPrizesOneAfterAnother()
	{
		using (GameHost host = StageStart.Boot())
		{
			SaveBoard(SolreVel.GameID.Moon, new SerializeCoin { type = "O_Coin_Capsule", stampId = 201, uniqueKey = 61 }, new SerializeCoin { type = "O_Coin_Capsule", stampId = 203, uniqueKey = 63 },
				new SerializeCoin { type = "O_Coin_Capsule", stampId = 205, uniqueKey = 65 }, new SerializeCoin { type = "O_Coin_Chain" });
			StageStart.Load(SolreVel.GameID.Moon);
			NormalStageController stage = NormalStageController.ChildInstance;
			Time.timeScale = 5f;
			List<CoinBase> capsules = Coins(stage.dozerPlate.CoinListOnPlate).Where(coin => coin.coinType == SolreVel.CoinType.O_Coin_Capsule).ToList();

			// The server refuses the first capsule's stamp: nothing shows.
			host.Server.SetReply("/api/stamp/getStamp", "{\"result\": \"-1\"}");
			DropOffTheFront(capsules.Take(1));
			Assert.True(EngineHost.RunUntil(() => Sent(host, "/api/stamp/getStamp").Count == 1, 5f));
			EngineHost.RunUntil(() => false, 0.3f);
			Assert.False(LazyPopupManager.Instance.IsOpened(SolreVel.PopupName.StampPopup));

			// The other two open one after the other, each stamp added when it reaches the collection.
			host.Server.SetReply("/api/stamp/getStamp", "{\"result\": \"0\"}");
			DropOffTheFront(capsules.Skip(1));
			Assert.True(EngineHost.RunUntil(() => LazyPopupManager.Instance.IsOpened(SolreVel.PopupName.StampPopup), 5f));
			Func<int, bool> stamped = prizeId => GlobalService.Instance.Collection.IsAlreadyPrizeId(prizeId);
			Assert.True(EngineHost.RunUntil(() => stamped(203) || stamped(205), 10f));
			Assert.False(stamped(203) && stamped(205));
			Assert.True(EngineHost.RunUntil(() => stamped(203) && stamped(205) && !LazyPopupManager.Instance.IsOpened(SolreVel.PopupName.StampPopup), 10f));
			Assert.False(stamped(201));
			Assert.Equal(new long[] { 61, 63, 65 }, Sent(host, "/api/stamp/getStamp").Select(request => (long)request.Json["key"]).OrderBy(key => key));
		}
	}

	[Fact]
	public void TheMoonGateBonusDropsAnObstacleThatPaysOffTheFrontAndTimersRunOut()
	{
		using (GameHost host = StageStart.Boot(EventReply(UserEventType.MOON_STAGE_OPEN)))
		{
			// On the board: an obstacle with no reward and one a second from going off.
			SaveBoard(SolreVel.GameID.Moon, new SerializeCoin { type = "O_Coin_Obstacle_Moon", stampId = -1, time = 30 }, new SerializeCoin { type = "O_Coin_Obstacle_Moon", stampId = -1, time = 1 },
				new SerializeCoin { type = "O_Coin_Chain" });
			// The lobby has just opened Moon: its obstacle reward waits.
			UserDataManager.obstacleRewardItemKey = 501;
			host.Server.SetReply("/api/item/getReservedItemKey", "{\"result\": \"0\", \"itemId\": 10003, \"itemKey\": 77, \"amount\": 320, \"rewardYn\": false}");
			host.Server.SetReply("/api/item/getReservedItem", "{\"result\": \"0\", \"item\": {\"itemId\": 10003, \"amount\": 320}}");
			StageStart.Load(SolreVel.GameID.Moon);
			NormalStageController stage = NormalStageController.ChildInstance;
			Time.timeScale = 5f;
			List<CoinBase> obstacles = Coins(stage.dozerPlate.CoinListOnPlate).Where(coin => coin.coinType == SolreVel.CoinType.O_Coin_Obstacle_Moon).ToList();
			int coins = stage.myCoinBox.CurrentCoinCount;

			// The one about to go off does so and leaves the board.
			Assert.True(EngineHost.RunUntil(() => !stage.dozerPlate.CoinListOnPlate.Contains(obstacles[1].gameObject), 5f));
			// The one without a reward pays nothing off the front.
			DropOffTheFront(obstacles.Take(1));
			EngineHost.RunFrame();
			Assert.DoesNotContain(obstacles[0].gameObject, stage.dozerPlate.CoinListOnPlate);

			// The gate bonus: accepting it credits the event coins and drops the waiting obstacle.
			Assert.True(EngineHost.RunUntil(() => LazyPopupManager.Instance.IsOpened(SolreVel.PopupName.GateOpenBonusPopup), 10f));
			Assert.Equal(ReqGetReservedItemKey.ItemReservationType.MOON_STAGE_OPEN_BONUS_COIN.ToString(), Sent(host, "/api/item/getReservedItemKey").Single().Json["itemReservationType"].ToString());
			Click(GameUtility.FindRecursively(LazyPopupManager.Instance.GetOpenedPopup(SolreVel.PopupName.GateOpenBonusPopup).transform, "Button (accept)"));
			CoinBaseObstacle dropped = null;
			Assert.True(EngineHost.RunUntil(() => (dropped = Coins(stage.dozerPlate.CoinListOnDozerbar).OfType<CoinBaseObstacle>().FirstOrDefault()) != null, 10f));
			Assert.Equal(coins + 50, stage.myCoinBox.CurrentCoinCount);
			Assert.Equal(501, dropped.RewardKey);
			Assert.Equal(0, UserDataManager.obstacleRewardItemKey);

			// Once risen, off the front it pays the stage's bonus (StageInterrupt: 50 for Moon).
			EngineHost.RunUntil(() => false, 0.3f);
			DropOffTheFront(new[] { dropped });
			Assert.True(EngineHost.RunUntil(() => Sent(host, "/api/reward/slotEvent").Count == 1, 5f));
			GameServer.RecordedRequest bonus = Sent(host, "/api/reward/slotEvent").Single();
			Assert.Equal(501, (long)bonus.Json["key"]);
			Assert.Equal(50, (int)bonus.Json["amount"]);
			Assert.Equal((int)SolreVel.GameID.Moon, (int)bonus.Json["gameId"]);
		}
	}

	[Fact]
	public void TheWallItemIsSpentAndHoldsTheWallsForItsTimeThenCanBeUsedAgain()
	{
		using (GameHost host = StageStart.Boot())
		{
			// Two walls in the items of a player at the level that opens them (ItemFunction: the wall is item 10004 and lasts 30 seconds).
			GlobalService.Instance.Goods.SetItemAmount(10004, 2);
			GlobalService.Instance.Player.Level = Inventory.InventoryController.NormalItemShopOpenLevel;
			StageStart.Load(SolreVel.GameID.Moon);
			NormalStageController stage = NormalStageController.ChildInstance;
			Time.timeScale = 10f;
			GameObject use = GameUtility.FindRecursively(stage.inventoryController.gameObject.GetComponentsInChildren<Inventory.SlotWall>().Single().transform, "Button (Use)");
			GameObject leftWall = GameUtility.FindFast("Wall", "FastFind").transform.Find("LeftWall").gameObject;
			Assert.False(leftWall.activeSelf);
			host.Server.SetReply("/api/item/useItemV2", "{\"result\": \"0\", \"itemList\": [{\"itemId\": 10004, \"amount\": 1}]}");

			Click(use);
			float started = Time.time;
			Assert.Equal(1, GlobalService.Instance.Goods.GetItemAmount(10004));
			Assert.True(stage.gamePlay_Wall.IsRunning());
			Assert.True(leftWall.activeSelf);
			Assert.True(EngineHost.RunUntil(() => Sent(host, "/api/item/useItemV2").Count == 1, 5f));
			Assert.Equal(10004, (int)Sent(host, "/api/item/useItemV2").Single().Json["itemId"]);

			// A second tap while the walls hold does nothing.
			Click(use);
			Assert.Equal(1, GlobalService.Instance.Goods.GetItemAmount(10004));

			// After 30 seconds the walls go out and the item can be used again.
			Assert.True(EngineHost.RunUntil(() => !stage.gamePlay_Wall.IsRunning(), 10f));
			// (A frame's step is at most a third of a second, ten times over.)
			Assert.InRange(Time.time - started, 30f, 34f);
			Assert.True(EngineHost.RunUntil(() => !leftWall.activeSelf, 5f));
			host.Server.SetReply("/api/item/useItemV2", "{\"result\": \"0\", \"itemList\": [{\"itemId\": 10004, \"amount\": 0}]}");
			Click(use);
			Assert.True(stage.gamePlay_Wall.IsRunning());
			Assert.True(EngineHost.RunUntil(() => Sent(host, "/api/item/useItemV2").Count == 2, 5f));
			Assert.Equal(0, GlobalService.Instance.Goods.GetItemAmount(10004));
		}
	}

	// The nearest the push bar comes to the back wall (its smallest z) while frames run until the condition holds.
	static float Deepest(Transform bar, Func<bool> until)
	{
		float deepest = float.MaxValue;
		Assert.True(EngineHost.RunUntil(() => { deepest = Math.Min(deepest, bar.position.z); return until(); }, 10f));
		return deepest;
	}

	[Fact]
	public void ThePushBarPullsFartherForALongPushAndTheMagnetSparksForASecond()
	{
		using (GameHost host = StageStart.Boot())
		{
			GlobalService.Instance.Goods.SetItemAmount(10015, 1);
			GlobalService.Instance.Player.Level = Inventory.InventoryController.NormalItemShopOpenLevel;
			SaveBoard(SolreVel.GameID.Moon, new SerializeCoin { type = "O_Coin_Magnet" }, new SerializeCoin { type = "O_Coin_Chain" });
			StageStart.Load(SolreVel.GameID.Moon);
			NormalStageController stage = NormalStageController.ChildInstance;
			Time.timeScale = 5f;
			Transform bar = stage.gamePlay_PushBar.transform;
			GameObject light = GameUtility.FindRecursively(bar, "O_Dozer_Light");

			// Once the bar has come out to push, a plain cycle pulls back to 3.868; the long push item makes the next one pull to 3.502 with the bar lit.
			Assert.True(EngineHost.RunUntil(() => bar.position.z > 4.1f, 5f));
			float start = Time.time;
			Assert.Equal(3.868f, Deepest(bar, () => Time.time > start + 3f), 3);
			Click(GameUtility.FindRecursively(stage.inventoryController.gameObject.GetComponentsInChildren<Inventory.SlotLongPush>().Single().transform, "Button (Use)"));
			Assert.True(EngineHost.RunUntil(() => light.activeSelf, 5f));
			Assert.Equal(3.502f, Deepest(bar, () => !light.activeSelf), 3);
			start = Time.time;
			Assert.Equal(3.868f, Deepest(bar, () => Time.time > start + 3f), 3);

			// The magnet coin lights the magnet; a second later it lets go.
			GameObject spark = stage.gamePlay_Magnet.magnetEffect;
			Assert.False(spark.activeSelf);
			DropOffTheFront(Coins(stage.dozerPlate.CoinListOnPlate).Where(coin => coin.coinType == SolreVel.CoinType.O_Coin_Magnet));
			Assert.True(EngineHost.RunUntil(() => spark.activeSelf, 5f));
			start = Time.time;
			Assert.True(EngineHost.RunUntil(() => !spark.activeSelf, 5f));
			Assert.InRange(Time.time - start, 1f, 2.7f);
		}
	}

	[Fact]
	public void TheRareShowerIsBoughtWithRubiesAndPoursAHundredCoins()
	{
		using (GameHost host = StageStart.Start(SolreVel.GameID.Moon))
		{
			NormalStageController stage = NormalStageController.ChildInstance;
			NormalButtonMessageHandler buttons = (NormalButtonMessageHandler)stage.gamePlay_GamePopUp;
			Time.timeScale = 5f;
			int showered = 0;
			stage.gamePlay_CoinQueue.RegiesterAfterGetCoin(coin => showered += coin.coinType == SolreVel.CoinType.O_Coin_1 ? 1 : 0);
			GlobalService.Instance.Goods.SetFreeRuby(0);
			GlobalService.Instance.Goods.SetPaidRuby(0);
			host.Server.SetReply("/api/item/getReservedItemKey", "{\"result\": \"0\", \"itemKey\": 9, \"rewardYn\": true}");

			// The shower's first offer asks whether its reserved free one was had (it was): it costs 5 rubies (RareItemInfo).
			buttons.ClickBtnRareShower();
			Assert.True(EngineHost.RunUntil(() => LazyPopupManager.Instance.IsOpened(SolreVel.PopupName.RareItem), 5f));
			Assert.Equal("COIN_SHOWER_100", Sent(host, "/api/item/getReservedItemKey").Single().Json["itemReservationType"].ToString());
			Transform popup = LazyPopupManager.Instance.GetOpenedPopup(SolreVel.PopupName.RareItem).transform;
			GameObject buy = GameUtility.FindRecursively(popup, "Normal Buttons/Button (Buy)");
			Assert.Equal("5", GameUtility.FindRecursively<UILabel>(buy.transform, "Label (Amount)").text);

			// Without the rubies the shop is offered and nothing is bought.
			Click(buy);
			NoticePopup().SendMessage("PopUpExit", SendMessageOptions.RequireReceiver);
			Assert.Empty(Sent(host, "/api/rareItem/buy"));

			// With them the shower is bought, the rubies spent, and 100 coins pour onto the plate.
			GlobalService.Instance.Goods.SetFreeRuby(5);
			host.Server.SetReply("/api/rareItem/buy", "{\"result\": \"0\", \"rubyAmount\": 0}");
			Click(buy);
			Assert.True(EngineHost.RunUntil(() => showered == 100, 15f));
			GameServer.RecordedRequest purchase = Sent(host, "/api/rareItem/buy").Single();
			Assert.Equal("COIN_SHOWER_100", (string)purchase.Json["productId"]);
			Assert.Equal(-1, (long)purchase.Json["itemKey"]);
			Assert.Equal(0, GlobalService.Instance.Goods.GetAllRuby());
			Assert.False(LazyPopupManager.Instance.IsOpened(SolreVel.PopupName.RareItem));

			// The next offer asks no more.
			buttons.ClickBtnRareShower();
			Assert.True(LazyPopupManager.Instance.IsOpened(SolreVel.PopupName.RareItem));
			Assert.Single(Sent(host, "/api/item/getReservedItemKey"));
		}
	}

	[Fact]
	public void PauseLocksPlayContinueFreesItAndTheLobbyButtonSavesAndLeaves()
	{
		using (GameHost host = StageStart.Start(SolreVel.GameID.Moon))
		{
			NormalStageController stage = NormalStageController.ChildInstance;
			GlobalService.Instance.Goods.SetCoinAmount(10);

			// Paused, a tap drops no coin.
			stage.OpenPausePopup();
			Assert.True(stage.gamePlay_GamePause.isGamePaused);
			Tap(0f);
			Assert.Equal(10, stage.myCoinBox.CurrentCoinCount);
			Click(GameUtility.FindRecursively(LazyPopupManager.Instance.GetOpenedPopup(SolreVel.PopupName.Pause).transform, "Button (Continue)"));
			Assert.False(stage.gamePlay_GamePause.isGamePaused);
			Tap(0f);
			Assert.Equal(9, stage.myCoinBox.CurrentCoinCount);

			// The lobby button saves the progress and the board, then the lobby comes up.
			int saves = Sent(host, "/api/ongame/save").Count;
			host.Server.SetReply("/api/ongame/save", "{\"result\": \"0\", \"haveItemList\": [{\"itemId\": 10003, \"amount\": 9}]}");
			int onBoard = stage.dozerPlate.CoinListOnPlate.Count + stage.dozerPlate.CoinListOnDozerbar.Count;
			stage.gamePlay_GamePopUp.ClickBtnGoSocial();
			Assert.True(host.RunUntilScene("GameLobby", 10f));
			Assert.Equal(1, Amount(Sent(host, "/api/ongame/save").Skip(saves).Single(), "putdownItemList", 10003));
			SaveGameState board = null;
			Assert.True(GameUtility.LoadFile(ref board, GameStatePath(SolreVel.GameID.Moon), false));
			Assert.Equal(onBoard, board.coinListInPlate.Count + board.coinListInDozerbar.Count);
			Assert.Equal(9, GlobalService.Instance.Goods.GetCoinAmount());
		}
	}

	// A refused reward gives no coins, but the quest still ends.
	[Theory]
	[InlineData(false, 10)]
	[InlineData(true, 0)]
	public void TheQuestTutorialCountsATapThenFourBasketCoinsAndAsksForItsReward(bool refused, int given)
	{
		using (GameHost host = StageStart.Boot())
		{
			// A player new to the stage: no tutorial quest done yet, level 1.
			host.Server.SetReply("/api/ongame/start", "{\"result\": \"0\", \"tutorialHistory\": []}");
			GlobalService.Instance.Player.Level = 1;
			StageStart.Load(SolreVel.GameID.Moon);
			NormalStageController stage = NormalStageController.ChildInstance;
			GlobalService.Instance.Goods.SetCoinAmount(10);
			Time.timeScale = 5f;
			Transform board = GameObject.Find("UI Root (2D)").transform.Find("Panel (CountBoard)");
			int coins = stage.myCoinBox.CurrentCoinCount;
			if (refused)
			{
				host.Server.SetReply("/api/quest/tutorialReward", "{\"result\": \"-1\"}");
			}

			// The first quest (tap once) has no reward; once done the basket quest's board shows 0 of 4.
			Tap(0f);
			Assert.True(EngineHost.RunUntil(() => GameUtility.FindRecursively<UILabel>(board, "Label (Total)").text == "/ 4" && board.gameObject.activeSelf, 5f));
			Assert.Equal("0", GameUtility.FindRecursively<UILabel>(board, "Label (Current)").text);

			// A coin off the front is not one in the basket.
			List<CoinBase> plate = Coins(stage.dozerPlate.CoinListOnPlate);
			DropOffTheFront(plate.Take(1));
			EngineHost.RunFrame();
			Assert.Equal("0", GameUtility.FindRecursively<UILabel>(board, "Label (Current)").text);

			// Four in the basket finish it: its reward (Q_102) is asked for and its coins (TutorialReward: 10) credited.
			foreach (CoinBase coin in plate.Skip(1).Take(4))
			{
				DropIntoTheBasket(coin);
				EngineHost.RunFrame();
			}
			Assert.True(EngineHost.RunUntil(() => Sent(host, "/api/quest/tutorialReward").Count == 1, 5f));
			Assert.Equal(102, (int)Sent(host, "/api/quest/tutorialReward").Single().Json["questId"]);
			Assert.True(EngineHost.RunUntil(() => !stage.tutorialManager.IsTutorialPlaying(SolreVel.QuestTypeTutorialRewardId.Q_102), 15f));
			if (refused)
			{
				// The error popup holds the game until its OK is pressed.
				NoticePopup().SendMessage("PopUpOK", SendMessageOptions.RequireReceiver);
			}
			// One coin dropped, five collected, ten given unless refused.
			Assert.True(EngineHost.RunUntil(() => stage.myCoinBox.CurrentCoinCount == coins - 1 + 5 + given, 10f));
		}
	}

	[Fact]
	public void TheDebugMenuMakesCoinsAndRaisesWallsOnlyWhereCheatsAreShown()
	{
		using (GameHost host = StageStart.Start(SolreVel.GameID.Moon))
		{
			NormalStageController stage = NormalStageController.ChildInstance;
			int onBar = stage.dozerPlate.CoinListOnDozerbar.Count;

			// On a phone with the cheats hidden the menu is not there to press.
			EngineHost.Platform = RuntimePlatform.Android;
			try
			{
				EngineHost.ClickGuiButton("Show");
				EngineHost.ClickGuiButton("Coin Func");
				EngineHost.ClickGuiButton("SpinJuwel");
			}
			finally
			{
				EngineHost.Platform = RuntimePlatform.WindowsEditor;
			}
			Assert.Equal(onBar, stage.dozerPlate.CoinListOnDozerbar.Count);

			// Where they are shown: a spin jewel onto the bar, then the walls raised by hand.
			EngineHost.ClickGuiButton("Show");
			EngineHost.ClickGuiButton("Coin Func");
			EngineHost.ClickGuiButton("SpinJuwel");
			Assert.Equal(SolreVel.CoinType.O_Coin_SpinJewely, Coins(stage.dozerPlate.CoinListOnDozerbar).Last().coinType);
			EngineHost.ClickGuiButton("Back");
			EngineHost.ClickGuiButton("Action Func");
			EngineHost.ClickGuiButton("Wall Appear");
			Assert.True(GameUtility.FindFast("Wall", "FastFind").transform.Find("LeftWall").gameObject.activeSelf);
			Assert.False(stage.gamePlay_Wall.IsRunning());
		}
	}
}
