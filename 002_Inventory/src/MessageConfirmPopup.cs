/*
 * Shows a message popup in one of two modes. Open shows the text with only the Ok button.
 * OpenShare also stores a timeline description and type, and it shows only the Share button. Ok
 * closes through the popup transition, while Share passes the stored values to the timeline share
 * call and closes in that call's callback.
 */
using UnityEngine;

public class MessageConfirmPopup : MonoBehaviour
{
    OCSendTimeLineShare.TimeLineType timeLineType;
    string timeLineDesc;

    public void Open(string text)
    {
        gameObject.gameObject.SetActive(true);
        gameObject.GetComponent<PopupTransition>().Open();

        GameUtility.FindRecursively<UISysFontLabel3>(gameObject, "Label (Desc)", false).Text = text;

        GameUtility.FindRecursively(gameObject, "Button (Ok)", false).SetActive(true);

        GameUtility.FindRecursively(gameObject, "Button (Share)", false).SetActive(false);
    }

    public void OpenShare(string text, string timeLineDesc, OCSendTimeLineShare.TimeLineType timeLineType)
    {
        gameObject.gameObject.SetActive(true);
        gameObject.GetComponent<PopupTransition>().Open();

        // These fields are read only by OnClickShare; after a plain Open they still hold values
        // from the last OpenShare.
        this.timeLineDesc = timeLineDesc;
        this.timeLineType = timeLineType;

        GameUtility.FindRecursively<UISysFontLabel3>(gameObject, "Label (Desc)", false).Text = text;

        GameUtility.FindRecursively(gameObject, "Button (Ok)", false).SetActive(false);
        GameUtility.FindRecursively(gameObject, "Button (Share)", false).SetActive(true);

    }

    private void OnClickOk()
    {
        OnClickClose();
    }

    private void OnClickClose()
    {
        gameObject.GetComponent<PopupTransition>().Close();

    }

    private void OnClickShare()
    {
        OCSendTimeLineShare.ShareTimeLine(timeLineDesc, timeLineType, () =>
         {
             gameObject.GetComponent<PopupTransition>().Close();

         }, string.Empty);
    }
}
