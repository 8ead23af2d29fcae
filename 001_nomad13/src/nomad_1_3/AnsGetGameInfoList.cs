/*
 * Holds a reply made of a header and a list of GameInfo records, and sizes, writes and reads it on
 * a binary stream. GetLength, Save and Load all go through the fields in one order: the optional
 * message ID, the header, a 4-byte element count, then each nested record. GetLength has to report
 * the bytes Save writes, so any field added to one of the three methods must be added to all of
 * them.
 */
namespace nomad_1_3 {

using System;
using System.Net;
using System.Collections.Generic;
using System.IO;
using HSPXDR;
using Serializer = HSPXDR.Translator.Serializer;

public sealed class AnsGetGameInfoList : IMessage
{
	/// <summary>
	/// Save writes this value first and Load checks it first, so a stream with any other leading
	/// integer is rejected.
	/// </summary>
	public const int nMsgID = 227867898;

	private bool bSubMessageFlag;
	public AnsHeader header = new AnsHeader();
	public List<GameInfo> gameInfoList = new List<GameInfo>();

	public AnsGetGameInfoList() {
		bSubMessageFlag = false;
	}

	public override int GetID() {
		return nMsgID;
	}

	public override string GetName() {
		return "AnsGetGameInfoList";
	}

	public override int GetLength() {
		int len = 0;

		if (!bSubMessageFlag) {
			len += Serializer.GetIntLength(nMsgID);
		}

		len += Serializer.GetMessageLength(header);

		// These four bytes hold the element count, which Save writes as a raw Int32 rather than
		// through the serializer.
		len += 4;
		foreach (GameInfo t in gameInfoList) {
			len += Serializer.GetMessageLength(t);
		}

		return len;
	}

	public override void Save(BinaryWriter stream) {
		if (!bSubMessageFlag) {
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}

		Serializer.SaveMessage(stream, header);
		// The count is sent big-endian, so with three entries the bytes are 00 00 00 03.
		stream.Write(IPAddress.HostToNetworkOrder(gameInfoList.Count));
		foreach (GameInfo t in gameInfoList) {
			Serializer.SaveMessage(stream, t);
		}

	}

	public override void Load(BinaryReader stream) {
		if (!bSubMessageFlag) {
			int msgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (msgID != nMsgID) {
				throw new XDRException("AnsGetGameInfoList.Load() - Invalid message identifier");
			}
		}

		Serializer.LoadMessage(stream, header);
		int gameInfoList_size = IPAddress.NetworkToHostOrder(stream.ReadInt32());
		// Clearing first makes Load replace any entries left from earlier use of this object. A
		// count of zero or less leaves the list empty.
		gameInfoList.Clear();
		for (int gameInfoList_i = 0; gameInfoList_i < gameInfoList_size; ++gameInfoList_i) {
			GameInfo gameInfoList_item = new GameInfo();
			Serializer.LoadMessage(stream, gameInfoList_item);
			gameInfoList.Add(gameInfoList_item);
		}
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
