/*
 * Reads and writes one answer message laid out as an optional message ID, a header, a
 * count-prefixed list of Int64 values, and a count-prefixed map from Int64 keys to UTF-8 strings.
 * GetLength adds up the same fields that Save writes, and Load reads them back in the same order,
 * so a change to one method needs the same change in the other two. The instance's bSubMessageFlag
 * controls the ID on every path: when true, it is not counted, written or verified. The list and
 * the map each carry their own count, and nothing ties one to the other.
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
    public sealed class AnsGetOAuthIdListByMemberNoList : IMessage
    {
        /// <summary>
        /// Save writes this big-endian at the front, and Load throws XDRException unless the first
        /// Int32 read equals it.
        /// </summary>
        public const System.Int32 nMsgID = 268027850;
        /// <summary>
        /// False on construction so the ID is sent; true drops it from GetLength, Save and Load
        /// alike, so both ends must agree.
        /// </summary>
        private System.Boolean bSubMessageFlag;
        public AnsHeader header = new AnsHeader();
        /// <summary>
        /// Serialized element by element, so order and duplicate numbers are kept across a round
        /// trip.
        /// </summary>
        public System.Collections.Generic.List<System.Int64> memberNoList = new System.Collections.Generic.List<System.Int64>();
        /// <summary>
        /// Written in dictionary enumeration order and filled with Add on load, so a repeated key
        /// in the stream makes Load throw.
        /// </summary>
        public System.Collections.Generic.Dictionary<System.Int64, System.String> oauthIdMap = new System.Collections.Generic.Dictionary<System.Int64, System.String>();
        
        public AnsGetOAuthIdListByMemberNoList()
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
            return "AnsGetOAuthIdListByMemberNoList";
        }
        
        /// <summary>
        /// Computes the serialized length of the message object.
        /// </summary>
        public override System.Int32 GetLength()
        {
            Int32 len = 0;
            
            if (false == this.bSubMessageFlag)
                len += Serializer.GetIntLength(AnsGetOAuthIdListByMemberNoList.nMsgID);
            
            len += Serializer.GetMessageLength(this.header);
            // Four bytes for the Int32 count that Save writes before the list; an empty list still
            // contributes these 4.
            len += 4;
            foreach (Int64 ix in this.memberNoList)
                len += Serializer.GetLongLength(ix);
            len += 4;
            
            // Each entry counts its Int64 key length and its UTF-8 value length, in the order Save
            // writes them.
            foreach (KeyValuePair<Int64, String> ix in this.oauthIdMap)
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
                stream.Write(IPAddress.HostToNetworkOrder(AnsGetOAuthIdListByMemberNoList.nMsgID));
            
            Serializer.SaveMessage(stream, this.header);
            // The count is made big-endian so that Load's NetworkToHostOrder yields the same
            // value.
            stream.Write(IPAddress.HostToNetworkOrder(this.memberNoList.Count));
            foreach (Int64 ix in this.memberNoList)
                Serializer.SaveLong(stream, ix);
            
            // The map count follows the complete list, the position Load expects, so the two must
            // stay aligned.
            stream.Write(IPAddress.HostToNetworkOrder(this.oauthIdMap.Count));
            
            foreach (KeyValuePair<Int64, String> ix in this.oauthIdMap)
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
                if (nMessageID != AnsGetOAuthIdListByMemberNoList.nMsgID)
                    throw new XDRException("AnsGetOAuthIdListByMemberNoList.Load() - Invalid message identifier");
            }
            
            Serializer.LoadMessage(stream, this.header);
            // Clearing first replaces rather than extends the contents left by an earlier Load.
            this.memberNoList.Clear();
            // A count of zero or less skips the loop, leaving the list empty.
            nTempSize = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            for (int ix = 0; ix < nTempSize; ix++)
            {
                Int64 val = Serializer.LoadLong(stream);
                this.memberNoList.Add(val);
            }
            // The map is cleared the same way before its entries are read.
            this.oauthIdMap.Clear();
            nTempSize = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            for (int ix = 0; ix < nTempSize; ix++)
            {
                Int64 key = Serializer.LoadLong(stream);
                String val = Serializer.LoadString(stream, "utf-8");
                // Add throws ArgumentException on a key already present, leaving the message
                // partly loaded.
                this.oauthIdMap.Add(key, val);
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
