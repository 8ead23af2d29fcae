/*
 * Holds an answer with a header, a list of member numbers and a map from member number to
 * ProfileOnline, serialized to and from a binary stream. GetLength sums what Save writes, and Load
 * reads it back in the same order: the optional ID, the header, the list count and longs, then the
 * map count and key/value pairs. bSubMessageFlag, shared by all three methods, omits the ID when
 * set.
 */
using System;
using System.IO;
using System.Net;
using System.Collections.Generic;
using HSPXDR;
using HSPXDR.Translator;

namespace nomad_1_3
{
	public sealed class AnsGetProfileOnlineList:IMessage
	{
		public const int nMsgID = 154638890;
		
		private bool bSubMessageFlag;
		public AnsHeader header = new AnsHeader();
		public List<long> memberNoList = new List<long>();
		/// <summary>
		/// Values are ProfileOnline objects. Load creates one per entry with the default
		/// constructor and then fills it from the stream.
		/// </summary>
		public Dictionary<long, ProfileOnline> profileMap = new Dictionary<long, ProfileOnline>();
		
		public AnsGetProfileOnlineList():base()
		{
			this.bSubMessageFlag = false;
		}
		public override int GetID()
		{
			return nMsgID;
		}
		public override string GetName()
		{
			return "AnsGetProfileOnlineList";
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
			len += 4; // profileMap -- count
foreach(KeyValuePair<long, ProfileOnline> pair in this.profileMap)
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
			foreach(KeyValuePair<long, ProfileOnline> pair in this.profileMap)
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
				// Only the ID is checked here; counts and items are read as they come.
				if (msgID != nMsgID)
					throw new XDRException("AnsGetProfileOnlineList.Load() - Invalid message identifier");
			}
			Serializer.LoadMessage(stream, this.header);
			this.memberNoList.Clear();
			// The count is read as a raw 4-byte int through NetworkToHostOrder, mirroring Save. A
			// value of 0 yields an empty list after the Clear above.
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
				ProfileOnline profileMapValue = new ProfileOnline();
				Serializer.LoadMessage(stream, profileMapValue);
				// A repeated key in the stream makes Dictionary.Add throw ArgumentException, with
				// the list and earlier pairs already loaded.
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
