public enum EasingType
{
	Quartic
}

/// <summary>
/// Easing curves over a step running from 0 to 1.
/// </summary>
public static class Easing
{
	public static float EaseIn(float linearStep, EasingType type)
	{
		switch (type)
		{
		case EasingType.Quartic:
			return linearStep * linearStep * linearStep * linearStep;
		}
		return linearStep;
	}

	public static float EaseOut(float linearStep, EasingType type)
	{
		return 1f - EaseIn(1f - linearStep, type);
	}
}
