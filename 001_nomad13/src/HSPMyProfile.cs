/// <summary>
/// An object of the Java side, addressed by the number it arrives as in a reply.
/// </summary>
public class HSPMyProfile
{
	/// <summary>
	/// The loaded profile arrives as a wrapper around the number of a Java side object.
	/// </summary>
	public interface HSPLoadMyProfileCB
	{
		void OnMyProfileLoad(HSPMyProfile myProfile, HSPResult result);
	}

	/// <summary>
	/// Many report and confirm callbacks share a method name, OnReport or OnConfirm. So one method
	/// in one class can serve all of them.
	/// </summary>
	public interface HSPReportNicknameCB
	{
		void OnReport(HSPResult result);
	}

	public interface HSPReportTodayWordsCB
	{
		void OnReport(HSPResult result);
	}

	public interface HSPUploadProfileImageCB
	{
		void OnUpload(HSPResult result);
	}

	public interface HSPDeleteProfileImageCB
	{
		void OnDelete(HSPResult result);
	}

	public interface HSPRequestCertificationNoCB
	{
		void OnReport(HSPResult result);
	}

	public interface HSPReportPhoneNoCB
	{
		void OnReport(HSPResult result);
	}

	public interface HSPReportBirthDateCB
	{
		void OnReport(HSPResult result);
	}

	public interface HSPReportGenderCB
	{
		void OnReport(HSPResult result);
	}

	public interface HSPReportIdpIDCB
	{
		void OnReport(HSPResult result);
	}

	public interface HSPReportGameUserDataCB
	{
		void OnReport(HSPResult result);
	}

	/// <summary>
	/// The expose confirmations are split by field: online, age, gender and ID, each with its own
	/// callback.
	/// </summary>
	public interface HSPConfirmToExposeOnlineCB
	{
		void OnConfirm(HSPResult result);
	}

	public interface HSPConfirmToExposeAgeCB
	{
		void OnConfirm(HSPResult result);
	}

	public interface HSPConfirmToExposeGenderCB
	{
		void OnConfirm(HSPResult result);
	}

	public interface HSPConfirmToExposeIdpIDCB
	{
		void OnConfirm(HSPResult result);
	}

	public interface HSPConfirmToUseAddressbookCB
	{
		void OnConfirm(HSPResult result);
	}

	/// <summary>
	/// One listener must implement all fourteen change methods. The all-properties, ID, ID exposure
	/// and image changes carry no value.
	/// </summary>
	public interface HSPChangeMyProfileListener
	{
		void OnMyProfileAllPropertiesChange();
		void OnMyProfileBirthDateChange(int birthDate);
		void OnMyProfileExposeAgeChange(bool exposeAge);
		void OnMyProfileExposeGenderChange(bool exposeGender);
		void OnMyProfileExposeIdpIDChange();
		void OnMyProfileExposeOnlineChange(bool exposeOnline);
		void OnMyProfileGameUserDataChange(string gameUserData);
		/// <summary>
		/// gender uses the enum declared in HSPDetailedProfile.
		/// </summary>
		void OnMyProfileGenderChange(HSPDetailedProfile.HSPGender gender);
		void OnMyProfileIdpIDChange();
		void OnMyProfileImageChange();
		void OnMyProfileNicknameChange(string nickname);
		void OnMyProfilePhoneNoChange(string phoneNo);
		void OnMyProfileTodayWordsChange(string todayWords);
		void OnMyProfileUseAddressBookChange(bool useAddressBook);
	}

	/// <summary>
	/// The number of the Java side object this wrapper refers to.
	/// </summary>
	private int myProfileNum;

	public HSPMyProfile(int myProfileNum)
	{
		this.myProfileNum = myProfileNum;
	}
}
