/*
 * Declares a contract for types that write themselves to a BinaryWriter.
 */
using System.IO;

namespace DaldaRo
{
	public interface IBinaryWriteContract
	{
		void Write(BinaryWriter writer);
	}
}
