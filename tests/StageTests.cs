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
}
