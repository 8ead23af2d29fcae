/// <summary>
/// Plain data: a user promotion count and two stamp flags, with no logic of its own.
/// </summary>
public class LineStampPromotionPreference 
{
	public int 	userPromotionCount;
	public bool	userGetlineStamp;
	public bool showntlineStamp;
}
