/*
 * Prize id with item key and count; one constructor sets only the id.
 */
using UnityEngine;

public class PrizeData
{
	public long itemKey;
	public int prizeId;
    public int cnt;

	public PrizeData()
	{

	}

	public PrizeData( int prizeId )
	{
		this.prizeId = prizeId;
	}
}
