/// <summary>
/// NULL is value 0, so a field of this type that is never set reads as NULL.
/// </summary>
public enum PayType
{
	NULL,
	RUBY,
	GAME_MONEY,
	LEVEL_LIMIT
}
