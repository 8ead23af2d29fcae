/// <summary>
/// A jackpot letter id paired with its item key.
/// </summary>
public class JackpotLetter
{
    public int letterId;  
    public long itemKey;     
}
