using System;
using System.IO;
using System.Net;
using System.Collections.Generic;
using HSPXDR;
using HSPXDR.Translator;
using nomad_1_3;

namespace nomad_1_3
{
    /// <summary>
    /// Reply that lists game numbers as Int32 values after the header. The field order here must
    /// match in GetLength, Save and Load.
    /// </summary>
    public sealed class AnsGetGameNoListByToastNo : IMessage
    {
        public const System.Int32 nMsgID = 153165050;
        private System.Boolean bSubMessageFlag;
        public AnsHeader header = new AnsHeader();
        public System.Collections.Generic.List<System.Int32> gameNoList = new System.Collections.Generic.List<System.Int32>();
        
        public AnsGetGameNoListByToastNo()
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
            return "AnsGetGameNoListByToastNo";
        }
        
        /// <summary>
        /// Computes the serialized length of the message object.
        /// </summary>
        public override System.Int32 GetLength()
        {
            Int32 len = 0;
            
            // The message ID prefix is only counted for a top-level message.
            if (false == this.bSubMessageFlag)
                len += Serializer.GetIntLength(AnsGetGameNoListByToastNo.nMsgID);
            
            len += Serializer.GetMessageLength(this.header);
            // Four bytes for the Int32 count. For example, an empty list adds 4 bytes on top of
            // the header and the optional ID.
            len += 4;
            foreach (Int32 ix in this.gameNoList)
                len += Serializer.GetIntLength(ix);
            return len;
        }
        
        /// <summary>
        /// Save the message object into the binary output stream.
        /// </summary>
        public override void Save(BinaryWriter stream)
        {
            if (false == this.bSubMessageFlag)
                stream.Write(IPAddress.HostToNetworkOrder(AnsGetGameNoListByToastNo.nMsgID));
            
            Serializer.SaveMessage(stream, this.header);
            // The count goes first in network byte order so that Load knows how many ints follow.
            stream.Write(IPAddress.HostToNetworkOrder(this.gameNoList.Count));
            foreach (Int32 ix in this.gameNoList)
                Serializer.SaveInt(stream, ix);
        }
        
        /// <summary>
        /// Load the message object from the binary input stream.
        /// </summary>
        public override void Load(BinaryReader stream)
        {
            Int32 nTempSize;
            
            if (false == this.bSubMessageFlag)
            {
                // This ID check must come before the header is read, so a mismatched message type
                // is rejected.
                Int32 nMessageID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (nMessageID != AnsGetGameNoListByToastNo.nMsgID)
                    throw new XDRException("AnsGetGameNoListByToastNo.Load() - Invalid message identifier");
            }
            
            Serializer.LoadMessage(stream, this.header);
            // Clearing first keeps a reused instance from accumulating numbers across loads.
            this.gameNoList.Clear();
            nTempSize = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            // A zero or negative count leaves the list empty.
            for (int ix = 0; ix < nTempSize; ix++)
            {
                Int32 val = Serializer.LoadInt(stream);
                this.gameNoList.Add(val);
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
