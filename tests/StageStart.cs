// Starts a stage the way the lobby's play button does (GameLobbyButton.RequestGameStart), on the
// start's host: the stage scenes' scripts run, the server stand-in answers. Special stages reuse it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class StageStart
{
	// What the coin prefabs hold that a blank placeholder lacks: the coin script of their kind with
	// its type and category set, and the COIN tag the colliders look for.
	static readonly Dictionary<SolreVel.CoinType, Type> coinScripts = new Dictionary<SolreVel.CoinType, Type>
	{
		{ SolreVel.CoinType.O_Coin_LevelupBig, typeof(CoinLevelupBig) },
		{ SolreVel.CoinType.O_Coin_Capsule, typeof(CoinCapsule) },
		{ SolreVel.CoinType.O_Coin_SpinJewely, typeof(CoinSpinJuwel) },
		{ SolreVel.CoinType.O_Coin_ChipBox, typeof(CoinChipBox) },
		{ SolreVel.CoinType.O_Coin_Magnet, typeof(CoinMagnet) },
		{ SolreVel.CoinType.O_Coin_StoryAlbum, typeof(CoinStoryAlbum) },
		{ SolreVel.CoinType.O_Coin_JackpotJuwel, typeof(CoinJackpotJuwel) },
		{ SolreVel.CoinType.O_Coin_ChipBox100, typeof(CoinChipBox100) },
		{ SolreVel.CoinType.O_Coin_Ticket_20052, typeof(CoinGachaTicket) },
		{ SolreVel.CoinType.O_Coin_Ruby2, typeof(CoinRuby2) },
		{ SolreVel.CoinType.O_Coin_SallyWanted, typeof(CoinSallyWanted) },
		{ SolreVel.CoinType.O_Coin_SallyGiftExchangeItem, typeof(CoinSallyGiftExchangeItem) },
		{ SolreVel.CoinType.O_Coin_JackpotLetter, typeof(CoinJackpotLetter) },
		{ SolreVel.CoinType.O_Coin_Chain, typeof(CoinChain) },
		{ SolreVel.CoinType.O_Coin_Obstacle_Moon, typeof(CoinObstacleMoon) },
		{ SolreVel.CoinType.O_Coin_Obstacle_Cony, typeof(CoinObstacleCony) },
		{ SolreVel.CoinType.O_Coin_Obstacle_James, typeof(CoinObstacleJames) },
		{ SolreVel.CoinType.O_Coin_Obstacle_Jessica, typeof(CoinObstacleJessica) },
		{ SolreVel.CoinType.O_Coin_Obstacle_Leonard, typeof(CoinObstacleLeonard) },
		{ SolreVel.CoinType.O_Coin_BrownSpecialCrown, typeof(BrownSpecialCoinCrown) },
		{ SolreVel.CoinType.O_Coin_LongCoin, typeof(CoinBuff) },
		{ SolreVel.CoinType.O_Coin_BigCoin, typeof(CoinBuff) },
		{ SolreVel.CoinType.O_Coin_CoinShower25, typeof(CoinBuff) },
		{ SolreVel.CoinType.O_Coin_CoinShower50, typeof(CoinBuff) },
		{ SolreVel.CoinType.O_Coin_SpeedPush, typeof(CoinBuff) },
		{ SolreVel.CoinType.O_Coin_Shake, typeof(CoinBuff) },
		{ SolreVel.CoinType.O_Coin_Burst, typeof(CoinBuff) },
		{ SolreVel.CoinType.O_Coin_SallySpecial_BossReward, typeof(CoinSallySpecialBossReward) },
		{ SolreVel.CoinType.O_Coin_SallySpecial_BossReward_Ruby, typeof(CoinSallySpecialBossRewardRuby) },
	};

	static SolreVel.CoinCategory Category(SolreVel.CoinType coinType)
	{
		if (CoinBase.IsMissionReward(coinType))
		{
			return SolreVel.CoinCategory.MissionReward;
		}
		if (CoinBase.IsTicket(coinType))
		{
			return SolreVel.CoinCategory.Ticket;
		}
		if (coinType >= SolreVel.CoinType.O_Coin_Obstacle_Moon && coinType <= SolreVel.CoinType.O_Coin_Obstacle_Leonard)
		{
			return SolreVel.CoinCategory.Obstacle;
		}
		return CoinBase.IsCoin(coinType) || coinType == SolreVel.CoinType.O_Coin_Chip ? SolreVel.CoinCategory.Coin : SolreVel.CoinCategory.Special;
	}

	// The stage scene's art that its scripts read and a blank placeholder lacks: the slot machine's three reels,
	// the quest tutorial's anchor among the 2D UI beside its boards.
	class StageArt : MonoBehaviour
	{
		void Awake()
		{
			GameObject.Find("Anchor (QuestTypeTutorial)").transform.parent = GameObject.Find("UI Root (2D)").transform;
			GameObject slotMachine = GameObject.Find("SlotMachine");
			slotMachine.SetActive(false);
			SlotMachineReel[] reels = new SlotMachineReel[3];
			for (int i = 0; i < reels.Length; i++)
			{
				reels[i] = slotMachine.transform.Find("Reel" + i).GetComponent<NormalSlotMachineReel>();
			}
			typeof(BaseSlotMachine).GetField("slotReels", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(slotMachine.GetComponent<NormalSlotMachine>(), reels);
			slotMachine.SetActive(true);
		}
	}

	// Boots to the lobby with the coin and pause prefabs and the stage art in place; the server gives the replies set
	// (API URL, reply) from the sign-in on.
	public static GameHost Boot(params string[] replies)
	{
		return Boot(new GameHost(), replies);
	}

	// The same on a host made by the caller, who may set the game up first as a fresh install.
	public static GameHost Boot(GameHost host, params string[] replies)
	{
		EngineHost.RegisterScene("GameNormalStage", new[] { typeof(StageArt) }.Concat(GameHost.NormalStageRoots).ToArray());
		foreach (SolreVel.CoinType coinType in Enum.GetValues(typeof(SolreVel.CoinType)))
		{
			GameObject prefab = (GameObject)Resources.Load("AssetBundle/Coin/" + coinType);
			Type script;
			CoinBase coin = (CoinBase)prefab.AddComponent(coinScripts.TryGetValue(coinType, out script) ? script : typeof(CoinBase));
			coin.coinType = coinType;
			coin.coinCategory = Category(coinType);
			prefab.tag = "COIN";
		}
		// The pause popup's prefab holds its script.
		((GameObject)Resources.Load("Prefabs/Popup/Popup (Pause)")).AddComponent<PausePopup>();
		host.StartGame();
		// A player past the quest tutorial: the server lists every tutorial quest as done.
		List<string> history = new List<string>();
		foreach (SolreVel.QuestTypeTutorialRewardId rewardId in Enum.GetValues(typeof(SolreVel.QuestTypeTutorialRewardId)))
		{
			history.Add("{\"questId\": " + (100 + (int)rewardId) + "}");
		}
		host.Server.SetReply("/api/ongame/start", "{\"result\": \"0\", \"onFieldItemList\": [], \"haveItemList\": [], \"tutorialHistory\": [" + string.Join(", ", history)
			+ "], \"contestInfoList\": [], \"brownStageLetterList\": []}");
		for (int i = 0; i < replies.Length; i += 2)
		{
			host.Server.SetReply(replies[i], replies[i + 1]);
		}
		if (!host.RunUntilScene("GameLogo", 10f))
		{
			throw new InvalidOperationException("the title did not come up");
		}
		host.SignIn("123");
		if (!host.RunUntilScene("GameLobby", 30f))
		{
			throw new InvalidOperationException("the lobby did not come up");
		}
		return host;
	}

	public static GameHost Start(SolreVel.GameID gameId)
	{
		GameHost host = Boot();
		Load(gameId);
		return host;
	}

	// The play button's request and scene change, then frames until the board is built and play unlocked.
	public static void Load(SolreVel.GameID gameId)
	{
		GlobalService.Instance.CurrentGameId = gameId;
		NetManager.Instance.StopNetwork();
		NetManager.Instance.StartNetwork();
		DORTERIOGameStart.Request(gameId, delegate(ResGameStart res)
		{
			UserDataManager.LoadDataWithCMD(res);
			SceneManager.Instance.MoveToGamePlay(gameId);
		});
		GPBaseMain previous = GPBaseMain.Instance;
		bool started = EngineHost.RunUntil(() => GPBaseMain.Instance != previous && GPBaseMain.Instance != null
			&& GPBaseMain.Instance.dozerPlate.CoinListOnPlate.Count + GPBaseMain.Instance.dozerPlate.CoinListOnDozerbar.Count > 0
			&& !GPBaseMain.Instance.gamePlay_GamePause.isGamePaused, 20f);
		if (!started)
		{
			throw new InvalidOperationException("the stage did not start: " + Application.loadedLevelName);
		}
	}
}
