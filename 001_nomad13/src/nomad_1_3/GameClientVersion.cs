/*
 * Encodes one client version entry as three UTF-8 strings, preceded by a type ID unless the
 * sub-message flag is set. GetLength, Save and Load all visit gameVer, platformVer and reserved in
 * that order.
 */
using System.IO;
using System.Net;
using HSPXDR;
using HSPXDR.Translator;
namespace nomad_1_3
{
public sealed class GameClientVersion : IMessage
{ 
	/// <summary>
	/// Written first and checked on Load when the message stands alone.
	/// </summary>
	public const int nMsgID = 0x10d87ca;

	/// <summary>
	/// False after construction; when true, the ID prefix is skipped in length, output and input
	/// alike.
	/// </summary>
	private bool bSubMessageFlag;

	/// <summary>
	///游戏客户端版本号
	/// </summary>
	public string gameVer;

	/// <summary>
	///平台版本号
	/// </summary>
	public string platformVer;

	/// <summary>
	/// Sized, written and read like the other two strings; nothing in this class interprets its
	/// content.
	/// </summary>
	public string reserved;

	/// <summary>
	///构造函数
	/// </summary>
	public GameClientVersion()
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
		return "GameClientVersion";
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
		// This must follow the same field order as Save and Load so the reported size equals the
		// bytes written.
		length += Serializer.GetStringLength(gameVer, "utf-8");
		length += Serializer.GetStringLength(platformVer, "utf-8");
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
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}
		Serializer.SaveString(stream, gameVer, "utf-8");
		Serializer.SaveString(stream, platformVer, "utf-8");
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
				// Thrown before any string is assigned, so the earlier values remain.
				throw new XDRException("GameClientVersion.Load() - Invalid message identifier");
			}
		}
		gameVer = Serializer.LoadString(stream, "utf-8");
		platformVer = Serializer.LoadString(stream, "utf-8");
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
