/*
 * Builds the response that returns game numbers together with game details keyed by number. Its
 * layout is the header, a count-prefixed list of ints, and then a count-prefixed sequence of key
 * and GameInfo pairs. GetLength, Save and Load walk these parts in the same order. The list and
 * the map are written independently, so nothing in this code requires the map keys to match the
 * list.
 */
using System;
using System.IO;
using System.Net;
using System.Collections.Generic;
using HSPXDR;
using HSPXDR.Translator;
namespace nomad_1_3
{
/// <summary>
///この消息用于AP向C端发送请求的响应
/// </summary>
public sealed class AnsGetGameInfoListByGameNo : IMessage
{ 
	/// <summary>
	/// Written first and checked on Load unless the sub-message flag is set.
	/// </summary>
	public const int nMsgID = 0x362dbea;

	private bool bSubMessageFlag;

	/// <summary>
	///消息header
	/// </summary>
	public AnsHeader header = new AnsHeader();

	/// <summary>
	///本次返回的游戏列表
	/// </summary>
	public List<int> gameNoList = new List<int>();

	/// <summary>
	///本次返回的游戏信息
	/// </summary>
	public Dictionary<int, nomad_1_3.GameInfo> gameInfoMap = new Dictionary<int, nomad_1_3.GameInfo>();

	/// <summary>
	///构造函数
	/// </summary>
	public AnsGetGameInfoListByGameNo()
	{
		bSubMessageFlag = false;
	}

	/// <summary>
	///获取当前消息的类型ID
	/// </summary>
	public override int GetID()
	{
		return nMsgID;
	}

	/// <summary>
	///获取当前消息的message名字
	/// </summary>
	public override string GetName()
	{
		return "AnsGetGameInfoListByGameNo";
	}

	/// <summary>
	///获取当前消息体的长度
	/// </summary>
	public override int GetLength()
	{
		int length = 0;
		if (!bSubMessageFlag)
		{
			length += Serializer.GetIntLength(nMsgID);
		}
		length += Serializer.GetMessageLength(header);
		// This four-byte count prefix is written for the list; the second prefix below is for the
		// map.
		length += 4;
		foreach (var item1 in gameNoList)
		{
			length += Serializer.GetIntLength(item1);
		}
		// With two game numbers and two map entries, the body after the header is 4 plus two ints,
		// then 4 plus two key ints and two GameInfo lengths.
		length += 4;
		foreach (var item1 in gameInfoMap)
		{
			length += Serializer.GetIntLength(item1.Key);
			length += Serializer.GetMessageLength(item1.Value);
		}
		return length;
	}

	/// <summary>
	///将当前消息序列化
	/// </summary>
	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}
		Serializer.SaveMessage(stream, header);
		stream.Write(IPAddress.HostToNetworkOrder(gameNoList.Count));
		foreach (var item1 in gameNoList)
		{
			Serializer.SaveInt(stream, item1);
		}
		stream.Write(IPAddress.HostToNetworkOrder(gameInfoMap.Count));
		// Entries go out in the dictionary's enumeration order, so the wire order of pairs is not
		// guaranteed to follow the list.
		foreach (var item1 in gameInfoMap)
		{
			Serializer.SaveInt(stream, item1.Key);
			Serializer.SaveMessage(stream, item1.Value);
		}
	}

	/// <summary>
	///通过反序列化对当前消息进行初始化
	/// </summary>
	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int msgId = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (msgId != nMsgID)
			{
				throw new XDRException("AnsGetGameInfoListByGameNo.Load() - Invalid message identifier");
			}
		}
		Serializer.LoadMessage(stream, header);
		gameNoList.Clear();
		int size1 = IPAddress.NetworkToHostOrder(stream.ReadInt32());
		for (int i = 0; i < size1; ++i)
		{
		int value1 = Serializer.LoadInt(stream);
		gameNoList.Add(value1);
		}
		// The map is cleared so entries from a previous Load do not survive.
		gameInfoMap.Clear();
		// A count of zero or less leaves the map empty.
		int size2 = IPAddress.NetworkToHostOrder(stream.ReadInt32());
		for (int i = 0; i < size2; ++i)
		{
			int key1 = Serializer.LoadInt(stream);
			nomad_1_3.GameInfo value1 = new nomad_1_3.GameInfo();
			Serializer.LoadMessage(stream, value1 as IMessage);
			// Dictionary.Add throws if the stream repeats a key, leaving the map holding the pairs
			// read before the duplicate.
			gameInfoMap.Add(key1,value1);
		}
	}

	/// <summary>
	///设置是否为子消息标志
	/// </summary>
	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}

	/// <summary>
	///获取是否为子消息标志
	/// </summary>
	public override bool GetSubMessageFlag()
	{
		return bSubMessageFlag;
	}
}
}
