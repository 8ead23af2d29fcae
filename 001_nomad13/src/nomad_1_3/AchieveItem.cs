/*
 * Encodes one achievement entry as a binary message through the HSPXDR Serializer, with the
 * strings in UTF-8. GetLength, Save and Load each walk the same eight fields in the same fixed
 * order. Unless the sub-message flag is set, all three also handle a leading type ID, which is
 * written in network byte order and checked on load. The flag is state shared by those three
 * methods, so the writing side and the reading side must set it the same way before any of them is
 * called.
 */
using System.IO;
using System.Net;
using HSPXDR;
using HSPXDR.Translator;
namespace nomad_1_3
{
/// <summary>
///成就列表中每条成就的信息
/// </summary>
public sealed class AchieveItem : IMessage
{ 
	/// <summary>
	/// Written ahead of the fields when the message stands alone; Load throws if the first int it
	/// reads differs from this value.
	/// </summary>
	public const int nMsgID = 0x54caf2a;

	/// <summary>
	/// False after construction. When true, the type ID is left out of the length, the output and
	/// the input, so the peer must make the same choice or every following field is read four bytes
	/// off.
	/// </summary>
	private bool bSubMessageFlag;

	/// <summary>
	///成就ID
	/// </summary>
	public string achieveId;

	/// <summary>
	///成就名
	/// </summary>
	public string achieveName;

	/// <summary>
	///成就详细描述
	/// </summary>
	public string achieveDetailName;

	/// <summary>
	///成就对应分数
	/// </summary>
	public int achieveScore;

	/// <summary>
	///已达成成就图标url
	/// </summary>
	public string achievedIconUrl;

	/// <summary>
	///未达成成就图标url
	/// </summary>
	public string unachievedIconUrl;

	/// <summary>
	///是否已达成
	/// </summary>
	public bool achieved;

	/// <summary>
	///预留字段
	/// </summary>
	public string reserved;

	/// <summary>
	///构造函数
	/// </summary>
	public AchieveItem()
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
		return "AchieveItem";
	}

	/// <summary>
	///获取当前消息体的长度
	/// </summary>
	public override int GetLength()
	{
		int length = 0;
		// Must match the same test in Save, or the computed size differs from the bytes actually
		// written by the size of one int.
		if (!bSubMessageFlag)
		{
			length += Serializer.GetIntLength(nMsgID);
		}
		length += Serializer.GetStringLength(achieveId, "utf-8");
		length += Serializer.GetStringLength(achieveName, "utf-8");
		length += Serializer.GetStringLength(achieveDetailName, "utf-8");
		length += Serializer.GetIntLength(achieveScore);
		length += Serializer.GetStringLength(achievedIconUrl, "utf-8");
		length += Serializer.GetStringLength(unachievedIconUrl, "utf-8");
		length += Serializer.GetBooleanLength(achieved);
		length += Serializer.GetStringLength(reserved, "utf-8");
		return length;
	}

	/// <summary>
	///将当前消息序列化
	/// </summary>
	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			// HostToNetworkOrder makes the ID big-endian whatever the host is, so on a
			// little-endian machine the four bytes are reversed before being written.
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}
		// This sequence is the wire format; Load reads it back in exactly this order, so adding,
		// removing or moving a field has to be done in GetLength, Save and Load together.
		Serializer.SaveString(stream, achieveId, "utf-8");
		Serializer.SaveString(stream, achieveName, "utf-8");
		Serializer.SaveString(stream, achieveDetailName, "utf-8");
		Serializer.SaveInt(stream, achieveScore);
		Serializer.SaveString(stream, achievedIconUrl, "utf-8");
		Serializer.SaveString(stream, unachievedIconUrl, "utf-8");
		Serializer.SaveBoolean(stream, achieved);
		Serializer.SaveString(stream, reserved, "utf-8");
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
				// No field has been assigned yet when this throws, but the stream has already
				// moved past the four ID bytes.
				throw new XDRException("AchieveItem.Load() - Invalid message identifier");
			}
		}
		// Fields are overwritten one by one, so if a read fails partway, the earlier fields hold
		// new values and the later ones keep old ones.
		achieveId = Serializer.LoadString(stream, "utf-8");
		achieveName = Serializer.LoadString(stream, "utf-8");
		achieveDetailName = Serializer.LoadString(stream, "utf-8");
		achieveScore = Serializer.LoadInt(stream);
		achievedIconUrl = Serializer.LoadString(stream, "utf-8");
		unachievedIconUrl = Serializer.LoadString(stream, "utf-8");
		achieved = Serializer.LoadBoolean(stream);
		reserved = Serializer.LoadString(stream, "utf-8");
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
