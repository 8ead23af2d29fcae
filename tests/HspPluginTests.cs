/*
 * Tests the HSP plug-in bridge in both directions. Calls from C# go to Java through
 * AndroidJavaObject, which records each method and its arguments. Replies come back as
 * UnitySendMessage calls to the controller named at start, carrying a handler number and fields
 * joined by '|'. Reply implements several callback interfaces and stores whatever each callback
 * receives, so one object can stand in for any waiting caller. Start calls EngineHost.Reset before
 * creating the core instance. The last test round-trips every nomad_1_3 protocol message through
 * its XDR Save and Load.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using HSPXDR;
using UnityEngine;
using Xunit;

public class HspPluginTests
{
    /// <summary>
    /// Each callback only stores its arguments, so the test can read them after the reply has been
    /// dispatched.
    /// </summary>
    class Reply : HSPLine.HSPSendAppLinkMessageCB, HSPCore.HSPLoginCB, HSPCore.HSPAfterLoginListener, HSPPayment.HSPPurchaseCB,
        HSPMessage.HSPReceivePacketListener, HSPAchievement.HSPLoadAchievementsCB
    {
        public HSPResult result;
        public bool isPlayable;
        /// <summary>
        /// A counter rather than a flag, so a repeated notice would show as 2.
        /// </summary>
        public int afterLogins;
        public byte[] packet;
        public List<HSPAchievement> achievements;
        public int[] totals;

        public void OnMessageSend(HSPResult result) { this.result = result; }
        public void OnLogin(HSPResult result, bool isPlayable) { this.result = result; this.isPlayable = isPlayable; }
        public void OnAfterLogin() { afterLogins++; }
        public void OnPurchase(HSPResult result) { this.result = result; }
        public void OnPacketReceive(int type, int senderMemberNo, long packetReceivedDate, byte[] data) { packet = data; }
        public void OnAchievementsLoad(List<HSPAchievement> achievements, int achievedNumber, int otherNumber, int achievedPoint, int otherPoint, HSPResult result)
        {
            this.achievements = achievements;
            // Totals are kept in callback order: achieved count, other count, achieved points,
            // other points.
            totals = new[] { achievedNumber, otherNumber, achievedPoint, otherPoint };
            this.result = result;
        }
    }

    // Starts the plug-in as the game does and answers for the Java side under the name it was given.
    internal static string Start()
    {
        EngineHost.Reset();
        HSPCore.CreateInstance(1, "game", "1.0");
        // The fourth argument of the recorded createInstance call is the name that Java replies
        // are addressed to.
        return (string)Calls("hsp_core_createInstance").Last().Args[3];
    }

    internal static List<JavaCall> Calls(string method)
    {
        // Keeps only the recorded Java calls with this method name, in the order they were made.
        return AndroidJavaObject.Calls.Where(call => call.Method == method).ToList();
    }

    [Fact]
    public void ReplyReachesTheCallbackOfItsHandlerNumber()
    {
        string plugin = Start();
        Reply first = new Reply();
        Reply second = new Reply();
        HSPLine.SendAppLinkMessageWithMemberNo(new List<long> { 7 }, "a", null, "b", "c", "d", "e", "f", first);
        HSPLine.SendAppLinkMessageWithMemberNo(new List<long> { 8 }, "a", null, "b", "c", "d", "e", "f", second);
        List<JavaCall> sends = Calls("hsp_line_sendAppLinkMessageWithMemberNo");
        // Handler numbers are handed out in order, so the second send gets the next number; its
        // member list goes to Java as a long array.
        int firstHandler = (int)sends[0].Args[8];
        int secondHandler = (int)sends[1].Args[8];
        Assert.Equal(firstHandler + 1, secondHandler);
        Assert.Equal(new long[] { 8 }, (long[])sends[1].Args[0]);

        // A reply is the handler number followed by the result, here 21; it reaches only the
        // callback stored under that number, and the entry is then removed.
        EngineHost.UnitySendMessage(plugin, "hsp_line_sendAppLinkMessageWithMemberNo_onMessageSend", secondHandler + "|21");
        Assert.Null(first.result);
        Assert.NotNull(second.result);
        Assert.False(HSPUnityPluginController.sHandlerMap.ContainsKey(secondHandler));

        // A reply of another kind for a waiting handler calls nothing and leaves the entry.
        EngineHost.UnitySendMessage(plugin, "hsp_facebook_login_onLogin", firstHandler + "|22");
        Assert.Null(first.result);
        Assert.True(HSPUnityPluginController.sHandlerMap.ContainsKey(firstHandler));
    }

    [Fact]
    public void LoginReplyIsParsedAndListenersAreTold()
    {
        string plugin = Start();
        Reply login = new Reply();
        HSPCore.GetInstance().AddAfterLoginListener(login);
        HSPCore.GetInstance().Login(true, login);
        JavaCall call = Calls("hsp_core_login").Single();
        Assert.Equal(true, call.Args[0]);

        // Success is asked of Java with the reply's result number, here 42, so this answer decides
        // what IsSuccess returns.
        EngineHost.SetJavaAnswer("hsp_result_isSuccess", args => (int)args[0] == 42);
        EngineHost.UnitySendMessage(plugin, "hsp_core_login_onLogin", call.Args[1] + "|42|true");
        Assert.True(login.result.IsSuccess());
        Assert.True(login.isPlayable);
        Assert.Equal(new object[] { 42 }, Calls("hsp_result_isSuccess").Last().Args);

        // The after-login notice carries no handler; it reaches the listeners added with
        // AddAfterLoginListener.
        EngineHost.UnitySendMessage(plugin, "hsp_core_addAfterLoginListener_onAfterLogin", "");
        Assert.Equal(1, login.afterLogins);
    }

    [Fact]
    public void ProfileImageUrlIsBuiltFromTheServiceProperties()
    {
        Start();
        EngineHost.SetJavaAnswer("hsp_core_getServiceProperties", args => 3);
        EngineHost.SetJavaAnswer("hsp_serviceProperties_getServerAddress", args => (string)args[0] == "HSP_SERVERNAME_PHOTO" ? "http://photo.test" : null);
        EngineHost.SetJavaAnswer("hsp_core_getMemberNo", args => 555L);
        // The URL joins the photo server address from the service properties, the profile member
        // number, slot 1, the thumbnail flag, and the signed-in member number as userNo.
        Assert.Equal("http://photo.test/hsp1_1/profiles/12345/slots/1/photo?thumbnail=true&userNo=555",
            HSPUnityPluginController.GetProfileImageURL(12345, true));

        // When the service properties come back as -1, no URL is built and null is returned.
        EngineHost.SetJavaAnswer("hsp_core_getServiceProperties", args => -1);
        Assert.Null(HSPUnityPluginController.GetProfileImageURL(12345, false));
    }

    [Fact]
    public void PacketBodyIsDecodedForTheListeners()
    {
        string plugin = Start();
        Reply listener = new Reply();
        HSPUnityPluginController.sReceivePacketListenerSet.Add(listener);
        byte[] body = { 1, 2, 250, 124 };
        // The packet reply carries type, sender, received time, and the body in Base64; the bytes
        // above 127 show that decoding keeps them intact.
        EngineHost.UnitySendMessage(plugin, "hsp_message_addPacketReceiveListener_onPacketReceive", "2|77|1700000000000|" + Convert.ToBase64String(body));
        // The listener set is static, so the listener is removed at once, to keep it out of later
        // tests.
        HSPUnityPluginController.sReceivePacketListenerSet.Remove(listener);
        Assert.Equal(body, listener.packet);
    }

    [Fact]
    public void AchievementListIsReadBeforeTheTotals()
    {
        string plugin = Start();
        Reply load = new Reply();
        int handlerNum = HSPUnityPluginController.getHandlerNum();
        HSPUnityPluginController.sHandlerMap.Add(handlerNum, load);
        // After the handler come the list count 2 and its two entries, 11 and 12, then the four
        // totals, then 9; reading the totals first would shift every field.
        EngineHost.UnitySendMessage(plugin, "hsp_achievement_loadAchievements_onAchievementsLoad", handlerNum + "|2|11|12|5|3|50|30|9");
        Assert.Equal(2, load.achievements.Count);
        Assert.Equal(new[] { 5, 3, 50, 30 }, load.totals);
        load.result.Dispose();
        // Disposing the result releases Java object 9, which shows that the last field became the
        // result.
        Assert.Equal(new object[] { 9 }, Calls("hsp_global_releaseObject").Last().Args);
    }

    [Fact]
    public void StorePurchaseAnswersUnpaid()
    {
        string plugin = Start();
        Reply buyer = new Reply();
        // Purchase returns false at once, and the later reply with result 8 must not read as
        // success.
        Assert.False(HSPPayment.Purchase("ruby_100", buyer));
        JavaCall call = Calls("hsp_payment_purchase").Single();
        Assert.Equal("ruby_100", call.Args[0]);

        EngineHost.UnitySendMessage(plugin, "hsp_payment_purchase_onPurchase", call.Args[1] + "|8");
        Assert.False(buyer.result.IsSuccess());
    }

    [Fact]
    public void EveryProtocolMessageSavesAndLoadsBack()
    {
        // The fixed count of 57 fails whenever a message type is added or removed, so the set of
        // round-tripped types stays known.
        List<Type> types = typeof(nomad_1_3.GameClient).Assembly.GetTypes()
            .Where(type => type.Namespace == "nomad_1_3" && typeof(IMessage).IsAssignableFrom(type)).ToList();
        Assert.Equal(57, types.Count);
        foreach (Type type in types)
        {
            IMessage message = (IMessage)Sample(type);
            byte[] saved = Save(message);
            // The number of bytes written must equal the length the message reports.
            Assert.True(saved.Length == message.GetLength(), type.Name);

            IMessage loaded = (IMessage)Activator.CreateInstance(type);
            loaded.Load(new BinaryReader(new MemoryStream(saved)));
            // Loading and then saving again must give the same bytes.
            Assert.True(saved.SequenceEqual(Save(loaded)), type.Name);

            // Flipping the low bit of the fourth byte must make Load throw XDRException.
            saved[3] ^= 1;
            Assert.Throws<XDRException>(() => loaded.Load(new BinaryReader(new MemoryStream(saved))));
        }
    }

    // A value of each field type with two entries in every list, so that counts and order show.
    static object Sample(Type type)
    {
        // Non-default values, negative numbers, a long over 32 bits and a non-ASCII string, make a
        // sign, width or encoding slip change the bytes.
        if (type == typeof(int)) return -7;
        if (type == typeof(long)) return 1L << 40;
        if (type == typeof(sbyte)) return (sbyte)-3;
        if (type == typeof(bool)) return true;
        if (type == typeof(string)) return "héllo";
        if (type.IsGenericType)
        {
            Type[] arguments = type.GetGenericArguments();
            // A dictionary gets one entry, because two samples would share a key; any other
            // generic type is treated as a list and gets two.
            System.Collections.IDictionary collection = Activator.CreateInstance(type) as System.Collections.IDictionary;
            if (collection != null)
            {
                collection.Add(Sample(arguments[0]), Sample(arguments[1]));
                return collection;
            }
            System.Collections.IList list = (System.Collections.IList)Activator.CreateInstance(type);
            list.Add(Sample(arguments[0]));
            list.Add(Sample(arguments[0]));
            return list;
        }
        // Any other type is treated as a message, and each public instance field is filled
        // recursively.
        object message = Activator.CreateInstance(type);
        foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            field.SetValue(message, Sample(field.FieldType));
        }
        return message;
    }

    static byte[] Save(IMessage message)
    {
        MemoryStream stream = new MemoryStream();
        message.Save(new BinaryWriter(stream));
        return stream.ToArray();
    }
}
