/*
 * Requests a test stamp for a game, choosing capsule or chance with the nested StampType. The
 * reply ResTestGetStamp carries an itemKey and a nested Prize, which holds its own itemKey, a
 * count and a prizeId.
 */
using UnityEngine;

public class ReqTestGetStamp : ReqBase
{
	public DORTERIOTestGetStamp.StampType type;
	public int gameId;
}

public class ResTestGetStamp : ResBase
{
	public long itemKey;
	public DORTERIOTestGetStamp.Prize stamp;
}
public class DORTERIOTestGetStamp : DORTERIOBase
{
	private const string apiUrl = "/api/stamp/testGetStamp";

	/// <summary>
	/// The explicit values 0 and 1 fix the number that is stored in ReqTestGetStamp.type.
	/// </summary>
	public enum StampType
	{
		CAPSULE = 0,
		CHANCE = 1,
	}

	public class Prize
	{
		public long itemKey;
		public int cnt;
		public int prizeId;
	}

	public static void Request(int gameId, StampType stampType, HttpCommand<ResTestGetStamp>.CompleteHandler callback)
	{
		var param = new ReqTestGetStamp { type = stampType, gameId = gameId };
		HttpCommand<ResTestGetStamp>.MakeCommand(param, apiUrl, callback);
	}

}
