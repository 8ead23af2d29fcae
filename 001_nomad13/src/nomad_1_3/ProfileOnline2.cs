/*
 * Holds an extended member profile with gender and age, each with its own expose flag, plus a
 * todayWord string, and converts it to and from a binary stream. The record is purely positional:
 * GetLength, Save and Load step through the same twelve fields in the same order, with no tags
 * between them. It has no lastLoginTime, and online follows exposeOnline directly. When
 * bSubMessageFlag is set, the leading message ID is omitted everywhere.
 */
using System.IO;
using System.Net;
using HSPXDR;
using HSPXDR.Translator;

namespace nomad_1_3
{
	public sealed class ProfileOnline2:IMessage
	{
		public const int nMsgID = 94750634;
		
		private bool bSubMessageFlag;
		public long memberNo;
		public string nickname;
		public string validCode;
		public int recentlyPlayedGameNo;
		public bool exposeOnline;
		public bool online;
		/// <summary>
		/// exposeGender and exposeAge are each written just before gender and age, and those values
		/// are written whatever the flags hold.
		/// </summary>
		public bool exposeGender;
		public string gender;
		public bool exposeAge;
		public int age;
		public string todayWord;
		public string reserved;
		
		public ProfileOnline2():base()
		{
			this.bSubMessageFlag = false;
		}
		public override int GetID()
		{
			return nMsgID;
		}
		public override string GetName()
		{
			return "ProfileOnline2";
		}
		public override int GetLength()
		{
			int len = 0;
			// With the flag clear, the sum covers the ID plus twelve fields. Setting the flag
			// removes only the ID term.
			if (!this.bSubMessageFlag)
				len += Serializer.GetIntLength(nMsgID);
			len += Serializer.GetLongLength(this.memberNo);
			len += Serializer.GetStringLength(this.nickname,"utf-8");
			len += Serializer.GetStringLength(this.validCode,"utf-8");
			len += Serializer.GetIntLength(this.recentlyPlayedGameNo);
			len += Serializer.GetBooleanLength(this.exposeOnline);
			len += Serializer.GetBooleanLength(this.online);
			len += Serializer.GetBooleanLength(this.exposeGender);
			len += Serializer.GetStringLength(this.gender,"utf-8");
			len += Serializer.GetBooleanLength(this.exposeAge);
			len += Serializer.GetIntLength(this.age);
			len += Serializer.GetStringLength(this.todayWord,"utf-8");
			len += Serializer.GetStringLength(this.reserved,"utf-8");
			return len;
		}
		public override void Save(BinaryWriter stream)
		{
			if (!this.bSubMessageFlag)
				stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
			Serializer.SaveLong(stream, this.memberNo);
			Serializer.SaveString(stream, this.nickname,"utf-8");
			Serializer.SaveString(stream, this.validCode,"utf-8");
			Serializer.SaveInt(stream, this.recentlyPlayedGameNo);
			Serializer.SaveBoolean(stream, this.exposeOnline);
			Serializer.SaveBoolean(stream, this.online);
			Serializer.SaveBoolean(stream, this.exposeGender);
			Serializer.SaveString(stream, this.gender,"utf-8");
			Serializer.SaveBoolean(stream, this.exposeAge);
			// age is written as an int even when exposeAge is false, so Load always reads it.
			Serializer.SaveInt(stream, this.age);
			Serializer.SaveString(stream, this.todayWord,"utf-8");
			Serializer.SaveString(stream, this.reserved,"utf-8");
		}
		public override void Load(BinaryReader stream)
		{
			if (!this.bSubMessageFlag)
			{
				int msgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if (msgID != nMsgID)
					throw new XDRException("ProfileOnline2.Load() - Invalid message identifier");
			}
			// Reads mirror Save one for one. A new field placed anywhere other than the same
			// position in both methods would misalign every field after it.
			this.memberNo = Serializer.LoadLong(stream);
			this.nickname = Serializer.LoadString(stream,"utf-8");
			this.validCode = Serializer.LoadString(stream,"utf-8");
			this.recentlyPlayedGameNo = Serializer.LoadInt(stream);
			this.exposeOnline = Serializer.LoadBoolean(stream);
			this.online = Serializer.LoadBoolean(stream);
			this.exposeGender = Serializer.LoadBoolean(stream);
			this.gender = Serializer.LoadString(stream,"utf-8");
			this.exposeAge = Serializer.LoadBoolean(stream);
			this.age = Serializer.LoadInt(stream);
			this.todayWord = Serializer.LoadString(stream,"utf-8");
			this.reserved = Serializer.LoadString(stream,"utf-8");
		}
		public override void SetSubMessageFlag(bool bSubMessageFlag)
		{
			this.bSubMessageFlag = bSubMessageFlag;
		}
		public override bool GetSubMessageFlag()
		{
			return this.bSubMessageFlag;
		}
	}
}
