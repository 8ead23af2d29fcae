namespace DaldaRo
{
	/// <summary>
	/// Data that both writes and reads itself in the binary protocol.
	/// </summary>
	public interface ICommonBinaryContract : IBinaryWriteContract, IBinaryReadContract
	{
	}
}
