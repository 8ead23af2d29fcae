/*
 * Sends a LINE app-link message to one member number when the LINE app is installed, and reports
 * success or failure through a text popup from the nested callback, which disposes the result
 * afterwards.
 */
using UnityEngine;
using System.Collections.Generic;

public class OCSendLineMessage : MonoBehaviour {
	public class AppLinkMsgCB : HSPLine.HSPSendAppLinkMessageCB {
		public void OnMessageSend(HSPResult result) {
			OcDebug.LogDebug("OCSendLineMessage.AppLinkMsgCB.OnMessageSend()");
			if(result.IsSuccess()) {
				PopUpManager.SetPopUpOn("LineMessage Send Success");
			} else {
				PopUpManager.SetPopUpOn("lineMessage Send Fail!");
			}
			result.Dispose();
		}
	}
	public static void AppLinkMessage(long receiverId, string message) {
		// Without the app installed nothing is sent and no callback runs.
		if(!HSPLine.IsInstalled()) {
			PopUpManager.SetPopUpOn("Not Installed LineMessanger");
			return;
		}
		long	memberNoQA		= receiverId;
		
		AppLinkMsgCB msgCB = new AppLinkMsgCB();
		HSPLine.SendAppLinkMessageWithMemberNo(new List<long> {memberNoQA}, "[LINE DOZER]", null,
				message, "lets play gameportal(http://m.gameportal.example)", "Check Now",
				"SK101://", "SK101://", msgCB);
	}
}
