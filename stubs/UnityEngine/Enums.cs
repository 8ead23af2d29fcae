// Stands in for the Unity engine (UnityEngine): the enumerations the scripts use.
namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		WP8Player = 26
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork
	}

	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}

	public enum LogType
	{
		Error,
		Assert,
		Warning,
		Log,
		Exception
	}

	public enum ThreadPriority
	{
		Low = 0,
		BelowNormal = 1,
		Normal = 2,
		High = 4
	}

	public enum ScreenOrientation
	{
		Unknown,
		Portrait,
		PortraitUpsideDown,
		LandscapeLeft,
		LandscapeRight
	}

	/// <summary>
	/// Unity's KeyCode has many more keys; the five here keep Unity's numbers.
	/// </summary>
	public enum KeyCode
	{
		None = 0,
		Return = 13,
		Escape = 27,
		RightControl = 305,
		LeftControl = 306
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public enum TouchScreenKeyboardType
	{
		Default
	}

	public enum IMECompositionMode
	{
		Auto,
		On,
		Off
	}

	public enum FilterMode
	{
		Point,
		Bilinear,
		Trilinear
	}

	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Loop = 2
	}

	public enum ForceMode
	{
		Force = 0,
		Impulse = 1,
		VelocityChange = 2,
		Acceleration = 5
	}

	public enum RigidbodyInterpolation
	{
		None,
		Interpolate,
		Extrapolate
	}

	public enum CollisionDetectionMode
	{
		Discrete,
		Continuous,
		ContinuousDynamic
	}
}
