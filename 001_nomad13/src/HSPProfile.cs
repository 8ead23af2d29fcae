using System.Collections.Generic;

/// <summary>
/// An object of the Java side, addressed by the number it arrives as in a reply.
/// </summary>
public class HSPProfile
{
	public interface HSPLoadProfilesCB
	{
		void OnProfilesLoad(List<HSPProfile> profiles, HSPResult result);
	}

	public interface HSPLoadDetailedProfileCB
	{
		void OnDetailedProfileLoad(HSPDetailedProfile detailedProfile, HSPResult result);
	}

	public interface HSPQueryCurrentGameNosCB
	{
		void OnCurrentGameNosReceive(Dictionary<long, int> currentGameNos, HSPResult result);
	}

	public interface HSPRequestProileImageUrlsCB
	{
		void OnProfileImageUrlsReceive(List<string> imageUrls, HSPResult result);
	}

	private int profileNum;

	public HSPProfile(int profileNum)
	{
		this.profileNum = profileNum;
	}
}
