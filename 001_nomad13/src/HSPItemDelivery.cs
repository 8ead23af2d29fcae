/*
 * Declares the item delivery callback and the record it carries for each item.
 */
using System.Collections.Generic;

public class HSPItemDelivery
{
	/// <summary>
	/// Holds its values as given, and the constructor checks and parses nothing.
	/// </summary>
	public class HSPItemInfo
	{
		private string itemCode;
		private long quantity;
		private int period;
		private string explain;
		/// <summary>
		/// nextItemLogNo is kept for each item, next to the single deliveryLogNo that the callback
		/// receives.
		/// </summary>
		private long nextItemLogNo;

		public HSPItemInfo(string itemCode, long quantity, int period, string explain, long nextItemLogNo)
		{
			this.itemCode = itemCode;
			this.quantity = quantity;
			this.period = period;
			this.explain = explain;
			this.nextItemLogNo = nextItemLogNo;
		}
	}

	public interface HSPRequestItemDeliveryCB
	{
		void OnRequestItemDelivery(HSPResult result, long deliveryLogNo, List<HSPItemInfo> itemInfos, string extraParamHash);
	}
}
