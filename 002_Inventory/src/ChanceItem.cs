/// <summary>
/// Item id and amount returned when a chance card yields an item.
/// </summary>
public class ChanceItem
{
	public int itemId;
	public int amount;
}
