/// <summary>
/// Parsed from the GachaInfo table by name. The value indexes GotchaManager.AtlasPrize, whose
/// atlases are Normal (0) and Premium (1).
/// </summary>
public enum GachaGrade
{
	Normal,
	Premium
}
