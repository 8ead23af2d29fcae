/*
 * Reads and writes one answer message in a fixed order: an optional message ID, a header, a
 * count-prefixed list of Int64 values, and a count-prefixed map from Int64 keys to UTF-8 strings.
 * GetLength, Save and Load step through the fields in that same order, so GetLength can size
 * output before Save writes it, and Load reads back exactly what Save produced. All three share
 * bSubMessageFlag: when it is set, the ID is not counted, written or checked, so both ends must
 * set it the same way. The list and the map carry separate counts, and nothing ties their sizes
 * together.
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
    public sealed class AnsGetGameUserDataList : IMessage
    {
        /// <summary>
        /// Save writes this big-endian ahead of the body, and Load rejects a stream whose first
        /// Int32 differs from it.
        /// </summary>
        public const System.Int32 nMsgID = 151400138;
        /// <summary>
        /// False on construction, so the ID is included; true drops the ID from GetLength, Save and
        /// Load together.
        /// </summary>
        private System.Boolean bSubMessageFlag;
        public AnsHeader header = new AnsHeader();
        /// <summary>
        /// Written in list order with one entry per element, so order and repeated values survive a
        /// round trip.
        /// </summary>
        public System.Collections.Generic.List<System.Int64> memberNoList = new System.Collections.Generic.List<System.Int64>();
        /// <summary>
        /// Written in the dictionary's enumeration order; Load refills it with Add, so a key
        /// repeated in the stream makes Load throw.
        /// </summary>
        public System.Collections.Generic.Dictionary<System.Int64, System.String> gameUserDataMap = new System.Collections.Generic.Dictionary<System.Int64, System.String>();
        
        public AnsGetGameUserDataList()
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
            return "AnsGetGameUserDataList";
        }
        
        /// <summary>
        /// Computes the serialized length of the message object.
        /// </summary>
        public override System.Int32 GetLength()
        {
            Int32 len = 0;
            
            if (false == this.bSubMessageFlag)
                len += Serializer.GetIntLength(AnsGetGameUserDataList.nMsgID);
            
            len += Serializer.GetMessageLength(this.header);
            // Four bytes for the Int32 count that Save writes through BinaryWriter.Write; with
            // both collections empty the total is the ID part plus the header plus 4 + 4.
            len += 4;
            foreach (Int64 ix in this.memberNoList)
                len += Serializer.GetLongLength(ix);
            len += 4;
            
            // Each entry adds its key length and its value length under utf-8, matching the pair
            // that Save writes per entry.
            foreach (KeyValuePair<Int64, String> ix in this.gameUserDataMap)
            {
                len += Serializer.GetLongLength(ix.Key);
                len += Serializer.GetStringLength(ix.Value, "utf-8");
            }
            return len;
        }
        
        /// <summary>
        /// Save the message object into the binary output stream.
        /// </summary>
        public override void Save(BinaryWriter stream)
        {
            if (false == this.bSubMessageFlag)
                stream.Write(IPAddress.HostToNetworkOrder(AnsGetGameUserDataList.nMsgID));
            
            Serializer.SaveMessage(stream, this.header);
            // HostToNetworkOrder makes the count big-endian, which Load undoes with
            // NetworkToHostOrder before it uses the value as a loop bound.
            stream.Write(IPAddress.HostToNetworkOrder(this.memberNoList.Count));
            foreach (Int64 ix in this.memberNoList)
                Serializer.SaveLong(stream, ix);
            
            // The map's count comes only after the whole list; Load reads in this same sequence,
            // so reordering one side misreads every later byte.
            stream.Write(IPAddress.HostToNetworkOrder(this.gameUserDataMap.Count));
            
            foreach (KeyValuePair<Int64, String> ix in this.gameUserDataMap)
            {
                Serializer.SaveLong(stream, ix.Key);
                Serializer.SaveString(stream, ix.Value, "utf-8");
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
                if (nMessageID != AnsGetGameUserDataList.nMsgID)
                    throw new XDRException("AnsGetGameUserDataList.Load() - Invalid message identifier");
            }
            
            Serializer.LoadMessage(stream, this.header);
            // Clearing first makes Load replace any entries from an earlier use of this instance
            // instead of appending to them.
            this.memberNoList.Clear();
            // A zero or negative count leaves the list empty, because the loop body never runs.
            nTempSize = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            for (int ix = 0; ix < nTempSize; ix++)
            {
                Int64 val = Serializer.LoadLong(stream);
                this.memberNoList.Add(val);
            }
            // The map is likewise cleared before its own count is read.
            this.gameUserDataMap.Clear();
            nTempSize = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            for (int ix = 0; ix < nTempSize; ix++)
            {
                Int64 key = Serializer.LoadLong(stream);
                String val = Serializer.LoadString(stream, "utf-8");
                // Dictionary.Add throws ArgumentException on a key already present, leaving the
                // message partly loaded.
                this.gameUserDataMap.Add(key, val);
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
