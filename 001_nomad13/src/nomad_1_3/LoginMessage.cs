/*
 * Defines five login request messages, each of which turns its public fields into a binary stream
 * and back. Every class keeps the same contract: GetLength adds up the byte size of each field,
 * Save writes the fields in a fixed order, and Load reads them back in that same order. The three
 * methods must list the fields identically, or a reader falls out of step. Unless the sub-message
 * flag is set, a message begins with its 4-byte network-order identifier, which Load checks first.
 * Nested records go through Serializer, strings are UTF-8, and dictionaries and lists are written
 * as a 4-byte count followed by their items.
 */
namespace nomad_1_3
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Net;
    using HSPXDR;
    using HSPXDR.Translator;

    //--------------------------------------

    /// <summary>
    /// 게스트 로그인을 요청한다.
    /// </summary>
    public sealed class ReqGuestLogin : IMessage
    {
        /// <summary>
        /// Written first on the wire when the message stands alone. Load compares the first int it
        /// reads against this value and rejects any other.
        /// </summary>
        public const int nMsgID = 213676106;
        /// <summary>
        /// Changed through SetSubMessageFlag. When it is true, Save skips the identifier, Load does
        /// not expect one and GetLength leaves it out, so all three calls must see the same flag
        /// value.
        /// </summary>
        private bool bSubMessageFlag = false; // indicates whether this message is used as a sub message in other message(s).

        public ReqHeader header = new ReqHeader(); // 요청 헤더
        public LoginReqCommonData commonData = new LoginReqCommonData(); // 로그인 요청 공용 데이터
        /// <summary>
        /// Keys must be unique in the stream, because Load adds pairs with Dictionary.Add, which
        /// throws ArgumentException on a repeated key.
        /// </summary>
        public Dictionary<string, string> biData = new Dictionary<string, string>(); // BI 데이터
        public Dictionary<string, string> extraData = new Dictionary<string, string>(); // 부가 정보
        /// <summary>
        /// This field and extraDataInfo are written as UTF-8 strings after both dictionaries, so
        /// they are the last two fields of this message.
        /// </summary>
        public string endpoint; // 사용자 에이전트
        public string extraDataInfo; // 서버에서 전달받은 부가 정보를 그대로 반환

        public ReqGuestLogin()
        {
            bSubMessageFlag = false;
        }

        public override int GetID()
        {
            return nMsgID;
        }

        public override string GetName()
        {
            return "ReqGuestLogin";
        }

        /// <summary>
        /// Returns the number of bytes Save would write, found by summing the same fields in the
        /// same order. Each dictionary costs 4 bytes for its count plus its encoded keys and
        /// values, so an empty biData and an empty extraData still add 8 bytes.
        /// </summary>
        public override int GetLength()
        {
            int nLength = 0;
            if (!bSubMessageFlag)
            {
            // Left out for a sub message, because Save does not write the identifier in that case.
            nLength += Serializer.GetIntLength(nMsgID);
            }
            nLength += Serializer.GetMessageLength(header);
            nLength += Serializer.GetMessageLength(commonData);
            // Accounts for the 4-byte count that Save writes before the biData pairs.
            nLength += sizeof(int);
            foreach (KeyValuePair<string, string> pair in biData)
            {
                nLength += Serializer.GetStringLength(pair.Key, "utf-8");
                nLength += Serializer.GetStringLength(pair.Value, "utf-8");
            }
            nLength += sizeof(int);
            foreach (KeyValuePair<string, string> pair in extraData)
            {
                nLength += Serializer.GetStringLength(pair.Key, "utf-8");
                nLength += Serializer.GetStringLength(pair.Value, "utf-8");
            }
            nLength += Serializer.GetStringLength(endpoint, "utf-8");
            nLength += Serializer.GetStringLength(extraDataInfo, "utf-8");
            return nLength;
        }

        /// <summary>
        /// Writes the fields in the exact order Load reads them. A field added here must go in at
        /// the same position in Load and GetLength.
        /// </summary>
        public override void Save(BinaryWriter stream)
        {
            if (!bSubMessageFlag)
            {
            // HostToNetworkOrder puts the int in big-endian order, so on a little-endian host an
            // identifier or count of 1 goes out as bytes 00 00 00 01.
            stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
            }
            Serializer.SaveMessage(stream, header);
            Serializer.SaveMessage(stream, commonData);
            // The count comes first so Load knows how many key/value pairs follow. The
            // dictionary's enumeration order decides the order of the pairs on the wire.
            stream.Write(System.Net.IPAddress.HostToNetworkOrder(biData.Count));
            foreach (KeyValuePair<string, string> pair in biData)
            {
                Serializer.SaveString(stream, pair.Key, "utf-8");
                Serializer.SaveString(stream, pair.Value, "utf-8");
            }
            stream.Write(System.Net.IPAddress.HostToNetworkOrder(extraData.Count));
            foreach (KeyValuePair<string, string> pair in extraData)
            {
                Serializer.SaveString(stream, pair.Key, "utf-8");
                Serializer.SaveString(stream, pair.Value, "utf-8");
            }
            Serializer.SaveString(stream, endpoint, "utf-8");
            Serializer.SaveString(stream, extraDataInfo, "utf-8");
        }

        /// <summary>
        /// Reads the stream in Save's order and overwrites this instance's fields. If the
        /// identifier does not match, it throws XDRException before any field is changed.
        /// </summary>
        public override void Load(BinaryReader stream)
        {
            if (!bSubMessageFlag)
            {
                // Undoes the byte swap from Save so that the big-endian identifier compares
                // correctly with nMsgID.
                int nMessageID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (nMessageID != nMsgID)
                {
                    throw new XDRException("ReqGuestLogin.Load() - Invalid message identifier");
                }
            }
            Serializer.LoadMessage(stream, header);
            Serializer.LoadMessage(stream, commonData);
            // Cleared first so that entries from an earlier Load on the same instance do not mix
            // with the new ones.
            biData.Clear();
            // A count of zero or less skips the loop and leaves the dictionary empty.
            int biDataCount = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
            for (int ibiData = 0; ibiData < biDataCount; ibiData++)
            {
                string key = Serializer.LoadString(stream, "utf-8");
                string val = Serializer.LoadString(stream, "utf-8");
                biData.Add(key, val);
            }
            extraData.Clear();
            int extraDataCount = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
            for (int iextraData = 0; iextraData < extraDataCount; iextraData++)
            {
                string key = Serializer.LoadString(stream, "utf-8");
                string val = Serializer.LoadString(stream, "utf-8");
                extraData.Add(key, val);
            }
            endpoint = Serializer.LoadString(stream, "utf-8");
            extraDataInfo = Serializer.LoadString(stream, "utf-8");
        }

        /// <summary>
        /// Must be called before GetLength, Save or Load when this message is nested, since each of
        /// those methods branches on the flag.
        /// </summary>
        public override void SetSubMessageFlag(bool bSubMessageFlag)
        {
            this.bSubMessageFlag = bSubMessageFlag;
        }

        public override bool GetSubMessageFlag()
        {
            return bSubMessageFlag;
        }
    }

    //--------------------------------------

    /// <summary>
    /// OAuth 기반의 로그인을 요청한다.
    /// </summary>
    public sealed class ReqLoginByOAuth : IMessage
    {
        public const int nMsgID = 261066250;
        private bool bSubMessageFlag = false; // indicates whether this message is used as a sub message in other message(s).

        public ReqHeader header = new ReqHeader(); // 요청 헤더
        public LoginReqCommonData commonData = new LoginReqCommonData(); // 로그인 요청 공용 데이터
        /// <summary>
        /// Written as UTF-8 right after commonData and before the nested oAuthData record.
        /// </summary>
        public string oAuthProvider; // OAuth 공급체의 이름
        public LoginReqOAuthData oAuthData = new LoginReqOAuthData(); // 로그인을 위한 OAuth 데이터
        public Dictionary<string, string> biData = new Dictionary<string, string>(); // BI 데이터
        public Dictionary<string, string> extraData = new Dictionary<string, string>(); // 부가 정보
        public string endpoint; // 사용자 에이전트
        public string extraDataInfo; // 서버에서 전달받은 부가 정보를 그대로 반환

        public ReqLoginByOAuth()
        {
            bSubMessageFlag = false;
        }

        public override int GetID()
        {
            return nMsgID;
        }

        public override string GetName()
        {
            return "ReqLoginByOAuth";
        }

        public override int GetLength()
        {
            int nLength = 0;
            if (!bSubMessageFlag)
            {
            nLength += Serializer.GetIntLength(nMsgID);
            }
            nLength += Serializer.GetMessageLength(header);
            nLength += Serializer.GetMessageLength(commonData);
            // The provider name and the OAuth record are counted here, at the same position where
            // Save writes them.
            nLength += Serializer.GetStringLength(oAuthProvider, "utf-8");
            nLength += Serializer.GetMessageLength(oAuthData);
            nLength += sizeof(int);
            foreach (KeyValuePair<string, string> pair in biData)
            {
                nLength += Serializer.GetStringLength(pair.Key, "utf-8");
                nLength += Serializer.GetStringLength(pair.Value, "utf-8");
            }
            nLength += sizeof(int);
            foreach (KeyValuePair<string, string> pair in extraData)
            {
                nLength += Serializer.GetStringLength(pair.Key, "utf-8");
                nLength += Serializer.GetStringLength(pair.Value, "utf-8");
            }
            nLength += Serializer.GetStringLength(endpoint, "utf-8");
            nLength += Serializer.GetStringLength(extraDataInfo, "utf-8");
            return nLength;
        }

        public override void Save(BinaryWriter stream)
        {
            if (!bSubMessageFlag)
            {
            stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
            }
            Serializer.SaveMessage(stream, header);
            Serializer.SaveMessage(stream, commonData);
            // The provider string comes before oAuthData. Load reads them in this order, so
            // swapping these two writes would break decoding.
            Serializer.SaveString(stream, oAuthProvider, "utf-8");
            Serializer.SaveMessage(stream, oAuthData);
            stream.Write(System.Net.IPAddress.HostToNetworkOrder(biData.Count));
            foreach (KeyValuePair<string, string> pair in biData)
            {
                Serializer.SaveString(stream, pair.Key, "utf-8");
                Serializer.SaveString(stream, pair.Value, "utf-8");
            }
            stream.Write(System.Net.IPAddress.HostToNetworkOrder(extraData.Count));
            foreach (KeyValuePair<string, string> pair in extraData)
            {
                Serializer.SaveString(stream, pair.Key, "utf-8");
                Serializer.SaveString(stream, pair.Value, "utf-8");
            }
            Serializer.SaveString(stream, endpoint, "utf-8");
            Serializer.SaveString(stream, extraDataInfo, "utf-8");
        }

        public override void Load(BinaryReader stream)
        {
            if (!bSubMessageFlag)
            {
                // Read in network order and checked before anything else, so a stream holding a
                // different message fails here.
                int nMessageID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (nMessageID != nMsgID)
                {
                    throw new XDRException("ReqLoginByOAuth.Load() - Invalid message identifier");
                }
            }
            Serializer.LoadMessage(stream, header);
            Serializer.LoadMessage(stream, commonData);
            // Read in the same place Save wrote it, between commonData and the oAuthData record.
            oAuthProvider = Serializer.LoadString(stream, "utf-8");
            Serializer.LoadMessage(stream, oAuthData);
            // Cleared so a reused instance holds only the pairs from this stream; a repeated key
            // in the stream throws from Dictionary.Add.
            biData.Clear();
            int biDataCount = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
            for (int ibiData = 0; ibiData < biDataCount; ibiData++)
            {
                string key = Serializer.LoadString(stream, "utf-8");
                string val = Serializer.LoadString(stream, "utf-8");
                biData.Add(key, val);
            }
            extraData.Clear();
            int extraDataCount = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
            for (int iextraData = 0; iextraData < extraDataCount; iextraData++)
            {
                string key = Serializer.LoadString(stream, "utf-8");
                string val = Serializer.LoadString(stream, "utf-8");
                extraData.Add(key, val);
            }
            endpoint = Serializer.LoadString(stream, "utf-8");
            extraDataInfo = Serializer.LoadString(stream, "utf-8");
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

    //--------------------------------------

    /// <summary>
    /// 인증서에 저장된 로그인 티켓 정보를 이용하여 자동 로그인을 요청한다.
    /// </summary>
    public sealed class ReqAutoLogin : IMessage
    {
        public const int nMsgID = 547882;
        private bool bSubMessageFlag = false; // indicates whether this message is used as a sub message in other message(s).

        public ReqHeader header = new ReqHeader(); // 요청 헤더
        public LoginReqCommonData commonData = new LoginReqCommonData(); // 로그인 요청 공용 데이터
        public Dictionary<string, string> biData = new Dictionary<string, string>(); // BI 데이터
        public Dictionary<string, string> extraData = new Dictionary<string, string>(); // 부가 정보
        /// <summary>
        /// Written with Serializer.SaveLong after extraData and read back with LoadLong at the same
        /// position.
        /// </summary>
        public long autoLoginTicketID; // 자동 로그인 티켓 식별자
        /// <summary>
        /// Ticket contents stored as signed bytes. They are serialized as a 4-byte count followed
        /// by each element through SaveSByte.
        /// </summary>
        public List<sbyte> autoLoginTicket = new List<sbyte>(); // 자동 로그인 티켓
        public string endpoint; // 사용자 에이전트
        public string extraDataInfo; // 서버에서 전달받은 부가 정보를 그대로 반환

        public ReqAutoLogin()
        {
            bSubMessageFlag = false;
        }

        public override int GetID()
        {
            return nMsgID;
        }

        public override string GetName()
        {
            return "ReqAutoLogin";
        }

        public override int GetLength()
        {
            int nLength = 0;
            if (!bSubMessageFlag)
            {
            nLength += Serializer.GetIntLength(nMsgID);
            }
            nLength += Serializer.GetMessageLength(header);
            nLength += Serializer.GetMessageLength(commonData);
            nLength += sizeof(int);
            foreach (KeyValuePair<string, string> pair in biData)
            {
                nLength += Serializer.GetStringLength(pair.Key, "utf-8");
                nLength += Serializer.GetStringLength(pair.Value, "utf-8");
            }
            nLength += sizeof(int);
            foreach (KeyValuePair<string, string> pair in extraData)
            {
                nLength += Serializer.GetStringLength(pair.Key, "utf-8");
                nLength += Serializer.GetStringLength(pair.Value, "utf-8");
            }
            // The identifier is counted here, between the dictionaries and the ticket, which
            // mirrors the write order in Save.
            nLength += Serializer.GetLongLength(autoLoginTicketID);
            // The ticket adds its 4-byte count plus GetSByteLength for each element, matching the
            // writes Save makes one element at a time.
            nLength += sizeof(int);
            foreach (sbyte listValue in autoLoginTicket)
            {
                nLength += Serializer.GetSByteLength(listValue);
            }
            nLength += Serializer.GetStringLength(endpoint, "utf-8");
            nLength += Serializer.GetStringLength(extraDataInfo, "utf-8");
            return nLength;
        }

        public override void Save(BinaryWriter stream)
        {
            if (!bSubMessageFlag)
            {
            stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
            }
            Serializer.SaveMessage(stream, header);
            Serializer.SaveMessage(stream, commonData);
            stream.Write(System.Net.IPAddress.HostToNetworkOrder(biData.Count));
            foreach (KeyValuePair<string, string> pair in biData)
            {
                Serializer.SaveString(stream, pair.Key, "utf-8");
                Serializer.SaveString(stream, pair.Value, "utf-8");
            }
            stream.Write(System.Net.IPAddress.HostToNetworkOrder(extraData.Count));
            foreach (KeyValuePair<string, string> pair in extraData)
            {
                Serializer.SaveString(stream, pair.Key, "utf-8");
                Serializer.SaveString(stream, pair.Value, "utf-8");
            }
            Serializer.SaveLong(stream, autoLoginTicketID);
            // The number of ticket bytes goes out in network order before the elements, as the
            // dictionary counts do.
            stream.Write(System.Net.IPAddress.HostToNetworkOrder(autoLoginTicket.Count));
            foreach (sbyte listValue in autoLoginTicket)
            {
                // Each element is written separately rather than as one block, and Load reads them
                // back the same way.
                Serializer.SaveSByte(stream, listValue);
            }
            Serializer.SaveString(stream, endpoint, "utf-8");
            Serializer.SaveString(stream, extraDataInfo, "utf-8");
        }

        public override void Load(BinaryReader stream)
        {
            if (!bSubMessageFlag)
            {
                int nMessageID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (nMessageID != nMsgID)
                {
                    throw new XDRException("ReqAutoLogin.Load() - Invalid message identifier");
                }
            }
            Serializer.LoadMessage(stream, header);
            Serializer.LoadMessage(stream, commonData);
            biData.Clear();
            int biDataCount = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
            for (int ibiData = 0; ibiData < biDataCount; ibiData++)
            {
                string key = Serializer.LoadString(stream, "utf-8");
                string val = Serializer.LoadString(stream, "utf-8");
                biData.Add(key, val);
            }
            extraData.Clear();
            int extraDataCount = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
            for (int iextraData = 0; iextraData < extraDataCount; iextraData++)
            {
                string key = Serializer.LoadString(stream, "utf-8");
                string val = Serializer.LoadString(stream, "utf-8");
                extraData.Add(key, val);
            }
            autoLoginTicketID = Serializer.LoadLong(stream);
            // Cleared so that a reused instance does not add a new ticket onto an old one.
            autoLoginTicket.Clear();
            int autoLoginTicketCount = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
            // For a ticket of 3 bytes, the count read above is 3, and LoadSByte is called three
            // times, appending in stream order.
            for (int iautoLoginTicket = 0; iautoLoginTicket < autoLoginTicketCount; iautoLoginTicket++)
            {
                sbyte val = Serializer.LoadSByte(stream);
                autoLoginTicket.Add(val);
            }
            // The trailing strings follow the ticket, so a wrong ticket count here would shift
            // both of them.
            endpoint = Serializer.LoadString(stream, "utf-8");
            extraDataInfo = Serializer.LoadString(stream, "utf-8");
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

    //--------------------------------------

    /// <summary>
    /// OAuth 계정을 해당 게스트 계정에 연동하도록 요청한다.
    /// </summary>
    public sealed class ReqMappingByOAuth : IMessage
    {
        public const int nMsgID = 240019178;
        private bool bSubMessageFlag = false; // indicates whether this message is used as a sub message in other message(s).

        public ReqHeader header = new ReqHeader(); // 요청 헤더
        public LoginReqCommonData commonData = new LoginReqCommonData(); // 로그인 요청 공용 데이터
        public string oAuthProvider; // OAuth 공급체의 이름
        /// <summary>
        /// A nested record, sized with GetMessageLength and written with SaveMessage directly after
        /// the provider string.
        /// </summary>
        public LoginReqOAuthData oAuthData = new LoginReqOAuthData(); // 로그인을 위한 OAuth 데이터
        public Dictionary<string, string> biData = new Dictionary<string, string>(); // BI 데이터

        public ReqMappingByOAuth()
        {
            bSubMessageFlag = false;
        }

        public override int GetID()
        {
            return nMsgID;
        }

        public override string GetName()
        {
            return "ReqMappingByOAuth";
        }

        public override int GetLength()
        {
            int nLength = 0;
            if (!bSubMessageFlag)
            {
            nLength += Serializer.GetIntLength(nMsgID);
            }
            nLength += Serializer.GetMessageLength(header);
            nLength += Serializer.GetMessageLength(commonData);
            nLength += Serializer.GetStringLength(oAuthProvider, "utf-8");
            nLength += Serializer.GetMessageLength(oAuthData);
            nLength += sizeof(int);
            foreach (KeyValuePair<string, string> pair in biData)
            {
                nLength += Serializer.GetStringLength(pair.Key, "utf-8");
                nLength += Serializer.GetStringLength(pair.Value, "utf-8");
            }
            // The total ends after biData, matching the last field Save writes.
            return nLength;
        }

        public override void Save(BinaryWriter stream)
        {
            if (!bSubMessageFlag)
            {
            stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
            }
            Serializer.SaveMessage(stream, header);
            Serializer.SaveMessage(stream, commonData);
            Serializer.SaveString(stream, oAuthProvider, "utf-8");
            Serializer.SaveMessage(stream, oAuthData);
            // biData is the final field of this message, so its count and pairs close the stream.
            stream.Write(System.Net.IPAddress.HostToNetworkOrder(biData.Count));
            foreach (KeyValuePair<string, string> pair in biData)
            {
                Serializer.SaveString(stream, pair.Key, "utf-8");
                Serializer.SaveString(stream, pair.Value, "utf-8");
            }
        }

        public override void Load(BinaryReader stream)
        {
            if (!bSubMessageFlag)
            {
                int nMessageID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (nMessageID != nMsgID)
                {
                    // Thrown when the leading identifier is not nMsgID, before header or any other
                    // field is read.
                    throw new XDRException("ReqMappingByOAuth.Load() - Invalid message identifier");
                }
            }
            Serializer.LoadMessage(stream, header);
            Serializer.LoadMessage(stream, commonData);
            oAuthProvider = Serializer.LoadString(stream, "utf-8");
            Serializer.LoadMessage(stream, oAuthData);
            // Cleared before reading so that earlier pairs on a reused instance are dropped; a
            // repeated key in the stream throws from Dictionary.Add.
            biData.Clear();
            int biDataCount = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
            for (int ibiData = 0; ibiData < biDataCount; ibiData++)
            {
                string key = Serializer.LoadString(stream, "utf-8");
                string val = Serializer.LoadString(stream, "utf-8");
                biData.Add(key, val);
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
    }

    //--------------------------------------

    /// <summary>
    /// 세션 확인 키를 이용하여 로그인 상태를 확인한다.
    /// </summary>
    public sealed class ReqCheckLoginStatus : IMessage
    {
        public const int nMsgID = 189206826;
        private bool bSubMessageFlag = false; // indicates whether this message is used as a sub message in other message(s).

        public ReqHeader header = new ReqHeader(); // 요청 헤더
        public LoginReqCommonData commonData = new LoginReqCommonData(); // 로그인 요청 공용 데이터
        /// <summary>
        /// Sent as UTF-8 directly after commonData and before the extraData count.
        /// </summary>
        public string sessionAuthData; // 세션 인증 데이터
        public Dictionary<string, string> extraData = new Dictionary<string, string>(); // 부가 정보

        public ReqCheckLoginStatus()
        {
            bSubMessageFlag = false;
        }

        public override int GetID()
        {
            return nMsgID;
        }

        public override string GetName()
        {
            return "ReqCheckLoginStatus";
        }

        public override int GetLength()
        {
            int nLength = 0;
            if (!bSubMessageFlag)
            {
            nLength += Serializer.GetIntLength(nMsgID);
            }
            nLength += Serializer.GetMessageLength(header);
            nLength += Serializer.GetMessageLength(commonData);
            // Counted between commonData and the extraData count, the same place Save writes it.
            nLength += Serializer.GetStringLength(sessionAuthData, "utf-8");
            // The 4-byte count for extraData, so an empty dictionary still adds 4 bytes.
            nLength += sizeof(int);
            foreach (KeyValuePair<string, string> pair in extraData)
            {
                nLength += Serializer.GetStringLength(pair.Key, "utf-8");
                nLength += Serializer.GetStringLength(pair.Value, "utf-8");
            }
            return nLength;
        }

        public override void Save(BinaryWriter stream)
        {
            if (!bSubMessageFlag)
            {
            stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
            }
            Serializer.SaveMessage(stream, header);
            Serializer.SaveMessage(stream, commonData);
            Serializer.SaveString(stream, sessionAuthData, "utf-8");
            // Count first, then each pair as two UTF-8 strings, so Load can loop exactly that many
            // times.
            stream.Write(System.Net.IPAddress.HostToNetworkOrder(extraData.Count));
            foreach (KeyValuePair<string, string> pair in extraData)
            {
                Serializer.SaveString(stream, pair.Key, "utf-8");
                Serializer.SaveString(stream, pair.Value, "utf-8");
            }
        }

        public override void Load(BinaryReader stream)
        {
            if (!bSubMessageFlag)
            {
                int nMessageID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (nMessageID != nMsgID)
                {
                    // Thrown before any field is read when the stream does not start with this
                    // message's identifier.
                    throw new XDRException("ReqCheckLoginStatus.Load() - Invalid message identifier");
                }
            }
            Serializer.LoadMessage(stream, header);
            Serializer.LoadMessage(stream, commonData);
            // Must be read before the extraData count, because Save writes it first.
            sessionAuthData = Serializer.LoadString(stream, "utf-8");
            extraData.Clear();
            // A count of zero or less reads no pairs, so extraData ends up empty.
            int extraDataCount = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
            for (int iextraData = 0; iextraData < extraDataCount; iextraData++)
            {
                string key = Serializer.LoadString(stream, "utf-8");
                string val = Serializer.LoadString(stream, "utf-8");
                extraData.Add(key, val);
            }
        }

        public override void SetSubMessageFlag(bool bSubMessageFlag)
        {
            this.bSubMessageFlag = bSubMessageFlag;
        }

        /// <summary>
        /// Reports the current flag, so a caller can tell whether this message will be written and
        /// read without its identifier.
        /// </summary>
        public override bool GetSubMessageFlag()
        {
            return bSubMessageFlag;
        }
    }

} // nomad_1_3
