/// <summary>
/// GameUtility.FindFast turns a member into its name to use as the tag, so FastFind searches
/// objects tagged "FastFind".
/// </summary>
public enum FindOptions
{
	FastFind
}
