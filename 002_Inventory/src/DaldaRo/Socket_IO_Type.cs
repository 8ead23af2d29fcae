/*
 * Enumerates socket operation kinds with explicit values from zero through four.
 */
namespace DaldaRo
{
	public enum Socket_IO_Type
	{
		IO_Bind = 0x00000000,
		IO_Accept = 0x00000001,
		IO_Connect = 0x00000002,
		IO_Read = 0x00000003,
		IO_Write = 0x00000004,
	}
}
