/*
 * Supplies built-in localized message text that is loaded from a JSON resource when the singleton
 * is built. GetNetworkErrorMessage maps a server error domain to one message type, and both
 * lookups go through MessageList. That class chooses Japanese or English by the player's language
 * setting.
 */
using UnityEngine;
using System.Collections.Generic;
using JsonFx.Json;

public class EmbeddedMessage : Singleton<EmbeddedMessage>
{
	public enum MessageType
	{
		Image,
		UserData,
		FriendData,
		NetworkNotConnected,	// no net
		NetworkPoorCondition,	// net poor
		NetworkDisconnected,	// could not get reply
		NetworkTryAgain,		// net work abnormal
		NoConnetcAndCloseApp,	// hsp model
		BlockUser,				// 帳號被鎖或刪掉等等
		NetworkProcessFailError,
		NoConnectForLongTime,	// 很久沒有聯絡，並提示回post
	}

	MessageList messageList;

	EmbeddedMessage()
	{
		TextAsset textMessage = GameUtility.LoadResources<TextAsset>("AssetBundle/EmbeddedMessage");
		// The JSON must hold a Messages array; the whole list is read once, here.
		messageList = JsonReader.Deserialize<MessageList>(textMessage.text);
	}

	public string GetMessage(MessageType type)
	{
		return messageList.GetMessage(type);
	}

	public string GetNetworkErrorMessage(ServerStatus.Domain domain)
	{
		switch(domain)
		{
		case ServerStatus.Domain.SessionError:
			return messageList.GetMessage(EmbeddedMessage.MessageType.NetworkTryAgain);
		case ServerStatus.Domain.NetworkError:
			return messageList.GetMessage(EmbeddedMessage.MessageType.NetworkNotConnected);
		case ServerStatus.Domain.Exception:
			return messageList.GetMessage(EmbeddedMessage.MessageType.NetworkDisconnected);
		case ServerStatus.Domain.DozerServerError:
		case ServerStatus.Domain.NBaseError:
		case ServerStatus.Domain.TryAgainError:
			return messageList.GetMessage(EmbeddedMessage.MessageType.NetworkTryAgain);
		case ServerStatus.Domain.HSPError:
			return messageList.GetMessage(EmbeddedMessage.MessageType.NoConnetcAndCloseApp);
		case ServerStatus.Domain.BlockUserError:
			return messageList.GetMessage(EmbeddedMessage.MessageType.BlockUser);
		case ServerStatus.Domain.NetworkProcessFailError:
			return messageList.GetMessage(EmbeddedMessage.MessageType.NetworkProcessFailError);
		case ServerStatus.Domain.NoConnectForLongTime:
			return messageList.GetMessage(EmbeddedMessage.MessageType.NoConnectForLongTime);
		// Any domain not listed above gets the poor-connection message.
		default:
			return messageList.GetMessage(EmbeddedMessage.MessageType.NetworkPoorCondition);
		}
	}

	public class MessageList
	{
		public List<MessageData> Messages;

		public string GetMessage(MessageType type)
		{
			// Messages is indexed by the enum's ordinal, so the JSON list must keep MessageType's
			// order: Image is entry 0 and UserData entry 1. Every language other than Japanese
			// gets the English text.
			if( AppEnvironment.Instance.PlayerPref.Language == OCLocalization.Language.Jp )
				return Messages[(int)type].Jp;
			else
				return Messages[(int)type].Eng;
		}
	}

	public class MessageData
	{
		public string Eng = string.Empty;
		public string Jp = string.Empty;
	}
}
