/// <summary>
/// One player's entry in a contest ranking: identity, image, rank and score.
/// </summary>
public class BrownUserProfileInfo
{
	public string name;
	public long memberNo;
	public long rank; //順位
	public long score; //スコア
	public string imageUrl;
}
