/*
 * Declares a contract for types that fill themselves from a BinaryReader.
 */
using System.IO;

namespace DaldaRo
{
	public interface IBinaryReadContract
	{
		void Read(BinaryReader reader);
	}
}
