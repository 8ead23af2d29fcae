/*
 * Fetches the collection set reward list: Request sends a bare ReqBase, as there are no
 * parameters, and the reply lists CollectionSetReward entries.
 */
using UnityEngine;
using System.Collections.Generic;

public class ResCoolTimeRewardList: ResBase
{
	public List<CollectionSetReward> collSetRewardList;
}

public class DORTERIOCoolTimeRewardList: DORTERIOBase
{
	private const string apiUrl = "/theme/stage/coolTimeRewardList";

	public static void Request(HttpCommand<ResCoolTimeRewardList>.CompleteHandler callback)
	{
		var req = new ReqBase();
		HttpCommand<ResCoolTimeRewardList>.MakeCommand(req, apiUrl, callback);
	}
}
