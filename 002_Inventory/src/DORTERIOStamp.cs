/// <summary>
/// Holds a prize id and a count; the one-argument constructor sets the count to 1.
/// </summary>
public class DORTERIOStamp
{
	public int prizeId;

	public int cnt;

	public DORTERIOStamp()
	{
	}

	public DORTERIOStamp(int id)
	{
		this.prizeId = id;
		this.cnt = 1;
	}
}
