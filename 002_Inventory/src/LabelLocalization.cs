/*
 * Fills the UISysFontLabel3 on the same object with the text for LocalizationID on each enable,
 * and again with format arguments through SetTextParameter.
 */
using UnityEngine;

#pragma warning disable 0219

public class LabelLocalization : MonoBehaviour
{
    public int LocalizationID;

    /// <summary>
    /// The localized text serves as a string.Format pattern, so its placeholders must match the
    /// arguments given.
    /// </summary>
    public void SetTextParameter(params object[] array)
    {
        string local = MessageStr.GetLocalizationText(LocalizationID);
        SetText(string.Format(local, array));
    }

    private void SetText(string text)
    {
        UISysFontLabel3 label = GetComponent<UISysFontLabel3>();
        if (label != null)
            label.Text = text;
    }

    void OnEnable()
    {
        OnLocalization();
    }

    void OnLocalization()
    {
        SetText(MessageStr.GetLocalizationText(LocalizationID));
    }
}
