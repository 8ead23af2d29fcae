/*
 * Holds four string fields and sizes, writes and reads them on a binary stream, each as utf-8
 * through the serializer. A standalone instance starts with its message ID. With the sub-message
 * flag set, the ID is left out of the length, the output and the expected input alike. The field
 * order in GetLength, Save and Load is the wire layout, so all three must change together.
 */
namespace nomad_1_3 {
using System.Net;
using System.IO;
using HSPXDR;
using Serializer = HSPXDR.Translator.Serializer;

public sealed class GameClient3 : IMessage
{
	public const int nMsgID = 257084906;

	private bool bSubMessageFlag;
	public string marketUrl;
	public string osType;
	public string deviceType;
	public string marketType;

	public GameClient3() {
		bSubMessageFlag = false;
	}

	public override int GetID() {
		return nMsgID;
	}

	public override string GetName() {
		return "GameClient3";
	}

	public override int GetLength() {
		int len = 0;

		if (!bSubMessageFlag) {
			len += Serializer.GetIntLength(nMsgID);
		}

		// Each string's size depends on its utf-8 encoding, so GetLength must use the same
		// encoding name as Save.
		len += Serializer.GetStringLength(marketUrl, "utf-8");
		len += Serializer.GetStringLength(osType, "utf-8");
		len += Serializer.GetStringLength(deviceType, "utf-8");
		len += Serializer.GetStringLength(marketType, "utf-8");

		return len;
	}

	public override void Save(BinaryWriter stream) {
		if (!bSubMessageFlag) {
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}

		Serializer.SaveString(stream, marketUrl, "utf-8");
		Serializer.SaveString(stream, osType, "utf-8");
		Serializer.SaveString(stream, deviceType, "utf-8");
		Serializer.SaveString(stream, marketType, "utf-8");

	}

	public override void Load(BinaryReader stream) {
		if (!bSubMessageFlag) {
			int msgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (msgID != nMsgID) {
				throw new XDRException("GameClient3.Load() - Invalid message identifier");
			}
		}

		// Fields are read in Save's order. Because all four have one type, a stream written in
		// another order could load values into the wrong fields.
		marketUrl = Serializer.LoadString(stream, "utf-8");
		osType = Serializer.LoadString(stream, "utf-8");
		deviceType = Serializer.LoadString(stream, "utf-8");
		marketType = Serializer.LoadString(stream, "utf-8");
	}

  /* This is used internally by the framework. Do not call it. */
  public override void SetSubMessageFlag(bool bSubMessageFlag) {
		// This flag decides whether an ID comes first, so if writer and reader disagree on it,
		// Load misreads the leading bytes.
		this.bSubMessageFlag = bSubMessageFlag;
	}
	
  /* This is used internally by the framework. Do not call it. */
  public override bool GetSubMessageFlag() {
        return bSubMessageFlag;
	}
}

}
