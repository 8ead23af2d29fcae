/*
 * Declares a delegate type that takes a single string and returns nothing.
 */
namespace DaldaRo
{
	public delegate void LogDelegate(string str);
}
