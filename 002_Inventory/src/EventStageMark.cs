/// <summary>
/// The server sends the mark by name. NEW and NONE are negative, like in UserEventType, so
/// EventInfo.GetEnumChecked turns them into NOW; NEW is only set by the client.
/// </summary>
public enum EventStageMark
{
	NEW = -2,
	NONE = -1,
	NOW,
	EXP,
	UP,
	FEVER,
	DOUBLE,
	ETC,
	CHANCE,
	OPEN
}
