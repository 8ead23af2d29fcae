public class HSPCGP
{
	/// <summary>
	/// Cast from the int in the Java side's promotion check reply.
	/// </summary>
	public enum HSPPromotionState
	{
	}

	public interface HSPCheckPromotionCB
	{
		void OnCheckPromotion(HSPPromotionState promotionState, HSPResult result);
	}

	public interface HSPSendCustomDataCB
	{
		void OnSendCustomData(HSPResult result);
	}
}
