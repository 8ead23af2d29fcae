using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The special stages and events (jobs D1-D11), started as the lobby starts them, driven through their own scripts.
public class SpecialStageTests
{
	// What the Brown special stage scene holds that blank placeholders lack: the slot machine's gauge of the
	// stage's own kind and its three reels.
	class BrownStageArt : MonoBehaviour
	{
		void Awake()
		{
			GameObject slotMachine = GameObject.Find("BrownSpeicalSlotMachine");
			slotMachine.SetActive(false);
			slotMachine.transform.Find("Gauge").GetComponent<BrownSpecialSlotMachineGauge>();
			SlotMachineReel[] reels = new SlotMachineReel[3];
			for (int i = 0; i < reels.Length; i++)
			{
				reels[i] = slotMachine.transform.Find("Reel" + i).GetComponent<BrownSpecialSlotMachineReel>();
			}
			typeof(BaseSlotMachine).GetField("slotReels", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(slotMachine.GetComponent<BrownSpecialSlotMachine>(), reels);
			slotMachine.SetActive(true);
		}
	}

	static string Date(double days)
	{
		return DateTime.Now.AddDays(days).ToString("s");
	}

	// The event list the sign-in loads: each event from yesterday to tomorrow.
	static string Events(params (string gameId, UserEventType eventType, string markId)[] events)
	{
		return "{\"result\": \"0\", \"eventInfo\": [" + string.Join(", ", events.Select(e => "{\"gameId\": \"" + e.gameId + "\", \"eventType\": \"" + e.eventType
			+ "\", \"markId\": \"" + e.markId + "\", \"startDate\": \"" + Date(-1) + "\", \"endDate\": \"" + Date(1) + "\"}")) + "]}";
	}

	// Signs in (the Brown stage's event running), then starts the Brown special stage with this game-start reply.
	static GameHost StartBrownStage(string gameStart)
	{
		GameHost host = StageStart.Boot("/api/event/list", Events(("BrownSpecial", UserEventType.BROWN_SPECIAL_STAGE_ACT, "NOW")), "/api/ongame/start", gameStart);
		EngineHost.RegisterScene("GameBrownSpecialStage", new[] { typeof(BrownStageArt) }.Concat(GameHost.BrownSpecialStageRoots).ToArray());
		StageStart.Load(SolreVel.GameID.BrownSpecial);
		return host;
	}

	static string BrownGameStart(string letters, int jackpotAmount, string contests = "")
	{
		return "{\"result\": \"0\", \"onFieldItemList\": [], \"haveItemList\": [], \"tutorialHistory\": [], \"contestInfoList\": [" + contests + "], \"brownStageLetterList\": ["
			+ letters + "], \"brownJackpotAmount\": " + jackpotAmount + ", \"brownJackpotTotalCnt\": 3, \"brownJackpotCoinTotalCnt\": 1234567}";
	}

	static string Letter(long itemKey, SolreVel.JackpotAlphabetType first, SolreVel.JackpotAlphabetType second)
	{
		return "{\"itemKey\": " + itemKey + ", \"letterIdFirst\": " + (int)first + ", \"letterIdSecond\": " + (int)second + "}";
	}

	static string SpinReply(SlotMachineResultType resultType, params string[] letters)
	{
		return "{\"result\": \"0\", \"resultType\": \"" + resultType + "\", \"brownLetterList\": [" + string.Join(", ", letters) + "], \"prepareBrownLetter\": "
			+ Letter(99, SolreVel.JackpotAlphabetType.Coin_JackpotLetter_T, SolreVel.JackpotAlphabetType.Coin_JackpotLetter_J) + "}";
	}

	static List<GameServer.RecordedRequest> Sent(GameHost host, string apiUrl)
	{
		return host.Server.Requests.Where(request => request.ApiUrl == apiUrl).ToList();
	}

	static List<T> OnDozer<T>(SolreVel.CoinType coinType) where T : CoinBase
	{
		return GPBaseMain.Instance.dozerPlate.CoinListOnDozerbar.Where(coin => coin.GetComponent<CoinBase>().coinType == coinType).Select(coin => coin.GetComponent<T>()).ToList();
	}

	// What the physics does when a coin falls into the slot hole: it enters the hole's trigger.
	static void DropIntoTheSlotHole(CoinBase coin)
	{
		GameObject hole = GameObject.Find("SlotHole");
		(hole.GetComponent<CoinColliderBasketChecker>() ?? hole.AddComponent<CoinColliderBasketChecker>()).SendMessage("OnTriggerEnter", coin.collider, SendMessageOptions.RequireReceiver);
	}

	// What the physics does when a coin falls off the front edge into the centre: it enters the front collider's trigger.
	static void DropOffTheFront(CoinBase coin)
	{
		GameObject.Find("CoinColliderFrontController").SendMessage("OnTriggerEnter", coin.collider, SendMessageOptions.RequireReceiver);
	}

	// Runs frames until the slot machine's spin (reels, effect, reward) is over.
	static void Spin(BaseSlotMachine slot)
	{
		DropIntoTheSlotHole(OnDozer<CoinBase>(SolreVel.CoinType.O_Coin_1).First());
		Assert.True(slot.IsSlotWorking);
		Assert.True(EngineHost.RunUntil(() => !slot.IsSlotWorking, 15f));
	}

	[Fact]
	public void BrownSlotDropsTheServersLettersAndACompletedWordPaysTheJackpot()
	{
		using (GameHost host = StartBrownStage(BrownGameStart("104, 105", 1200)))
		{
			BrownSpecialJackpotLetterBoard board = BrownSpecialStageController.Instance.jackpotLetterBoard;
			Assert.True(board.transform.Find("Letter_J/Sprite (Get)").gameObject.activeSelf);
			Assert.False(board.transform.Find("Letter_C/Sprite (Get)").gameObject.activeSelf);

			// A letter result drops the server's letters, each with its second letter for a later change.
			host.Server.SetReply("/api/slotmachine/runBySpecialStage", SpinReply(SlotMachineResultType.SP_SLOT_LETTER_J,
				Letter(11, SolreVel.JackpotAlphabetType.Coin_JackpotLetter_C, SolreVel.JackpotAlphabetType.Coin_JackpotLetter_K),
				Letter(12, SolreVel.JackpotAlphabetType.Coin_JackpotLetter_P, SolreVel.JackpotAlphabetType.Coin_JackpotLetter_O)));
			Spin(GPBaseMain.Instance.gamePlay_SlotControl);
			List<CoinJackpotLetter> letters = OnDozer<CoinJackpotLetter>(SolreVel.CoinType.O_Coin_JackpotLetter);
			Assert.Equal(new[] { 11L, 12L }, letters.Select(letter => letter.key));
			Assert.Equal(new[] { SolreVel.JackpotAlphabetType.Coin_JackpotLetter_C, SolreVel.JackpotAlphabetType.Coin_JackpotLetter_P }, letters.Select(letter => letter.mainLetterId));
			Assert.Equal(SolreVel.JackpotAlphabetType.Coin_JackpotLetter_K, letters[0].subLetterId);
			Assert.False((bool)Sent(host, "/api/slotmachine/runBySpecialStage").Single().Json["existPrepareLetter"]);

			// A letter the server does not know is dropped without a popup or a change of the board.
			host.Server.SetReply("/api/jackpot/getBrownStage", "{\"result\": \"-20002\"}");
			DropOffTheFront(letters[0]);
			Assert.True(EngineHost.RunUntil(() => Sent(host, "/api/jackpot/getBrownStage").Count == 1, 5f));
			EngineHost.RunUntil(() => false, 0.2f);
			Assert.False(LazyPopupManager.Instance.IsOpened(SolreVel.PopupName.JackpotLetterGetPopup));
			Assert.Equal(new[] { 104, 105 }, BrownSpecialStageService.Instance.letterList);

			// The letter that completes the word: its popup, then the win popup; on closing it, 100 coins shower
			// and the rest of the 250 goes to the coin box.
			int coins = GlobalService.Instance.Goods.GetCoinAmount();
			host.Server.SetReply("/api/jackpot/getBrownStage", "{\"result\": \"0\", \"letters\": [104, 105, 106, 107, 108, 109, 110, 111], \"jackpotAmount\": 2000, "
				+ "\"completeJackpot\": true, \"rewardJackpotAmount\": 250, \"jackpotTotalCnt\": 4, \"jackpotCoinTotalCnt\": 1234817}");
			DropOffTheFront(letters[1]);
			Assert.True(EngineHost.RunUntil(() => LazyPopupManager.Instance.IsOpened(SolreVel.PopupName.JackpotLetterGetPopup), 5f));
			Assert.Equal(12L, (long)Sent(host, "/api/jackpot/getBrownStage").Last().Json["key"]);
			Assert.True(EngineHost.RunUntil(() => LazyPopupManager.Instance.IsOpened(SolreVel.PopupName.JackpotWinner), 10f));
			Assert.True(board.transform.Find("Letter_P/Sprite (Get)").gameObject.activeSelf);
			GameObject win = LazyPopupManager.Instance.GetOpenedPopup(SolreVel.PopupName.JackpotWinner);
			Assert.Equal("250", GameUtility.FindRecursively<UILabel>(win, "Label (Score)").text);
			win.SendMessage("OnCloseJackpotDirection", SendMessageOptions.RequireReceiver);
			Assert.True(EngineHost.RunUntil(() => !LazyPopupManager.Instance.IsOpened(SolreVel.PopupName.JackpotWinner), 5f));
			Assert.Equal(coins + 150, GlobalService.Instance.Goods.GetCoinAmount());
			Assert.Empty(BrownSpecialStageService.Instance.letterList);
			Assert.False(board.transform.Find("Letter_J/Sprite (Get)").gameObject.activeSelf);
		}
	}

	static string Contest(long contestId, BrownContestType contestType, double startDays, double endDays, bool joined, string previous = "null")
	{
		string reward = "{\"rewardItems\": [{\"itemId\": 10000, \"amount\": 30}, {\"itemId\": 10003, \"amount\": 500}]}";
		return "{\"contestId\": " + contestId + ", \"contestType\": \"" + contestType + "\", \"contestCnt\": " + contestId + ", \"startDate\": \"" + Date(startDays) + "\", \"endDate\": \""
			+ Date(endDays) + "\", \"joinYn\": " + (joined ? "true" : "false") + ", \"rewardInfoGold\": " + reward + ", \"rewardInfoSilver\": " + reward + ", \"rewardInfoBronze\": "
			+ reward + ", \"preContestDetailInfo\": " + previous + "}";
	}

	static string RankReply(long myRank, long myScore)
	{
		return "{\"result\": \"0\", \"goldRankUser\": {\"name\": \"ANN\", \"memberNo\": 7, \"rank\": 1, \"score\": 9000}, \"silverRankUser\": null, \"bronzeRankUser\": null, "
			+ "\"myRankStatus\": {\"name\": \"ME\", \"rank\": " + myRank + ", \"score\": " + myScore + "}}";
	}

	[Fact]
	public void ContestShowsTheScreenItsDatesCallForAndTheRanksByTheirRules()
	{
		// The coin contest runs and is not joined yet; the jackpot contest starts tomorrow, after one that has ended.
		string coinContest = Contest(7, BrownContestType.KING_JACKPOT_COIN, -1, 1, false);
		string jackpotContest = Contest(6, BrownContestType.KING_JACKPOT, 1, 2, false, Contest(5, BrownContestType.KING_JACKPOT, -3, -1, true));
		using (GameHost host = StartBrownStage(BrownGameStart("", 0, coinContest + ", " + jackpotContest)))
		{
			GPBaseMain.Instance.gamePlay_GamePopUp.SendMessage("OnClickContest", SendMessageOptions.RequireReceiver);
			GameObject popup = LazyPopupManager.Instance.GetOpenedPopup(SolreVel.PopupName.BrownContest);
			popup.GetComponent<BrownContestPopup>();
			EngineHost.RunFrame();
			GameObject coinEntry = popup.transform.Find("Panel (Main)/SubPanel/Contest (King Of JackpotCoin)").gameObject;
			Assert.Equal("Contest_popup_on", GameUtility.FindRecursively<UISprite>(coinEntry, "Sprite (Active)").spriteName);
			Assert.True(GameUtility.FindRecursively(coinEntry, "Button (Open)").collider.enabled);

			// Running and not joined: the agreement; a join the server refuses leaves it so, one it accepts
			// shows the player's rank, over 100000 as "100000+".
			popup.SendMessage("OnClickOpenKingOfCoin", SendMessageOptions.RequireReceiver);
			Assert.True(GameUtility.FindRecursively(popup, "Panel (Accept)").activeSelf);
			host.Server.SetReply("/api/brownContest/joinContest", "{\"result\": \"-1\"}");
			host.Server.SetReply("/api/brownContest/getContestRank", RankReply(150000, 20));
			popup.SendMessage("OnClickContestAccept", SendMessageOptions.RequireReceiver);
			Assert.True(EngineHost.RunUntil(() => Sent(host, "/api/brownContest/joinContest").Count == 1, 5f));
			EngineHost.RunUntil(() => false, 0.3f);
			Assert.Empty(Sent(host, "/api/brownContest/getContestRank"));
			Assert.False(BrownSpecialStageService.Instance.GetContest(BrownContestType.KING_JACKPOT_COIN).joinYn);
			host.Server.SetReply("/api/brownContest/joinContest", "{\"result\": \"0\", \"contestInfoList\": []}");
			popup.SendMessage("OnClickContestAccept", SendMessageOptions.RequireReceiver);
			GameObject kingPanel = GameUtility.FindRecursively(popup, "Panel (King Of Jackpot)");
			UILabel myRank = GameUtility.FindRecursively<UILabel>(kingPanel, "Ranking View/Label (MyRank)");
			Assert.True(EngineHost.RunUntil(() => myRank.text == "100000+", 5f));
			Assert.Equal(7L, (long)Sent(host, "/api/brownContest/joinContest").Last().Json["contestId"]);
			Assert.Equal("KING_JACKPOT_COIN", (string)Sent(host, "/api/brownContest/getContestRank").Single().Json["contestType"]);
			Assert.Equal("9000", GameUtility.FindRecursively<UILabel>(kingPanel, "Ranking View/Ranker01/Label (Score)").text);
			Assert.False(GameUtility.FindRecursively<UILabel>(kingPanel, "Ranking View/Ranker02/Label (Score)").gameObject.activeSelf);
			Assert.True(BrownSpecialStageService.Instance.GetContest(BrownContestType.KING_JACKPOT_COIN).joinYn);

			// Not started yet: the previous contest's results, with the next start date; no entry and no score shows "-".
			host.Server.SetReply("/api/brownContest/getContestRank", RankReply(200000, 0));
			popup.SendMessage("OnClickOpenKingOfJackpot", SendMessageOptions.RequireReceiver);
			GameObject resultPanel = GameUtility.FindRecursively(popup, "Panel (Result)");
			UILabel resultRank = GameUtility.FindRecursively<UILabel>(resultPanel, "Ranking View/Label (MyRank)");
			Assert.True(EngineHost.RunUntil(() => resultRank.text == "-", 5f));
			Assert.Equal(5L, (long)Sent(host, "/api/brownContest/getContestRank").Last().Json["contestId"]);
			Assert.True(GameUtility.FindRecursively(resultPanel, "Label (NextTime)").activeSelf);
		}
	}

	[Fact]
	public void RareItemIsFreeOnceThenWantsRubiesAndItsJackpotShowerDropsTheBoughtLetters()
	{
		using (GameHost host = StartBrownStage(BrownGameStart("", 0)))
		{
			BrownSpecialRareItemController rareItem = BrownSpecialStageController.Instance.rareItemController;
			rareItem.ShowButton(BrownSpecialRareItemController.RareItemType.JackpotShower);
			Assert.Equal("Special_rare_popup_jackpotshower", GameUtility.FindRecursively<UISprite>(rareItem.gameObject, "Button (RareItem)/ScaleUp/Sprite (Item)").spriteName);

			// The first offer of a kind is free: the server reserves a key, and the buy takes that key.
			host.Server.SetReply("/api/item/getReservedItemKey", "{\"result\": \"0\", \"itemKey\": 77, \"rewardYn\": false}");
			host.Server.SetReply("/api/rareItem/buy", "{\"result\": \"0\", \"brownLetterList\": [" + Letter(21, SolreVel.JackpotAlphabetType.Coin_JackpotLetter_J,
				SolreVel.JackpotAlphabetType.Coin_JackpotLetter_A) + ", " + Letter(22, SolreVel.JackpotAlphabetType.Coin_JackpotLetter_Crown, SolreVel.JackpotAlphabetType.Coin_JackpotLetter_Null) + "]}");
			rareItem.SendMessage("OnClickRare", SendMessageOptions.RequireReceiver);
			Assert.True(EngineHost.RunUntil(() => LazyPopupManager.Instance.IsOpened(SolreVel.PopupName.RareItem), 5f));
			Assert.Equal("BROWN_JACKPOT_SHOWER", (string)Sent(host, "/api/item/getReservedItemKey").Single().Json["itemReservationType"]);
			GameObject popup = LazyPopupManager.Instance.GetOpenedPopup(SolreVel.PopupName.RareItem);
			Assert.Equal("0", GameUtility.FindRecursively<UILabel>(popup, "Normal Buttons/Button (Buy)/Label (Amount)").text);
			popup.SendMessage("OnClickBuy", SendMessageOptions.RequireReceiver);
			Assert.True(EngineHost.RunUntil(() => OnDozer<BrownSpecialCoinCrown>(SolreVel.CoinType.O_Coin_BrownSpecialCrown).Count == 1, 5f));
			Assert.Equal(77L, (long)Sent(host, "/api/rareItem/buy").Single().Json["itemKey"]);
			Assert.Equal(new[] { 21L }, OnDozer<CoinJackpotLetter>(SolreVel.CoinType.O_Coin_JackpotLetter).Select(letter => letter.key));
			Assert.Equal(22L, OnDozer<BrownSpecialCoinCrown>(SolreVel.CoinType.O_Coin_BrownSpecialCrown).Single().key);

			// The next offer of that kind costs rubies; without enough the player is told so and nothing is bought.
			rareItem.ShowButton(BrownSpecialRareItemController.RareItemType.JackpotShower);
			rareItem.SendMessage("OnClickRare", SendMessageOptions.RequireReceiver);
			Assert.True(EngineHost.RunUntil(() => LazyPopupManager.Instance.IsOpened(SolreVel.PopupName.RareItem), 5f));
			popup = LazyPopupManager.Instance.GetOpenedPopup(SolreVel.PopupName.RareItem);
			Assert.Equal("10", GameUtility.FindRecursively<UILabel>(popup, "Normal Buttons/Button (Buy)/Label (Amount)").text);
			popup.SendMessage("OnClickBuy", SendMessageOptions.RequireReceiver);
			EngineHost.RunUntil(() => false, 0.3f);
			Assert.Single(Sent(host, "/api/item/getReservedItemKey"));
			Assert.Single(Sent(host, "/api/rareItem/buy"));
			Assert.True(LazyPopupManager.Instance.IsOpened(SolreVel.PopupName.RareItem));
		}
	}
}
