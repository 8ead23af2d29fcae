/*
 * Declares callbacks that map string IDs to member numbers and back. Each delivers a dictionary
 * with an HSPResult.
 */
using System.Collections.Generic;

public class HSPKakao
{
	public interface HSPQueryHSPMemberNosCB
	{
		void onHSPMemberNosReceive(Dictionary<string, long> memberNos, HSPResult result);
	}

	public interface HSPQueryKakaoIDsCB
	{
		void OnKakaoIDsReceive(Dictionary<long, string> kakaoIds, HSPResult result);
	}
}
