/*
 * Holds the data of one promotion: its kind, the devices and exposure it targets, its text and
 * links per language, and the items it rewards.
 */
using System.Collections.Generic;

/// <summary>
/// One promotion of the promotion list. content is keyed by the promotion language.
/// </summary>
public class Promotion
{
	public enum PromotionType
	{
		SCROLL_NOTICE,
		CROSS_GAME_PROMOTION,
		CROSS_GAME_PROMOTION_MSG,
		REVIEW_REWARD,
		ETC
	}

	public enum ExposureType
	{
		ONE_TIME,
		TODAY_MYSELF
	}

	public enum EnumDeviceType
	{
		ALL,
		ANDROID,
		IPHONE
	}

	/// <summary>
	/// Title, text, image and link of the promotion in one language, with that language's own use
	/// flag.
	/// </summary>
	public class Content
	{
		public string title;
		public string content;
		public string imageUrl;
		public string linkUrl;
		public bool useYn;
	}

	public long promotionId;
	public PromotionType promotionType;
	public EnumDeviceType deviceType;
	public ExposureType exposureType;
	public int skipDay;
	public string endDateString;
	public Dictionary<string, Content> content;
	public List<RewardItem> rewardList;
}
