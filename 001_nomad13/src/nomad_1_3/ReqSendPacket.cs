/*
 * Carries a raw signed-byte payload from one member to another, tagged with a game number and a
 * type value, as an IMessage. GetLength, Save and Load share one order: optional big-endian ID,
 * header, sender, receiver, gameNo, type, then the payload as a big-endian 32-bit count followed
 * by each element. The payload is neither read nor checked here; it travels as given.
 */
using System;
using System.Collections.Generic;
using HSPXDR;

namespace nomad_1_3
{
    public sealed class ReqSendPacket : IMessage
    {
        public const int nMsgID = 41270922;
        private bool bSubMessageFlag;
        public long senderMemberNo;
        public long receiverMemberNo;
        public int gameNo;
        public int type;
        public ReqHeader header = new ReqHeader();
        /// <summary>
        /// Each entry is saved with its own SaveSByte call and counted with its own GetSByteLength
        /// call.
        /// </summary>
        public List<sbyte> packet = new List<sbyte>();

        public ReqSendPacket() {
            bSubMessageFlag = false;
        }

        public override int GetID() {
            return nMsgID;
        }

        public override string GetName() {
            return "ReqSendPacket";
        }

        public override int GetLength() {
            int nLength = 0;
            if (!bSubMessageFlag) {
                nLength += HSPXDR.Translator.Serializer.GetIntLength(nMsgID);
            }
            nLength += HSPXDR.Translator.Serializer.GetMessageLength(header);
            nLength += HSPXDR.Translator.Serializer.GetLongLength(senderMemberNo);
            nLength += HSPXDR.Translator.Serializer.GetLongLength(receiverMemberNo);
            nLength += HSPXDR.Translator.Serializer.GetIntLength(gameNo);
            nLength += HSPXDR.Translator.Serializer.GetIntLength(type);
            // The element count Save writes with BinaryWriter.Write(int) takes a fixed 4; a
            // 10-entry payload adds 4 plus ten GetSByteLength values.
            nLength += 4;
            foreach (sbyte value in packet) {
                nLength += HSPXDR.Translator.Serializer.GetSByteLength(value);
            }

            return nLength;
        }

        public override void Save(System.IO.BinaryWriter stream) {
            if (!bSubMessageFlag) {
                stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
            }
            HSPXDR.Translator.Serializer.SaveMessage(stream, header);
            HSPXDR.Translator.Serializer.SaveLong(stream, senderMemberNo);
            HSPXDR.Translator.Serializer.SaveLong(stream, receiverMemberNo);
            HSPXDR.Translator.Serializer.SaveInt(stream, gameNo);
            HSPXDR.Translator.Serializer.SaveInt(stream, type);
            // The count comes before the bytes so Load knows how many to read; an empty payload
            // writes only the count.
            stream.Write(System.Net.IPAddress.HostToNetworkOrder(packet.Count));
            foreach (sbyte value in packet) {
                HSPXDR.Translator.Serializer.SaveSByte(stream, value);
            }
        }

        public override void Load(System.IO.BinaryReader stream) {
            if (!bSubMessageFlag) {
                int nTemp = stream.ReadInt32();
                nTemp = System.Net.IPAddress.NetworkToHostOrder(nTemp);
                if (nTemp != nMsgID) {
                    throw new XDRException("ReqSendPacket.Load() - Invalid message identifier");
                }
            }
            HSPXDR.Translator.Serializer.LoadMessage(stream, header);
            senderMemberNo = HSPXDR.Translator.Serializer.LoadLong(stream);
            receiverMemberNo = HSPXDR.Translator.Serializer.LoadLong(stream);
            gameNo = HSPXDR.Translator.Serializer.LoadInt(stream);
            type = HSPXDR.Translator.Serializer.LoadInt(stream);
            // Cleared first so a reused instance does not append to an earlier payload.
            packet.Clear();
            int nPacketLength = stream.ReadInt32();
            nPacketLength = System.Net.IPAddress.NetworkToHostOrder(nPacketLength);
            // A length of zero or less reads no entries and leaves packet empty.
            for (int i = 0; i < nPacketLength; ++i) {
                sbyte value = HSPXDR.Translator.Serializer.LoadSByte(stream);
                packet.Add(value);
            }
        }

        public override void SetSubMessageFlag(bool bSubMessageFlag) {
            this.bSubMessageFlag = bSubMessageFlag;
        }

        public override bool GetSubMessageFlag() {
            return bSubMessageFlag;
        }
    }
}
