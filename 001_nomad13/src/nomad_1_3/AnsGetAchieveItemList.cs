/*
 * Builds the response that returns a list of achievement entries. The body is a header message
 * followed by a big-endian element count and then each AchieveItem, encoded one after another.
 * GetLength adds up the same parts Save writes, and Load rebuilds the list in the order it was
 * written. The optional leading type ID is controlled by the private sub-message flag, as in the
 * other messages.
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
///获取成就列表响应message
/// </summary>
public sealed class AnsGetAchieveItemList : IMessage
{ 
	public const int nMsgID = 0xc8efc6a;

	private bool bSubMessageFlag;

	/// <summary>
	///消息header
	/// </summary>
	public AnsHeader header = new AnsHeader();

	/// <summary>
	///成就列表
	/// </summary>
	public List<nomad_1_3.AchieveItem> achieveItemList = new List<nomad_1_3.AchieveItem>();

	/// <summary>
	///构造函数
	/// </summary>
	public AnsGetAchieveItemList()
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
		return "AnsGetAchieveItemList";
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
		// Accounts for the count prefix, which Save writes with BinaryWriter.Write(int) as four
		// bytes; for example, three items give the ID, the header, 4, and the three item lengths.
		length += 4;
		foreach (var item1 in achieveItemList)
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
		// The count is written directly in network order rather than through the Serializer; Load
		// reads it back the same way.
		stream.Write(IPAddress.HostToNetworkOrder(achieveItemList.Count));
		foreach (var item1 in achieveItemList)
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
				throw new XDRException("AnsGetAchieveItemList.Load() - Invalid message identifier");
			}
		}
		Serializer.LoadMessage(stream, header);
		// Clearing first means a reused object does not keep entries from an earlier Load.
		achieveItemList.Clear();
		// A count of zero or less makes the loop below run no times and leaves the list empty.
		int size1 = IPAddress.NetworkToHostOrder(stream.ReadInt32());
		for (int i = 0; i < size1; ++i)
		{
			// Each entry gets its own new AchieveItem, so entries share no state with one another.
			nomad_1_3.AchieveItem value1 = new nomad_1_3.AchieveItem();
			Serializer.LoadMessage(stream, value1 as IMessage);
			achieveItemList.Add(value1);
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
