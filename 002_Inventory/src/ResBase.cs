/// <summary>
/// Base of every server reply. result is the server's result code as text; dozerResult is set
/// from it before the reply reaches its callback.
/// </summary>
public class ResBase
{
	public string result;
	public DozerResult dozerResult;
}
