/*
 * Asks how much cool time is left for sending to, or requesting from, another user. isSend picks
 * the send or the request endpoint, and the reply carries cooltime.
 */
using UnityEngine;

public class ReqGetRestCoolTime: ReqBase
{
    /// <summary>
    /// Request never sets itemId, so every call sends this initial value.
    /// </summary>
    public int itemId = 10003;
    public long receiver;
}

public class ResGetRestCoolTime : ResBase
{
    public int cooltime;
}

public class DORTERIOGetRestCoolTime: DORTERIOBase
{
    private const string sendApiUrl = "/api/item/cooltime/send";
    private const string requestApiUrl = "/api/item/cooltime/request";

    public static void Request(bool isSend, long receiver, HttpCommand<ResGetRestCoolTime>.CompleteHandler callback)
    {
        string apiURL = isSend ? sendApiUrl : requestApiUrl;
        ReqGetRestCoolTime req = new ReqGetRestCoolTime();
        req.receiver = receiver;
        HttpCommand<ResGetRestCoolTime>.MakeCommand(req, apiURL, callback);
    }
}
