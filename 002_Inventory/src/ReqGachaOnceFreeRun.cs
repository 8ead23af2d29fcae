/*
 * Runs a free one-time gacha: Request copies itemId, amount and itemKey into the request and posts
 * it to the free-once endpoint. The reply has the same ResGachaRun shape that the other gacha
 * calls use.
 */
using UnityEngine;

public class ReqGachaOnceFreeRun: ReqBase
{
    public int itemId;
    public int amount;
    public long itemKey;
}

public class DORTERIOGachaFreeOnceRun : DORTERIOBase
{
    private const string apiUrl = "/api/gacha/freeOnceRun";

    public static void Request(int itemId, int amount, long itemKey, HttpCommand<ResGachaRun>.CompleteHandler callback)
    {
        var req = new ReqGachaOnceFreeRun();
        req.itemId = itemId;
        req.amount = amount;
        req.itemKey = itemKey;
        HttpCommand<ResGachaRun>.MakeCommand(req, DORTERIOGachaFreeOnceRun.apiUrl, callback);
    }
}
