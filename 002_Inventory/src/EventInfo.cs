/*
 * Event entry from the event list reply. The raw eventType and markId strings become enum values
 * only when GetEnumChecked runs, and ToString prints those enum fields, so it shows defaults
 * before that call.
 */
using System;

public class EventInfo
{
	public SolreVel.GameID gameId;
	public DateTime startDate;
	public DateTime endDate;
	public string eventType;
	public int eventId;
	public string markId;

	public UserEventType mEventType;
	public EventStageMark mMarkId;

	public override string ToString()
	{
		return string.Format ("[gameId:{0} eventType:{1} eventId:{2} markId:{3} start:{4} end:{5}]",
			gameId, mEventType.ToString(), eventId, mMarkId, startDate.ToString(), endDate.ToString());
	}

	public EventInfo GetEnumChecked()
	{
		try {
			// Enum.Parse accepts a member name or a number; a number with no matching member fails
			// IsDefined and becomes ETC, and null or empty text throws an
			// ArgumentException-derived error, which also gives ETC.
			mEventType = (UserEventType)System.Enum.Parse( typeof( UserEventType ), eventType );
            if (System.Enum.IsDefined(typeof(UserEventType), mEventType) == false)
            {
                mEventType = UserEventType.ETC;
            }
		} catch ( System.ArgumentException )
		{
			mEventType = UserEventType.ETC;
		}
		// Even a defined negative member is replaced by ETC.
		if (0 > (int)mEventType)
		{
			mEventType = UserEventType.ETC;
		}
        try
        {
			// The mark follows the same rules and falls back to NOW.
			mMarkId = (EventStageMark)System.Enum.Parse( typeof( EventStageMark ), markId );
            if (System.Enum.IsDefined(typeof(EventStageMark), mMarkId) == false)
            {
                mMarkId = EventStageMark.NOW;
            }
        }
        catch (System.ArgumentException)
        {
			mMarkId = EventStageMark.NOW;
        }
		if (0 > (int)mMarkId)
		{
			mMarkId = EventStageMark.NOW;
		}
        return this;
	}
}
