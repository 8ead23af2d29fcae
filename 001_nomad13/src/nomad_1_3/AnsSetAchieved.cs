/*
 * Builds the response to an achievement update, and its body is only the header. GetLength, Save
 * and Load each handle an optional type ID and then the header. The private sub-message flag
 * decides whether that ID is present.
 */
using System.IO;
using System.Net;
using HSPXDR;
using HSPXDR.Translator;
namespace nomad_1_3
{
/// <summary>
///成就达成响应message
/// </summary>
public sealed class AnsSetAchieved : IMessage
{ 
	/// <summary>
	/// Written first and checked on Load unless the sub-message flag is set.
	/// </summary>
	public const int nMsgID = 0xe8ec96a;

	private bool bSubMessageFlag;

	/// <summary>
	///消息header
	/// </summary>
	public AnsHeader header = new AnsHeader();

	/// <summary>
	///构造函数
	/// </summary>
	public AnsSetAchieved()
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
		return "AnsSetAchieved";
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
		// The length is the optional ID plus whatever the Serializer reports for the header.
		length += Serializer.GetMessageLength(header);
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
		// The header is the entire body, so Load reads nothing after it.
		Serializer.SaveMessage(stream, header);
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
				throw new XDRException("AnsSetAchieved.Load() - Invalid message identifier");
			}
		}
		// The header object created by the field initializer is reused instead of being replaced.
		Serializer.LoadMessage(stream, header);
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
