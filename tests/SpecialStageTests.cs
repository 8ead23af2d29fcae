using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The special stages and events, started as the lobby starts them, driven through their own scripts.
public class SpecialStageTests
{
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

	static List<T> OnDozer<T>(SolreVel.CoinType coinType) where T : CoinBase
	{
		return GPBaseMain.Instance.dozerPlate.CoinListOnDozerbar.Where(coin => coin.GetComponent<CoinBase>().coinType == coinType).Select(coin => coin.GetComponent<T>()).ToList();
	}

	// What the physics does when a coin falls into the slot hole: it enters the hole's trigger.
	static void DropIntoTheSlotHole(CoinBase coin)
	{
		GameObject.Find("SlotHole").SendMessage("OnTriggerEnter", coin.collider, SendMessageOptions.RequireReceiver);
	}

	// What the physics does when a coin falls off the front edge into the centre: it enters the front collider's trigger.
	static void DropOffTheFront(CoinBase coin)
	{
		StageTests.DropOffTheFront(new[] { coin });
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
			Assert.False((bool)StageTests.Sent(host, "/api/slotmachine/runBySpecialStage").Single().Json["existPrepareLetter"]);

			// A letter the server does not know is dropped without a popup or a change of the board.
			host.Server.SetReply("/api/jackpot/getBrownStage", "{\"result\": \"-20002\"}");
			DropOffTheFront(letters[0]);
			Assert.True(EngineHost.RunUntil(() => StageTests.Sent(host, "/api/jackpot/getBrownStage").Count == 1, 5f));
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
			Assert.Equal(12L, (long)StageTests.Sent(host, "/api/jackpot/getBrownStage").Last().Json["key"]);
			Assert.True(EngineHost.RunUntil(() => LazyPopupManager.Instance.IsOpened(SolreVel.PopupName.JackpotWinner), 10f));
			Assert.True(board.transform.Find("Letter_P/Sprite (Get)").gameObject.activeSelf);
			GameObject win = LazyPopupManager.Instance.GetOpenedPopup(SolreVel.PopupName.JackpotWinner);
			Assert.Equal("250", GameUtility.FindRecursively<UILabel>(win, "Label (Score)").text);
			win.SendMessage("OnCloseJackpotDirection", SendMessageOptions.RequireReceiver);
			Assert.True(EngineHost.RunUntil(() => !LazyPopupManager.Instance.IsOpened(SolreVel.PopupName.JackpotWinner), 5f));
			Assert.Equal(coins + 150, GlobalService.Instance.Goods.GetCoinAmount());
			Assert.Empty(BrownSpecialStageService.Instance.letterList);
			Assert.False(board.transform.Find("Letter_J/Sprite (Get)").gameObject.activeSelf);

			// Two letters falling in together are asked for in turn, the second also when the first is refused.
			host.Server.SetReply("/api/slotmachine/runBySpecialStage", SpinReply(SlotMachineResultType.SP_SLOT_LETTER_J,
				Letter(13, SolreVel.JackpotAlphabetType.Coin_JackpotLetter_C, SolreVel.JackpotAlphabetType.Coin_JackpotLetter_K),
				Letter(14, SolreVel.JackpotAlphabetType.Coin_JackpotLetter_P, SolreVel.JackpotAlphabetType.Coin_JackpotLetter_O)));
			Spin(GPBaseMain.Instance.gamePlay_SlotControl);
			host.Server.SetReply("/api/jackpot/getBrownStage", "{\"result\": \"-1\"}");
			StageTests.DropOffTheFront(OnDozer<CoinJackpotLetter>(SolreVel.CoinType.O_Coin_JackpotLetter).Where(letter => letter.key >= 13).ToArray());
			Assert.True(EngineHost.RunUntil(() => StageTests.Sent(host, "/api/jackpot/getBrownStage").Count == 4, 5f));
			Assert.Equal(new[] { 13L, 14L }, StageTests.Sent(host, "/api/jackpot/getBrownStage").Skip(2).Select(request => (long)request.Json["key"]));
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
			Assert.True(EngineHost.RunUntil(() => StageTests.Sent(host, "/api/brownContest/joinContest").Count == 1, 5f));
			EngineHost.RunUntil(() => false, 0.3f);
			Assert.Empty(StageTests.Sent(host, "/api/brownContest/getContestRank"));
			Assert.False(BrownSpecialStageService.Instance.GetContest(BrownContestType.KING_JACKPOT_COIN).joinYn);
			host.Server.SetReply("/api/brownContest/joinContest", "{\"result\": \"0\", \"contestInfoList\": []}");
			popup.SendMessage("OnClickContestAccept", SendMessageOptions.RequireReceiver);
			GameObject kingPanel = GameUtility.FindRecursively(popup, "Panel (King Of Jackpot)");
			UILabel myRank = GameUtility.FindRecursively<UILabel>(kingPanel, "Ranking View/Label (MyRank)");
			Assert.True(EngineHost.RunUntil(() => myRank.text == "100000+", 5f));
			Assert.Equal(7L, (long)StageTests.Sent(host, "/api/brownContest/joinContest").Last().Json["contestId"]);
			Assert.Equal("KING_JACKPOT_COIN", (string)StageTests.Sent(host, "/api/brownContest/getContestRank").Single().Json["contestType"]);
			Assert.Equal("9000", GameUtility.FindRecursively<UILabel>(kingPanel, "Ranking View/Ranker01/Label (Score)").text);
			Assert.False(GameUtility.FindRecursively<UILabel>(kingPanel, "Ranking View/Ranker02/Label (Score)").gameObject.activeSelf);
			Assert.True(BrownSpecialStageService.Instance.GetContest(BrownContestType.KING_JACKPOT_COIN).joinYn);

			// Not started yet: the previous contest's results, with the next start date; no entry and no score shows "-".
			host.Server.SetReply("/api/brownContest/getContestRank", RankReply(200000, 0));
			popup.SendMessage("OnClickOpenKingOfJackpot", SendMessageOptions.RequireReceiver);
			GameObject resultPanel = GameUtility.FindRecursively(popup, "Panel (Result)");
			UILabel resultRank = GameUtility.FindRecursively<UILabel>(resultPanel, "Ranking View/Label (MyRank)");
			Assert.True(EngineHost.RunUntil(() => resultRank.text == "-", 5f));
			Assert.Equal(5L, (long)StageTests.Sent(host, "/api/brownContest/getContestRank").Last().Json["contestId"]);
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
			Assert.Equal("BROWN_JACKPOT_SHOWER", (string)StageTests.Sent(host, "/api/item/getReservedItemKey").Single().Json["itemReservationType"]);
			GameObject popup = LazyPopupManager.Instance.GetOpenedPopup(SolreVel.PopupName.RareItem);
			Assert.Equal("0", GameUtility.FindRecursively<UILabel>(popup, "Normal Buttons/Button (Buy)/Label (Amount)").text);
			popup.SendMessage("OnClickBuy", SendMessageOptions.RequireReceiver);
			Assert.True(EngineHost.RunUntil(() => OnDozer<BrownSpecialCoinCrown>(SolreVel.CoinType.O_Coin_BrownSpecialCrown).Count == 1, 5f));
			Assert.Equal(77L, (long)StageTests.Sent(host, "/api/rareItem/buy").Single().Json["itemKey"]);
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
			Assert.Single(StageTests.Sent(host, "/api/item/getReservedItemKey"));
			Assert.Single(StageTests.Sent(host, "/api/rareItem/buy"));
			Assert.True(LazyPopupManager.Instance.IsOpened(SolreVel.PopupName.RareItem));
		}
	}

	static string Stamps(IEnumerable<(int prizeId, int count)> stamps)
	{
		return "[" + string.Join(", ", stamps.Select(stamp => "{\"prizeId\": " + stamp.prizeId + ", \"cnt\": " + stamp.count + "}")) + "]";
	}

	// A lobby button's handler on its scene object, as NGUI sends it the button's message.
	static void Click(string handler)
	{
		GameObject.Find("GameLobby").transform.Find("Scripts/LobbyButtonMessageHandler").SendMessage(handler, SendMessageOptions.RequireReceiver);
	}

	[Fact]
	public void CollectionSellsAndBuysStampsToACompleteCardAndClaimsTheSecondCardsCoolTimeReward()
	{
		// Brown's first card (prize ids 101-109) lacks stamp 9 and holds stamp 2 three times; the second card
		// (1101-1109) is complete and its cool time is over.
		List<(int, int)> stamps = Enumerable.Range(1, 8).Select(stamp => (100 + stamp, stamp == 2 ? 3 : 1)).Concat(Enumerable.Range(1101, 9).Select(prizeId => (prizeId, 1))).ToList();
		using (GameHost host = StageStart.Boot("/getItemList", "{\"result\": \"0\", \"itemList\": [{\"itemId\": 10002, \"amount\": 300}]}",
			"/api/stamp/getUserStampList", "{\"result\": \"0\", \"stampList\": " + Stamps(stamps) + ", \"collectionSetList\": [{\"gameId\": 1, \"useDate\": \"" + Date(-1) + "\"}]}"))
		{
			Click("OnClickCollection");
			Assert.True(EngineHost.RunUntil(() => LazyPopupManager.Instance.IsOpened(SolreVel.PopupName.Collection), 5f));
			GameObject popup = LazyPopupManager.Instance.GetOpenedPopup(SolreVel.PopupName.Collection);
			CollectionStampCard card = GlobalService.Instance.Collection.MachineDic[SolreVel.GameID.Brown].GetStampCard(0);
			Assert.Equal(8, card.StampCount);
			Assert.False(card.IsComplete);
			Assert.True(GlobalService.Instance.Collection.IsCompleteCollection(SolreVel.GameID.Brown, 1));
			// The stickers appear one by one; each carries its stamp.
			GameObject[] stickerObjects = (GameObject[])typeof(CollectionStampCardController).GetField("_stickers", BindingFlags.NonPublic | BindingFlags.Instance)
				.GetValue(popup.GetComponent<CollectionStampCardController>());
			List<CollectionStampButtonValue> stickers = stickerObjects.Select(sticker => sticker.GetComponent<CollectionStampButtonValue>()).ToList();
			Assert.True(EngineHost.RunUntil(() => stickers.Count(sticker => sticker.StampId > 0) == 9, 3f));
			CollectionRewardController reward = popup.GetComponent<CollectionRewardController>();

			// Two of the three copies of stamp 2 sold: one stays on the card, the chips come from the reply.
			popup.SendMessage("OnOpenReward", stickers.Single(sticker => sticker.StampId == 2).gameObject, SendMessageOptions.RequireReceiver);
			reward.OnOpenSellStamp();
			PopUp_Text_OK sellPopup = PopUpManager.GetPopupAnchor().GetComponentsInChildren<PopUp_Text_OK>().Last();
			sellPopup.GetComponent<ItemAccountManager>().ClickPlusBtn();
			host.Server.SetReply("/api/stamp/stampSell", "{\"result\": \"0\", \"resultItem\": {\"itemId\": 10002, \"amount\": 100}}");
			sellPopup.PopUpOK();
			Assert.True(EngineHost.RunUntil(() => card.GetStampExtraCount(2) == 1, 5f));
			Assert.Equal("STAMP_102_GAMEMONEY", (string)StageTests.Sent(host, "/api/stamp/stampSell").Single().Json["productId"]);
			Assert.Equal(2, (int)StageTests.Sent(host, "/api/stamp/stampSell").Single().Json["amount"]);
			Assert.Equal(400, GlobalService.Instance.Goods.GetChipAmount());
			SystemPopup.Instance.OnOk();

			// Stamp 9 costs 400 chips: asked with 300 it is refused before any request, with 400 it is bought and
			// completes the card, whose completion popup follows.
			popup.SendMessage("OnCloseReward", SendMessageOptions.RequireReceiver);
			popup.SendMessage("OnOpenReward", stickers.Single(sticker => sticker.StampId == 9).gameObject, SendMessageOptions.RequireReceiver);
			GlobalService.Instance.Goods.SetChipAmount(300);
			reward.OnOpenBuyStamp();
			SystemPopup.Instance.OnOk();
			GlobalService.Instance.Goods.SetChipAmount(400);
			reward.OnOpenBuyStamp();
			SystemPopup.Instance.OnOk();
			Assert.True(EngineHost.RunUntil(() => card.IsComplete, 5f));
			Assert.Equal("STAMP_109_GAMEMONEY", (string)StageTests.Sent(host, "/api/stamp/buy").Single().Json["productList"][0]["productId"]);
			Assert.Equal(0, GlobalService.Instance.Goods.GetChipAmount());
			Assert.True(GlobalService.Instance.Collection.IsFirstCompleteCollection(SolreVel.GameID.Brown, 0));
			SystemPopup.Instance.OnOk();
			Assert.True(LazyPopupManager.Instance.IsOpened(SolreVel.PopupName.CollectionComplete));

			// The second card's reward, its cool time over, is claimed for this machine and card; the reply's
			// items and next cool time are taken.
			popup.SendMessage("OnCloseReward", SendMessageOptions.RequireReceiver);
			popup.SendMessage("OnRightStampCard", SendMessageOptions.RequireReceiver);
			host.Server.SetReply("/api/theme/stage/coolTimeRewardByStageV2", "{\"result\": \"0\", \"setInfoList\": [{\"gameId\": 1, \"useDate\": \"" + Date(1) + "\"}], "
				+ "\"itemList\": [{\"itemId\": 10002, \"amount\": 300}], \"rewardItem\": {\"itemId\": 10002, \"amount\": 300}}");
			popup.SendMessage("OnClick2ndReward", SendMessageOptions.RequireReceiver);
			Assert.True(EngineHost.RunUntil(() => GlobalService.Instance.Goods.GetChipAmount() == 300, 5f));
			Assert.Equal(1, (int)StageTests.Sent(host, "/api/theme/stage/coolTimeRewardByStageV2").Single().Json["gameId"]);
			Assert.False(GlobalService.Instance.Collection.MachineDic[SolreVel.GameID.Brown].IsGet2ndReward());
		}
	}

	// The story list and the player's progress the sign-in loads: three stories of six parts (one per
	// character game), each part to collect three times.
	static string[] StoryAlbumReplies(StoryAlbumState firstState, int leonardAmount)
	{
		Func<int, int, int> itemId = (story, part) => 54000 + (story - 1) * 100 + part;
		string stories = string.Join(", ", Enumerable.Range(1, 3).Select(story => "{\"storyId\": " + story + ", \"rewardFrameId\": " + (10100 + story) + ", \"storyItemInfo\": ["
			+ string.Join(", ", Enumerable.Range(1, 6).Select(part => "{\"storyItemId\": " + itemId(story, part) + ", \"storyId\": " + story + ", \"goalAmount\": 3, "
			+ "\"rewardItemId\": 10002, \"rewardAmount\": " + 10 * part + "}")) + "]}"));
		string progress = string.Join(", ", Enumerable.Range(1, 3).Select(story => "{\"storyId\": " + story + ", \"storyState\": \"" + (story == 1 ? firstState : StoryAlbumState.OPEN)
			+ "\", \"userStoryItemInfo\": [" + string.Join(", ", Enumerable.Range(1, 6).Select(part => "{\"storyItemId\": " + itemId(story, part) + ", \"storyId\": " + story
			+ ", \"curItemAmount\": " + (story > 1 ? 0 : part < 6 ? 3 : leonardAmount) + ", \"rewardYn\": " + (story == 1 && part < 6 ? "true" : "false") + "}")) + "]}"));
		return new[] { "/api/storyalbum/getStoryAlbumInfo", "{\"result\": \"0\", \"storyInfo\": [" + stories + "]}",
			"/api/storyalbum/getUserStoryAlbumList", "{\"result\": \"0\", \"userStoryInfo\": [" + progress + "]}" };
	}

	[Fact]
	public void StoryAlbumShowsThePlayedStorysPartsAndTheLastPartsRewardCompletesItWithTheFinalReward()
	{
		using (GameHost host = StageStart.Boot(StoryAlbumReplies(StoryAlbumState.PLAY, 3)))
		{
			Click("OnClickStoryAlbum");
			GameObject popup = LazyPopupManager.Instance.GetOpenedPopup(SolreVel.PopupName.StoryAlbum);
			EngineHost.RunFrame();
			Transform parts = popup.transform.Find("MoveSet/State (Play)/Grid");
			Assert.True(popup.transform.Find("MoveSet/State (Play)").gameObject.activeSelf);
			Assert.False(popup.transform.Find("MoveSet/Background/Sprite (ArrowLeft)").gameObject.activeSelf);
			// Five parts collected and rewarded show cleared; Leonard's, collected but not rewarded, offers its reward.
			Assert.True(parts.Find("Item_Brown/State (Clear)").gameObject.activeSelf);
			Assert.Equal("(3/3)", parts.Find("Item_Brown/Label (ItemAmount)").GetComponent<UILabel>().text);
			Assert.True(parts.Find("Item_Leonard/State (Accept)").gameObject.activeSelf);
			Assert.False(parts.Find("Item_Leonard/State (Clear)").gameObject.activeSelf);

			// A refused claim changes nothing; the claim the server takes completes the story: the complete page and
			// the final reward with the story's frame.
			string[] completed = StoryAlbumReplies(StoryAlbumState.COMPLETE, 3);
			GameObject exception = popup.transform.Find("MoveSet/ExceptionPopup").gameObject;
			popup.SendMessage("OnClickGatheringRewardAccept", parts.Find("Item_Leonard/State (Accept)/Button (Accept)").gameObject, SendMessageOptions.RequireReceiver);
			host.Server.SetReply("/api/storyalbum/getItemReward", "{\"result\": \"-1\"}");
			exception.SendMessage("OnClickOk_PartsReward", SendMessageOptions.RequireReceiver);
			Assert.True(EngineHost.RunUntil(() => StageTests.Sent(host, "/api/storyalbum/getItemReward").Count == 1, 5f));
			EngineHost.RunUntil(() => false, 0.2f);
			Assert.Equal(StoryAlbumState.PLAY, GlobalService.Instance.StoryAlbum.GetUserStoryAlbum(1).storyState);
			host.Server.SetReply("/api/storyalbum/getItemReward", completed[3].Replace("\"rewardYn\": false", "\"rewardYn\": true"));
			exception.SendMessage("OnClickOk_PartsReward", SendMessageOptions.RequireReceiver);
			Assert.True(EngineHost.RunUntil(() => GlobalService.Instance.StoryAlbum.GetUserStoryAlbum(1).storyState == StoryAlbumState.COMPLETE, 5f));
			Assert.Equal(54006, (int)StageTests.Sent(host, "/api/storyalbum/getItemReward").Last().Json["itemId"]);
			Assert.True(popup.transform.Find("MoveSet/State (Complete)").gameObject.activeSelf);
			Assert.False(popup.transform.Find("MoveSet/State (Play)").gameObject.activeSelf);
			Assert.True(exception.transform.Find("Popup (FinalReward)").gameObject.activeSelf);
			Assert.Equal(1, exception.transform.Find("Popup (FinalReward)/MoveSet/FrameSet").childCount);
		}
	}

	[Fact]
	public void StageGatesShowTheMarkOfTheirRunningEvent()
	{
		string events = Events(("Moon", UserEventType.COIN_DOUBLE_OBTAIN, "FEVER"), ("Brown", UserEventType.COIN_DOUBLE_OBTAIN, "OPEN"), ("Cony", UserEventType.COIN_DOUBLE_OBTAIN, "OPEN"),
			("Leonard", UserEventType.CHIP_DOUBLE_OBTAIN, "SPARKLE"))
			.Replace("]}", ", {\"gameId\": \"James\", \"eventType\": \"COIN_DOUBLE_OBTAIN\", \"markId\": \"DOUBLE\", \"startDate\": \"" + Date(-2) + "\", \"endDate\": \"" + Date(-1) + "\"}]}");
		using (GameHost host = StageStart.Boot("/api/event/list", events))
		{
			// The gates that the lobby's gate selector makes, one for each game, as the stage select page first opens.
			Click("OnClickSocial");
			Transform gates = GameObject.Find("GameLobby").transform.Find("UI Root (2D)/Anchor (Main)/Panel (GameGateSelector)/U_GamePanel/Grid");
			EngineHost.RunUntil(() => gates.gameObject.activeInHierarchy, 5f);
			Func<SolreVel.GameID, StageEventMark> gate = gameId => gates.Cast<Transform>().Single(board => board.name.EndsWith("." + gameId)).Find("EventMark").GetComponent<StageEventMark>();
			StageEventMark moon = gate(SolreVel.GameID.Moon);
			StageEventMark brown = gate(SolreVel.GameID.Brown);
			StageEventMark cony = gate(SolreVel.GameID.Cony);
			StageEventMark leonard = gate(SolreVel.GameID.Leonard);
			StageEventMark james = gate(SolreVel.GameID.James);
			EngineHost.RunFrame();
			Func<StageEventMark, string> title = mark => mark.transform.Find("Sprite (EventTitle)").gameObject.activeSelf ? mark.transform.Find("Sprite (EventTitle)").GetComponent<UISprite>().spriteName : null;
			Assert.Equal("stage_event_text_fever1", title(moon));
			// An open mark shows only on a stage not open yet (Brown is open from the start); an event that has ended
			// shows none; a mark the game does not know shows as running.
			Assert.Equal("stage_event_text_open1", title(cony));
			Assert.Null(title(brown));
			Assert.Null(title(james));
			Assert.Equal("stage_event_text_now1", title(leonard));
			Assert.True(EngineHost.RunUntil(() => title(moon) == "stage_event_text_fever2", 3f));
			Assert.Equal("stage_event_bg03", moon.transform.Find("Sprite (EventBg)").GetComponent<UISprite>().spriteName);

			// Back to the friend list, so that the next lobby (the game's statics live on from test to test) opens on it.
			Click("OnClickFriendList");
			EngineHost.RunUntil(() => !GameLobbyButton.sceneSocialMode, 5f);
		}
	}

	// Signs in (the Sally stage's event running), then starts the Sally special stage at this level and kill count.
	static GameHost StartSallyStage(int level, int kills, bool tutorialDone)
	{
		GameHost host = StageStart.Boot("/api/event/list", Events(("SallySpecial", UserEventType.SALLY_SPECIAL_STAGE_ACT, "NOW")), "/api/ongame/start",
			"{\"result\": \"0\", \"onFieldItemList\": [], \"haveItemList\": [], \"tutorialHistory\": [], \"contestInfoList\": [], \"brownStageLetterList\": [], \"sallyDifficulty\": "
			+ level + ", \"sallyMobCnt\": " + kills + ", \"bossLifeCnt\": 0}");
		AppEnvironment.Instance.PlayerPref.SallyTutorial = tutorialDone;
		StageStart.Load(SolreVel.GameID.SallySpecial);
		return host;
	}

	// What the physics does when a shot coin reaches a monster: it enters the monster's trigger.
	static void Shoot(GameObject monster)
	{
		CoinBase coin = GPBaseMain.Instance.dozerPlate.CoinListOnPlate.First().GetComponent<CoinBase>();
		monster.SendMessage("OnTriggerEnter", coin.collider, SendMessageOptions.RequireReceiver);
	}

	static List<GameObject> Monsters()
	{
		return SallySpecialStageController.Instance.railController.RegenController.RegenedMonsterList;
	}

	[Fact]
	public void SallyTutorialThenKillsBringTheBossWhoseDefeatPaysAndRaisesTheLevel()
	{
		using (GameHost host = StartSallyStage(1, 8, false))
		{
			// The tutorial: one monster, then a row of three; a kill ends each step, then the rail starts.
			UIButtonMessage start = GameObject.Find("Anchor (Tutorial)").transform.Find("Panel (Begin)/Button (Start)").GetComponent<UIButtonMessage>();
			Assert.True(EngineHost.RunUntil(() => start.onAction != null, 2f));
			start.SendMessage("OnClick", SendMessageOptions.RequireReceiver);
			Func<List<GameObject>> tutorialMonsters = () => GameObject.Find("RailSystem").transform.Cast<Transform>().Select(child => child.gameObject)
				.Where(child => child.activeSelf && (child.name == "Monster01" || child.name == "MonsterSally") && child.collider.enabled).ToList();
			Assert.True(EngineHost.RunUntil(() => tutorialMonsters().Count == 1, 2f));
			Shoot(tutorialMonsters().Single());
			// A second kill in the row before the step ends ends it no second time: the rail starts once.
			Assert.True(EngineHost.RunUntil(() => tutorialMonsters().Count == 3, 5f));
			List<GameObject> row = tutorialMonsters();
			Shoot(row.Single(monster => monster.name == "MonsterSally"));
			Shoot(row.First(monster => monster.name == "Monster01"));
			Assert.True(EngineHost.RunUntil(() => Monsters().Count == 11, 6f));
			EngineHost.RunUntil(() => false, 0.5f);
			Assert.Equal(11, Monsters().Count);
			Assert.True(AppEnvironment.Instance.PlayerPref.SallyTutorial);

			// Level 1's monsters, one hit each (Sally's own monsters, whose death brings a debuff, are left alone);
			// a hit on a dying monster is no second kill. The tenth kill sends them off and brings the boss with
			// level 1's 10 hp.
			UILabel killCount = GameUtility.FindRecursively<UILabel>(SallySpecialStageController.Instance.statusBoardController.gameObject, "KillCount/Label (Count)");
			Assert.Equal("8 / 10", killCount.text);
			Assert.All(Monsters(), monster => Assert.Contains(monster.name, new[] { "Monster01", "MonsterSally" }));
			List<GameObject> targets = Monsters().Where(monster => monster.name == "Monster01").Take(2).ToList();
			Assert.True(EngineHost.RunUntil(() => targets.All(monster => monster.collider.enabled), 5f));
			Shoot(targets[0]);
			Shoot(targets[0]);
			EngineHost.RunUntil(() => false, 0.6f);
			Assert.Equal("9 / 10", killCount.text);
			Shoot(targets[1]);
			Assert.True(EngineHost.RunUntil(() => SallySpecialStageController.Instance.railController.IsBossMode(), 5f));
			SallySpecialBossMonster boss = Monsters().Single().GetComponent<SallySpecialBossMonster>();
			Assert.Equal("BossMonster01", boss.name);
			Assert.Equal("10 / 10", GameUtility.FindRecursively<UILabel>(boss.gameObject, "HpBar/Label (Gauge)").text);

			// Hit down (through its guard and heals), the boss drops level 1's 30 coins and the server's rewards,
			// and the next level starts with its own kill count.
			host.Server.SetReply("/api/sallyStage/getBossClearReward", "{\"result\": \"0\", \"rewardInfo\": [{\"itemId\": 13005, \"amount\": 1, \"itemKey\": 501}, "
				+ "{\"itemId\": 10000, \"amount\": 5, \"itemKey\": 502}]}");
			Assert.True(EngineHost.RunUntil(() => boss.collider.enabled, 5f));
			Assert.True(EngineHost.RunUntil(() =>
			{
				Shoot(boss.gameObject);
				return StageTests.Sent(host, "/api/sallyStage/getBossClearReward").Count == 1;
			}, 10f));
			Assert.Equal(1, (int)StageTests.Sent(host, "/api/sallyStage/getBossClearReward").Single().Json["bossStageId"]);
			Assert.True(EngineHost.RunUntil(() => !SallySpecialStageController.Instance.railController.IsBossMode(), 10f));
			Assert.Equal(2, SallySpecialStageService.Instance.stageLevel);
			Assert.Equal("0 / 12", killCount.text);
			Assert.Equal(5, OnDozer<CoinSallySpecialBossRewardRuby>(SolreVel.CoinType.O_Coin_SallySpecial_BossReward_Ruby).Single().perAmount);
			Assert.Single(OnDozer<CoinBase>(SolreVel.CoinType.O_Coin_SallySpecial_BossReward_BigCoin));
			Assert.All(Monsters(), monster => Assert.Contains(monster.name, new[] { "Monster02", "MonsterSally" }));

			// The dropped reward is claimed when it falls in.
			CoinSallySpecialBossReward item = OnDozer<CoinSallySpecialBossReward>(SolreVel.CoinType.O_Coin_SallySpecial_BossReward).Single();
			DropOffTheFront(item);
			Assert.True(EngineHost.RunUntil(() => StageTests.Sent(host, "/api/sallyStage/obtSallyBossReward").Count == 1, 5f));
			Assert.Equal(501L, (long)StageTests.Sent(host, "/api/sallyStage/obtSallyBossReward").Single().Json["obtainRewardItem"][0]["rewardItemKey"]);
		}
	}

	[Fact]
	public void SallyRareItemInTheBossFightIsFreezingOrPowerUpAndTheFreeOneTakesEffect()
	{
		// All ten kills made: the boss comes at once.
		using (GameHost host = StartSallyStage(1, 10, true))
		{
			Assert.True(EngineHost.RunUntil(() => SallySpecialStageController.Instance.railController.IsBossMode() && Monsters().Single().collider.enabled, 5f));
			SallySpecialRareItemController rareItem = SallySpecialStageController.Instance.rareItemController;
			UISprite icon = GameUtility.FindRecursively<UISprite>(rareItem.gameObject, "Button (RareItem)/ScaleUp/Sprite (Item)");

			// A minute on, the button offers one of the boss fight's two items.
			UserDataManager.differentTime += TimeSpan.FromSeconds(61);
			Assert.True(EngineHost.RunUntil(() => icon.spriteName != "", 2f));
			Assert.Contains(icon.spriteName, new[] { "Special_rare_popup_freezing", "Special_rare_popup_powerup" });
			bool freezing = icon.spriteName == "Special_rare_popup_freezing";

			// A tap while the game is paused does nothing; after the pause the free item is bought with its key.
			GPBaseMain.Instance.OpenPausePopup();
			rareItem.SendMessage("OnClickRare", SendMessageOptions.RequireReceiver);
			LazyPopupManager.Instance.GetOpenedPopup(SolreVel.PopupName.Pause).SendMessage("OnContinueButtonClick", SendMessageOptions.RequireReceiver);
			Assert.True(EngineHost.RunUntil(() => !GPBaseMain.Instance.gamePlay_GamePause.isGamePaused, 3f));
			Assert.Empty(StageTests.Sent(host, "/api/item/getReservedItemKey"));
			host.Server.SetReply("/api/item/getReservedItemKey", "{\"result\": \"0\", \"itemKey\": 88, \"rewardYn\": false}");
			rareItem.SendMessage("OnClickRare", SendMessageOptions.RequireReceiver);
			Assert.True(EngineHost.RunUntil(() => LazyPopupManager.Instance.IsOpened(SolreVel.PopupName.RareItem), 5f));
			Assert.Equal(freezing ? "FREEZING" : "POWER_UP", (string)StageTests.Sent(host, "/api/item/getReservedItemKey").Single().Json["itemReservationType"]);
			LazyPopupManager.Instance.GetOpenedPopup(SolreVel.PopupName.RareItem).SendMessage("OnClickBuy", SendMessageOptions.RequireReceiver);
			Assert.True(EngineHost.RunUntil(() => !LazyPopupManager.Instance.IsOpened(SolreVel.PopupName.RareItem), 5f));
			Assert.Equal(freezing ? "sally_rare_freezing" : "sally_rare_powerup", (string)StageTests.Sent(host, "/api/rareItem/buy").Single().Json["productId"]);
			if (freezing)
			{
				Assert.True(GameUtility.FindRecursively(Monsters().Single(), "Other/Freezing").activeSelf);
			}
			else
			{
				Assert.Equal(3, SallySpecialStageController.Instance.turretController.CoinPower);
			}
		}
	}

	static string DetectiveSally(int amount, bool rewarded)
	{
		return "{\"result\": \"0\", \"eventInfo\": {\"itemId\": 50021, \"startDate\": \"" + Date(-1) + "\", \"endDate\": \"" + Date(1) + "\", \"repeatYn\": false, \"goalAmount\": 3}, "
			+ "\"curItemAmount\": " + amount + ", \"userRewardInfo\": {\"completeYn\": " + (amount >= 3 ? "true" : "false") + ", \"rewardItemId\": 10000, \"rewardAmount\": 10, "
			+ "\"rewardYn\": " + (rewarded ? "true" : "false") + ", \"historyId\": 77}}";
	}

	[Fact]
	public void DetectiveSallyCountsTheWantedCoinsAndItsPopupShowsTheStateOfTheHuntThenTheClaimedReward()
	{
		using (GameHost host = StageStart.Boot("/api/event/list", Events(("All", UserEventType.DETECTIVE_SALLY_EVENT, "NOW")), "/api/event/detectiveSallyEventInfo", DetectiveSally(1, false)))
		{
			// The board saved last time holds two wanted coins.
			SaveGameState saved = new SaveGameState { version = 2, gameId = SolreVel.GameID.Moon };
			saved.coinListInPlate.Add(new SerializeCoin { type = "O_Coin_SallyWanted", stampId = 50021, uniqueKey = 901 });
			saved.coinListInPlate.Add(new SerializeCoin { type = "O_Coin_SallyWanted", stampId = 50021, uniqueKey = 902 });
			saved.coinListInPlate.Add(new SerializeCoin { type = "O_Coin_Chain" });
			GameUtility.SaveFile(saved, "gamestate_" + SolreVel.GameID.Moon, false);
			StageStart.Load(SolreVel.GameID.Moon);
			UILabel amount = GameUtility.FindRecursively<UILabel>(GameObject.Find("DetectiveSally"), "Label (Amount)");
			Assert.Equal("1 / 3", amount.text);
			List<CoinSallyWanted> wanted = GPBaseMain.Instance.dozerPlate.CoinListOnPlate.Where(coin => coin.GetComponent<CoinBase>().coinType == SolreVel.CoinType.O_Coin_SallyWanted)
				.Select(coin => coin.GetComponent<CoinSallyWanted>()).ToList();

			// Below the goal the popup shows the hunt going on.
			GameObject handler = GPBaseMain.Instance.gamePlay_GamePopUp.gameObject;
			handler.SendMessage("OnClickOpenAnniversaryPopup", SendMessageOptions.RequireReceiver);
			Assert.True(EngineHost.RunUntil(() => LazyPopupManager.Instance.IsOpened(SolreVel.PopupName.DetectiveSallyPopup), 5f));
			GameObject popup = LazyPopupManager.Instance.GetOpenedPopup(SolreVel.PopupName.DetectiveSallyPopup);
			Assert.True(GameUtility.FindRecursively(popup, "PlayMode").activeSelf);
			Assert.False(GameUtility.FindRecursively(popup, "AcceptMode").activeSelf);
			Assert.Equal("1", GameUtility.FindRecursively<UILabel>(popup, "Label (UserCnt)").text);
			popup.SendMessage("OnClickClose", SendMessageOptions.RequireReceiver);
			Assert.True(EngineHost.RunUntil(() => !LazyPopupManager.Instance.IsOpened(SolreVel.PopupName.DetectiveSallyPopup), 3f));

			// Each wanted coin that falls in counts at once and is sent with its key; the server's count follows.
			host.Server.SetReply("/api/detectivesally/getItem", DetectiveSally(3, false));
			DropOffTheFront(wanted[0]);
			DropOffTheFront(wanted[1]);
			Assert.True(EngineHost.RunUntil(() => StageTests.Sent(host, "/api/detectivesally/getItem").Count == 2, 5f));
			Assert.Equal(new[] { 901L, 902L }, StageTests.Sent(host, "/api/detectivesally/getItem").Select(request => (long)request.Json["itemKey"]).OrderBy(key => key));
			Assert.True(EngineHost.RunUntil(() => amount.text == "3 / 3", 5f));

			// At the goal with the reward not taken: the accept view; a refused claim keeps it, the claim the server
			// takes shows the reward.
			host.Server.SetReply("/api/event/detectiveSallyEventInfo", DetectiveSally(3, false));
			handler.SendMessage("OnClickOpenAnniversaryPopup", SendMessageOptions.RequireReceiver);
			Assert.True(EngineHost.RunUntil(() => LazyPopupManager.Instance.IsOpened(SolreVel.PopupName.DetectiveSallyPopup), 5f));
			popup = LazyPopupManager.Instance.GetOpenedPopup(SolreVel.PopupName.DetectiveSallyPopup);
			Assert.True(GameUtility.FindRecursively(popup, "AcceptMode").activeSelf);
			Assert.Equal(1f, GameUtility.FindRecursively<UISlider>(popup, "Slider (Progress)").sliderValue);
			host.Server.SetReply("/api/detectivesally/getReward", "{\"result\": \"-1\"}");
			popup.SendMessage("OnClickAccept", SendMessageOptions.RequireReceiver);
			Assert.True(EngineHost.RunUntil(() => StageTests.Sent(host, "/api/detectivesally/getReward").Count == 1, 5f));
			EngineHost.RunUntil(() => false, 0.2f);
			Assert.True(GameUtility.FindRecursively(popup, "AcceptMode").activeSelf);
			host.Server.SetReply("/api/detectivesally/getReward", DetectiveSally(3, true));
			popup.SendMessage("OnClickAccept", SendMessageOptions.RequireReceiver);
			GameObject complete = GameUtility.FindRecursively(popup, "CompleteMode");
			Assert.True(EngineHost.RunUntil(() => complete.activeSelf && !GameUtility.FindRecursively(popup, "AcceptMode").activeSelf, 3f));
			Assert.Equal(77L, (long)StageTests.Sent(host, "/api/detectivesally/getReward").Last().Json["historyId"]);
			Assert.Equal("x10", GameUtility.FindRecursively<UILabel>(complete, "Label (Amount)").text);
			Assert.True(GlobalService.Instance.DetectiveSally.DetectiveSallyInfo.userRewardInfo.rewardYn);
		}
	}

	static string GiftBoard(int picked, bool newBoard, int pickedItemId = 0)
	{
		string boxes = string.Join(", ", Enumerable.Range(0, 6).Select(box => "{\"itemId\": " + (box == 0 ? 10000 : 10003) + ", \"amount\": " + (box + 1) * 10 + ", \"rewardId\": \""
			+ (box == 0 ? "SS_RUBY_100" : "SS_WALL_10") + "\", \"choiceYn\": " + (box < picked ? "true" : "false") + ", \"choiceNum\": " + (box < picked ? box : -1) + "}"));
		string choice = picked == 0 ? "null" : "{\"itemId\": " + pickedItemId + ", \"amount\": 10, \"rewardId\": \"SS_WALL_10\", \"choiceYn\": true, \"choiceNum\": " + (picked - 1) + "}";
		return "{\"result\": \"0\", \"newCreateRewardInfoYn\": " + (newBoard ? "true" : "false") + ", \"historyId\": " + (newBoard ? 31 : 30) + ", \"rewardBoxInfo\": [" + boxes
			+ "], \"choiceBoxInfo\": " + choice + ", \"itemList\": [{\"itemId\": 80001, \"amount\": " + (15 - 5 * picked) + "}]}";
	}

	[Fact]
	public void SallyGiftExchangeTakesThreePicksOfTheBoardThenDealsANewOne()
	{
		using (GameHost host = StageStart.Boot("/api/event/list", Events(("All", UserEventType.SALLY_GIFT_EXCHANGE_EVENT, "NOW")), "/api/event/sallyGiftExchangeInfo",
			"{\"result\": \"0\", \"dropItemId\": 80001, \"payAmount\": 5}",
			"/api/ongame/save", "{\"result\": \"0\", \"haveItemList\": [{\"itemId\": 80001, \"amount\": 15}]}", "/api/sallygift/getGiftInfo", GiftBoard(0, false)))
		{
			StageStart.Load(SolreVel.GameID.Moon);
			GPBaseMain.Instance.gamePlay_GamePopUp.SendMessage("OnClickSallyGiftExchnage", SendMessageOptions.RequireReceiver);
			Assert.True(EngineHost.RunUntil(() => LazyPopupManager.Instance.IsOpened(SolreVel.PopupName.SallyGiftExchangePopup), 5f));
			GameObject popup = LazyPopupManager.Instance.GetOpenedPopup(SolreVel.PopupName.SallyGiftExchangePopup);
			UILabel gifts = GameUtility.FindRecursively<UILabel>(popup, "MoveSet/RewardBoard/Label (Amount)");
			Assert.Equal("15", gifts.text);
			Transform rewards = popup.transform.Find("MoveSet/Rewards");
			Transform exception = popup.transform.Find("MoveSet/ExceptionPopup");

			// A pick the server refuses can be made again.
			host.Server.SetReply("/api/sallygift/choiceGiftReward", "{\"result\": \"-1\"}");
			popup.SendMessage("OnClickRewardBox", rewards.Find("Item01/Button").gameObject, SendMessageOptions.RequireReceiver);
			Assert.True(EngineHost.RunUntil(() => rewards.Find("Item01/Button").gameObject.activeSelf, 5f));
			Assert.Single(StageTests.Sent(host, "/api/sallygift/choiceGiftReward"));

			// Each pick costs five gifts and opens its box; the third one's reward, once seen, brings a new board.
			for (int pick = 1; pick <= 3; pick++)
			{
				GameObject button = rewards.Find(string.Format("Item{0:00}/Button", pick)).gameObject;
				host.Server.SetReply("/api/sallygift/choiceGiftReward", GiftBoard(pick, false, 10003));
				if (pick == 3)
				{
					host.Server.SetReply("/api/sallygift/getGiftInfo", GiftBoard(0, true));
				}
				popup.SendMessage("OnClickRewardBox", button, SendMessageOptions.RequireReceiver);
				Assert.True(EngineHost.RunUntil(() => exception.Find("Popup (SSReward)").gameObject.activeSelf
					&& StageTests.Sent(host, "/api/sallygift/choiceGiftReward").Count == pick + 1 && gifts.text == (15 - 5 * pick).ToString(), 5f));
				EngineHost.RunUntil(() => false, 1.1f);
				Assert.Equal(pick - 1, (int)StageTests.Sent(host, "/api/sallygift/choiceGiftReward").Last().Json["choiceNum"]);
				Assert.Equal(30L, (long)StageTests.Sent(host, "/api/sallygift/choiceGiftReward").Last().Json["historyId"]);
				exception.SendMessage("OnClickOk_Reward", SendMessageOptions.RequireReceiver);
			}
			Assert.True(EngineHost.RunUntil(() => GlobalService.Instance.SallyGiftExchange.GetHistoryId() == 31, 5f));
			Assert.Equal(2, StageTests.Sent(host, "/api/sallygift/getGiftInfo").Count);
			Assert.Equal(0, GlobalService.Instance.SallyGiftExchange.GetChoicedCount());
			// The new board's boxes are all closed, the ones picked on the old board too.
			Assert.True(rewards.Find("Item01/Sprite (Box)").gameObject.activeSelf);
			Assert.False(rewards.Find("Item01/Reward").gameObject.activeSelf);

			// With no gifts left a pick only says so.
			popup.SendMessage("OnClickRewardBox", rewards.Find("Item04/Button").gameObject, SendMessageOptions.RequireReceiver);
			Assert.True(exception.Find("Popup (NotEnough)").gameObject.activeSelf);
			Assert.Equal(4, StageTests.Sent(host, "/api/sallygift/choiceGiftReward").Count);
		}
	}

	static List<CoinBase> OnBoard(SolreVel.CoinType coinType)
	{
		return GPBaseMain.Instance.dozerPlate.CoinListOnDozerbar.Concat(GPBaseMain.Instance.dozerPlate.CoinListOnPlate).Select(coin => coin.GetComponent<CoinBase>())
			.Where(coin => coin.coinType == coinType).ToList();
	}

	[Fact]
	public void DailyMissionCountsItsKindOfCoinThenSendsTheCompletionAndItsShoweredRewardsAreClaimed()
	{
		// Moon's mission 204 is to get chips: one of three so far.
		string mission = "{\"result\": \"0\", \"dailyMissionInfo\": {\"point\": 1, \"goalPoint\": 3, \"characterType\": \"MOON\", \"missionId\": 204, \"rewardYn\": false, "
			+ "\"historyId\": 66, \"amount\": 100, \"rewardId\": \"GOLD_BAR\"}}";
		// A fresh install, with no mission progress of an earlier game today (the game's statics live on from test to test).
		AppEnvironment.Instance.DeleteUserData();
		using (GameHost host = StageStart.Boot("/api/mission/dailyMission", mission))
		{
			SaveGameState saved = new SaveGameState { version = 2, gameId = SolreVel.GameID.Moon };
			foreach (string coin in new[] { "O_Coin_2", "O_Coin_Chip", "O_Coin_Chip", "O_Coin_Chip", "O_Coin_Chain" })
			{
				saved.coinListInPlate.Add(new SerializeCoin { type = coin });
			}
			GameUtility.SaveFile(saved, "gamestate_" + SolreVel.GameID.Moon, false);
			StageStart.Load(SolreVel.GameID.Moon);
			GameObject gauge = GameObject.Find("U_mainLineMission");
			EngineHost.RunFrame();
			UISlider slider = gauge.GetComponent<UISlider>();
			Assert.Equal(1f / 3f, slider.sliderValue, 3);

			// A coin of another kind counts nothing; each chip counts one, and the third completes the mission; one more
			// chip in the same frame asks for no second completion.
			List<CoinBase> chips = OnBoard(SolreVel.CoinType.O_Coin_Chip);
			DropOffTheFront(OnBoard(SolreVel.CoinType.O_Coin_2).Single());
			DropOffTheFront(chips[0]);
			EngineHost.RunFrame();
			Assert.Equal(2f / 3f, slider.sliderValue, 3);
			string reward = "{\"rewardId\": \"GOLD_BAR\", \"itemId\": 10003, \"amount\": 100, \"historyId\": 66, \"missionRewardId\": \"";
			host.Server.SetReply("/api/mission/dailyMissionComplete", "{\"result\": \"0\", \"missionRewardInfo\": [" + reward + "R1\"}, " + reward + "R2\"}]}");
			DropOffTheFront(chips[1]);
			DropOffTheFront(chips[2]);
			Assert.True(EngineHost.RunUntil(() => LazyPopupManager.Instance.IsOpened(SolreVel.PopupName.DailyMissionRewardPopup), 5f));
			EngineHost.RunUntil(() => false, 0.5f);
			Assert.Equal(66L, (long)StageTests.Sent(host, "/api/mission/dailyMissionComplete").Single().Json["historyId"]);
			Assert.False(gauge.activeSelf);

			// Closing the reward popup showers one gold bar per reward; each that falls in claims its reward. A second
			// tap before the popup has closed showers nothing more.
			GameObject popup = LazyPopupManager.Instance.GetOpenedPopup(SolreVel.PopupName.DailyMissionRewardPopup);
			EngineHost.RunFrame();
			GameUtility.FindRecursively(popup, "Button (Cancle)").SendMessage("OnClick", SendMessageOptions.RequireReceiver);
			GameUtility.FindRecursively(popup, "Button (Cancle)").SendMessage("OnClick", SendMessageOptions.RequireReceiver);
			Assert.True(EngineHost.RunUntil(() => OnBoard(SolreVel.CoinType.O_Coin_GoldBar100).Count == 2, 5f));
			foreach (CoinBase goldBar in OnBoard(SolreVel.CoinType.O_Coin_GoldBar100))
			{
				DropOffTheFront(goldBar);
			}
			Assert.True(EngineHost.RunUntil(() => StageTests.Sent(host, "/api/mission/receiveDailyMissionReward").Count == 2, 5f));
			EngineHost.RunUntil(() => false, 2.5f);
			Assert.Empty(OnBoard(SolreVel.CoinType.O_Coin_GoldBar100));
			Assert.Equal(2, StageTests.Sent(host, "/api/mission/receiveDailyMissionReward").Count);
			Assert.Equal(new[] { "R1", "R2" }, StageTests.Sent(host, "/api/mission/receiveDailyMissionReward").Select(request => (string)request.Json["missionRewardId"]).OrderBy(id => id));

			// Past the next 6 o'clock the day's new mission is asked for.
			int asked = StageTests.Sent(host, "/api/mission/dailyMission").Count;
			UserDataManager.differentTime += GlobalService.Instance.DailyMission.dailyMissionGetTime - AppEnvironment.Instance.GetNowTime() + TimeSpan.FromMinutes(1);
			Assert.True(EngineHost.RunUntil(() => StageTests.Sent(host, "/api/mission/dailyMission").Count > asked, 3f));
		}
	}

	// A stamp's prize id is its card index, its game and its number: 1109 is Brown's second card, stamp 9.
	[Theory]
	[InlineData(101, SolreVel.GameID.Brown, 0, 1)]
	[InlineData(1109, SolreVel.GameID.Brown, 1, 9)]
	[InlineData(2305, SolreVel.GameID.Cony, 2, 5)]
	[InlineData(618, SolreVel.GameID.Leonard, 0, 18)]
	public void PrizeIdsDecodeToGameCardAndStamp(int prizeId, SolreVel.GameID gameId, int cardIndex, int stampId)
	{
		Assert.Equal(gameId, CollectionInfo.ConvertPrizeIdToGameId(prizeId));
		Assert.Equal(cardIndex, CollectionInfo.ConvertPrizeIdToCardIndex(prizeId));
		Assert.Equal(cardIndex + 1, CollectionInfo.ConvertPrizeIdToCardId(prizeId));
		Assert.Equal(stampId, CollectionInfo.ConvertPrizeIdToStampId(prizeId));
	}

	// The server names an event's type and mark; names the game does not know (or numbers it has no member for)
	// become ETC and NOW, and so do the negative ones only the game sets.
	[Theory]
	[InlineData("COIN_DOUBLE_OBTAIN", "FEVER", UserEventType.COIN_DOUBLE_OBTAIN, EventStageMark.FEVER)]
	[InlineData("SOMETHING_NEW", "SPARKLE", UserEventType.ETC, EventStageMark.NOW)]
	[InlineData("999", "999", UserEventType.ETC, EventStageMark.NOW)]
	[InlineData("NEW", "NEW", UserEventType.ETC, EventStageMark.NOW)]
	[InlineData("3", "1", UserEventType.COIN_DOUBLE_OBTAIN, EventStageMark.EXP)]
	public void EventTypesAndMarksAreCheckedAgainstTheGamesNames(string eventType, string markId, UserEventType type, EventStageMark mark)
	{
		EventInfo info = new EventInfo { eventType = eventType, markId = markId }.GetEnumChecked();
		Assert.Equal(type, info.mEventType);
		Assert.Equal(mark, info.mMarkId);
	}

	[Fact]
	public void FeverSpinsDoNotSpendTheGaugesPointsAndTheFeverEndsAtItsCount()
	{
		EngineHost.Reset();
		BrownSpecialSlotMachineGauge gauge = new GameObject("Gauge").AddComponent<BrownSpecialSlotMachineGauge>();
		List<float> reports = new List<float>();
		gauge.onUpdate = ratio => reports.Add(ratio);
		gauge.Load(2);
		gauge.PlayFever(3);
		// As the slot machine spends a point per spin while the gauge is not empty.
		for (int spin = 1; spin <= 3; spin++)
		{
			Assert.False(gauge.IsEmpty());
			gauge.Decrease();
			EngineHost.RunFrame();
			Assert.Equal(spin / 3f, reports.Last());
			Assert.Equal(2, gauge.Point);
		}
		Assert.True(GameUtility.FindRecursively(gauge.gameObject, "FeverGauge").activeSelf);
		Assert.False(gauge.IsEmpty());
		Assert.False(GameUtility.FindRecursively(gauge.gameObject, "FeverGauge").activeSelf);
		Assert.Equal(1f, reports.Last());
		gauge.Decrease();
		gauge.Decrease();
		Assert.True(gauge.IsEmpty());
		Assert.Equal(0, gauge.Point);
	}

	// The clock as the server gives it, at this time of today.
	static void SetClock(int hour, int minute)
	{
		UserDataManager.differentTime = DateTime.Today.AddHours(hour).AddMinutes(minute) - DateTime.Now;
	}

	[Fact]
	public void CharacterMissionIsAskedForOnceTheResetHourHasComeSinceTheLastCheck()
	{
		using (GameHost host = StageStart.Boot())
		{
			MissionManager missions = DontDestroy_Set.Instance.MissionManager;
			int asked = StageTests.Sent(host, "/api/mission/daily/lineCharacterMission").Count;
			// Reset hour 6: a check before it arms the next one after it; later checks that day ask nothing more.
			SetClock(5, 30);
			missions.LoadNewlineCharacterMission();
			SetClock(6, 5);
			missions.LoadNewlineCharacterMission();
			SetClock(6, 10);
			missions.LoadNewlineCharacterMission();
			Assert.True(EngineHost.RunUntil(() => StageTests.Sent(host, "/api/mission/daily/lineCharacterMission").Count == asked + 1, 5f));
			EngineHost.RunUntil(() => false, 0.3f);
			Assert.Equal(asked + 1, StageTests.Sent(host, "/api/mission/daily/lineCharacterMission").Count);
		}
	}

	[Fact]
	public void GiftsCountedOnTheStageArePaidForWithoutGoingBelowNone()
	{
		SallyGiftExchangeService gifts = new SallyGiftExchangeService();
		gifts.SetEventResponse(new ResSallyGiftExchangeInfo { dropItemId = 80003, payAmount = 5 });
		for (int drop = 0; drop < 7; drop++)
		{
			gifts.IncreaseTempObtainGift();
		}
		Assert.True(gifts.IsAvalableRewardGet());
		gifts.DecreaseTempObtainGift();
		Assert.Equal(2, gifts.GetObtainAmount());
		Assert.False(gifts.IsAvalableRewardGet());
		gifts.DecreaseTempObtainGift();
		Assert.Equal(0, gifts.GetObtainAmount());
	}
}
