/*
 * Interprets a server result string as an integer code and answers success and error questions
 * about it. The ServerStatus.Code enum supplies the named codes it compares against. IsSuccess
 * treats 0 and 10000 as success, while the skip-code success helpers treat only 0 as plain
 * success. ProcessConsumeRubyFail goes further and shows a popup when a ruby spend fails.
 */
using UnityEngine;
using System.Linq;

/// <summary>
/// Wraps a server result string; non-numeric text keeps the text but sets Code to -1.
/// </summary>
public class DozerResult
{
	/// <summary>
	/// Both fields start as -1 and "-1" and change only inside a constructor, so an instance is
	/// fixed once built.
	/// </summary>
	private int code = -1;
	private string text = "-1";

    public DozerResult()
    {
		text = "-1";
		code = -1;
    }

    public DozerResult(string result)
    {
		text = result;
		// TryParse writes 0 on failure, so "abc" or null is mapped back to -1, which is not
		// success.
		if (!int.TryParse(result, out code))
		{
			code = -1;
		}
    }

    public string Text
    {
        get
        {
            return text;
        }
    }

    public int Code
    {
        get
        {
            return code;
        }
    }

    public bool IsEqual(ServerStatus.Code error)
    {
        return this.Code == (int)error;
    }

	/// <summary>
	/// True when the code matches any listed value; an empty array gives false, and a null array
	/// throws when foreach reads it.
	/// </summary>
	public bool IsEqual(ServerStatus.Code[] errors)
	{
		foreach (var error in errors)
		{
			if ((int)error == code)
			{
				return true;
			}
		}
		return false;
	}

    public bool IsSuccess()
    {
        return this.Code == 0 || this.Code == 10000;
    }
	
    /// <summary>
    /// Only code 0 passes as plain success here, so code 10000 passes only if skipCode's value is
    /// 10000.
    /// </summary>
    public bool IsSuccessOrSkipError( ServerStatus.Code skipCode )
	{
		return (this.Code == 0) || this.IsEqual(skipCode);
	}

	public bool IsSuccessOrSkipErrors(ServerStatus.Code[] skipCodes)
	{
		return (this.Code == 0) || this.IsEqual(skipCodes);
	}

	public bool IsError()
	{
		return !this.IsSuccess();
	}

	/// <summary>
	/// Uses IsSuccess, so code 10000 is not an error here; IsErrorExceptSkipCodes below checks only
	/// 0, so for 10000 with no matching skip code it returns true.
	/// </summary>
	public bool IsErrorExceptSkipCode( ServerStatus.Code skipCode )
	{
		if (this.IsSuccess())
		{
			return false;
		}
		if (this.IsEqual(skipCode))
		{
			return false;
		}
		return true;
	}

	public bool IsErrorExceptSkipCodes(ServerStatus.Code[] skipCodes)
	{
		if (this.Code == 0)
		{
			return false;
		}
		if (skipCodes != null && this.IsEqual(skipCodes))
		{
			return false;
		}
		return true;
	}


    public bool IsAlreadySuccess()
    {
        return this.IsEqual(ServerStatus.Code.GameDataAlreadySuccess);
    }

    public bool IsNotFoundJackpotLetter()
    {
        return this.IsEqual(ServerStatus.Code.ValidateNotFoundJackpotLetter);
    }

    public bool IsInsufficientGameMoney()
    {
        return this.IsEqual(ServerStatus.Code.ItemInsufficientGameMoney);
    }

	public bool IsInsufficientGachaPay()
	{
        return this.IsEqual(ServerStatus.Code.GachaInsufficientPay);
	}

    public bool IsEventOneMoreFail()
    {
        return this.IsEqual(ServerStatus.Code.ItemProductCannotFound);
    }

	public bool IsGotchaAlertAccessRewardURLAbuser()
	{
		return this.IsEqual(ServerStatus.Code.GotchaAlertAccessRewardURLAbuser);
	}

	public bool IsEmptyGachaRewardCount()
	{
        return this.IsEqual(ServerStatus.Code.GachaEmptyRewardCount);
	}

    public bool IsAllCompleteRewardGacha()
    {
        return this.IsEqual(ServerStatus.Code.GachaAllCompleteRewardCollection);
    }

	public bool IsExpireGachaMachineDuration()
	{
        return this.IsEqual(ServerStatus.Code.GachaExpireMachineDuration);
	}

    public bool IsStageAlreadyOpen()
    {
        return this.IsEqual(ServerStatus.Code.StageAlreadyOpen);
    }

    public bool IsInsufficientRuby()
    {
        return this.IsEqual(ServerStatus.Code.ItemInsufficientRuby);
    }

	/// <summary>
	/// Returns true once it has shown a popup: insufficient ruby is checked first, then any other
	/// error gets the network error popup with a callback that plays a button sound; otherwise
	/// false.
	/// </summary>
	public bool ProcessConsumeRubyFail()
	{
		if (IsInsufficientRuby() == true)
		{
			GlobalBtnManager.Instance.PopupRubyNeedMore(true);
			return true;
		}
		if (IsError())
		{
			PopUpManager.ShowNetworkErrorPopup(() => { SoundDefine.Play(SoundDefine.SoundId.UI_BT_Normal, 1.0f); }, ServerStatus.Domain.NetworkProcessFailError);
			return true;
		}
		return false;
	}

    /// <summary>
    /// Scans every ServerStatus.Code value and returns the name of the first member whose number
    /// equals the code, or an empty string when none does.
    /// </summary>
    public string GetMessage()
    {
        var list = System.Enum.GetValues(typeof(ServerStatus.Code)).Cast<ServerStatus.Code>().ToList();
        foreach (var code in list)
        {
            if ((int)code == this.code)
            {
                return code.ToString();
            }
        }
        return string.Empty;
    }
}
