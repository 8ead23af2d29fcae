/*
 * Reads and writes one answer message as an optional message ID, a header, a count-prefixed list
 * of UTF-8 strings, and a count-prefixed map from UTF-8 string keys to Int64 values. GetLength,
 * Save and Load handle the fields in one shared order, so the size GetLength reports covers what
 * Save emits, and Load reads those bytes back in sequence. The instance flag bSubMessageFlag
 * switches all three methods together: when it is true, the leading ID is neither counted, written
 * nor verified. The list and the map are stored with independent counts, and the code does not
 * require their keys or sizes to match.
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
    public sealed class AnsGetMemberNoListByGameIdpIdList : IMessage
    {
        /// <summary>
        /// Save writes this big-endian before the body, and Load throws XDRException when the first
        /// Int32 read differs from it.
        /// </summary>
        public const System.Int32 nMsgID = 263714602;
        /// <summary>
        /// Starts false so the ID is part of the message; setting it true omits the ID on every
        /// path, so reader and writer must agree.
        /// </summary>
        private System.Boolean bSubMessageFlag;
        public AnsHeader header = new AnsHeader();
        /// <summary>
        /// Kept in order and with duplicates, since each element is written and read one by one.
        /// </summary>
        public System.Collections.Generic.List<System.String> idpIdList = new System.Collections.Generic.List<System.String>();
        /// <summary>
        /// Save emits the entries in dictionary enumeration order; Load inserts them with Add, so a
        /// key repeated in the stream makes Load throw.
        /// </summary>
        public System.Collections.Generic.Dictionary<System.String, System.Int64> memberNoMap = new System.Collections.Generic.Dictionary<System.String, System.Int64>();
        
        public AnsGetMemberNoListByGameIdpIdList()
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
            return "AnsGetMemberNoListByGameIdpIdList";
        }
        
        /// <summary>
        /// Computes the serialized length of the message object.
        /// </summary>
        public override System.Int32 GetLength()
        {
            Int32 len = 0;
            
            if (false == this.bSubMessageFlag)
                len += Serializer.GetIntLength(AnsGetMemberNoListByGameIdpIdList.nMsgID);
            
            len += Serializer.GetMessageLength(this.header);
            // Four bytes for the Int32 element count written before the strings; empty collections
            // still cost 4 bytes each.
            len += 4;
            foreach (String ix in this.idpIdList)
                len += Serializer.GetStringLength(ix, "utf-8");
            len += 4;
            
            // Each entry adds the UTF-8 string length of the key plus the length of its Int64
            // value, mirroring the pair Save writes.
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
                stream.Write(IPAddress.HostToNetworkOrder(AnsGetMemberNoListByGameIdpIdList.nMsgID));
            
            Serializer.SaveMessage(stream, this.header);
            // The count is converted to big-endian so that Load's NetworkToHostOrder recovers the
            // same number.
            stream.Write(IPAddress.HostToNetworkOrder(this.idpIdList.Count));
            foreach (String ix in this.idpIdList)
                Serializer.SaveString(stream, ix, "utf-8");
            
            // The map follows the complete list; Load depends on this order, so fields must be
            // added or moved identically in all three methods.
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
                if (nMessageID != AnsGetMemberNoListByGameIdpIdList.nMsgID)
                    throw new XDRException("AnsGetMemberNoListByGameIdpIdList.Load() - Invalid message identifier");
            }
            
            Serializer.LoadMessage(stream, this.header);
            // Clearing makes Load overwrite earlier contents of a reused instance rather than add
            // to them.
            this.idpIdList.Clear();
            // A count of zero or below yields an empty list, because the loop does not run.
            nTempSize = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            for (int ix = 0; ix < nTempSize; ix++)
            {
                String val = Serializer.LoadString(stream, "utf-8");
                this.idpIdList.Add(val);
            }
            // The map is cleared too before its count is read.
            this.memberNoMap.Clear();
            nTempSize = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            for (int ix = 0; ix < nTempSize; ix++)
            {
                String key = Serializer.LoadString(stream, "utf-8");
                Int64 val = Serializer.LoadLong(stream);
                // Add throws ArgumentException on a duplicate key, and entries read before the
                // throw stay in the message.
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
