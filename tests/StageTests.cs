using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The normal stage (jobs C1-C19), started as the lobby starts it, driven through its own scripts.
public class StageTests
{
	static List<CoinBase> Coins(List<GameObject> list)
	{
		return list.Select(coin => coin.GetComponent<CoinBase>()).ToList();
	}

	static List<GameServer.RecordedRequest> Sent(GameHost host, string apiUrl)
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
	static void Tap(float worldX)
	{
		Input.touches = new[] { TouchAt(worldX) };
		EngineHost.RunFrame();
		Input.touches = new Touch[0];
	}

	// The drop area the coin inserter's colliders stand for in the scene: a box in front of its camera.
	static void PlaceDropArea(GPBaseCoinInsertController inserter)
	{
		GameObject area = new GameObject("DropArea");
		area.transform.position = inserter.GameCamera.transform.position + new Vector3(0f, 0f, 5f);
		area.AddComponent<BoxCollider>().size = new Vector3(1f, 1f, 1f);
		typeof(GPBaseCoinInsertController).GetField("colliderList", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
			.SetValue(inserter, new List<Collider> { area.collider });
	}

	// Saves a board for the stage to start from: the given coins on the plate.
	static void SaveBoard(SolreVel.GameID gameId, params SerializeCoin[] plate)
	{
		SaveGameState board = new SaveGameState { version = 2, gameId = gameId };
		board.coinListInPlate.AddRange(plate);
		GameUtility.SaveFile(board, GameStatePath(gameId), false);
	}

	// What the physics does when coins fall off the front edge: each enters the front collider's trigger.
	static void DropOffTheFront(IEnumerable<CoinBase> coins)
	{
		GameObject front = GameObject.Find("CoinColliderFrontController");
		foreach (CoinBase coin in coins)
		{
			front.SendMessage("OnTriggerEnter", coin.collider, SendMessageOptions.RequireReceiver);
		}
	}

	// What the physics does when a coin falls into the slot hole: it enters the hole's trigger.
	static void DropIntoTheSlotHole(CoinBase coin)
	{
		GameObject hole = GameObject.Find("SlotHole");
		(hole.GetComponent<CoinColliderBasketChecker>() ?? hole.AddComponent<CoinColliderBasketChecker>()).SendMessage("OnTriggerEnter", coin.collider, SendMessageOptions.RequireReceiver);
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

			// Nothing new to save: the items are asked for instead, and play is unlocked again.
			host.Server.SetReply("/getItemList", "{\"result\": \"0\", \"itemList\": [{\"itemId\": 10003, \"amount\": 700}, {\"itemId\": 20052, \"amount\": 3}]}");
			List<ItemData> items = null;
			GameSave.Instance.SaveAndGetItemList(list => items = list);
			Assert.True(EngineHost.RunUntil(() => items != null, 10f));
			Assert.Equal(2, Sent(host, "/api/ongame/save").Count - before);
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
			PlaceDropArea(stage.gamePlay_CoinInsertController);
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
			PlaceDropArea(stage.gamePlay_CoinInsertController);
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
	public void CoinsInTheSlotHoleSpinTheReelsAndPayTheServersPrize()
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
			DropIntoTheSlotHole(plate[0]);
			Assert.True(EngineHost.RunUntil(() => Sent(host, "/api/slotmachine/v2/run").Count == 1, 5f));
			host.Server.SetReply("/api/slotmachine/v2/run", SlotRunReply(SlotMachineType.SLOT_DEFAULT_2, SlotMachineResultType.SLOT_25));
			DropIntoTheSlotHole(plate[1]);
			Assert.Equal(1, stage.gamePlay_SlotControl.SlotPoint);
			Assert.Equal(SlotMachineType.SLOT_DEFAULT_2.ToString(), Sent(host, "/api/slotmachine/v2/run")[0].Json["slotType"].ToString());

			Assert.True(EngineHost.RunUntil(() => Sent(host, "/api/slotmachine/v2/run").Count == 2, 20f));
			Assert.Equal(0, putDown);
			Assert.True(EngineHost.RunUntil(() => putDown == 25, 20f));
			Transform reels = GameObject.Find("SlotMachine").transform;
			Assert.All(new[] { "Reel0", "Reel1", "Reel2" }, reel => Assert.Equal("Slot25", GameUtility.FindRecursively<UISprite>(reels.Find(reel), "Sprite (Main)").spriteName));
			Assert.False(stage.gamePlay_SlotControl.IsSlotWorking);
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
}
