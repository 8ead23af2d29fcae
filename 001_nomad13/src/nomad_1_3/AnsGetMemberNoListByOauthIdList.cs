/*
 * Serializes and parses one answer message consisting of an optional message ID, a header, a
 * count-prefixed list of UTF-8 strings, and a count-prefixed map from UTF-8 string keys to Int64
 * values. GetLength, Save and Load go through these fields in one fixed order, so GetLength
 * matches what Save writes and Load consumes exactly those bytes. bSubMessageFlag is state shared
 * by all three: when true, the leading ID is not sized, emitted or checked. The list count and the
 * map count are separate, and the code places no requirement on how the two collections relate.
 */
using System;
using System.IO;
using System.Net;
using System.Collections.Generic;
using HSPXDR;
using HSPXDR.Translator;
using nomad_1_3;

namespace nomad_1_3
{
    public sealed class AnsGetMemberNoListByOauthIdList : IMessage
    {
        /// <summary>
        /// Save writes this big-endian first, and Load throws XDRException when the first Int32 of
        /// the stream differs from it.
        /// </summary>
        public const System.Int32 nMsgID = 161637274;
        /// <summary>
        /// False by default, keeping the ID in the message; true removes it from all three paths,
        /// so writer and reader must match.
        /// </summary>
        private System.Boolean bSubMessageFlag;
        public AnsHeader header = new AnsHeader();
        /// <summary>
        /// Written and read one element at a time, so order and repeated strings are preserved.
        /// </summary>
        public System.Collections.Generic.List<System.String> oauthIdList = new System.Collections.Generic.List<System.String>();
        /// <summary>
        /// Entries go out in the dictionary's enumeration order and come back through Add, which
        /// throws if the incoming data repeats a key.
        /// </summary>
        public System.Collections.Generic.Dictionary<System.String, System.Int64> memberNoMap = new System.Collections.Generic.Dictionary<System.String, System.Int64>();
        
        public AnsGetMemberNoListByOauthIdList()
        {
            this.bSubMessageFlag = false;
        }
        
        /// <summary>
        /// Gets the ID of the message object.
        /// </summary>
        public override System.Int32 GetID()
        {
            return nMsgID;
        }
        
        /// <summary>
        /// Gets the name of the message object.
        /// </summary>
        public override System.String GetName()
        {
            return "AnsGetMemberNoListByOauthIdList";
        }
        
        /// <summary>
        /// Computes the serialized length of the message object.
        /// </summary>
        public override System.Int32 GetLength()
        {
            Int32 len = 0;
            
            if (false == this.bSubMessageFlag)
                len += Serializer.GetIntLength(AnsGetMemberNoListByOauthIdList.nMsgID);
            
            len += Serializer.GetMessageLength(this.header);
            // Four bytes for the Int32 count in front of the list; with both collections empty the
            // total is ID part plus header plus 8.
            len += 4;
            foreach (String ix in this.oauthIdList)
                len += Serializer.GetStringLength(ix, "utf-8");
            len += 4;
            
            // Each entry adds the UTF-8 length of its key and the length of its Int64 value,
            // matching Save's per-entry writes.
            foreach (KeyValuePair<String, Int64> ix in this.memberNoMap)
            {
                len += Serializer.GetStringLength(ix.Key, "utf-8");
                len += Serializer.GetLongLength(ix.Value);
            }
            return len;
        }
        
        /// <summary>
        /// Save the message object into the binary output stream.
        /// </summary>
        public override void Save(BinaryWriter stream)
        {
            if (false == this.bSubMessageFlag)
                stream.Write(IPAddress.HostToNetworkOrder(AnsGetMemberNoListByOauthIdList.nMsgID));
            
            Serializer.SaveMessage(stream, this.header);
            // The count is written big-endian through HostToNetworkOrder, and Load reverses this
            // with NetworkToHostOrder.
            stream.Write(IPAddress.HostToNetworkOrder(this.oauthIdList.Count));
            foreach (String ix in this.oauthIdList)
                Serializer.SaveString(stream, ix, "utf-8");
            
            // The map count is placed after the whole list, the position where Load reads it; the
            // two methods must change together.
            stream.Write(IPAddress.HostToNetworkOrder(this.memberNoMap.Count));
            
            foreach (KeyValuePair<String, Int64> ix in this.memberNoMap)
            {
                Serializer.SaveString(stream, ix.Key, "utf-8");
                Serializer.SaveLong(stream, ix.Value);
            }
        }
        
        /// <summary>
        /// Load the message object from the binary input stream.
        /// </summary>
        public override void Load(BinaryReader stream)
        {
            Int32 nTempSize;
            
            if (false == this.bSubMessageFlag)
            {
                Int32 nMessageID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (nMessageID != AnsGetMemberNoListByOauthIdList.nMsgID)
                    throw new XDRException("AnsGetMemberNoListByOauthIdList.Load() - Invalid message identifier");
            }
            
            Serializer.LoadMessage(stream, this.header);
            // Clearing first makes a reused instance hold only what this stream contains.
            this.oauthIdList.Clear();
            // A zero or negative count leaves the list empty, since the loop condition fails at
            // once.
            nTempSize = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            for (int ix = 0; ix < nTempSize; ix++)
            {
                String val = Serializer.LoadString(stream, "utf-8");
                this.oauthIdList.Add(val);
            }
            // The map is cleared as well before its count is read.
            this.memberNoMap.Clear();
            nTempSize = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            for (int ix = 0; ix < nTempSize; ix++)
            {
                String key = Serializer.LoadString(stream, "utf-8");
                Int64 val = Serializer.LoadLong(stream);
                // A duplicate key makes Add throw ArgumentException, with the entries already read
                // left in place.
                this.memberNoMap.Add(key, val);
            }
        }
        
        /// <summary>
        /// Sets the flag for the message composition mode.
        /// </summary>
        public override void SetSubMessageFlag(System.Boolean bSubMessageFlag)
        {
            this.bSubMessageFlag = bSubMessageFlag;
        }
        
        /// <summary>
        /// Gets the flag for the message composition mode.
        /// </summary>
        public override System.Boolean GetSubMessageFlag()
        {
            return this.bSubMessageFlag;
        }
    }
}
