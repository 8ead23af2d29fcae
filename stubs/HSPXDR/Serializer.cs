// Stands in for the HSPXDR library: XDR encoding of the field types that the nomad_1_3 messages
// hold. Every value is big-endian and takes a multiple of four bytes: int, sbyte and boolean one
// 4-byte word, long two, a string a 4-byte byte count and then its bytes padded with zeros to a
// multiple of four. A nested message is written without its id.
using System.IO;
using System.Net;
using System.Text;

namespace HSPXDR.Translator
{
    public static class Serializer
    {
        public static int GetIntLength(int value)
        {
            return 4;
        }

        public static int GetLongLength(long value)
        {
            return 8;
        }

        public static int GetSByteLength(sbyte value)
        {
            return 4;
        }

        public static int GetBooleanLength(bool value)
        {
            return 4;
        }

        public static int GetStringLength(string value, string encoding)
        {
            return 4 + Padded(GetBytes(value, encoding).Length);
        }

        public static int GetMessageLength(IMessage message)
        {
            bool flag = message.GetSubMessageFlag();
            message.SetSubMessageFlag(true);
            int length = message.GetLength();
            message.SetSubMessageFlag(flag);
            return length;
        }

        public static void SaveInt(BinaryWriter stream, int value)
        {
            stream.Write(IPAddress.HostToNetworkOrder(value));
        }

        public static void SaveLong(BinaryWriter stream, long value)
        {
            stream.Write(IPAddress.HostToNetworkOrder(value));
        }

        public static void SaveSByte(BinaryWriter stream, sbyte value)
        {
            SaveInt(stream, value);
        }

        public static void SaveBoolean(BinaryWriter stream, bool value)
        {
            SaveInt(stream, value ? 1 : 0);
        }

        public static void SaveString(BinaryWriter stream, string value, string encoding)
        {
            byte[] bytes = GetBytes(value, encoding);
            SaveInt(stream, bytes.Length);
            stream.Write(bytes);
            stream.Write(new byte[Padded(bytes.Length) - bytes.Length]);
        }

        public static void SaveMessage(BinaryWriter stream, IMessage message)
        {
            bool flag = message.GetSubMessageFlag();
            message.SetSubMessageFlag(true);
            message.Save(stream);
            message.SetSubMessageFlag(flag);
        }

        public static int LoadInt(BinaryReader stream)
        {
            return IPAddress.NetworkToHostOrder(stream.ReadInt32());
        }

        public static long LoadLong(BinaryReader stream)
        {
            return IPAddress.NetworkToHostOrder(stream.ReadInt64());
        }

        public static sbyte LoadSByte(BinaryReader stream)
        {
            return (sbyte)LoadInt(stream);
        }

        public static bool LoadBoolean(BinaryReader stream)
        {
            return LoadInt(stream) != 0;
        }

        public static string LoadString(BinaryReader stream, string encoding)
        {
            int length = LoadInt(stream);
            byte[] bytes = stream.ReadBytes(Padded(length));
            return Encoding.GetEncoding(encoding).GetString(bytes, 0, length);
        }

        public static void LoadMessage(BinaryReader stream, IMessage message)
        {
            bool flag = message.GetSubMessageFlag();
            message.SetSubMessageFlag(true);
            message.Load(stream);
            message.SetSubMessageFlag(flag);
        }

        // A null string is written as an empty one.
        static byte[] GetBytes(string value, string encoding)
        {
            return Encoding.GetEncoding(encoding).GetBytes(value ?? string.Empty);
        }

        static int Padded(int length)
        {
            return (length + 3) & ~3;
        }
    }
}
