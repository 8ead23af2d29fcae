/*
 * Declares the message callbacks and listeners, and a message itself is only a wrapper for the
 * number of a Java side object. Request callbacks, the CB interfaces, each get an HSPResult. The
 * listeners receive incoming messages, packets and push notifications without one.
 */
using System.Collections.Generic;

/// <summary>
/// An object of the Java side, addressed by the number it arrives as in a reply.
/// </summary>
public class HSPMessage
{
	public interface HSPLoadMessagesCB
	{
		void OnMessagesLoad(List<HSPMessage> messages, HSPResult result);
	}

	public interface HSPQueryNewMessageCountCB
	{
		void OnNewMessageCountReceive(int count, HSPResult result);
	}

	public interface HSPQueryNewNoticeCountCB
	{
		void OnNewNoticeCountReceive(int count, HSPResult result);
	}

	public interface HSPSendTextMessageCB
	{
		void OnMessageSend(HSPMessage message, HSPResult result);
	}

	public interface HSPSendPacketCB
	{
		void OnPacketSend(HSPResult result);
	}

	public interface HSPSendPushNotificationCB
	{
		void OnPushNotificationSend(HSPResult result);
	}

	public interface HSPSetPushNotificationCB
	{
		void OnPushNotificationSet(HSPResult result);
	}

	public interface HSPReceiveMessageListener
	{
		void OnMessageReceive(HSPMessage message);
	}

	public interface HSPReceivePacketListener
	{
		/// <summary>
		/// The packet payload arrives as raw bytes, along with its type, the sender's member number
		/// and the date it was received.
		/// </summary>
		void OnPacketReceive(int type, int senderMemberNo, long packetReceivedDate, byte[] data);
	}

	public interface HSPReceivePushNotificationListener
	{
		void OnPushNotificationReceive(Dictionary<string, string> attributes);
	}

	private int messageNum;

	public HSPMessage(int messageNum)
	{
		this.messageNum = messageNum;
	}
}
