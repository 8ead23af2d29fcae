namespace ServerStatus
{
	/// <summary>
	/// Where an error came from; picks the message of the error popup (EmbeddedMessage).
	/// </summary>
	public enum Domain
	{
		NetworkError,
		SessionError,
		Exception,
		DozerServerError,
		NBaseError,
		TryAgainError,
		HSPError,
		BlockUserError,
		NetworkProcessFailError,
		NoConnectForLongTime,
	}

	/// <summary>
	/// Result codes of the game server (the result field of every reply). 0 and 10000 are success
	/// and -1 is a missing result (see DozerResult); the errors are negative.
	/// </summary>
	public enum Code
	{
		ValidateSessionTokenFail = -10001,
		BlockUser = -10002,
		HSPError = -10003,
		CheckingServerStatus = -10004,
		GameDataAlreadySuccess = -20001,
		ValidateNotFoundJackpotLetter = -20002,
		ItemInsufficientGameMoney = -30001,
		ItemInsufficientRuby = -30002,
		ItemProductCannotFound = -30003,
		ItemReservedKeyFail = -30004,
		GachaInsufficientPay = -40001,
		GachaEmptyRewardCount = -40002,
		GachaExpireMachineDuration = -40003,
		GachaAllCompleteRewardCollection = -40004,
		GotchaAlertAccessRewardURLAbuser = -40005,
		MessageEmpty = -50001,
		MessageBatchItemEmpty = -50002,
		MessageCooltimeInvalid = -50003,
		SlotMachineStampValidateFail = -60014,
		StageAlreadyOpen = -70001,
		StageThemeIdNotProvide = -70002,
		StageThemeApplyFail = -70003,
		LimitOverDailyInvitingCount = -80001,
		LimitOverTotalInvitingCount = -80002,
	}
}
