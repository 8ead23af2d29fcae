/*
 * Declares the callbacks for coin requests. Each one hands over the balance figures of its reply
 * as longs, together with the request's HSPResult.
 */
using System.Collections.Generic;

public class HSPCoin
{
	public interface HSPCoinActionCB
	{
		void OnCoinAction(long remainedCoins, HSPResult result);
	}

	public interface HSPMigrateCoinCB
	{
		void OnCoinMigration(long remainedCoins, long fromCoins, long toCoins, HSPResult result);
	}

	public interface HSPQueryCoinBalanceCB
	{
		void OnQueryCoinBalance(long totalCoins, long paidCoins, long accumulatedPaidCoins, HSPResult result);
	}

	public interface HSPQueryCoinHistoryCB
	{
		/// <summary>
		/// histToday is a list of wrappers, and each holds only the number of a coin history object
		/// on the Java side.
		/// </summary>
		void OnQueryCoinHistory(List<HSPCoinHistory> histToday, long untradableTotalCoins, long tradableTotalCoins, long paidCoins, HSPResult result);
	}
}
