/*
 * Client side transport helpers. AESWrapper encrypts strings to lowercase hex and decrypts them
 * back. The binary contract classes write and read length-prefixed UTF-8 strings, Int32 Unix
 * timestamps, presence-flagged payloads and count-prefixed arrays in matching order.
 * SyncHttpCommand builds one blocking POST request (MakeParam) and runs Execute, which goes Pack,
 * send, receive, UnPack. Execute stops at the first stage that records an ExceptionType, so
 * callers check ExceptionTypeValue afterwards. Derived classes supply the body in Pack and parse
 * the reply in UnPack.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.IO;
using System.Security.Cryptography;
using DaldaRo;

namespace DaldaRo
{
    public class AESWrapper
    {
        /// <summary>
        /// Encrypts the UTF-8 bytes of Input with AES-128 and returns the ciphertext as lowercase
        /// hex with no separators. For example, a 5-byte input pads to one 16-byte block and yields
        /// 32 hex characters.
        /// </summary>
        public static string AESEncrypt128(string Input, string key)
        {
            RijndaelManaged aes = new RijndaelManaged();
            aes.Mode = CipherMode.ECB;
            aes.Padding = PaddingMode.PKCS7;
            aes.KeySize = 128;
            aes.BlockSize = 128;

            // The key's UTF-8 bytes are cut down or zero-padded to exactly 16 bytes. A 20-byte key
            // keeps its first 16 bytes, and a 3-byte key is followed by 13 zero bytes.
            byte[] keyBytes = System.Text.Encoding.UTF8.GetBytes(key);
            byte[] keyBuffer = new byte[16];
            int keyLength = keyBytes.Length;
            if (keyLength > keyBuffer.Length)
            {
                keyLength = keyBuffer.Length;
            }
            Array.Copy(keyBytes, keyBuffer, keyLength);
            aes.Key = keyBuffer;
            aes.IV = keyBuffer;

            ICryptoTransform encryptor = aes.CreateEncryptor();
            byte[] plainBytes = System.Text.Encoding.UTF8.GetBytes(Input);
            // BitConverter gives "AB-CD-..."; removing the dashes and lowering the case produces
            // the form that toByteArray reads back.
            return BitConverter.ToString(encryptor.TransformFinalBlock(plainBytes, 0, plainBytes.Length)).Replace("-", string.Empty).ToLower();
        }

        /// <summary>
        /// Turns one uppercase hex digit into its value. Digits '0'-'9' (codes 48-57) have 48
        /// subtracted, and 'A'-'F' (65-70) have 55 subtracted, so 'B' (66) gives 11. Lowercase
        /// letters must be uppercased first, which toByteArray does.
        /// </summary>
        public static int GetHexVal(char hex)
        {
            int value = hex;
            return value - (value < 58 ? 48 : 55);
        }

        public static byte[] toByteArray(string hex)
        {
            hex = hex.ToUpper();
            // Two characters make one byte. With odd-length input the last character is dropped,
            // so "ABC" gives one byte, 0xAB.
            byte[] result = new byte[hex.Length >> 1];
            for (int index = 0; index < hex.Length >> 1; ++index)
            {
                // The high nibble comes from the even index and the low nibble from the next one,
                // so "1F" becomes 1*16 + 15 = 31.
                result[index] = (byte)((GetHexVal(hex[index << 1]) << 4) + GetHexVal(hex[(index << 1) + 1]));
            }
            return result;
        }

        public static string AESDecrypt128(string Input, string key)
        {
            // Whitespace around the hex string is trimmed before parsing, so a trailing newline
            // from transport does not shift the digit pairs.
            Input = Input.Trim();

            RijndaelManaged aes = new RijndaelManaged();
            aes.Mode = CipherMode.ECB;
            aes.Padding = PaddingMode.PKCS7;
            aes.KeySize = 128;
            aes.BlockSize = 128;

            byte[] cipherBytes = toByteArray(Input);
            // The key is prepared exactly as in AESEncrypt128, so the same key string decrypts
            // what that method produced.
            byte[] keyBytes = System.Text.Encoding.UTF8.GetBytes(key);
            byte[] keyBuffer = new byte[16];
            int keyLength = keyBytes.Length;
            if (keyLength > keyBuffer.Length)
            {
                keyLength = keyBuffer.Length;
            }
            Array.Copy(keyBytes, keyBuffer, keyLength);
            aes.Key = keyBuffer;
            aes.IV = keyBuffer;

            // TransformFinalBlock throws if the ciphertext is not a whole number of 16-byte blocks
            // or if the PKCS7 padding does not check out.
            byte[] plainBytes = aes.CreateDecryptor().TransformFinalBlock(cipherBytes, 0, cipherBytes.Length);
            return System.Text.Encoding.UTF8.GetString(plainBytes);
        }
    }

    /// <summary>
    /// Result names held as readonly strings, matching the string type of BaseResponse.RetCode.
    /// </summary>
    public class ResponseCode
    {
        public static readonly string Success = "Success";
        public static readonly string DBError = "DBError";
        public static readonly string NoData = "NoData";
        public static readonly string AuthFailed = "AuthFailed";
        public static readonly string InvalidParam = "InvalidParam";
        public static readonly string NotSupported = "NotSupported";
        public static readonly string NotEnoughGoods = "NotEnoughGoods";
        public static readonly string AlreadySetData = "AlreadySetData";
        public static readonly string CannotSupportFriend = "CannotSupportFriend";
    }

    public class BaseResponse
    {
        /// <summary>
        /// Both fields start as empty strings rather than null. WriteUTF8String needs a non-null
        /// string, because Encoding.GetBytes throws on null.
        /// </summary>
        public string RetCode = string.Empty;
        public string RetDetails = string.Empty;
    }

    public class Response_Common<T> : BaseResponse
    {
        public T	Data;
    }

    public class Response_Common : BaseResponse
    {
        public object Data;
    }

    /// <summary>
    /// The binary form writes RetCode and then RetDetails, each as a length-prefixed UTF-8 string.
    /// Read must take them back in the same order.
    /// </summary>
    public class Response_CommonBin : BaseResponse, IBinaryWriteContract, IBinaryReadContract, ICommonBinaryContract
    {
        public void Write(BinaryWriter writer)
        {
            writer.WriteUTF8String(RetCode);
            writer.WriteUTF8String(RetDetails);

        }

        public void Read(BinaryReader reader)
        {
            RetCode = reader.ReadUTF8String();
            RetDetails = reader.ReadUTF8String();
        }
    }

    /// <summary>
    /// Write and Read hide the base methods instead of overriding them. Listing the interfaces
    /// again makes calls through those interfaces reach these versions, and each one calls base
    /// first so the header fields come before the payload.
    /// </summary>
    public class Response_CommonBin<T> : Response_CommonBin, IBinaryWriteContract, IBinaryReadContract, ICommonBinaryContract where T : ICommonBinaryContract, new()
    {
        public T Data;

        public void Write(BinaryWriter writer)
        {
            base.Write(writer);

            // A single marker byte tells the reader whether a payload follows: 1 means Data comes
            // next, and 0 means no Data.
            if(Data != null)
            {
                writer.Write((byte)1);
                Data.Write(writer);
            }
            else
            {
                writer.Write((byte)0);
            }
        }

        public void Read(BinaryReader reader)
        {
            base.Read(reader);

            byte bData = reader.ReadByte();
            // Any marker other than 1 leaves Data unchanged and reads nothing more, so the stream
            // stays aligned only if the writer sent no payload after a 0.
            if(bData == 1)
            {
                Data = new T();
                Data.Read(reader);
            }
        }
    }

    public class CommonHeader
    {
        /// <summary>
        /// The header is 4 bytes: the UInt16 Size at offset 0 and the UInt16 Id at offset 2.
        /// </summary>
        public static readonly int HeaderSize = 4;

        //------------ 패킷  하나의 크기
        public UInt16 Size { get; set; }

        public UInt16 Id { get; set; }
        //------------

        public void Read(byte[] buffer, int size)
        {
            // BitConverter reads in the machine's byte order, so both sides must agree on
            // endianness. The size argument is not used, and the buffer must hold at least 4
            // bytes.
            Size = BitConverter.ToUInt16(buffer, 0);
            Id = BitConverter.ToUInt16(buffer, 2);
        }
    }

    public static class BinaryReadExtensions
    {
        public static string ReadUTF8String(this BinaryReader Reader)
        {
            // The format is an Int32 byte count followed by that many UTF-8 bytes, as written by
            // WriteUTF8String. If the stream ends early, ReadBytes returns fewer bytes and the
            // shorter text is decoded.
            int length = Reader.ReadInt32();
            byte[] buffer = Reader.ReadBytes(length);
            return System.Text.Encoding.UTF8.GetString(buffer);
        }

        public static DateTime ReadDateTimeFromUnixTimestamp(this BinaryReader Reader)
        {
            int unixTimestamp = Reader.ReadInt32();
            // The Int32 is taken as whole seconds since 1970-01-01, and the DateTime has an
            // unspecified Kind. For example, 86400 reads as 1970-01-02 00:00:00.
            return new DateTime(1970, 1, 1, 0, 0, 0, 0).AddSeconds(unixTimestamp);
        }
    }

    public static class BinaryWriterExtensions
    {
        public static void WriteUTF8String(this BinaryWriter writer, string str)
        {            
            byte[] strBuffer = System.Text.Encoding.UTF8.GetBytes(str);
            // The byte count is written, not the character count, so multi-byte characters are
            // counted correctly. For example, "é" writes length 2.
            writer.Write(strBuffer.Length);
            writer.Write(strBuffer);
        }


        public static void WriteDateTimeUnixTimestamp(this BinaryWriter writer, DateTime datetime)
        {
            DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, 0);
            TimeSpan Stamp = datetime - Epoch;
            // Fractional seconds are floored before the cast to int. 1.9 s after the epoch becomes
            // 1, and 0.5 s before it becomes -1.
            int Timestamp = (int)Math.Floor(Stamp.TotalSeconds);

            writer.Write(Timestamp);
        }
    }

    /// <summary>
    /// 서버에서 보내는 패킷 강체 연결 종료
    /// </summary>
    public class ForceNetClose : IBinaryWriteContract, IBinaryReadContract, ICommonBinaryContract, ICommonProtocol
    {        
        /// <summary>
        /// The fixed Id 65535 is the largest UInt16, so it cannot clash with a smaller protocol id.
        /// </summary>
        public UInt16 Id { get { return UInt16.MaxValue; } }

        public string Reason = "Default ForceNetClose";
        public void Write(System.IO.BinaryWriter writer)
        {
            // Write only logs the Reason and puts no bytes on the writer. Read likewise reads
            // nothing, so this message has an empty body.
            NetUtil.Log("ForceNetClose Reason : " + Reason);
        }

        public void Read(System.IO.BinaryReader reader)
        {
            
        }
    }

    /// <summary>
    /// The array is serialized as an Int32 count followed by each item's own Write output, in
    /// order.
    /// </summary>
    public class BinaryResultDataContractListContainer<T> : IBinaryWriteContract, IBinaryReadContract, ICommonBinaryContract where T:ICommonBinaryContract, new()
    {
        public T[] List;

        public void Write(System.IO.BinaryWriter writer)
        {
            if (List != null)
            {
                writer.Write(List.Length);
                foreach (T Item in List)
                {
                    Item.Write(writer);
                }
            }
            else
            {
                // A null array is written as count 0, the same as an empty array.
                writer.Write((Int32)0);
            }
        }

        public void Read(System.IO.BinaryReader reader)
        {
            Int32 size = 0;
            size = reader.ReadInt32();
            // A count of zero or less leaves List as it was, null on a new container, so an empty
            // array comes back as null after a round trip.
            if(size > 0)
            {
                List = new T[size];
                for(int index = 0; index < size; ++index)
                {
                    T itemData = new T();
                    itemData.Read(reader);
                    List[index] = itemData;
                }
            }
        }
    }


    /// <summary>
    /// One blocking HTTP POST and its reply. Call MakeParam first to create the request and a key,
    /// then Execute. RetryData rebuilds the request for another attempt. Results sit in instance
    /// fields, so one instance handles one call at a time.
    /// </summary>
    public class SyncHttpCommand
    {
        public enum ExceptionType
        {
            None = 0,   // 정상
            Pack = 1, // 보내는 값을 설정하는 중에 익셉션 발생
            UnPack = 2, // 받은 값을 해석하는 중에 익셉션 발생.
            Request = 3, // 보내는 메시지 전송중에 익셉션 발생
            Response = 4, // 받는 메시지 수신 중에 익셉션 발생
            Timeout = 5, // Time Out
            Unknow = 6, // 그 외의 이유로 실패
        }

        public enum RequestDataType
        {
            Json = 0,
            Binary = 1,
        }
        public enum ResponseDataType
        {
            Json = 0,
            Binary = 1,
        }

        /// <summary>
        /// GenKey is a static counter shared by every command and guarded by GenKeyLock, so keys
        /// are unique across threads within the process.
        /// </summary>
        protected static int GenKey;
        protected static object GenKeyLock = new object();
        protected string URL;

        protected RequestDataType		RequestType;
        protected string				RequestStringData;
        protected byte[]				RequestBinaryBuffer;

        protected ResponseDataType		ResponseType;
        protected string				ResponseStringData;
        protected byte[]				ResponseBinaryBuffer;

        protected System.Net.HttpWebRequest Request;
        protected System.AsyncCallback ReesponseCallback;

        public ExceptionType		ExceptionTypeValue;
        public Exception			ExceptionValue;        

        public object Tag;


        //원격으로 호출하여 처리되는 모든 명령어 ID
        public int CommandKey = -1;

        /// <summary>
        /// The timeout is in seconds and is multiplied by 1000 when assigned, since
        /// HttpWebRequest.Timeout is in milliseconds. The default of 10 gives 10000 ms.
        /// </summary>
        public static int DefaultTimeout = 10;

        protected string AES128Key = string.Empty;

        public string GetRequestStringData() 
        { 
            return RequestStringData;
        }
        public string GetUrl() 
        { 
            return URL; 
        }
        /// <summary>
        /// Lets a reply obtained elsewhere go through the same UnPack path without calling Execute.
        /// </summary>
        public void SetResponseStringData(string data) 
        {
            ResponseStringData = data;
            this.UnPack();
        }

        /// <summary>
        /// Stores the key and returns this so it can be chained with MakeParam. Nothing in this
        /// class reads the key; it is kept for derived classes.
        /// </summary>
        public SyncHttpCommand AES128(string key)
        {
            AES128Key = key;
            return this;
        }

        public SyncHttpCommand MakeParam(string url)
        {
            // The one-argument form uses binary for both the request and the response.
            return MakeParam(url, RequestDataType.Binary,  ResponseDataType.Binary);
        }
        public SyncHttpCommand MakeParam(string url, RequestDataType req, ResponseDataType res)
        {
            URL				= url;
            RequestType		= req;
            ResponseType	= res;

            // Each call to MakeParam, including through RetryData, takes a new CommandKey.
            this.MakeKey();

            var uri = new System.Uri(URL);
            // System.Uri throws on a malformed url, and that exception is not caught here.
            Request = (HttpWebRequest)WebRequest.Create(uri);
            Request.KeepAlive = false;

            if (req == RequestDataType.Binary)
            {
                this.MakeRequestParam_BinaryPost(this.Request);
            }
            else
            {
                this.MakeRequestParam_JsonPost(this.Request);
            }
            
            return this;
        }

        protected void MakeRequestParam_BinaryPost(System.Net.HttpWebRequest request)
        {
            Request.Method = "POST";
            Request.Timeout = SyncHttpCommand.DefaultTimeout * 1000;
            Request.ContentType = "application/octet-stream";
            // 보내는 패킷이 크기가 작으니 Expect 100 Continue 패킷을 붙이는 옵션은 안 쓰고 com hub와 같이 처리.
            Request.ServicePoint.Expect100Continue = false;
        }

        protected void MakeRequestParam_JsonPost(System.Net.HttpWebRequest request)
        {
            Request.Method = "POST";
            Request.Timeout = SyncHttpCommand.DefaultTimeout * 1000;
            Request.ContentType = "application/json";
            // 보내는 패킷이 크기가 작으니 Expect 100 Continue 패킷을 붙이는 옵션은 안 쓰고 com hub와 같이 처리.
            Request.ServicePoint.Expect100Continue = false;
        }

        /// <summary>
        /// The increment and the read happen under one lock so that two threads cannot get the same
        /// key. The first command gets key 1.
        /// </summary>
        protected void MakeKey()
        {
            lock (SyncHttpCommand.GenKeyLock)
            {
                ++SyncHttpCommand.GenKey;
                CommandKey = SyncHttpCommand.GenKey;
            }
        }

        /// <summary>
        /// Clears the previous error and reply, then builds a fresh HttpWebRequest. A used request
        /// cannot be sent again. The request bodies are kept, so Execute can resend them.
        /// </summary>
        public virtual void RetryData()
        {
            ExceptionTypeValue = ExceptionType.None;
            ExceptionValue = null;
            ResponseStringData = string.Empty;
            ResponseBinaryBuffer = null;

            this.MakeParam(this.URL, this.RequestType, this.ResponseType);

            // Retries wait 1.5 times longer. The default of 10 s gives ceil(10 * 1.5 * 1000) =
            // 15000 ms.
            Request.Timeout = (int)Math.Ceiling(SyncHttpCommand.DefaultTimeout * 1.5f * 1000);
        }

        /// <summary>
        /// The stages run in order: Pack, write the body, read the reply, UnPack. Each one runs
        /// only if no earlier stage set ExceptionTypeValue. Execute does not reset that field, so
        /// reuse it only after RetryData. Complete is not called here.
        /// </summary>
        public virtual void Execute()
        {
            ////////////////////////////////////////////////////////
            // 패킹
            ////////////////////////////////////////////////////////
            this.Pack();
            // Pack must signal a failure by setting ExceptionTypeValue, because this check is the
            // only thing that stops the send.
            if(ExceptionTypeValue != ExceptionType.None)
            {
                return;
            }

            ////////////////////////////////////////////////////////
            // Request 패킷 보내기.
            ////////////////////////////////////////////////////////
            try
            {
                using (var stream = Request.GetRequestStream())
                {
                    if (RequestType == RequestDataType.Binary)
                    {
                        // If RequestBinaryBuffer is null, the request stream is opened but nothing
                        // is written.
                        if (RequestBinaryBuffer != null)
                        {
                            stream.Write(RequestBinaryBuffer, 0, RequestBinaryBuffer.Count());
                            stream.Close();
                        }
                    }
                    else
                    {
                        OcDebug.LogInfomation("SyncHttpCommand Request[ Json ]( " + RequestStringData + " )");
                        var reqJsonBuffer = System.Text.Encoding.UTF8.GetBytes(RequestStringData);
                        stream.Write(reqJsonBuffer, 0, reqJsonBuffer.Length);
                        stream.Close();
                    }
                }
            }
            catch (System.Net.WebException webExceptionValue)
            {
                // Any failure while opening or writing the request stream, timeouts included, is
                // recorded as ExceptionType.Request.
                ExceptionTypeValue = ExceptionType.Request;
                ExceptionValue = webExceptionValue;
                OcDebug.LogWarning("SyncHttpCommand Request WebExeption Fail( " + webExceptionValue.ToString() + ")");
            }
            catch (Exception exceptionValue)
            {
                ExceptionTypeValue = ExceptionType.Request;
                ExceptionValue = exceptionValue;
                OcDebug.LogWarning("SyncHttpCommand Request Exeption Fail( " + exceptionValue.ToString() + ")");
            }
            
            if(ExceptionTypeValue != ExceptionType.None)
            {
                return;
            }


            ////////////////////////////////////////////////////////
            // Response 패킷 받기.
            ////////////////////////////////////////////////////////
            try
            {
                // GetResponse blocks until the server answers or the Timeout passes. An HTTP error
                // status also raises WebException, which the catch below records as a Response
                // failure.
                var response = Request.GetResponse();
                using (var stm = response.GetResponseStream())
                {
                    StreamReader reader = new StreamReader(stm);

                    if (ResponseType == ResponseDataType.Binary)
                    {
                        using (var ms = new MemoryStream())
                        {                            
                            // Binary replies are copied from the underlying stream so the
                            // StreamReader does not decode them as text. The reader has read
                            // nothing yet, so no bytes are lost.
                            StreamExtensions.CopyTo(reader.BaseStream, ms);
                            ResponseBinaryBuffer = ms.ToArray();
                        }
                    }
                    else
                    {
                        ResponseStringData = reader.ReadToEnd();
                        OcDebug.LogInfomation("SyncHttpCommand Response[ Json ]( " + ResponseStringData + " )");
                    }
                    reader.Close();
                }

                response.Close();
            }
            catch (System.Net.WebException webExceptionValue)
            {
                ExceptionTypeValue = ExceptionType.Response;
                ExceptionValue = webExceptionValue;
                OcDebug.LogWarning("SyncHttpCommand Response WebExeption Fail( " + webExceptionValue.ToString() + ")");
            }
            catch (Exception exceptionValue)
            {
                ExceptionTypeValue = ExceptionType.Response;
                ExceptionValue = exceptionValue;
                OcDebug.LogWarning("SyncHttpCommand Response Exeption Fail( " + exceptionValue.ToString() + ")");
            }
            
            if(ExceptionTypeValue != ExceptionType.None)
            {
                return;
            }

            ////////////////////////////////////////////////////////
            // UnPacking
            ////////////////////////////////////////////////////////
            UnPack();
            // UnPack reports parse errors by setting ExceptionTypeValue, so after Execute returns,
            // a non-None value tells which stage failed.
            if (ExceptionTypeValue != ExceptionType.None)
            {
                return;
            }            
        }

        /// <summary>
        /// These are no-op hooks. A derived class fills RequestBinaryBuffer or RequestStringData in
        /// Pack and reads the response fields in UnPack.
        /// </summary>
        public virtual void Pack()
        {}

        public virtual void UnPack()
        {}

        public virtual void Complete()
        {}        
    }
}
