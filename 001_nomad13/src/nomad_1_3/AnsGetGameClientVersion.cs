/*
 * Builds the response that returns client version entries for one game and operating system. Its
 * layout is the header, two ints and a big-endian count, followed by each GameClientVersion
 * encoded through the Serializer. GetLength, Save and Load traverse these parts in the same order.
 * The private sub-message flag controls the optional leading type ID.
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
///AP向C端响应获取各平台游戏客户端版本 的请求
/// </summary>
public sealed class AnsGetGameClientVersion : IMessage
{ 
	/// <summary>
	/// Written first and checked on Load unless the sub-message flag is set.
	/// </summary>
	public const int nMsgID = 0xd6ec70a;

	private bool bSubMessageFlag;

	/// <summary>
	///消息header
	/// </summary>
	public AnsHeader header = new AnsHeader();

	/// <summary>
	///游戏编号
	/// </summary>
	public int gameNo;

	/// <summary>
	///操作系统类型
	/// </summary>
	public int osNo;

	/// <summary>
	///游戏版本，目前只要一个，
	/// </summary>
	public List<nomad_1_3.GameClientVersion> clientList = new List<nomad_1_3.GameClientVersion>();

	/// <summary>
	///构造函数
	/// </summary>
	public AnsGetGameClientVersion()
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
		return "AnsGetGameClientVersion";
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
		// The order here is header, gameNo, osNo, count, then entries; it must stay identical in
		// Save and Load.
		length += Serializer.GetMessageLength(header);
		length += Serializer.GetIntLength(gameNo);
		length += Serializer.GetIntLength(osNo);
		// Adds four bytes for the list count; with one entry the total is the ID, the header, two
		// ints, 4, and that entry's length.
		length += 4;
		foreach (var item1 in clientList)
		{
			length += Serializer.GetMessageLength(item1);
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
		Serializer.SaveInt(stream, gameNo);
		Serializer.SaveInt(stream, osNo);
		// The count goes out through BinaryWriter.Write in network order, not through
		// Serializer.SaveInt.
		stream.Write(IPAddress.HostToNetworkOrder(clientList.Count));
		foreach (var item1 in clientList)
		{
			Serializer.SaveMessage(stream, item1);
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
				throw new XDRException("AnsGetGameClientVersion.Load() - Invalid message identifier");
			}
		}
		Serializer.LoadMessage(stream, header);
		gameNo = Serializer.LoadInt(stream);
		osNo = Serializer.LoadInt(stream);
		// Clearing first keeps a repeated Load from appending to entries from an earlier call.
		clientList.Clear();
		// A count of zero or less leaves clientList empty because the loop runs no times.
		int size1 = IPAddress.NetworkToHostOrder(stream.ReadInt32());
		for (int i = 0; i < size1; ++i)
		{
			// Each entry is a fresh GameClientVersion, so entries share no state.
			nomad_1_3.GameClientVersion value1 = new nomad_1_3.GameClientVersion();
			Serializer.LoadMessage(stream, value1 as IMessage);
			clientList.Add(value1);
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
