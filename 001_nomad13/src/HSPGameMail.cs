using System.Collections.Generic;

/// <summary>
/// An object of the Java side, addressed by the number it arrives as in a reply.
/// </summary>
public class HSPGameMail
{
	public interface HSPLoadGameMailsForPageCB
	{
		void OnGameMailsLoad(List<HSPGameMail> gameMails, int totalGameMails, HSPResult result);
	}

	public interface HSPQueryNewGameMailCountCB
	{
		void OnGameMailCountReceive(int count, HSPResult result);
	}

	public interface HSPSendGameMailCB
	{
		void OnGameMailSend(HSPGameMail gameMail, HSPResult result);
	}

	public interface HSPRemoveGameMailCB
	{
		void OnGameMailRemove(HSPResult result);
	}

	public interface HSPModifyGameMailCB
	{
		void OnGameMailModify(HSPResult result);
	}

	private int gameMailNum;

	public HSPGameMail(int gameMailNum)
	{
		this.gameMailNum = gameMailNum;
	}
}
