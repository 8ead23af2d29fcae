/*
 * Combines the binary read and write contracts with ICommonBinaryContract and adds a ushort Id.
 */
namespace DaldaRo
{
	public interface ICommonProtocol : IBinaryWriteContract, IBinaryReadContract, ICommonBinaryContract
	{
		ushort Id { get; }
	}
}
