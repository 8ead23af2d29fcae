/// <summary>
/// Two ids numbered from zero: NULL is 0, RANDOM_LETTER is 1.
/// </summary>
public enum ChainComboFeverRewardId
{
	NULL,
	RANDOM_LETTER
}
