/*
 * Decides whether a server-configured switch turns a feature off on this client. SetFunctionStatus
 * replaces the whole entry list, and IsDisable takes the first entry for a type, filters it by
 * device and start time, and only then uses its on/off flag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class FunctionStatusService
{
    public enum DeviceType
    {
        ios = 0,
        android = 1,
        ALL = 2,
    }

    public enum OnOffFunctionType
    {
        FUNC_NONE = 0,
        FUNC_INVITE_FRIENDS = 1,
    }

    public List<FunctionOnOffInfo> functionStatus;
    public FunctionStatusService()
    {
        functionStatus = new List<FunctionOnOffInfo>();
    }

    public void Clear()
    {
        functionStatus.Clear();
    }

    public void  SetFunctionStatus(List<FunctionOnOffInfo> list)
    {
        functionStatus.Clear();
        if (list != null)
        {
            functionStatus.AddRange(list);
        }
    }

    /// <summary>
    /// Reports disabled only when an entry exists, passes both filters and has onOffYn false. A
    /// missing type, an ios-tagged entry or a regDate not yet reached all leave the feature
    /// enabled.
    /// </summary>
    public bool IsDisable(OnOffFunctionType type)
    {
        FunctionOnOffInfo info = functionStatus.Find(item => (item.functionType == type));

        if (info == null)
        {
            return false;
        }
        if (!IsVaildDevice(info.devieType)) 
        {
            return false;
        }
        if (!IsVaildDate(info.regDate))
        {
            return false;
        }
        return !info.onOffYn;
    }

    public bool IsDisableInviteFriend()
    {
        return IsDisable(OnOffFunctionType.FUNC_INVITE_FRIENDS);
    }

    bool IsVaildDevice(DeviceType device)
    {
        if (device == DeviceType.ios)
        {
            return false;
        }
        else if (device == DeviceType.android)
        {
            return true;
        }
        return true;
    }

    bool IsVaildDate(string date)
    {
        // DateTime.Parse throws on a null or unparseable regDate, so a malformed entry makes
        // IsDisable throw instead of returning.
        DateTime target = DateTime.Parse(date);
        return (AppEnvironment.Instance.GetNowTime() - target).TotalSeconds > 0f;
    }
}
