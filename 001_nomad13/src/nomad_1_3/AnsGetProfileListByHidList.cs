/*
 * Holds an answer keyed by strings: a header, a list of hid strings and a map from hid string to
 * Profile, serialized to and from a binary stream. Serializer handles every string, list items and
 * map keys alike, as UTF-8. GetLength must name the same encoding that Save uses, or the computed
 * size would drift from what is written. The three methods share bSubMessageFlag, which removes
 * the leading message ID when set.
 */
using System;
using System.IO;
using System.Net;
using System.Collections.Generic;
using HSPXDR;
using HSPXDR.Translator;

namespace nomad_1_3
{
	public sealed class AnsGetProfileListByHidList:IMessage
	{
		public const int nMsgID = 150200346;
		
		private bool bSubMessageFlag;
		public AnsHeader header = new AnsHeader();
		public List<string> hidList = new List<string>();
		public Dictionary<string, Profile> profileMap = new Dictionary<string, Profile>();
		
		public AnsGetProfileListByHidList():base()
		{
			this.bSubMessageFlag = false;
		}
		public override int GetID()
		{
			return nMsgID;
		}
		public override string GetName()
		{
			return "AnsGetProfileListByHidList";
		}
		public override int GetLength()
		{
			int len = 0;
			if (!this.bSubMessageFlag)
				len += Serializer.GetIntLength(nMsgID);
			len += Serializer.GetMessageLength(this.header);
			// This flat 4 covers the count that Save writes with BinaryWriter.Write(int). With one
			// hid and one map entry, the counts total 8 bytes plus two string lengths and one
			// Profile length.
			len += 4; // hidList -- count
foreach (string item in this.hidList)
			len += Serializer.GetStringLength(item,"utf-8");
			len += 4; // profileMap -- count
foreach(KeyValuePair<string, Profile> pair in this.profileMap)
			{
				len += Serializer.GetStringLength(pair.Key,"utf-8");
				len += Serializer.GetMessageLength(pair.Value);
			}
			return len;
		}
		public override void Save(BinaryWriter stream)
		{
			if (!this.bSubMessageFlag)
				stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
			Serializer.SaveMessage(stream, this.header);
			stream.Write(IPAddress.HostToNetworkOrder(this.hidList.Count));
			foreach(string item in this.hidList)
				Serializer.SaveString(stream, item,"utf-8");
			stream.Write(IPAddress.HostToNetworkOrder(this.profileMap.Count));
			foreach(KeyValuePair<string, Profile> pair in this.profileMap)
			{
				Serializer.SaveString(stream, pair.Key,"utf-8");
				Serializer.SaveMessage(stream, pair.Value);
			}
		}
		public override void Load(BinaryReader stream)
		{
			if (!this.bSubMessageFlag)
			{
				int msgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if (msgID != nMsgID)
					throw new XDRException("AnsGetProfileListByHidList.Load() - Invalid message identifier");
			}
			Serializer.LoadMessage(stream, this.header);
			// The list is cleared before reading so a reused instance holds only the new data.
			this.hidList.Clear();
			int hidListSize = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			for (int hidListIndex = 0; hidListIndex < hidListSize; ++hidListIndex)
			{
				string hidListItem = Serializer.LoadString(stream,"utf-8");
				this.hidList.Add(hidListItem);
			}
			this.profileMap.Clear();
			int profileMapCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			for (int profileMapIndex = 0; profileMapIndex < profileMapCount; ++profileMapIndex)
			{
				string profileMapKey = Serializer.LoadString(stream,"utf-8");
				Profile profileMapValue = new Profile();
				Serializer.LoadMessage(stream, profileMapValue);
				// The dictionary uses the default ordinal string comparer, so keys that differ
				// only in case are kept apart. An exact repeat makes Add throw.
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
