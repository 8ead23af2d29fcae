/// <summary>
/// Same shape as ResChanceCard, plus a secondType card type.
/// </summary>
public class ResChanceCardOneMore : ResBase
{
	public ChanceCardType type;

	public ChanceItem item;
    public UserStamp stamp;
    public JackpotLetter letter;

	public ChanceCardType secondType;
}
