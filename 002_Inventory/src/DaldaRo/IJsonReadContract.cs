/*
 * Declares one parameterless method, ReadJson, that returns a string.
 */
namespace DaldaRo
{
	public interface IJsonReadContract
	{
		string ReadJson();
	}
}
