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
    /// Reply that lists user profiles, each serialized as a nested message after the header. The
    /// field order here must match in GetLength, Save and Load.
    /// </summary>
    public sealed class AnsGetGameUserList : IMessage
    {
        public const System.Int32 nMsgID = 215195066;
        private System.Boolean bSubMessageFlag;
        public AnsHeader header = new AnsHeader();
        public System.Collections.Generic.List<Profile> profileList = new System.Collections.Generic.List<Profile>();
        
        public AnsGetGameUserList()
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
            return "AnsGetGameUserList";
        }
        
        /// <summary>
        /// Computes the serialized length of the message object.
        /// </summary>
        public override System.Int32 GetLength()
        {
            Int32 len = 0;
            
            // The message ID prefix is only counted for a top-level message.
            if (false == this.bSubMessageFlag)
                len += Serializer.GetIntLength(AnsGetGameUserList.nMsgID);
            
            len += Serializer.GetMessageLength(this.header);
            // Four bytes for the Int32 count written before the profiles.
            len += 4;
            // Each profile's length comes from its own GetLength, so it depends on that profile's
            // sub-message flag.
            foreach (IMessage ix in this.profileList)
                len += Serializer.GetMessageLength(ix);
            return len;
        }
        
        /// <summary>
        /// Save the message object into the binary output stream.
        /// </summary>
        public override void Save(BinaryWriter stream)
        {
            if (false == this.bSubMessageFlag)
                stream.Write(IPAddress.HostToNetworkOrder(AnsGetGameUserList.nMsgID));
            
            Serializer.SaveMessage(stream, this.header);
            // The count goes first in network byte order so that Load knows how many profiles to
            // construct.
            stream.Write(IPAddress.HostToNetworkOrder(this.profileList.Count));
            foreach (IMessage ix in this.profileList)
                Serializer.SaveMessage(stream, ix);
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
                // throws.
                Int32 nMessageID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (nMessageID != AnsGetGameUserList.nMsgID)
                    throw new XDRException("AnsGetGameUserList.Load() - Invalid message identifier");
            }
            
            Serializer.LoadMessage(stream, this.header);
            // Clearing first keeps profiles from an earlier load out of a reused instance.
            this.profileList.Clear();
            nTempSize = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            for (int ix = 0; ix < nTempSize; ix++)
            {
                // A new Profile is created for every entry, so list elements never share state. A
                // zero or negative count creates none.
                Profile val = new Profile();
                Serializer.LoadMessage(stream, val);
                this.profileList.Add(val);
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
