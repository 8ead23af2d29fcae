/*
 * Holds an answer made of a header, a list of member numbers and a map from member number to
 * Profile, and moves it to and from a binary stream. GetLength, Save and Load walk the same fields
 * in the same order: the optional message ID, the header, the list count and items, then the map
 * count and its pairs. When bSubMessageFlag is set, the ID is neither counted, written nor
 * checked, so writer and reader must agree on the flag.
 */
using System;
using System.IO;
using System.Net;
using System.Collections.Generic;
using HSPXDR;
using HSPXDR.Translator;

namespace nomad_1_3
{
	public sealed class AnsGetProfileList:IMessage
	{
		public const int nMsgID = 223005978;
		
		private bool bSubMessageFlag;
		public AnsHeader header = new AnsHeader();
		public List<long> memberNoList = new List<long>();
		public Dictionary<long, Profile> profileMap = new Dictionary<long, Profile>();
		
		public AnsGetProfileList():base()
		{
			this.bSubMessageFlag = false;
		}
		public override int GetID()
		{
			return nMsgID;
		}
		public override string GetName()
		{
			return "AnsGetProfileList";
		}
		public override int GetLength()
		{
			int len = 0;
			if (!this.bSubMessageFlag)
				len += Serializer.GetIntLength(nMsgID);
			len += Serializer.GetMessageLength(this.header);
			// This flat 4 matches the 4-byte count that BinaryWriter.Write(int) emits in Save. For
			// example, two member numbers and an empty map give 4 + 4 = 8 count bytes plus two
			// long lengths.
			len += 4; // memberNoList -- count
foreach (long item in this.memberNoList)
			len += Serializer.GetLongLength(item);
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
					throw new XDRException("AnsGetProfileList.Load() - Invalid message identifier");
			}
			Serializer.LoadMessage(stream, this.header);
			// The list is cleared first so a reused instance is replaced, not appended to. A
			// negative count skips the loop and leaves the list empty.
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
				Serializer.LoadMessage(stream, profileMapValue);
				// Add throws ArgumentException when the stream repeats a key, which ends the load
				// partway.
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
