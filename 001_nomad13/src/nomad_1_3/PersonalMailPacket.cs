/*
 * Defines three requests for user or guild mail and notes: sending one, fetching received ones
 * starting from a given message number for a given count, and asking for a member's new-mail
 * information. They follow the same IMessage pattern as the game mail requests: an optional
 * big-endian ID prefix governed by the sub-message flag, then the header, then the fields in one
 * fixed order shared by GetLength, Save and Load. None of them carries a list, so each length is a
 * plain sum of field lengths.
 */
using HSPXDR;

namespace nomad_1_3
{
    /// <summary>
    /// 유저끼리 또는 길드끼리의 우편/쪽지를 보낸다.
    /// </summary>
    public sealed class ReqSendMsg : IMessage
    {
        /// <summary>
        /// Differs from ReqSendGameMail's ID, so although the layouts are close the two cannot be
        /// loaded as each other.
        /// </summary>
        public const int nMsgID = 34329642;
        /// <summary>
        /// When true, GetLength, Save and Load all skip the ID; both ends must use the same
        /// setting.
        /// </summary>
        private bool bSubMessageFlag;
        public long senderMemberNo;
        //보낸사람MemberNo
        public long receiverMemberNo;
        //받는사람MemberNo
        public int messageContentType;
        //우편메세지내용의타입.
        public string messageContent;
        //우편메세지내용
        public nomad_1_3.ReqHeader header = new nomad_1_3.ReqHeader();
        //필수조건

        public ReqSendMsg()
        {
            bSubMessageFlag = false;
        }

        public override int GetID()
        {
            return nMsgID;
        }

        public override string GetName()
        {
            return "ReqSendMsg";
        }

        /// <summary>
        /// Same sum as ReqSendGameMail without gameNo: optional ID, header, two longs, one int and
        /// the UTF-8 content.
        /// </summary>
        public override int GetLength()
        {
            int nLength = 0;
            if (!bSubMessageFlag)
            {
                nLength += HSPXDR.Translator.Serializer.GetIntLength(nMsgID);
            }
            nLength += HSPXDR.Translator.Serializer.GetMessageLength(header);
            nLength += HSPXDR.Translator.Serializer.GetLongLength(senderMemberNo);
            nLength += HSPXDR.Translator.Serializer.GetLongLength(receiverMemberNo);
            nLength += HSPXDR.Translator.Serializer.GetIntLength(messageContentType);
            nLength += HSPXDR.Translator.Serializer.GetStringLength(messageContent, "utf-8");

            return nLength;
        }

        public override void Save(System.IO.BinaryWriter stream)
        {
            if (!bSubMessageFlag)
            {
                stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
            }
            // Wire layout after the header: senderMemberNo, receiverMemberNo, messageContentType,
            // messageContent; Load reads in this order.
            HSPXDR.Translator.Serializer.SaveMessage(stream, header);
            HSPXDR.Translator.Serializer.SaveLong(stream, senderMemberNo);
            HSPXDR.Translator.Serializer.SaveLong(stream, receiverMemberNo);
            HSPXDR.Translator.Serializer.SaveInt(stream, messageContentType);
            HSPXDR.Translator.Serializer.SaveString(stream, messageContent, "utf-8");
        }

        public override void Load(System.IO.BinaryReader stream)
        {
            if (!bSubMessageFlag)
            {
                // Reads the raw ID, converts it from network order, and throws before touching any
                // field if it is not this class's ID.
                int nTemp = stream.ReadInt32();
                nTemp = System.Net.IPAddress.NetworkToHostOrder(nTemp);
                if (nTemp != nMsgID)
                {
                    throw new HSPXDR.XDRException("ReqSendMsg.Load() - Invalid message identifier");
                }
            }
            HSPXDR.Translator.Serializer.LoadMessage(stream, header);
            senderMemberNo = HSPXDR.Translator.Serializer.LoadLong(stream);
            receiverMemberNo = HSPXDR.Translator.Serializer.LoadLong(stream);
            messageContentType = HSPXDR.Translator.Serializer.LoadInt(stream);
            messageContent = HSPXDR.Translator.Serializer.LoadString(stream, "utf-8");
        }

        public override void SetSubMessageFlag(bool bSubMessageFlag)
        {
            this.bSubMessageFlag = bSubMessageFlag;
        }

        public override bool GetSubMessageFlag()
        {
            return bSubMessageFlag;
        }
    }

    /// <summary>
    /// 유저끼리 또는 길드끼리의 우편/쪽지를 요청한다.
    /// </summary>
    public sealed class ReqGetReceivedMsgs : IMessage
    {
        /// <summary>
        /// Identifier checked by Load before the header and the three paging fields are read.
        /// </summary>
        public const int nMsgID = 247729642;
        private bool bSubMessageFlag;
        public long receiverMemberNo;
        //요청할받는사람번호
        public long beginMessageNo;
        //Result받을 시작 messageNo, -1일 경우 최근 메세지.
        public int count;
        //요청할메세지개수.
        public nomad_1_3.ReqHeader header = new nomad_1_3.ReqHeader();
        //필수조건

        public ReqGetReceivedMsgs()
        {
            bSubMessageFlag = false;
        }

        public override int GetID()
        {
            return nMsgID;
        }

        public override string GetName()
        {
            return "ReqGetReceivedMsgs";
        }

        /// <summary>
        /// Two longs and one int after the header, so the length varies only with the header and
        /// the ID prefix.
        /// </summary>
        public override int GetLength()
        {
            int nLength = 0;
            if (!bSubMessageFlag)
            {
                nLength += HSPXDR.Translator.Serializer.GetIntLength(nMsgID);
            }
            nLength += HSPXDR.Translator.Serializer.GetMessageLength(header);
            nLength += HSPXDR.Translator.Serializer.GetLongLength(receiverMemberNo);
            nLength += HSPXDR.Translator.Serializer.GetLongLength(beginMessageNo);
            nLength += HSPXDR.Translator.Serializer.GetIntLength(count);

            return nLength;
        }

        public override void Save(System.IO.BinaryWriter stream)
        {
            if (!bSubMessageFlag)
            {
                stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
            }
            HSPXDR.Translator.Serializer.SaveMessage(stream, header);
            HSPXDR.Translator.Serializer.SaveLong(stream, receiverMemberNo);
            HSPXDR.Translator.Serializer.SaveLong(stream, beginMessageNo);
            // count is written as given; nothing here limits it, so zero or negative values travel
            // unchanged.
            HSPXDR.Translator.Serializer.SaveInt(stream, count);
        }

        public override void Load(System.IO.BinaryReader stream)
        {
            if (!bSubMessageFlag)
            {
                int nTemp = stream.ReadInt32();
                nTemp = System.Net.IPAddress.NetworkToHostOrder(nTemp);
                if (nTemp != nMsgID)
                {
                    throw new HSPXDR.XDRException("ReqGetReceivedMsgs.Load() - Invalid message identifier");
                }
            }
            // Read order matches Save: header, receiverMemberNo, beginMessageNo, count.
            HSPXDR.Translator.Serializer.LoadMessage(stream, header);
            receiverMemberNo = HSPXDR.Translator.Serializer.LoadLong(stream);
            beginMessageNo = HSPXDR.Translator.Serializer.LoadLong(stream);
            count = HSPXDR.Translator.Serializer.LoadInt(stream);
        }

        public override void SetSubMessageFlag(bool bSubMessageFlag)
        {
            this.bSubMessageFlag = bSubMessageFlag;
        }

        public override bool GetSubMessageFlag()
        {
            return bSubMessageFlag;
        }
    }

    /// <summary>
    /// 유저의 신규 우편 정보
    /// </summary>
    public sealed class ReqGetNewMsg : IMessage
    {
        /// <summary>
        /// Identifier for the smallest request in this group.
        /// </summary>
        public const int nMsgID = 58571898;
        private bool bSubMessageFlag;
        public long memberNo;
        //요청유저의memberId
        public nomad_1_3.ReqHeader header = new nomad_1_3.ReqHeader();
        //필수조건

        public ReqGetNewMsg()
        {
            bSubMessageFlag = false;
        }

        public override int GetID()
        {
            return nMsgID;
        }

        public override string GetName()
        {
            return "ReqGetNewMsg";
        }

        /// <summary>
        /// Only the optional ID, the header and one long.
        /// </summary>
        public override int GetLength()
        {
            int nLength = 0;
            if (!bSubMessageFlag)
            {
                nLength += HSPXDR.Translator.Serializer.GetIntLength(nMsgID);
            }
            nLength += HSPXDR.Translator.Serializer.GetMessageLength(header);
            nLength += HSPXDR.Translator.Serializer.GetLongLength(memberNo);

            return nLength;
        }

        public override void Save(System.IO.BinaryWriter stream)
        {
            if (!bSubMessageFlag)
            {
                stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
            }
            HSPXDR.Translator.Serializer.SaveMessage(stream, header);
            // memberNo is the only field after the header, read back by Load in the same place.
            HSPXDR.Translator.Serializer.SaveLong(stream, memberNo);
        }

        public override void Load(System.IO.BinaryReader stream)
        {
            if (!bSubMessageFlag)
            {
                int nTemp = stream.ReadInt32();
                nTemp = System.Net.IPAddress.NetworkToHostOrder(nTemp);
                if (nTemp != nMsgID)
                {
                    // Thrown before the header is read, so header and memberNo keep their earlier
                    // values.
                    throw new HSPXDR.XDRException("ReqGetNewMsg.Load() - Invalid message identifier");
                }
            }
            HSPXDR.Translator.Serializer.LoadMessage(stream, header);
            memberNo = HSPXDR.Translator.Serializer.LoadLong(stream);
        }

        public override void SetSubMessageFlag(bool bSubMessageFlag)
        {
            this.bSubMessageFlag = bSubMessageFlag;
        }

        public override bool GetSubMessageFlag()
        {
            return bSubMessageFlag;
        }
    }
}
