/*
 * Holds a reply made of a header, a list of game numbers and a map from integer keys to
 * GameClient2 records, and sizes, writes and reads it on a binary stream. The list and the map go
 * out as two separate sections, list first, each preceded by its count as a big-endian Int32.
 * GetLength, Save and Load must visit the fields in the same order, because the reader has no
 * other way to find where one field ends and the next begins.
 */
namespace nomad_1_3 {

using System;
using System.Net;
using System.Collections.Generic;
using System.IO;
using HSPXDR;
using Serializer = HSPXDR.Translator.Serializer;

public sealed class AnsGetReleasedGameClient2ByGameNo : IMessage
{
	public const int nMsgID = 142175082;

	private bool bSubMessageFlag;
	public AnsHeader header = new AnsHeader();
	public List<int> gameNoList = new List<int>();
	/// <summary>
	/// Keys are written and read as plain integers. Nothing in this class ties them to the values
	/// in gameNoList.
	/// </summary>
	public Dictionary<int, GameClient2> gameClientMap = new Dictionary<int, GameClient2>();

	public AnsGetReleasedGameClient2ByGameNo() {
		bSubMessageFlag = false;
	}

	public override int GetID() {
		return nMsgID;
	}

	public override string GetName() {
		return "AnsGetReleasedGameClient2ByGameNo";
	}

	public override int GetLength() {
		int len = 0;

		if (!bSubMessageFlag) {
			len += Serializer.GetIntLength(nMsgID);
		}

		len += Serializer.GetMessageLength(header);

		len += 4;
		foreach (int t in gameNoList) {
			len += Serializer.GetIntLength(t);
		}

		// These four bytes hold the map's entry count. Each entry then adds its key's integer
		// length plus its value's message length.
		len += 4;
		foreach (KeyValuePair<int, GameClient2> kv in gameClientMap) {
			len += Serializer.GetIntLength(kv.Key);
			len += Serializer.GetMessageLength(kv.Value);
		}

		return len;
	}

	public override void Save(BinaryWriter stream) {
		if (!bSubMessageFlag) {
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}

		Serializer.SaveMessage(stream, header);
		stream.Write(IPAddress.HostToNetworkOrder(gameNoList.Count));
		foreach (int t in gameNoList) {
			Serializer.SaveInt(stream, t);
		}

		stream.Write(IPAddress.HostToNetworkOrder(gameClientMap.Count));
		// Entries are written in the dictionary's enumeration order, and each key is followed
		// directly by its value message.
		foreach (KeyValuePair<int, GameClient2> kv in gameClientMap) {
			Serializer.SaveInt(stream, kv.Key);
			Serializer.SaveMessage(stream, kv.Value);
		}

	}

	public override void Load(BinaryReader stream) {
		if (!bSubMessageFlag) {
			int msgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (msgID != nMsgID) {
				throw new XDRException("AnsGetReleasedGameClient2ByGameNo.Load() - Invalid message identifier");
			}
		}

		Serializer.LoadMessage(stream, header);
		int gameNoList_size = IPAddress.NetworkToHostOrder(stream.ReadInt32());
		gameNoList.Clear();
		for (int gameNoList_i = 0; gameNoList_i < gameNoList_size; ++gameNoList_i) {
			int gameNoList_item = Serializer.LoadInt(stream);
			gameNoList.Add(gameNoList_item);
		}

		int gameClientMap_size = IPAddress.NetworkToHostOrder(stream.ReadInt32());
		// Clearing first leaves a reused object with only the entries loaded from this stream.
		gameClientMap.Clear();
		for (int gameClientMap_i = 0; gameClientMap_i < gameClientMap_size; ++gameClientMap_i) {
			int gameClientMap_k = Serializer.LoadInt(stream);
			GameClient2 gameClientMap_v = new GameClient2();
			Serializer.LoadMessage(stream, gameClientMap_v);
			// Dictionary.Add throws ArgumentException if the stream repeats a key, which stops
			// Load part way through.
			gameClientMap.Add(gameClientMap_k, gameClientMap_v);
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
