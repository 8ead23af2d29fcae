/*
 * Holds the player's profile frame list and the selected frame id; SetResponse replaces both from
 * a server frame-list response. Clear empties the list but keeps the selected id, which is 10101
 * until a response sets it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 개인별 선수권 프로필 액자 보관 서비스
/// </summary>
public class ThumbnailFrameService
{
    private List<UserLineFrameInfo> list;
    
    /// <summary>
    /// 현재 사용중인 액자 (기본값은 Default)
    /// </summary>
    private int selectedFrameId = 10101;

    /// <summary>
    /// 프로필 프레임 컬렉션
    /// </summary>
    public List<UserLineFrameInfo> List
    {
        get
        {
            return list;
        }
    }

    public int SelectedFrameId
    {
        set
        {
            selectedFrameId = value;
        }

        get
        {
            return selectedFrameId;
        }
    }

    public ThumbnailFrameService()
    {
        list = new List<UserLineFrameInfo>();
    }

    public void Clear()
    {
        list.Clear();
    }

    public void SetResponse(ResUserFrameList res)
    {
        list.Clear();
        // Clearing first prevents duplicates when a later response arrives.
        list.AddRange(res.frameInfos);
        selectedFrameId = res.useFrameItemId;
    }

    public UserLineFrameInfo GetFrame(int frameId)
    {
        // Returns the type's default value when no entry matches the id.
        return list.Find(item => item.frameItemId == frameId);
    }

    /// <summary>
    /// Sprite names use lowercase frame_ and prefab names capital Frame_, so id 10101 gives
    /// frame_10101 here and Frame_10101 below.
    /// </summary>
    public static string GetFrameSpriteName(int frameId)
    {
        return string.Format("frame_{0}", frameId);
    }

    public static string GetFramePrefabName(int frameId)
    {
        return string.Format("Frame_{0}", frameId);
    }
}
