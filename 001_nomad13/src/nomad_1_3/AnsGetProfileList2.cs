/*
 * Holds an answer with a header, a list of member numbers and a map from member number to Profile.
 * GetLength, Save and Load convert it to and from a binary stream using the same field order. The
 * layout matches AnsGetProfileList exactly, so the message ID is the only thing that tells the two
 * apart on the wire. Setting bSubMessageFlag drops the ID from all three methods.
 */
using System;
using System.IO;
using System.Net;
using System.Collections.Generic;
using HSPXDR;
using HSPXDR.Translator;

namespace nomad_1_3
{
	public sealed class AnsGetProfileList2:IMessage
	{
		/// <summary>
		/// Load checks this value before anything else is read, and any other value throws
		/// XDRException.
		/// </summary>
		public const int nMsgID = 182158746;
		
		private bool bSubMessageFlag;
		public AnsHeader header = new AnsHeader();
		public List<long> memberNoList = new List<long>();
		public Dictionary<long, Profile> profileMap = new Dictionary<long, Profile>();
		
		public AnsGetProfileList2():base()
		{
			this.bSubMessageFlag = false;
		}
		public override int GetID()
		{
			return nMsgID;
		}
		public override string GetName()
		{
			return "AnsGetProfileList2";
		}
		public override int GetLength()
		{
			int len = 0;
			if (!this.bSubMessageFlag)
				len += Serializer.GetIntLength(nMsgID);
			len += Serializer.GetMessageLength(this.header);
			len += 4; // memberNoList -- count
foreach (long item in this.memberNoList)
			len += Serializer.GetLongLength(item);
			// The map count is a raw 4-byte int passed through HostToNetworkOrder rather than a
			// Serializer call, which is why GetLength adds a flat 4 here.
			len += 4; // profileMap -- count
foreach(KeyValuePair<long, Profile> pair in this.profileMap)
			{
				len += Serializer.GetLongLength(pair.Key);
				len += Serializer.GetMessageLength(pair.Value);
			}
			return len;
		}
		public override void Save(BinaryWriter stream)
		{
			if (!this.bSubMessageFlag)
				stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
			Serializer.SaveMessage(stream, this.header);
			stream.Write(IPAddress.HostToNetworkOrder(this.memberNoList.Count));
			foreach(long item in this.memberNoList)
				Serializer.SaveLong(stream, item);
			stream.Write(IPAddress.HostToNetworkOrder(this.profileMap.Count));
			foreach(KeyValuePair<long, Profile> pair in this.profileMap)
			{
				Serializer.SaveLong(stream, pair.Key);
				Serializer.SaveMessage(stream, pair.Value);
			}
		}
		public override void Load(BinaryReader stream)
		{
			if (!this.bSubMessageFlag)
			{
				int msgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if (msgID != nMsgID)
					throw new XDRException("AnsGetProfileList2.Load() - Invalid message identifier");
			}
			Serializer.LoadMessage(stream, this.header);
			// Clearing before reading means Load overwrites earlier contents. A count of zero or
			// below reads no items.
			this.memberNoList.Clear();
			int memberNoListSize = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			for (int memberNoListIndex = 0; memberNoListIndex < memberNoListSize; ++memberNoListIndex)
			{
				long memberNoListItem = Serializer.LoadLong(stream);
				this.memberNoList.Add(memberNoListItem);
			}
			this.profileMap.Clear();
			int profileMapCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			for (int profileMapIndex = 0; profileMapIndex < profileMapCount; ++profileMapIndex)
			{
				long profileMapKey = Serializer.LoadLong(stream);
				Profile profileMapValue = new Profile();
				// Each entry gets its own new Profile, so map values never share an instance.
				Serializer.LoadMessage(stream, profileMapValue);
				this.profileMap.Add(profileMapKey, profileMapValue);
			}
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
