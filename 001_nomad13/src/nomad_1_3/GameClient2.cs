/*
 * Holds one game client record, a nested GameInfo followed by an integer and five strings, and
 * sizes, writes and reads it on a binary stream. Strings go through the serializer with the utf-8
 * encoding, and the three methods handle the fields in one fixed order, which is the wire layout.
 * Instances of this class serve as elements of the GameClient2 lists and maps in the reply
 * messages.
 */
namespace nomad_1_3 {
using System.Net;
using System.IO;
using HSPXDR;
using Serializer = HSPXDR.Translator.Serializer;

public sealed class GameClient2 : IMessage
{
	public const int nMsgID = 104442938;

	private bool bSubMessageFlag;
	/// <summary>
	/// This is created up front so that Load can fill the existing instance through
	/// Serializer.LoadMessage.
	/// </summary>
	public GameInfo info = new GameInfo();
	public int osNo;
	public string bundleId;
	public string customUrl;
	public string statusCode;
	public string marketUrl;
	public string reserved;

	public GameClient2() {
		bSubMessageFlag = false;
	}

	public override int GetID() {
		return nMsgID;
	}

	public override string GetName() {
		return "GameClient2";
	}

	public override int GetLength() {
		int len = 0;

		if (!bSubMessageFlag) {
			len += Serializer.GetIntLength(nMsgID);
		}

		len += Serializer.GetMessageLength(info);
		len += Serializer.GetIntLength(osNo);
		// Each string is sized with the same utf-8 encoding that Save uses. A different encoding
		// here would make the reported length disagree with the bytes written.
		len += Serializer.GetStringLength(bundleId, "utf-8");
		len += Serializer.GetStringLength(customUrl, "utf-8");
		len += Serializer.GetStringLength(statusCode, "utf-8");
		len += Serializer.GetStringLength(marketUrl, "utf-8");
		len += Serializer.GetStringLength(reserved, "utf-8");

		return len;
	}

	public override void Save(BinaryWriter stream) {
		if (!bSubMessageFlag) {
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}

		Serializer.SaveMessage(stream, info);
		Serializer.SaveInt(stream, osNo);
		Serializer.SaveString(stream, bundleId, "utf-8");
		Serializer.SaveString(stream, customUrl, "utf-8");
		Serializer.SaveString(stream, statusCode, "utf-8");
		Serializer.SaveString(stream, marketUrl, "utf-8");
		Serializer.SaveString(stream, reserved, "utf-8");

	}

	public override void Load(BinaryReader stream) {
		if (!bSubMessageFlag) {
			// When the sub-message flag is set, no ID comes before the fields, so reading starts
			// directly with info.
			int msgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (msgID != nMsgID) {
				throw new XDRException("GameClient2.Load() - Invalid message identifier");
			}
		}

		// Fields are read in exactly Save's order. Moving one field in either method shifts every
		// field after it.
		Serializer.LoadMessage(stream, info);
		osNo = Serializer.LoadInt(stream);
		bundleId = Serializer.LoadString(stream, "utf-8");
		customUrl = Serializer.LoadString(stream, "utf-8");
		statusCode = Serializer.LoadString(stream, "utf-8");
		marketUrl = Serializer.LoadString(stream, "utf-8");
		reserved = Serializer.LoadString(stream, "utf-8");
	}

  /* This is used internally by the framework. Do not call it. */
  public override void SetSubMessageFlag(bool bSubMessageFlag) {
		this.bSubMessageFlag = bSubMessageFlag;
	}
	
  /* This is used internally by the framework. Do not call it. */
  public override bool GetSubMessageFlag() {
        return bSubMessageFlag;
	}
}

}
