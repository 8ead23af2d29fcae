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
}
