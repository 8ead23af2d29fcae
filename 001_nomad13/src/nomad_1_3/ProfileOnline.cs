/*
 * Holds a member profile with an online flag and converts it to and from a binary stream as a
 * fixed positional sequence of one long, four UTF-8 strings, one int and two bools. GetLength,
 * Save and Load share one field order, and online sits between lastLoginTime and reserved in it,
 * so any reader must expect it there. When bSubMessageFlag is set, all three leave out the message
 * ID.
 */
using System.IO;
using System.Net;
using HSPXDR;
using HSPXDR.Translator;

namespace nomad_1_3
{
	public sealed class ProfileOnline:IMessage
	{
		/// <summary>
		/// This ID differs from Profile's, so unless the flag is set, Load rejects a Profile record
		/// with XDRException instead of misreading it.
		/// </summary>
		public const int nMsgID = 228291466;
		
		private bool bSubMessageFlag;
		public long memberNo;
		public string nickname;
		public string validCode;
		public int recentlyPlayedGameNo;
		public bool exposeOnline;
		public string lastLoginTime;
		public bool online;
		public string reserved;
		
		public ProfileOnline():base()
		{
			this.bSubMessageFlag = false;
		}
		public override int GetID()
		{
			return nMsgID;
		}
		public override string GetName()
		{
			return "ProfileOnline";
		}
		public override int GetLength()
		{
			int len = 0;
			if (!this.bSubMessageFlag)
				len += Serializer.GetIntLength(nMsgID);
			len += Serializer.GetLongLength(this.memberNo);
			len += Serializer.GetStringLength(this.nickname,"utf-8");
			len += Serializer.GetStringLength(this.validCode,"utf-8");
			len += Serializer.GetIntLength(this.recentlyPlayedGameNo);
			len += Serializer.GetBooleanLength(this.exposeOnline);
			len += Serializer.GetStringLength(this.lastLoginTime,"utf-8");
			// Each bool is sized by GetBooleanLength, which must match what SaveBoolean writes for
			// the total to equal the bytes Save emits.
			len += Serializer.GetBooleanLength(this.online);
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
			Serializer.SaveString(stream, this.lastLoginTime,"utf-8");
			Serializer.SaveBoolean(stream, this.online);
			Serializer.SaveString(stream, this.reserved,"utf-8");
		}
		public override void Load(BinaryReader stream)
		{
			if (!this.bSubMessageFlag)
			{
				int msgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if (msgID != nMsgID)
					throw new XDRException("ProfileOnline.Load() - Invalid message identifier");
			}
			this.memberNo = Serializer.LoadLong(stream);
			this.nickname = Serializer.LoadString(stream,"utf-8");
			this.validCode = Serializer.LoadString(stream,"utf-8");
			this.recentlyPlayedGameNo = Serializer.LoadInt(stream);
			this.exposeOnline = Serializer.LoadBoolean(stream);
			this.lastLoginTime = Serializer.LoadString(stream,"utf-8");
			// This field is read after lastLoginTime and before reserved, the same slot Save uses.
			// Reading it anywhere else would shift reserved.
			this.online = Serializer.LoadBoolean(stream);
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
