/*
 * Builds the response that carries a header and two integer achievement totals. On the wire the
 * header comes first and is followed by the score and then the count. GetLength, Save and Load
 * must all follow that order, and the private sub-message flag decides whether a type ID precedes
 * it.
 */
using System.IO;
using System.Net;
using HSPXDR;
using HSPXDR.Translator;
namespace nomad_1_3
{
/// <summary>
///获取成就点响应message
/// </summary>
public sealed class AnsGetAchieveTotal : IMessage
{ 
	/// <summary>
	/// Emitted before the header and checked on Load when the message is not flagged as a
	/// sub-message.
	/// </summary>
	public const int nMsgID = 0x6b07c1a;

	private bool bSubMessageFlag;

	/// <summary>
	///已获取的成就点
	/// </summary>
	public int achievedTotalScore;

	/// <summary>
	///已获取的成就个数
	/// </summary>
	public int achievedTotalCount;

	/// <summary>
	///消息header
	/// </summary>
	public AnsHeader header = new AnsHeader();

	/// <summary>
	///构造函数
	/// </summary>
	public AnsGetAchieveTotal()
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
		return "AnsGetAchieveTotal";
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
		// The header is encoded before the two ints even though it is declared after them;
		// declaration order has no effect on the wire layout.
		length += Serializer.GetMessageLength(header);
		length += Serializer.GetIntLength(achievedTotalScore);
		length += Serializer.GetIntLength(achievedTotalCount);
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
		// The score is written before the count; Load relies on the same order.
		Serializer.SaveInt(stream, achievedTotalScore);
		Serializer.SaveInt(stream, achievedTotalCount);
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
				throw new XDRException("AnsGetAchieveTotal.Load() - Invalid message identifier");
			}
		}
		// Load reuses the header object created by the field initializer instead of allocating a
		// new one.
		Serializer.LoadMessage(stream, header);
		achievedTotalScore = Serializer.LoadInt(stream);
		achievedTotalCount = Serializer.LoadInt(stream);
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
