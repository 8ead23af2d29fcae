public class GlobalizationManager
{
	public enum LanguageType
	{
		kor
	}
}
