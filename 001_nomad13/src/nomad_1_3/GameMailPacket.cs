/*
 * Defines the request messages for game mail: sending one mail, sending one mail to many
 * receivers, editing a mail, marking mails as received, and deleting mails. Each class is an
 * IMessage whose GetLength, Save and Load walk the same fields in the same order, header first, so
 * bytes written by Save on one side are read field for field by Load on a matching class. Unless
 * the sub-message flag is set, Save puts a big-endian message ID in front and Load checks it,
 * throwing XDRException when it does not match. List fields go on the wire as a big-endian 32-bit
 * count followed by one element after another.
 */
using System;
using System.Collections.Generic;
using HSPXDR;

namespace nomad_1_3
{
    /// <summary>
    /// 유저끼리 또는 길드끼리의 우편
    /// </summary>
    public sealed class ReqSendGameMail : IMessage
    {
        /// <summary>
        /// Fixed identifier written first on the wire and compared on Load; a peer whose class
        /// holds a different value rejects the message with XDRException.
        /// </summary>
        public const int nMsgID = 228467354;
        /// <summary>
        /// When true, the ID prefix is left out of GetLength, Save and Load alike; it starts false,
        /// so a message built with the constructor carries its ID.
        /// </summary>
        private bool bSubMessageFlag;
        public int gameNo;
        //gameType
        public long senderMemberNo;
        //보낸사람MemberNo
        public long receiverMemberNo;
        //받는사람MemberNo
        public int contentType;
        //우편메세지내용의타입.
        public string content;
        //우편메세지내용
        public nomad_1_3.ReqHeader header = new nomad_1_3.ReqHeader();
        //필수조건

        public ReqSendGameMail()
        {
            bSubMessageFlag = false;
        }

        public override int GetID()
        {
            return nMsgID;
        }

        public override string GetName()
        {
            return "ReqSendGameMail";
        }

        /// <summary>
        /// Sums the length of every field Save writes, in the same order; the total must equal the
        /// bytes Save produces, so a field added to the message must be added here, in Save and in
        /// Load together.
        /// </summary>
        public override int GetLength()
        {
            int nLength = 0;
            if (!bSubMessageFlag)
            {
                nLength += HSPXDR.Translator.Serializer.GetIntLength(nMsgID);
            }
            // The header is counted and written first even though it is declared after the content
            // fields: wire order comes from these three methods, not from declaration order.
            nLength += HSPXDR.Translator.Serializer.GetMessageLength(header);
            nLength += HSPXDR.Translator.Serializer.GetIntLength(gameNo);
            nLength += HSPXDR.Translator.Serializer.GetLongLength(senderMemberNo);
            nLength += HSPXDR.Translator.Serializer.GetLongLength(receiverMemberNo);
            nLength += HSPXDR.Translator.Serializer.GetIntLength(contentType);
            // Content is measured as UTF-8, the same encoding Save and Load pass for it.
            nLength += HSPXDR.Translator.Serializer.GetStringLength(content, "utf-8");

            return nLength;
        }

        public override void Save(System.IO.BinaryWriter stream)
        {
            if (!bSubMessageFlag)
            {
                // BinaryWriter writes integers little-endian, so the ID is first turned into
                // network (big-endian) order; Load undoes this with NetworkToHostOrder.
                stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
            }
            // This sequence is the wire layout: header, gameNo, senderMemberNo, receiverMemberNo,
            // contentType, content; Load must read in exactly this order or every later field
            // shifts.
            HSPXDR.Translator.Serializer.SaveMessage(stream, header);
            HSPXDR.Translator.Serializer.SaveInt(stream, gameNo);
            HSPXDR.Translator.Serializer.SaveLong(stream, senderMemberNo);
            HSPXDR.Translator.Serializer.SaveLong(stream, receiverMemberNo);
            HSPXDR.Translator.Serializer.SaveInt(stream, contentType);
            HSPXDR.Translator.Serializer.SaveString(stream, content, "utf-8");
        }

        public override void Load(System.IO.BinaryReader stream)
        {
            if (!bSubMessageFlag)
            {
                // Reads the four ID bytes raw and converts them back to host order before
                // comparing with nMsgID.
                int nTemp = stream.ReadInt32();
                nTemp = System.Net.IPAddress.NetworkToHostOrder(nTemp);
                // A mismatch throws before any field is read, so the object keeps its earlier
                // field values and the stream has already moved past four bytes.
                if (nTemp != nMsgID)
                {
                    throw new HSPXDR.XDRException("ReqSendGameMail.Load() - Invalid message identifier");
                }
            }
            HSPXDR.Translator.Serializer.LoadMessage(stream, header);
            gameNo = HSPXDR.Translator.Serializer.LoadInt(stream);
            senderMemberNo = HSPXDR.Translator.Serializer.LoadLong(stream);
            receiverMemberNo = HSPXDR.Translator.Serializer.LoadLong(stream);
            contentType = HSPXDR.Translator.Serializer.LoadInt(stream);
            content = HSPXDR.Translator.Serializer.LoadString(stream, "utf-8");
        }

        /// <summary>
        /// Writer and reader must agree on this flag: if only one side leaves out the ID, the
        /// reader either takes the first header bytes as the ID or treats the ID as the start of
        /// the header.
        /// </summary>
        public override void SetSubMessageFlag(bool bSubMessageFlag)
        {
            this.bSubMessageFlag = bSubMessageFlag;
        }

        public override bool GetSubMessageFlag()
        {
            return bSubMessageFlag;
        }
    };

    /// <summary>
    /// 유저끼리 또는 길드끼리의 우편 다중
    /// </summary>
    public sealed class ReqSendGameMails : IMessage
    {
        /// <summary>
        /// Distinct from ReqSendGameMail's ID, so a stream holding one of the two cannot be loaded
        /// as the other.
        /// </summary>
        public const int nMsgID = 82256762;
        private bool bSubMessageFlag;
        public int gameNo;
        //gameType
        public long senderMemberNo;
        //보낸사람MemberNo
        public nomad_1_3.ReqHeader header = new nomad_1_3.ReqHeader();
        //필수조건
        public List<long> receiverMemberNoList = new List<long>(); // 받는 사람 MemberNo
        public int contentType;
        //우편메세지내용의타입.
        public string content;
        //우편메세지내용

        public ReqSendGameMails()
        {
            bSubMessageFlag = false;
        }

        public override int GetID()
        {
            return nMsgID;
        }

        public override string GetName()
        {
            return "ReqSendGameMails";
        }

        public override int GetLength()
        {
            int nLength = 0;
            if (!bSubMessageFlag)
            {
                nLength += HSPXDR.Translator.Serializer.GetIntLength(nMsgID);
            }
            nLength += HSPXDR.Translator.Serializer.GetMessageLength(header);
            nLength += HSPXDR.Translator.Serializer.GetIntLength(gameNo);
            nLength += HSPXDR.Translator.Serializer.GetLongLength(senderMemberNo);
            // The count is a 32-bit int that Save writes straight through BinaryWriter, so a fixed
            // 4 is added rather than a Serializer length; for example two receivers add 4 plus two
            // GetLongLength values, placed between senderMemberNo and contentType.
            nLength += 4; // count within repeated item

            foreach (long receiverMemberNo in receiverMemberNoList)
            {
                nLength += HSPXDR.Translator.Serializer.GetLongLength(receiverMemberNo);
            }
            nLength += HSPXDR.Translator.Serializer.GetIntLength(contentType);
            nLength += HSPXDR.Translator.Serializer.GetStringLength(content, "utf-8");

            return nLength;
        }

        public override void Save(System.IO.BinaryWriter stream)
        {
            if (!bSubMessageFlag)
            {
                stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
            }
            HSPXDR.Translator.Serializer.SaveMessage(stream, header);
            HSPXDR.Translator.Serializer.SaveInt(stream, gameNo);
            HSPXDR.Translator.Serializer.SaveLong(stream, senderMemberNo);
            // The count goes before the elements so Load knows how many longs to read; it uses the
            // same raw big-endian write as the message ID.
            stream.Write(System.Net.IPAddress.HostToNetworkOrder(receiverMemberNoList.Count));
            foreach (long receiverMemberNo in receiverMemberNoList)
            {
                HSPXDR.Translator.Serializer.SaveLong(stream, receiverMemberNo);
            }
            HSPXDR.Translator.Serializer.SaveInt(stream, contentType);
            HSPXDR.Translator.Serializer.SaveString(stream, content, "utf-8");
        }

        public override void Load(System.IO.BinaryReader stream)
        {
            if (!bSubMessageFlag)
            {
                int nTemp = stream.ReadInt32();
                nTemp = System.Net.IPAddress.NetworkToHostOrder(nTemp);
                if (nTemp != nMsgID)
                {
                    throw new HSPXDR.XDRException("ReqSendGameMails.Load() - Invalid message identifier");
                }
            }
            HSPXDR.Translator.Serializer.LoadMessage(stream, header);
            gameNo = HSPXDR.Translator.Serializer.LoadInt(stream);
            senderMemberNo = HSPXDR.Translator.Serializer.LoadLong(stream);
            // Clearing first keeps a reused instance from appending these receivers to those left
            // from an earlier Load.
            receiverMemberNoList.Clear();
            int nCountReceiverMemberNoList = stream.ReadInt32();
            nCountReceiverMemberNoList = System.Net.IPAddress.NetworkToHostOrder(nCountReceiverMemberNoList);
            // A count of zero, or a negative count, runs the loop zero times and leaves the list
            // empty.
            for (int i = 0; i < nCountReceiverMemberNoList; ++i)
            {
                long value = HSPXDR.Translator.Serializer.LoadLong(stream);
                receiverMemberNoList.Add(value);
            }
            // contentType and content come after the list, so they are only read correctly when
            // the count matched the number of longs written.
            contentType = HSPXDR.Translator.Serializer.LoadInt(stream);
            content = HSPXDR.Translator.Serializer.LoadString(stream, "utf-8");
        }

        public override void SetSubMessageFlag(bool bSubMessageFlag)
        {
            this.bSubMessageFlag = bSubMessageFlag;
        }

        public override bool GetSubMessageFlag()
        {
            return bSubMessageFlag;
        }
    };

    /// <summary>
    /// 유저끼리 또는 길드끼리의 우편 수정
    /// </summary>
    public sealed class ReqModifyGameMail : IMessage
    {
        /// <summary>
        /// Differs from the send messages' IDs; this request identifies the mail only by mailNo and
        /// carries no sender, receiver or gameNo.
        /// </summary>
        public const int nMsgID = 98808474;
        private bool bSubMessageFlag;
        public long mailNo;
        //메일번호
        public int contentType;
        //우편메세지내용의타입.
        public string content;
        //우편메세지내용
        public nomad_1_3.ReqHeader header = new nomad_1_3.ReqHeader();
        //필수조건

        public ReqModifyGameMail()
        {
            bSubMessageFlag = false;
        }

        public override int GetID()
        {
            return nMsgID;
        }

        public override string GetName()
        {
            return "ReqModifyGameMail";
        }

        /// <summary>
        /// Length is the optional ID, the header, mailNo, contentType and the UTF-8 content, in the
        /// order Save writes them.
        /// </summary>
        public override int GetLength()
        {
            int nLength = 0;
            if (!bSubMessageFlag)
            {
                nLength += HSPXDR.Translator.Serializer.GetIntLength(nMsgID);
            }
            nLength += HSPXDR.Translator.Serializer.GetMessageLength(header);
            nLength += HSPXDR.Translator.Serializer.GetLongLength(mailNo);
            nLength += HSPXDR.Translator.Serializer.GetIntLength(contentType);
            nLength += HSPXDR.Translator.Serializer.GetStringLength(content, "utf-8");

            return nLength;
        }

        public override void Save(System.IO.BinaryWriter stream)
        {
            if (!bSubMessageFlag)
            {
                stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
            }
            // Layout after the header: mailNo, contentType, content; Load reads the same three in
            // the same order.
            HSPXDR.Translator.Serializer.SaveMessage(stream, header);
            HSPXDR.Translator.Serializer.SaveLong(stream, mailNo);
            HSPXDR.Translator.Serializer.SaveInt(stream, contentType);
            HSPXDR.Translator.Serializer.SaveString(stream, content, "utf-8");
        }

        public override void Load(System.IO.BinaryReader stream)
        {
            if (!bSubMessageFlag)
            {
                int nTemp = stream.ReadInt32();
                nTemp = System.Net.IPAddress.NetworkToHostOrder(nTemp);
                if (nTemp != nMsgID)
                {
                    throw new HSPXDR.XDRException("ReqModifyGameMail.Load() - Invalid message identifier");
                }
            }
            HSPXDR.Translator.Serializer.LoadMessage(stream, header);
            mailNo = HSPXDR.Translator.Serializer.LoadLong(stream);
            contentType = HSPXDR.Translator.Serializer.LoadInt(stream);
            content = HSPXDR.Translator.Serializer.LoadString(stream, "utf-8");
        }

        public override void SetSubMessageFlag(bool bSubMessageFlag)
        {
            this.bSubMessageFlag = bSubMessageFlag;
        }

        public override bool GetSubMessageFlag()
        {
            return bSubMessageFlag;
        }
    };

    /// <summary>
    /// 유저끼리 또는 길드끼리의 우편 수정2
    /// </summary>
    public sealed class ReqModifyGameMail2 : IMessage
    {
        /// <summary>
        /// Separate ID from ReqModifyGameMail, so a reader expecting one of the two modify layouts
        /// rejects the other instead of misreading it.
        /// </summary>
        public const int nMsgID = 220844154;
        private bool bSubMessageFlag;
        public long mailNo;
        //메일번호
        public long senderMemberNo;
        //보낸사람MemberNo
        public long receiverMemberNo;
        //받는사람MemberNo
        public int contentType;
        //우편메세지내용의타입.
        public string content;
        //우편메세지내용
        public nomad_1_3.ReqHeader header = new nomad_1_3.ReqHeader();
        //필수조건

        public ReqModifyGameMail2()
        {
            bSubMessageFlag = false;
        }

        public override int GetID()
        {
            return nMsgID;
        }

        public override string GetName()
        {
            return "ReqModifyGameMail2";
        }

        public override int GetLength()
        {
            int nLength = 0;
            if (!bSubMessageFlag)
            {
                nLength += HSPXDR.Translator.Serializer.GetIntLength(nMsgID);
            }
            // Adds senderMemberNo and receiverMemberNo between mailNo and contentType compared
            // with ReqModifyGameMail, in the order Save writes them.
            nLength += HSPXDR.Translator.Serializer.GetMessageLength(header);
            nLength += HSPXDR.Translator.Serializer.GetLongLength(mailNo);
            nLength += HSPXDR.Translator.Serializer.GetLongLength(senderMemberNo);
            nLength += HSPXDR.Translator.Serializer.GetLongLength(receiverMemberNo);
            nLength += HSPXDR.Translator.Serializer.GetIntLength(contentType);
            nLength += HSPXDR.Translator.Serializer.GetStringLength(content, "utf-8");

            return nLength;
        }

        public override void Save(System.IO.BinaryWriter stream)
        {
            if (!bSubMessageFlag)
            {
                stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
            }
            // Wire layout after the header: mailNo, senderMemberNo, receiverMemberNo, contentType,
            // content.
            HSPXDR.Translator.Serializer.SaveMessage(stream, header);
            HSPXDR.Translator.Serializer.SaveLong(stream, mailNo);
            HSPXDR.Translator.Serializer.SaveLong(stream, senderMemberNo);
            HSPXDR.Translator.Serializer.SaveLong(stream, receiverMemberNo);
            HSPXDR.Translator.Serializer.SaveInt(stream, contentType);
            HSPXDR.Translator.Serializer.SaveString(stream, content, "utf-8");
        }

        public override void Load(System.IO.BinaryReader stream)
        {
            if (!bSubMessageFlag)
            {
                int nTemp = stream.ReadInt32();
                nTemp = System.Net.IPAddress.NetworkToHostOrder(nTemp);
                if (nTemp != nMsgID)
                {
                    throw new HSPXDR.XDRException("ReqModifyGameMail2.Load() - Invalid message identifier");
                }
            }
            HSPXDR.Translator.Serializer.LoadMessage(stream, header);
            mailNo = HSPXDR.Translator.Serializer.LoadLong(stream);
            senderMemberNo = HSPXDR.Translator.Serializer.LoadLong(stream);
            receiverMemberNo = HSPXDR.Translator.Serializer.LoadLong(stream);
            contentType = HSPXDR.Translator.Serializer.LoadInt(stream);
            content = HSPXDR.Translator.Serializer.LoadString(stream, "utf-8");
        }

        public override void SetSubMessageFlag(bool bSubMessageFlag)
        {
            this.bSubMessageFlag = bSubMessageFlag;
        }

        public override bool GetSubMessageFlag()
        {
            return bSubMessageFlag;
        }
    };

    /// <summary>
    /// 유저끼리 또는 길드끼리의 우편 수신 상태를 변경
    /// </summary>
    public sealed class ReqModifyGameMailReceivedTime : IMessage
    {
        /// <summary>
        /// Identifier checked by Load; the body after the header is only a list of mail numbers.
        /// </summary>
        public const int nMsgID = 240211162;
        private bool bSubMessageFlag;
        public nomad_1_3.ReqHeader header = new nomad_1_3.ReqHeader();
        //필수조건
        public List<long> mailNoList = new List<long>(); // 변경할받는사람의 mail id

        public ReqModifyGameMailReceivedTime()
        {
            bSubMessageFlag = false;
        }

        public override int GetID()
        {
            return nMsgID;
        }

        public override string GetName()
        {
            return "ReqModifyGameMailReceivedTime";
        }

        public override int GetLength()
        {
            int nLength = 0;
            if (!bSubMessageFlag)
            {
                nLength += HSPXDR.Translator.Serializer.GetIntLength(nMsgID);
            }
            nLength += HSPXDR.Translator.Serializer.GetMessageLength(header);
            // Only the header, the count and the mail numbers make up the body; an empty list
            // still costs the 4-byte count, and three numbers add 4 plus three GetLongLength
            // values.
            nLength += 4; // count within repeated item

            foreach (long mailNo in mailNoList)
            {
                nLength += HSPXDR.Translator.Serializer.GetLongLength(mailNo);
            }

            return nLength;
        }

        public override void Save(System.IO.BinaryWriter stream)
        {
            if (!bSubMessageFlag)
            {
                stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
            }
            HSPXDR.Translator.Serializer.SaveMessage(stream, header);
            // Count first in network order, then each mail number, matching the order Load reads
            // them.
            stream.Write(System.Net.IPAddress.HostToNetworkOrder(mailNoList.Count));
            foreach (long mailNo in mailNoList)
            {
                HSPXDR.Translator.Serializer.SaveLong(stream, mailNo);
            }
        }

        public override void Load(System.IO.BinaryReader stream)
        {
            if (!bSubMessageFlag)
            {
                int nTemp = stream.ReadInt32();
                nTemp = System.Net.IPAddress.NetworkToHostOrder(nTemp);
                if (nTemp != nMsgID)
                {
                    throw new HSPXDR.XDRException("ReqModifyGameMailReceivedTime.Load() - Invalid message identifier");
                }
            }
            HSPXDR.Translator.Serializer.LoadMessage(stream, header);
            // Cleared before reading so numbers from an earlier Load on the same instance do not
            // remain.
            mailNoList.Clear();
            int nCountMailNoList = stream.ReadInt32();
            nCountMailNoList = System.Net.IPAddress.NetworkToHostOrder(nCountMailNoList);
            // A count of zero or less reads no numbers and leaves mailNoList empty.
            for (int i = 0; i < nCountMailNoList; ++i)
            {
                long value = HSPXDR.Translator.Serializer.LoadLong(stream);
                mailNoList.Add(value);
            }
        }

        public override void SetSubMessageFlag(bool bSubMessageFlag)
        {
            this.bSubMessageFlag = bSubMessageFlag;
        }

        public override bool GetSubMessageFlag()
        {
            return bSubMessageFlag;
        }
    };

    /// <summary>
    /// Single-mail form of the received-time request: instead of a list it carries one mailNo with
    /// the sender and receiver numbers, and no content.
    /// </summary>
    public sealed class ReqModifyGameMailReceivedTime2 : IMessage
    {
        public const int nMsgID = 211817418;
        private bool bSubMessageFlag;
        public long mailNo; // 우편 번호
        public long senderMemberNo; // 보낸사람MemberNo
        public long receiverMemberNo; // 받는사람MemberNo
        public nomad_1_3.ReqHeader header = new nomad_1_3.ReqHeader(); // 필수조건

        public ReqModifyGameMailReceivedTime2()
        {
            bSubMessageFlag = false;
        }

        public override int GetID()
        {
            return nMsgID;
        }

        public override string GetName()
        {
            return "ReqModifyGameMailReceivedTime2";
        }

        public override int GetLength()
        {
            int nLength = 0;
            if (!bSubMessageFlag)
            {
                nLength += HSPXDR.Translator.Serializer.GetIntLength(nMsgID);
            }
            // Three longs after the header and the optional ID, with nothing of variable length,
            // so the size changes only with the header.
            nLength += HSPXDR.Translator.Serializer.GetMessageLength(header);
            nLength += HSPXDR.Translator.Serializer.GetLongLength(mailNo);
            nLength += HSPXDR.Translator.Serializer.GetLongLength(senderMemberNo);
            nLength += HSPXDR.Translator.Serializer.GetLongLength(receiverMemberNo);

            return nLength;
        }

        public override void Save(System.IO.BinaryWriter stream)
        {
            if (!bSubMessageFlag)
            {
                stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
            }
            // Wire layout after the header: mailNo, senderMemberNo, receiverMemberNo; Load reads
            // them back in that order.
            HSPXDR.Translator.Serializer.SaveMessage(stream, header);
            HSPXDR.Translator.Serializer.SaveLong(stream, mailNo);
            HSPXDR.Translator.Serializer.SaveLong(stream, senderMemberNo);
            HSPXDR.Translator.Serializer.SaveLong(stream, receiverMemberNo);
        }

        public override void Load(System.IO.BinaryReader stream)
        {
            if (!bSubMessageFlag)
            {
                int nTemp = stream.ReadInt32();
                nTemp = System.Net.IPAddress.NetworkToHostOrder(nTemp);
                if (nTemp != nMsgID)
                {
                    throw new HSPXDR.XDRException("ReqModifyGameMailReceivedTime2.Load() - Invalid message identifier");
                }
            }
            HSPXDR.Translator.Serializer.LoadMessage(stream, header);
            mailNo = HSPXDR.Translator.Serializer.LoadLong(stream);
            senderMemberNo = HSPXDR.Translator.Serializer.LoadLong(stream);
            receiverMemberNo = HSPXDR.Translator.Serializer.LoadLong(stream);
        }

        public override void SetSubMessageFlag(bool bSubMessageFlag)
        {
            this.bSubMessageFlag = bSubMessageFlag;
        }

        public override bool GetSubMessageFlag()
        {
            return bSubMessageFlag;
        }
    };

    /// <summary>
    /// 유저끼리 또는 길드끼리의 우편 삭제 (다중삭제 가능).
    /// </summary>
    public sealed class ReqDeleteGameMail : IMessage
    {
        /// <summary>
        /// Identifier for the delete request, whose body is the target option string followed by a
        /// list of mail numbers.
        /// </summary>
        public const int nMsgID = 138090714;
        private bool bSubMessageFlag;
        public string targetOption;
        //target에서 삭제할 방법.(All, Guild, Personal)
        //All	: 모든타겟에서 MemberNo 와 mailNo 의 우편 모두 삭제, 남아있는 우편이 없으면 row 도 삭제
        //Guild	: 길드에서 MemberNo 와 mailNo 의 우편 삭제, 남아있는 우편이 없으면 row 도 삭제
        //Personal	: 개인에서 MemberNo 와 mailNo 의 우편 삭제, 남아있는 우편이 없으면 row 도 삭제
        public nomad_1_3.ReqHeader header = new nomad_1_3.ReqHeader();
        //필수조건
        public List<long> mailNoList = new List<long>(); // 유저끼리 또는 길드끼리의 우편번호 (다중가능)

        public ReqDeleteGameMail()
        {
            bSubMessageFlag = false;
        }

        public override int GetID()
        {
            return nMsgID;
        }

        public override string GetName()
        {
            return "ReqDeleteGameMail";
        }

        public override int GetLength()
        {
            int nLength = 0;
            if (!bSubMessageFlag)
            {
                nLength += HSPXDR.Translator.Serializer.GetIntLength(nMsgID);
            }
            nLength += HSPXDR.Translator.Serializer.GetMessageLength(header);
            // targetOption is measured as UTF-8 and placed right after the header and before the
            // list count; it goes on the wire as whatever text it holds.
            nLength += HSPXDR.Translator.Serializer.GetStringLength(targetOption, "utf-8");
            // Fixed 4 for the list count that Save writes with BinaryWriter; an empty mailNoList
            // still adds it.
            nLength += 4; // count within repeated item

            foreach (long mailNo in mailNoList)
            {
                nLength += HSPXDR.Translator.Serializer.GetLongLength(mailNo);
            }

            return nLength;
        }

        public override void Save(System.IO.BinaryWriter stream)
        {
            if (!bSubMessageFlag)
            {
                stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
            }
            HSPXDR.Translator.Serializer.SaveMessage(stream, header);
            // targetOption must come before the count here, because Load reads the string first
            // and then the count.
            HSPXDR.Translator.Serializer.SaveString(stream, targetOption, "utf-8");
            // Count first, in network byte order, then each mail number.
            stream.Write(System.Net.IPAddress.HostToNetworkOrder(mailNoList.Count));
            foreach (long mailNo in mailNoList)
            {
                HSPXDR.Translator.Serializer.SaveLong(stream, mailNo);
            }
        }

        public override void Load(System.IO.BinaryReader stream)
        {
            if (!bSubMessageFlag)
            {
                int nTemp = stream.ReadInt32();
                nTemp = System.Net.IPAddress.NetworkToHostOrder(nTemp);
                if (nTemp != nMsgID)
                {
                    throw new HSPXDR.XDRException("ReqDeleteGameMail.Load() - Invalid message identifier");
                }
            }
            HSPXDR.Translator.Serializer.LoadMessage(stream, header);
            targetOption = HSPXDR.Translator.Serializer.LoadString(stream, "utf-8");
            // Cleared before reading so a reused instance holds only the numbers from this stream.
            mailNoList.Clear();
            int nCountMailNoList = stream.ReadInt32();
            nCountMailNoList = System.Net.IPAddress.NetworkToHostOrder(nCountMailNoList);
            // A count of zero or less reads nothing and leaves the list empty.
            for (int i = 0; i < nCountMailNoList; ++i)
            {
                long value = HSPXDR.Translator.Serializer.LoadLong(stream);
                mailNoList.Add(value);
            }
        }

        public override void SetSubMessageFlag(bool bSubMessageFlag)
        {
            this.bSubMessageFlag = bSubMessageFlag;
        }

        public override bool GetSubMessageFlag()
        {
            return bSubMessageFlag;
        }
    };
}
