/*
 * Builds the response that returns a list of game numbers. Its body is the header followed by a
 * big-endian count and then each number written as an int. GetLength, Save and Load follow that
 * same order. The private sub-message flag decides whether a type ID is written and checked first.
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
///AP向C端响应按渠道号获取游戏列表的请求
/// </summary>
public sealed class AnsGetGameNoListByIdpChannelId : IMessage
{ 
	/// <summary>
	/// Written first and checked on Load unless the sub-message flag is set.
	/// </summary>
	public const int nMsgID = 0x3f2367a;

	private bool bSubMessageFlag;

	/// <summary>
	///消息header
	/// </summary>
	public AnsHeader header = new AnsHeader();

	/// <summary>
	///游戏列表
	/// </summary>
	public List<int> gameNoList = new List<int>();

	/// <summary>
	///构造函数
	/// </summary>
	public AnsGetGameNoListByIdpChannelId()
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
		return "AnsGetGameNoListByIdpChannelId";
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
		// Four bytes for the count prefix; for example, five numbers give the ID, the header, 4,
		// and five int lengths.
		length += 4;
		foreach (var item1 in gameNoList)
		{
			length += Serializer.GetIntLength(item1);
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
		// The count is written as a raw big-endian int rather than through Serializer.SaveInt, and
		// Load reads it the same raw way.
		stream.Write(IPAddress.HostToNetworkOrder(gameNoList.Count));
		foreach (var item1 in gameNoList)
		{
			Serializer.SaveInt(stream, item1);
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
				throw new XDRException("AnsGetGameNoListByIdpChannelId.Load() - Invalid message identifier");
			}
		}
		Serializer.LoadMessage(stream, header);
		// Clearing first means a repeated Load replaces the list rather than appending to it.
		gameNoList.Clear();
		// A count of zero or less makes the loop run no times, so the list ends up empty.
		int size1 = IPAddress.NetworkToHostOrder(stream.ReadInt32());
		for (int i = 0; i < size1; ++i)
		{
		int value1 = Serializer.LoadInt(stream);
		gameNoList.Add(value1);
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
