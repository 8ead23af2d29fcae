/*
 * Builds the response that returns game numbers and a notify address string for each game. Its
 * layout is the header, a count-prefixed list of ints, and then a count-prefixed sequence of int
 * keys, each followed by its UTF-8 string. GetLength, Save and Load walk these parts in the same
 * order. The list and the map are written separately, and nothing here checks that they agree.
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
///AP向C端响应获取游戏上报地址
/// </summary>
public sealed class AnsGetGameNotifyAddress : IMessage
{ 
	/// <summary>
	/// Written first and checked on Load unless the sub-message flag is set.
	/// </summary>
	public const int nMsgID = 0xa43485a;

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
	///本次返回的游戏上报地址
	/// </summary>
	public Dictionary<int, string> gameNotifyAddressMap = new Dictionary<int, string>();

	/// <summary>
	///构造函数
	/// </summary>
	public AnsGetGameNotifyAddress()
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
		return "AnsGetGameNotifyAddress";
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
		// This count prefix belongs to gameNoList; the next one belongs to the map.
		length += 4;
		foreach (var item1 in gameNoList)
		{
			length += Serializer.GetIntLength(item1);
		}
		// With one game number and one map entry, the body after the header is 4 plus one int,
		// then 4 plus one key int and the encoded length of that address string.
		length += 4;
		foreach (var item1 in gameNotifyAddressMap)
		{
			length += Serializer.GetIntLength(item1.Key);
			// Strings are sized as UTF-8, matching SaveString and LoadString, so non-ASCII text
			// counts by its encoded bytes.
			length += Serializer.GetStringLength(item1.Value, "utf-8");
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
		stream.Write(IPAddress.HostToNetworkOrder(gameNotifyAddressMap.Count));
		// Pairs are written in the dictionary's enumeration order.
		foreach (var item1 in gameNotifyAddressMap)
		{
			Serializer.SaveInt(stream, item1.Key);
			Serializer.SaveString(stream, item1.Value, "utf-8");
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
				throw new XDRException("AnsGetGameNotifyAddress.Load() - Invalid message identifier");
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
		// The map is cleared so a reused object does not keep addresses from an earlier Load.
		gameNotifyAddressMap.Clear();
		int size2 = IPAddress.NetworkToHostOrder(stream.ReadInt32());
		for (int i = 0; i < size2; ++i)
		{
			int key1 = Serializer.LoadInt(stream);
			string value1 = Serializer.LoadString(stream, "utf-8");
			// A repeated key in the stream makes Dictionary.Add throw, leaving the pairs read
			// before it in the map.
			gameNotifyAddressMap.Add(key1,value1);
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
