/*
 * Holds one member's profile and moves it to and from a binary stream as a fixed sequence of one
 * long, four UTF-8 strings, one int and one bool. Save writes, GetLength sizes and Load reads
 * these fields in the same order, so adding or moving a field means changing all three together.
 * When bSubMessageFlag is set, each of them skips the leading message ID.
 */
using System.IO;
using System.Net;
using HSPXDR;
using HSPXDR.Translator;

namespace nomad_1_3
{
	public sealed class Profile:IMessage
	{
		public const int nMsgID = 212005594;
		
		private bool bSubMessageFlag;
		public long memberNo;
		public string nickname;
		public string validCode;
		public int recentlyPlayedGameNo;
		public bool exposeOnline;
		public string lastLoginTime;
		public string reserved;
		
		public Profile():base()
		{
			this.bSubMessageFlag = false;
		}
		public override int GetID()
		{
			return nMsgID;
		}
		public override string GetName()
		{
			return "Profile";
		}
		public override int GetLength()
		{
			// The length starts at zero and adds one Serializer length per field. With the flag
			// set the ID term is dropped, so the total shrinks by the ID's int length.
			int len = 0;
			if (!this.bSubMessageFlag)
				len += Serializer.GetIntLength(nMsgID);
			len += Serializer.GetLongLength(this.memberNo);
			len += Serializer.GetStringLength(this.nickname,"utf-8");
			len += Serializer.GetStringLength(this.validCode,"utf-8");
			len += Serializer.GetIntLength(this.recentlyPlayedGameNo);
			len += Serializer.GetBooleanLength(this.exposeOnline);
			len += Serializer.GetStringLength(this.lastLoginTime,"utf-8");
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
			Serializer.SaveString(stream, this.reserved,"utf-8");
		}
		public override void Load(BinaryReader stream)
		{
			if (!this.bSubMessageFlag)
			{
				int msgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if (msgID != nMsgID)
					throw new XDRException("Profile.Load() - Invalid message identifier");
			}
			// Fields are assigned straight from the stream in Save's order. There is no per-field
			// marker, so a misordered read shifts every later field.
			this.memberNo = Serializer.LoadLong(stream);
			this.nickname = Serializer.LoadString(stream,"utf-8");
			this.validCode = Serializer.LoadString(stream,"utf-8");
			this.recentlyPlayedGameNo = Serializer.LoadInt(stream);
			this.exposeOnline = Serializer.LoadBoolean(stream);
			this.lastLoginTime = Serializer.LoadString(stream,"utf-8");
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
