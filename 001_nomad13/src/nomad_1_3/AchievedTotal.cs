/*
 * Carries five integer totals for one game as a binary message. GetLength, Save and Load each
 * handle the optional leading type ID and then the five ints in one fixed order, using the HSPXDR
 * Serializer. The private sub-message flag decides whether the ID is present, and it must match on
 * both ends.
 */
using System.IO;
using System.Net;
using HSPXDR;
using HSPXDR.Translator;
namespace nomad_1_3
{
/// <summary>
///成就总计信息
/// </summary>
public sealed class AchievedTotal : IMessage
{ 
	/// <summary>
	/// Written first and checked on Load whenever the sub-message flag is false.
	/// </summary>
	public const int nMsgID = 0xb4fa63a;

	/// <summary>
	/// False after construction; when true, the ID prefix is skipped in all three of GetLength,
	/// Save and Load.
	/// </summary>
	private bool bSubMessageFlag;

	/// <summary>
	///游戏编号
	/// </summary>
	public int gameNo;

	/// <summary>
	///已获取成就点数
	/// </summary>
	public int achievedTotalScore;

	/// <summary>
	///已获取成就个数
	/// </summary>
	public int achievedTotalCount;

	/// <summary>
	///该游戏可获取的总成就点数
	/// </summary>
	public int totalScore;

	/// <summary>
	///该游戏可获取的总成就个数
	/// </summary>
	public int totalCount;

	/// <summary>
	///构造函数
	/// </summary>
	public AchievedTotal()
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
		return "AchievedTotal";
	}

	/// <summary>
	///获取当前消息体的长度
	/// </summary>
	public override int GetLength()
	{
		int length = 0;
		// Mirrors the checks in Save and Load so the reported size equals the bytes written.
		if (!bSubMessageFlag)
		{
			length += Serializer.GetIntLength(nMsgID);
		}
		length += Serializer.GetIntLength(gameNo);
		length += Serializer.GetIntLength(achievedTotalScore);
		length += Serializer.GetIntLength(achievedTotalCount);
		length += Serializer.GetIntLength(totalScore);
		length += Serializer.GetIntLength(totalCount);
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
		// All five values are ints, so swapping two of them here or in Load would not fail; it
		// would silently exchange their values on the reading side.
		Serializer.SaveInt(stream, gameNo);
		Serializer.SaveInt(stream, achievedTotalScore);
		Serializer.SaveInt(stream, achievedTotalCount);
		Serializer.SaveInt(stream, totalScore);
		Serializer.SaveInt(stream, totalCount);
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
				// Thrown before any field is assigned, so the object keeps its previous values.
				throw new XDRException("AchievedTotal.Load() - Invalid message identifier");
			}
		}
		gameNo = Serializer.LoadInt(stream);
		achievedTotalScore = Serializer.LoadInt(stream);
		achievedTotalCount = Serializer.LoadInt(stream);
		totalScore = Serializer.LoadInt(stream);
		totalCount = Serializer.LoadInt(stream);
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
