/*
 * Holds a reply made of a header and a list of GameClient2 records, and sizes, writes and reads it
 * on a binary stream. The three methods share one field order: the optional message ID, the
 * header, a 4-byte count, then each record. When the sub-message flag is set, the ID is left out
 * of all three alike, so writer and reader must agree on that flag.
 */
namespace nomad_1_3 {

using System;
using System.Net;
using System.Collections.Generic;
using System.IO;
using HSPXDR;
using Serializer = HSPXDR.Translator.Serializer;

public sealed class AnsGetSvcGameClient2List : IMessage
{
	/// <summary>
	/// Save writes this value first and Load checks it first, so a stream with any other leading
	/// integer is rejected.
	/// </summary>
	public const int nMsgID = 242486394;

	private bool bSubMessageFlag;
	public AnsHeader header = new AnsHeader();
	public List<GameClient2> gameClientList = new List<GameClient2>();

	public AnsGetSvcGameClient2List() {
		bSubMessageFlag = false;
	}

	public override int GetID() {
		return nMsgID;
	}

	public override string GetName() {
		return "AnsGetSvcGameClient2List";
	}

	public override int GetLength() {
		int len = 0;

		if (!bSubMessageFlag) {
			len += Serializer.GetIntLength(nMsgID);
		}

		len += Serializer.GetMessageLength(header);

		// These four bytes match the raw Int32 count that Save writes ahead of the records.
		len += 4;
		foreach (GameClient2 t in gameClientList) {
			len += Serializer.GetMessageLength(t);
		}

		return len;
	}

	public override void Save(BinaryWriter stream) {
		if (!bSubMessageFlag) {
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}

		Serializer.SaveMessage(stream, header);
		// The count is sent big-endian, so four records are announced as 00 00 00 04.
		stream.Write(IPAddress.HostToNetworkOrder(gameClientList.Count));
		foreach (GameClient2 t in gameClientList) {
			Serializer.SaveMessage(stream, t);
		}

	}

	public override void Load(BinaryReader stream) {
		if (!bSubMessageFlag) {
			int msgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (msgID != nMsgID) {
				throw new XDRException("AnsGetSvcGameClient2List.Load() - Invalid message identifier");
			}
		}

		Serializer.LoadMessage(stream, header);
		int gameClientList_size = IPAddress.NetworkToHostOrder(stream.ReadInt32());
		// Clearing first makes Load replace earlier contents. A zero or negative count leaves the
		// list empty.
		gameClientList.Clear();
		for (int gameClientList_i = 0; gameClientList_i < gameClientList_size; ++gameClientList_i) {
			GameClient2 gameClientList_item = new GameClient2();
			Serializer.LoadMessage(stream, gameClientList_item);
			gameClientList.Add(gameClientList_item);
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
