/*
 * Shows one of two time notices. Awake maps each NoticeType to an illustration name and a
 * localization id, and OpenManual uses that entry to set the description and load the illustration
 * material. OK closes the popup. OpenManual relies on Awake having filled the map, and a type with
 * no entry throws KeyNotFoundException.
 */
using UnityEngine;
using System.Collections.Generic;

public class TimeOutPopup : MonoBehaviour {
    private class NoticeInfo {
        public string path;
        public int    localizeId;
    }

    public enum NoticeType {
        ThreeMinute,
        TimeOut,
    }

    private Dictionary<NoticeType, NoticeInfo> noticeMap = new Dictionary<NoticeType, NoticeInfo>();

	void Awake () {
        // Dictionary.Add throws on a duplicate key, so Awake can fill the map only once per
        // instance.
        noticeMap.Add(NoticeType.ThreeMinute, new NoticeInfo() { path = "Sally_illust03", localizeId = 519 });
        noticeMap.Add(NoticeType.TimeOut, new NoticeInfo() { path = "Sally_illust04", localizeId = 520 });
    }

    public void OpenManual(NoticeType type) {
        UISysFontLabel3 label = GameUtility.FindRecursively<UISysFontLabel3>(transform, "Label (Desc)");
        label.Text = MessageStr.GetLocalizationText(noticeMap[type].localizeId);

        UITexture texture = GameUtility.FindRecursively<UITexture>(transform, "ScaleDown/Texture (Illust)");
        texture.material = AssetBundlePatchManager.Instance.Load<Material>("Illust", noticeMap[type].path);
    }

    void OnClickOk() {
        LazyPopupManager.Instance.Close(SolreVel.PopupName.TimeOut);
    }
}
