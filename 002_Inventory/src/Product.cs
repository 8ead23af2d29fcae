/// <summary>
/// One product of a purchase by game money.
/// </summary>
public class Product
{
	public string productId;
	public int amount;
}
