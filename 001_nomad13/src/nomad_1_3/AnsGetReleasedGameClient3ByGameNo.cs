/*
 * Holds a reply made of a header and a list of GameClient3 records, and sizes, writes and reads it
 * on a binary stream. All three methods handle the optional message ID, the header, a 4-byte count
 * and then each record in the same order, which sets the byte layout. Apart from the game-number
 * list and map, whose reads and writes must stay aligned, nothing else in these methods depends on
 * field order.
 */
namespace nomad_1_3 {

using System;
using System.Net;
using System.Collections.Generic;
using System.IO;
using HSPXDR;
using Serializer = HSPXDR.Translator.Serializer;

public sealed class AnsGetReleasedGameClient3ByGameNo : IMessage
{
	/// <summary>
	/// Save writes this value first and Load checks it first, so a stream with any other leading
	/// integer is rejected.
	/// </summary>
	public const int nMsgID = 257711338;

	private bool bSubMessageFlag;
	public AnsHeader header = new AnsHeader();
	public List<GameClient3> gameClientList = new List<GameClient3>();

	public AnsGetReleasedGameClient3ByGameNo() {
		bSubMessageFlag = false;
	}

	public override int GetID() {
		return nMsgID;
	}

	public override string GetName() {
		return "AnsGetReleasedGameClient3ByGameNo";
	}

	public override int GetLength() {
		int len = 0;

		if (!bSubMessageFlag) {
			len += Serializer.GetIntLength(nMsgID);
		}

		len += Serializer.GetMessageLength(header);

		// These four bytes hold the count that Save writes as a raw big-endian Int32.
		len += 4;
		foreach (GameClient3 t in gameClientList) {
			len += Serializer.GetMessageLength(t);
		}

		return len;
	}

	public override void Save(BinaryWriter stream) {
		if (!bSubMessageFlag) {
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}

		Serializer.SaveMessage(stream, header);
		// The count is written before any record so that Load knows how many nested messages to
		// read. For example, five records give the bytes 00 00 00 05.
		stream.Write(IPAddress.HostToNetworkOrder(gameClientList.Count));
		foreach (GameClient3 t in gameClientList) {
			Serializer.SaveMessage(stream, t);
		}

	}

	public override void Load(BinaryReader stream) {
		if (!bSubMessageFlag) {
			int msgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (msgID != nMsgID) {
				throw new XDRException("AnsGetReleasedGameClient3ByGameNo.Load() - Invalid message identifier");
			}
		}

		Serializer.LoadMessage(stream, header);
		int gameClientList_size = IPAddress.NetworkToHostOrder(stream.ReadInt32());
		// Clearing first makes Load replace, not extend, a list left from earlier use. A count of
		// zero or less loads nothing.
		gameClientList.Clear();
		for (int gameClientList_i = 0; gameClientList_i < gameClientList_size; ++gameClientList_i) {
			GameClient3 gameClientList_item = new GameClient3();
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
