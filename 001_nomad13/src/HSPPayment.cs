public class HSPPayment
{
	public interface HSPPurchaseCB
	{
		void OnPurchase(HSPResult result);
	}

	public interface HSPRedeemCB
	{
		void OnRedeem(HSPResult result);
	}

	/// <summary>
	/// Returns only whether the Java side took the request; whether the product was paid comes
	/// later to callback, in the result of the store's reply.
	/// </summary>
	public static bool Purchase(string productId, HSPPurchaseCB callback)
	{
		HSPUnityPlugin.Log ("[HSPPayment] Purchase");
		int handlerNum = HSPUnityPluginController.getHandlerNum ();
		if (callback != null)
		{
			HSPUnityPluginController.sHandlerMap.Add(handlerNum, callback);
		}
		return HSPUnityPluginController.hsp_payment_purchase (productId, handlerNum);
	}
}
