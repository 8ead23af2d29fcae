// Stand-in for the system-font plug-in's SysFont class: here only its text alignment.
public static class SysFont
{
	public enum Alignment
	{
		Left,
		Center,
		Right,
	}
}
