/*
 * Shows gacha error messages from panels under this object. The public OpenPopup activates the
 * child named after the exception type and fills its text from the GachaExceptionText table. Its
 * OK button plays the PopupTransition close, and only when that finishes is GotchaExceptionPopup
 * closed.
 */
using UnityEngine;


/// <summary>
/// ガチャ例外処理に関するメッセージを出力するクラス
/// </summary>
public class GotchaExceptionManager : MonoBehaviour
{
	void Start ()
	{
	}

	void Update()
	{

	}

	public void OpenPopup(
		GotchaExceptionPopup.GachaExceptionType gachaExceptionType, string gachaTitle = "", string gachaGrade = "")
	{
		// 表示対象Popupを取得して開く
		GameObject alarmObject = GameUtility.FindRecursively(transform, gachaExceptionType.ToString());

		OpenPopup(alarmObject);
		UISysFontLabel3 text = GameUtility.FindRecursively<UISysFontLabel3>(alarmObject.transform, "Label (Desc)");
		text.Alignment = SysFont.Alignment.Center;
		// リソース切り替え
		int id = DataMap.GetInstance().GetIDByCondition("GachaExceptionText", "ExceptionType", gachaExceptionType.ToString());
		int exceptionTextId = DataMap.GetInstance().GetIntData("GachaExceptionText", "ExceptionTextID", id);
		// The grade is passed as {0} and the title as {1}, the reverse of the parameter order.
		text.Text = string.Format(MessageStr.GetLocalizationText(exceptionTextId, false),gachaGrade,gachaTitle);
		// クリックイベント設定
		UIButtonMessage buttonMessage = GameUtility.FindRecursively<UIButtonMessage>(alarmObject.transform, "Button (Ok)");
		buttonMessage.onAction = () => {
			ClosePopup(alarmObject);
		};
	}

	private void OpenPopup(GameObject popup)
	{
		// An already active panel is not reopened, but the caller still refreshes its text and
		// button handler.
		if (popup.activeSelf) {
			return;
		}
		popup.SetActive (true);

		popup.GetComponent<PopupTransition>().Open();
	}

	private void ClosePopup(GameObject popup){
		// Uses = rather than +=, so each close replaces any earlier finish handler on this panel.
		popup.GetComponent<PopupTransition> ().OnCloseFinished = () => {
			LazyPopupManager.Instance.Close(SolreVel.PopupName.GotchaExceptionPopup, false);
		};
		popup.GetComponent<PopupTransition>().Close();
	}
}
