/*
 * Declares the callbacks for Facebook requests. Each gets an HSPResult, and the user name and
 * member-number queries also get their data. Several interfaces share one method name, such as
 * OnFeed or OnImageUpload. So one class can implement them all with a single method.
 */
using System.Collections.Generic;

public class HSPFacebook
{
	public interface HSPFacebookLoginCB
	{
		void OnLogin(HSPResult result);
	}

	public interface HSPFacebookLogoutCB
	{
		void OnLogout(HSPResult result);
	}

	public interface HSPFacebookVerifyAuthenticationCB
	{
		void OnAuthenticationVerify(HSPResult result);
	}

	public interface HSPFacebookFeedCB
	{
		void OnFeed(HSPResult result);
	}

	public interface HSPFacebookUploadScreenShotCB
	{
		void OnImageUpload(HSPResult result);
	}

	public interface HSPFacebookUploadImageCB
	{
		void OnImageUpload(HSPResult result);
	}

	public interface HSPFacebookFeedByUICB
	{
		void OnFeed(HSPResult result);
	}

	public interface HSPFacebookUploadScreenShotByUICB
	{
		void OnImageUpload(HSPResult result);
	}

	public interface HSPFacebookUploadImageByUICB
	{
		void OnImageUpload(HSPResult result);
	}

	public interface HSPFacebookRequestUserNameCB
	{
		void OnUserNameReceive(string userName, HSPResult result);
	}

	public interface HSPFacebookQueryHSPMemberNosCB
	{
		/// <summary>
		/// Each profile is a wrapper that holds only the number of a Java side object.
		/// </summary>
		void OnHSPMemberNosReceive(List<HSPFacebookProfile> profiles, HSPResult result);
	}

	public interface HSPFacebookSendAppRequestCB
	{
		void OnAppRequestSend(HSPResult result);
	}
}
