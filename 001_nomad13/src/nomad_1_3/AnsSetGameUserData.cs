using System;
using System.IO;
using System.Net;
using HSPXDR;
using HSPXDR.Translator;
using nomad_1_3;

namespace nomad_1_3
{
    /// <summary>
    /// Acknowledgement of a game user data update that holds only the reply header. Any status it
    /// reports is in that header.
    /// </summary>
    public sealed class AnsSetGameUserData : IMessage
    {
        public const System.Int32 nMsgID = 230146186;
        private System.Boolean bSubMessageFlag;
        public AnsHeader header = new AnsHeader();
        
        public AnsSetGameUserData()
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
            return "AnsSetGameUserData";
        }
        
        /// <summary>
        /// Computes the serialized length of the message object.
        /// </summary>
        public override System.Int32 GetLength()
        {
            Int32 len = 0;
            
            // The message ID prefix is only counted for a top-level message. As a sub-message,
            // only the header is counted.
            if (false == this.bSubMessageFlag)
                len += Serializer.GetIntLength(AnsSetGameUserData.nMsgID);
            
            len += Serializer.GetMessageLength(this.header);
            return len;
        }
        
        /// <summary>
        /// Save the message object into the binary output stream.
        /// </summary>
        public override void Save(BinaryWriter stream)
        {
            // The ID is written only at the top level, matching GetLength and the check in Load.
            if (false == this.bSubMessageFlag)
                stream.Write(IPAddress.HostToNetworkOrder(AnsSetGameUserData.nMsgID));
            
            Serializer.SaveMessage(stream, this.header);
        }
        
        /// <summary>
        /// Load the message object from the binary input stream.
        /// </summary>
        public override void Load(BinaryReader stream)
        {
            if (false == this.bSubMessageFlag)
            {
                // This ID check must come before the header is read, so an unexpected message type
                // throws instead of being read as a header.
                Int32 nMessageID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (nMessageID != AnsSetGameUserData.nMsgID)
                    throw new XDRException("AnsSetGameUserData.Load() - Invalid message identifier");
            }
            
            Serializer.LoadMessage(stream, this.header);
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
