/// <summary>
/// Chance card reply; type selects whether item, stamp or letter applies.
/// </summary>
public class ResChanceCard : ResBase
{
	public ChanceCardType type;

	public ChanceItem item;//チャンスカードItemの場合
    public UserStamp stamp;//チャンスカードスタンプの場合
    public JackpotLetter letter;//チャンスカードJackpotLetterの場合
}
