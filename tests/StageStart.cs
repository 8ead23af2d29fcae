// Starts a stage the way the lobby's play button does (GameLobbyButton.RequestGameStart), on the
// start's host: the stage scenes' scripts run, the server stand-in answers. Special stages reuse it.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class StageStart
{
	// Boots to the lobby; the server gives the replies set (API URL, reply) from the sign-in on.
	public static GameHost Boot(params string[] replies)
	{
		return Boot(new GameHost(), replies);
	}

	// The same on a host made by the caller, who may set the game up first as a fresh install.
	public static GameHost Boot(GameHost host, params string[] replies)
	{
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
