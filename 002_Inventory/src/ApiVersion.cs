/// <summary>
/// Holds one member, V2, whose value is set to 2.
/// </summary>
public enum ApiVersion
{
	V2 = 2
}
